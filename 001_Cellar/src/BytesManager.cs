/*
 * Reads and writes a fixed-size byte buffer through one cursor. Each Write stores a value at the
 * cursor and each Get reads one there, and both move the cursor by the value's width, so fields
 * come back only in the order and widths they were written. Numbers go through BitConverter and so
 * use the machine's byte order. Strings use a code page with one byte per character. The buffer
 * never grows, and a write past its end throws.
 */
using System;

namespace MibeTo.Mobile.Framework {
	public class BytesManager {

		#region Fields

		private byte[] m_bytes;
		private int m_position;

		// Page de code mono-octet de l'appareil : un caractère = un octet
		internal static readonly System.Text.Encoding Encoding = System.Text.Encoding.GetEncoding(1252);

		#endregion

		#region Constructors

		internal BytesManager(int size) {
			m_bytes = new byte[size];
			m_position = 0;
		}

		internal BytesManager(byte[] bytes) {
			m_bytes = bytes;
			m_position = 0;
		}
		#endregion

		#region Publics Methodes

		/// <summary>
		/// Returns the buffer itself, not a copy.
		/// </summary>
		public byte[] GetBytes() {
			return m_bytes;
		}

		/// <summary>
		/// Copies from start to the end of the buffer; for example, a 10-byte buffer with start 4
		/// gives a new 6-byte array.
		/// </summary>
		public byte[] GetBytes(int start) {
			byte[] dest = new byte[m_bytes.Length - start];
			Array.Copy(m_bytes, start, dest, 0, dest.Length);
			return dest;
		}

		#endregion

		#region Internal Writers

		public int Position {
			get { return m_position; }
		}

		/// <summary>
		/// Writes exactly one byte per character, with no length prefix and no padding.
		/// </summary>
		public void Write(string value) {
			Write(Encoding.GetBytes(value));
		}

		public void Write(bool value) {
			m_bytes[m_position] = Convert.ToByte(value);
			m_position += 1;
		}

		// 1 byte -  byte
		public void Write(byte value) {
			m_bytes[m_position] = value;
			m_position += 1;
		}

		// 2 bytes - unsigned short
		public void Write(ushort value) {
			Write(BitConverter.GetBytes(value));
		}

		// 4 bytes - float
		public void Write(float value) {
			Write(BitConverter.GetBytes(value));
		}

		// 8 bytes -unsigned long			
		public void Write(ulong value) {
			Write(BitConverter.GetBytes(value));
		}

		public void Write(byte[] b) {
			Array.Copy(b, 0, m_bytes, m_position, b.Length);
			m_position += b.Length;
		}

		#endregion

		#region Internal Readers

		/// <summary>
		/// Reads a fixed width of chars bytes and trims the padding, so the cursor moves by chars
		/// even when the text is shorter.
		/// </summary>
		public string GetString(int chars) {
			string result = Encoding.GetString(m_bytes, m_position, chars);
			m_position += chars;
			return result.Trim();
		}

		public bool GetBool() {
			bool val = Convert.ToBoolean(m_bytes[m_position]);
			m_position += 1;
			return val;
		}

		public byte GetByte() {
			byte val = m_bytes[m_position];
			m_position += 1;
			return val;
		}

		public ushort GetShort() {
			ushort val = BitConverter.ToUInt16(m_bytes, m_position);
			m_position += 2;
			return val;
		}

		public float GetFloat() {
			float val = BitConverter.ToSingle(m_bytes, m_position);
			m_position += 4;
			return val;
		}

		#endregion
	}
}
