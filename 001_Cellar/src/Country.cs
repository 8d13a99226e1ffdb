namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Cellar Country
	/// </summary>
	public class Country : BaseItem
	{
		internal Country() 
		{
		}

		/// <summary>
		/// Get the object type
		/// </summary>
		/// <returns></returns>
		public override ObjectType ObjectType
		{
			get { return ObjectType.Country; } 
		}

		/// <summary>
		/// Get the empty item
		/// </summary>
		/// <returns></returns>
		/// <remarks></remarks>
		internal static Country Empty
		{
			get 
			{				
				// Reset on each read so the single shared instance keeps the empty UID and
				// one-space name.
				m_empty.SetSystemUID(Constants.EMPTY_UID);
				m_empty.Name = " ";
				return m_empty;
			}
		}
		private static Country m_empty = new Country();
	}
}
