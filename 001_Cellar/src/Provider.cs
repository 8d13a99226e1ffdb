namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Define the provider
	/// </summary>
	public class Provider : Contact
	{
		/// <summary>
		/// Initialize the provider
		/// </summary>
		internal Provider()
		{
		}

		public override ObjectType ObjectType
		{
			get{return ObjectType.Provider;}
		}

		static Provider m_empty = new Provider();
		/// <summary>
		/// Every read resets the one shared instance's UID to EMPTY_UID and its Name to a single
		/// space.
		/// </summary>
		static internal Provider Empty
		{
			get{
				m_empty.SetSystemUID(Constants.EMPTY_UID);
				m_empty.Name = " ";
				return m_empty;}
		}
	}
}
