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
		static internal Name Empty
		{
			get
			{
				m_empty.SetSystemUID("0000");
				m_empty.Name = " ";
				return m_empty;
			}
		}
	}
}
