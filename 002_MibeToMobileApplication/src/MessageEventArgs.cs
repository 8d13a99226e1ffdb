/*
 * Event data pairing a message text with its MessageEventType. Both are fixed by a constructor
 * that only this assembly can call.
 */
using System;

namespace MibeTo.Mobile.Application
{
	public class MessageEventArgs : EventArgs
	{
		private MessageEventType m_messageType;
		private string m_message = null;

		internal MessageEventArgs(string message, MessageEventType messageType) : base()
		{
			m_message = message;
			this.m_messageType = messageType;
		}

		public string Message
		{
			get { return m_message; }
		}

		public MessageEventType MessageType
		{
			get { return m_messageType; }
		}
	}
}
