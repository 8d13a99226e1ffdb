namespace MibeTo.Mobile.Framework
{
	/// <summary>
	///Define a name
	/// </summary>
	public class Name : BaseItem
	{
		/// <summary>
		/// Initialize the object
		/// </summary>
		internal Name()
		{
		}

		public override ObjectType ObjectType
		{
			get{return ObjectType.Name;}
		}

		static Name m_empty = new Name();
		/// <summary>
		/// Returns one shared instance and resets its uid and name on every access, so a caller's
		/// changes do not survive the next call.
		/// </summary>
		static internal Name Empty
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
