/*
 * Fixed-size binary message buffer with a one-byte header, used both to build outgoing records and
 * to read incoming ones. Writes and reads share one cursor that moves forward with each field, so
 * values must be read in exactly the order they were written. Numbers go through BitConverter,
 * which follows the platform's byte order.
 */
using System;
using System.Text;

namespace MibeTo.Mobile.Framework
{
	public class Message
	{
		private const int MAX_BUFFER_SIZE = 2048;
		private bool      m_isReadOnly = true;
		private byte      m_header = 0;
		private byte[]    m_data = null;
		private int       m_offset = 0;
		private int       m_length = 0;

		/// <summary>
		/// Allocates exactly size bytes of payload, capped at MAX_BUFFER_SIZE; writing past the end
		/// of this array fails with an array exception.
		/// </summary>
		internal Message(byte header, bool readOnly, int size)
		{
			if (size > MAX_BUFFER_SIZE)
				throw new ArgumentOutOfRangeException("size");

			m_header = header;
			m_isReadOnly = readOnly;
			m_data = new byte[size];
			m_length = size;
		}

		internal byte this[int index]
		{
			get {return m_data[index];}
		}

		internal void ResetOffSet()
		{
			m_offset = 0;
		}

		public byte Header
		{
			get {return m_header;}
		}

		/// <summary>
		/// Frames the message: byte 0 is the header, bytes 1 and 2 hold the total length including
		/// these three bytes, and the payload follows. For a one-byte payload, the length is 4.
		/// </summary>
		public byte[] Data
		{
			get 
			{
				byte[] data = new byte[this.Length];
				Array.Copy(m_data, 0, data, 3, m_data.Length);
				data[0] = Header;
				byte[] len = System.BitConverter.GetBytes(System.Convert.ToUInt16(Length));
				data[1] = len[0];
				data[2] = len[1];
				return data;
			}
		}

		/// <summary>
		/// Counts the whole allocated payload plus the three framing bytes, whether or not every
		/// byte was written.
		/// </summary>
		public int Length
		{
			get {return 3 + m_length;}
		}

		public bool ReadOnly
		{
			get {return m_isReadOnly;}
		}

		private void EnsurePermission()
		{
			if (m_isReadOnly)
				throw new ApplicationException("Le message est en lecture seule");
		}

		private void EnsureCapacity(int length)
		{
			if (m_offset + length > MAX_BUFFER_SIZE)
				throw new ApplicationException("Le message ne doit pas depasser 1024 bytes.");
		}

		public void AppendString(string value)
		{
			if (value == null)
				throw new ArgumentNullException("value");
			
			Append(BytesManager.Encoding.GetBytes(value));
		}

		public void AppendFloat(ushort value)
		{
			Append(System.BitConverter.GetBytes(value));
		}

		public void AppendFloat(float value)
		{
			Append(System.BitConverter.GetBytes(value));
		}

		public void AppendInt(int value)
		{
			Append(System.BitConverter.GetBytes(value));
		}

		public void AppendLong(long value)
		{
			Append(System.BitConverter.GetBytes(value));
		}

		/// <summary>
		/// Writes straight into the array; unlike Append, it checks neither the read-only flag nor
		/// MAX_BUFFER_SIZE, so only the array bound limits it.
		/// </summary>
		public void AppendByte(byte value)
		{
			m_data[m_offset] = value;
			m_offset ++;
		}

		public void AppendBool(bool value)
		{
			m_data[m_offset] = System.Convert.ToByte(value);
			m_offset ++;
		}

		public void AppendUshort(ushort value)
		{
			Append(System.BitConverter.GetBytes(value));
		}

		internal void Append(byte[] b)
		{
			if (b == null)
				throw new ArgumentNullException("b");

			EnsurePermission();
			EnsureCapacity(b.Length);
			
			Array.Copy(b, 0, m_data, m_offset, b.Length);
			m_offset += b.Length;
		}

		internal void Append(byte[] b, int start, int length)
		{
			if (b == null)
				throw new ArgumentNullException("b");

			EnsurePermission();
			EnsureCapacity(length);
			
			Array.Copy(b, start, m_data, m_offset, length);
			m_offset += length;
		}

		public string GetString(int chars)
		{
			return GetString(chars, true);
		}

		/// <summary>
		/// Decodes chars bytes from the cursor with BytesManager.Encoding and trims surrounding
		/// whitespace, which strips the PadRight padding that senders add. With moveOffset false,
		/// the cursor stays put so the same field can be read again.
		/// </summary>
		public string GetString(int chars, bool moveOffset)
		{
			string ret = BytesManager.Encoding.GetString(m_data, m_offset, chars);
			if (moveOffset)
				m_offset += chars;
			return ret.Trim();
		}

		/// <summary>
		/// Any non-zero byte reads as true.
		/// </summary>
		public bool       GetBool()
		{
			bool ret = System.Convert.ToBoolean(m_data[m_offset]);
			m_offset ++;
			return ret;
		}

		public byte       GetByte()
		{
			byte ret = m_data[m_offset];
			m_offset ++;
			return ret;
		}

		public ushort     GetShort()
		{
			ushort ret = System.BitConverter.ToUInt16(m_data, m_offset);
			m_offset += 2;
			return ret;
		}

		public float      GetFloat()
		{
			float ret = System.BitConverter.ToSingle(m_data, m_offset);
			m_offset += 4;
			return ret;
		}
	}
}
