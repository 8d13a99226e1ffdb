namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Cellar classification
	/// </summary>
	public class Classification : BaseItem
	{
		internal Classification()
		{
		}

		/// <summary>
		/// Get the object type
		/// </summary>
		/// <returns></returns>
		public override ObjectType ObjectType
		{
			get { return ObjectType.Classification; } 
		}

		/// <summary>
		/// Get the empty item
		/// </summary>
		/// <returns></returns>
		/// <remarks></remarks>
		internal static Classification Empty
		{
			get 
			{
				// Reapplied on every read, so the one shared instance gets its empty UID and blank
				// name back even if a caller changed them.
				m_empty.SetSystemUID(Constants.EMPTY_UID);
				m_empty.Name = " ";
				return m_empty;
			}
		}
		private static Classification m_empty = new Classification();
	}
}
