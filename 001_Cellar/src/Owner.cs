namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Define the owner
	/// </summary>
	public class Owner : Contact
	{
		/// <summary>
		/// Initialize the owner
		/// </summary>
		internal Owner()
		{
		}

		public override ObjectType ObjectType
		{
			get{return ObjectType.Owner;}
		}

		static Owner m_empty = new Owner();
		/// <summary>
		/// Every read resets the one shared instance's UID to EMPTY_UID and its Name to a single
		/// space.
		/// </summary>
		static internal Owner Empty
		{
			get
			{
				m_empty.SetSystemUID(Constants.EMPTY_UID);
				m_empty.Name = " ";
				return m_empty;
			}
		}
	}
}
