/*
 * Downloads wine pictures in chunks and attaches them to their wines after the transfer. Each
 * reply whose code byte is 0x0f carries a wine uid, a chunk number, a length and that many bytes.
 * Those bytes are appended to a temporary file named from the uid in the assembly's directory.
 * UnInitialize turns each finished file into an Image object, links it to its wine, and deletes
 * the file.
 */
using System;
using System.Collections;
using System.Reflection;
using System.IO;

namespace MibeTo.Mobile.Framework
{
	public class ImageSync : ClientSocketListener
	{
		private string          path = null;
		/// <summary>
		/// Lists each wine that received at least one chunk, each wine only once.
		/// </summary>
		private ArrayList       m_winesUpdated = new ArrayList();
		private ObjectCollection m_list = null;

		internal ImageSync(SyncClient client) : base(client)
		{
			path = Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + Path.DirectorySeparatorChar;
		}

		public override Message SendMessage()
		{
			Message msg = new Message(MessageConstants.COMPLETE_IMAGE_SYNC_NEXT_OBJECT, false, 1);
			msg.AppendByte((byte)(0));
			return msg;
		}

		public override bool HandleMessage(Message msg)
		{
			if (msg.Header != MessageConstants.COMPLETE_IMAGE_SYNC_NEXT_OBJECT)
				return false;

			if (msg.Header == MessageConstants.COMPLETE_IMAGE_END_OF_TRANS)
				return false;

			return ProcessMessage(msg);
		}

		private bool ProcessMessage(Message m)
		{
			byte code  = m.GetByte();


			// Records with any other code are acknowledged with true but change nothing.
			if (code == 0x0f)
			{
				string wineUid = m.GetString(Constants.KEY_LENGTH);
				byte chunk = m.GetByte();
				ushort length  = m.GetShort();

				Wine item = GetWine(wineUid);
				// A zero length, or a uid with no local wine, skips the record without reading its
				// bytes.
				if (item != null && length > 0)
				{
					string fileName = GenerateFileName(wineUid);

					// Chunk 0 starts a new picture, so a leftover file with the same name is
					// removed before appending.
					if (chunk == 0)
					{
						if (System.IO.File.Exists(path + fileName))
							System.IO.File.Delete(path + fileName);
					}

					FileStream fs  = new FileStream(path + fileName, FileMode.Append, FileAccess.Write);
					byte[] data = new byte[length];
					for (int i = 0 ; i < length ; i++)
					{
						data[i] = m.GetByte();
					}
					fs.Write(data, 0, data.Length);
					fs.Close();

					if (!m_winesUpdated.Contains(item))
					{
						m_winesUpdated.Add(item);
					}
				}
			}
			return true;
		}

		/// <summary>
		/// Builds the name from the decimal code of each uid character, each followed by a dash;
		/// for example, "AB" gives "65-66-". Convert.ToByte throws OverflowException for any
		/// character above 255.
		/// </summary>
		private string GenerateFileName(string uid)
		{
			string res = string.Empty;

			for (int i = 0 ; i < uid.Length ; i++)
			{
				res += Convert.ToByte(uid[i]).ToString() + "-";
			}
			return res;
		}

		/// <summary>
		/// Searches the wine collection linearly by server uid; the collection is fetched once and
		/// reused for the rest of the pass.
		/// </summary>
		private Wine GetWine(string sysUid)
		{
			if (m_list == null)
			{
				m_list = Client.Cellar.GetCollection((ushort)ObjectType.Wine);
			}
			for (int i = 0 ; i < m_list.Count ; i++)
			{
				if (m_list[i].LinkedSystemUid == sysUid)
				{
					return (Wine)m_list[i];
				}
			}
			return null;
		}

		public override void UnInitialize()
		{
			base.UnInitialize ();
			// For each image, create object
			for (int i = 0 ; i < m_winesUpdated.Count ; i++)
			{
				Wine w = (Wine)m_winesUpdated[i];
				string fileName = GenerateFileName(w.LinkedSystemUid);

				if (System.IO.File.Exists(path + fileName))
				{
					Image img = (Image)Client.Cellar.CreateItem(ObjectType.Image);
					img.SetPath(path + fileName);
					img.Save();
					w.Image = img;
					w.Save();
					img.Dispose();
					System.IO.File.Delete(path + fileName);
				}
			}
			m_winesUpdated.Clear();
		}
	}
}
