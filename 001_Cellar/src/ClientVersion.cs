/*
 * Sends the client's protocol version once, in a one-byte message with header 1. It throws if the
 * server reports a higher version; an equal or lower version is accepted.
 */
using System;

namespace MibeTo.Mobile.Framework
{
	public class ClientVersion : ClientSocketListener
	{
		private const byte       VERSION = 1;
		private bool             m_sended    = false;

		internal ClientVersion(SyncClient client) : base(client)
		{
		}

		public override Message SendMessage()
		{
			// We send version only one time
			if (m_sended)
				return null;

			Message msg = new Message(1, true, 1);
			msg.AppendByte(VERSION);
			m_sended = true;
			return msg;
		}

		public override bool HandleMessage(Message msg)
		{
			byte b = msg.GetByte();
			if (b > VERSION)
				throw new ApplicationException("Version du serveur est plus récente que le client, mettez a jour vos versions");

			return true;
		}
	}
}
