/*
 * Reads a file as a sequence of records, each a 4-byte header holding a 16-bit code and a 16-bit
 * data length, followed by that many data bytes. After Open, callers loop on ReadHeader, then
 * either ReadData to load the record's bytes into a BytesManager or MoveNextRecord to skip them;
 * Close releases the stream.
 */
using System;
using System.IO;
using System.Text;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// File reader
	/// </summary>
	internal class DocumentReader
	{
		private string m_filePath = string.Empty;
		private bool m_read = false;
		private long m_fileLength;
		private FileStream m_fs;
		private RecordHeader m_recordHeader;
		private BytesManager m_byteManager;
		private long m_position;

		public DocumentReader()
		{
		}

		/// <summary>
		/// Open the document
		/// </summary>
		/// <param name="filePath">Path</param>
		public void Open(string filePath)
		{
			m_filePath = filePath;
			m_fs = new FileStream(filePath,FileMode.Open, FileAccess.Read);
			m_fileLength = m_fs.Length;
		}

		/// <summary>
		/// Close the document
		/// </summary>
		public void Close()
		{
			if (m_fs != null)
			{
				m_fs.Close();
				m_fs = null;
			}
		}

		/// <summary>
		/// Read the record header
		/// </summary>
		/// <returns>True if read with succes</returns>
		public bool ReadHeader()
		{
			// Needs 4 bytes for the header; on fewer, returns false and leaves the previous header
			// in place.
			if (m_fs.Position + 4 <= m_fileLength)
			{
				UInt16 code = 0;
				UInt16 length = 0;
				Byte[] data = new Byte[2];

				m_fs.Read(data, 0, 2);
				code = BitConverter.ToUInt16(data, 0);

				m_fs.Read(data, 0, 2);
				length = BitConverter.ToUInt16(data, 0);

				m_recordHeader = new RecordHeader(code, length);
			
				m_read = true;
			}
			else
			{
				m_read = false;
			}

			return m_read;
		}

		public string ReadKey(long position)
		{
			long actual = m_fs.Position;
			m_fs.Seek(position, SeekOrigin.Begin);
			Byte[] data = new Byte[4];
			m_fs.Read(data, 0, 4);
			// Returns to the saved position so the sequential record walk is not disturbed by this
			// lookup.
			m_fs.Seek(actual, SeekOrigin.Begin);

			return System.Text.Encoding.Default.GetString(data, 0, data.Length);
		}

		public long Position
		{
			get{return m_fs.Position;}
		}

		/// <summary>
		/// Move to the next record
		/// </summary>
		public void MoveNextRecord()
		{
			// Skips the data bytes from the current position, so it must follow ReadHeader and not
			// ReadData, or it skips into the next record.
			m_fs.Seek(m_recordHeader.Length, SeekOrigin.Current);
		}

		public long Offset
		{
			get{return m_position;}
		}

		/// <summary>
		/// Read the record data
		/// </summary>
		/// <returns>True if read with succes</returns>
		public bool ReadData()
		{
			bool read = false;
			m_byteManager = null;

			// A zero-length record returns false with Data null and the stream not advanced.
			if (m_recordHeader.Length > 0)
			{
				// Captured before reading, so Offset gives where this record's data starts.
				m_position = m_fs.Position;

				Byte[] data = new Byte[m_recordHeader.Length];
				m_fs.Read(data, 0, data.Length);
			
				m_byteManager = new BytesManager(data);
			
				read = true;
			}

			return read;
		}
		
		public RecordHeader RecordHeader
		{
			get{return m_recordHeader;}
		}

		public BytesManager Data
		{
			get{return m_byteManager;}
		}
	}
}
