using System;
using System.IO;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Define a image
	/// </summary>
	public class Image : BaseObject, IDisposable
	{
		/// <summary>
		/// Contain the stream of the image
		/// </summary>
		MemoryStream m_stream = null;

		/// <summary>
		/// Initialize the object
		/// </summary>
		public Image()
		{
		}

		public override ObjectType ObjectType
		{
			get{return ObjectType.Image;}
		}

		/// <summary>
		/// Check if the image is actually loaded
		/// </summary>
		public bool IsLoaded
		{
			get{return m_stream != null;}
		}

		/// <summary>
		/// Set the path to the image
		/// </summary>
		/// <param name="imagePath">The path</param>
		public void SetPath(string imagePath)
		{
			if (File.Exists(imagePath))
			{
				System.IO.FileInfo fi = new FileInfo(imagePath);

				// Only New images up to 64512 bytes are read, so Length fits in a ushort. Other
				// images are ignored without error.
				if (this.State == ObjectState.New
					&& fi.Length <= 64512)
				{
					FileStream imagefile = null;

					try
					{
						imagefile = new FileStream(imagePath, FileMode.Open, FileAccess.Read, FileShare.Read);

						Byte[] rawData = new Byte[imagefile.Length];
						imagefile.Read(rawData, 0, rawData.Length);

						// The bytes are copied first, so the source file is released before the
						// MemoryStream wraps them.
						imagefile.Close();

						m_stream = new MemoryStream(rawData);
					}
					catch
					{
						// Any read failure leaves the image unloaded.
						if (imagefile != null)
							imagefile.Close();
						imagefile = null;
						m_stream = null;
					}
				}

				fi = null;
			}
		}

		/// <summary>
		/// Get the associated image
		/// </summary>
		/// <returns>An image</returns>
		public System.Drawing.Image GetImage()
		{
			System.Drawing.Image returned = null;
			if (m_stream != null)
			{
				try
				{
					// A stream that cannot be decoded gives null instead of throwing.
					returned = new System.Drawing.Bitmap(m_stream);
				}
				catch
				{
					returned = null;
				}
			}

			return returned;
		}

		/// <summary>
		/// Get the lenght of the image
		/// </summary>
		public override ushort Length
		{
			get
			{
				if (m_stream != null)
				{
					// The image bytes follow the base part, so both sizes add up in the ushort
					// record length.
					return (ushort)(base.Length + (ushort)m_stream.Length);
				}
				else
				{
					return base.Length;
				}
			}
		}

		/// <summary>
		/// Write the image
		/// </summary>
		/// <param name="manager">The byte manager</param>
		/// <returns>True if written with succes</returns>
		internal override bool Write(BytesManager manager)
		{
			base.Write(manager);
			if (m_stream != null)
			{
				manager.Write(m_stream.ToArray());
			}

			return true;
		}

		/// <summary>
		/// Load the image
		/// </summary>
		/// <param name="manager">The byte manager</param>
		/// <returns>True if loaded with succes</returns>
		internal override bool Load(BytesManager manager)
		{
			base.Load(manager);
			m_stream = new MemoryStream(manager.GetBytes((int)base.Length));

			return true;
		}

		public void Dispose()
		{
			if (m_stream != null)
			{
				m_stream.Close();
				m_stream = null;
			}
		}

		/// <summary>
		/// True indicate that the object can be updated, otherwise it can only be manipulated as new.
		/// </summary>
		public override bool AllowUpdate
		{
			// Images are only ever written as new records, never rewritten in place.
			get{return false;}
		}
	}
}
