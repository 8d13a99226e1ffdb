using System;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Define a image
	/// </summary>
	public class ImageHeader : BaseObject
	{
		/// <summary>
		/// Initialize the object
		/// </summary>
		protected internal ImageHeader()
		{
		}

		/// <summary>
		/// Get the record length
		/// </summary>
		public override ushort Length
		{
			get{return base.Length;}
		}

		/// <summary>
		/// Write the image
		/// NOT SUPPORTED
		/// </summary>
		/// <param name="manager">The byte manager</param>
		/// <returns>NOT SUPPORTED</returns>
		internal override bool Write(BytesManager manager)
		{
			// Always throws, so an ImageHeader can never be written through a BytesManager and
			// must be kept out of the normal record write path.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Load the image
		/// NOT SUPPORTED
		/// </summary>
		/// <param name="manager">The byte manager</param>
		/// <returns>NOT SUPPORTED</returns>
		internal override bool Load(BytesManager manager)
		{
			// Loading throws as well, so this record cannot be read back either.
			throw new NotSupportedException();
		}
	}
}
