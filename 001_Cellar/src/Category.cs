namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Category type object. Use to determine wine category
	/// </summary>
	public class Category:BaseItem
	{
		internal Category(){}
		public override ObjectType ObjectType
		{
			get {return ObjectType.Category;}
		}
		private static Category m_empty=new Category();
		/// <summary>
		/// Shared instance. Each read resets its UID and name, so changes made through it do not
		/// last.
		/// </summary>
		static internal Category Empty
		{
			get
			{
				m_empty.SetSystemUID(Constants.EMPTY_UID);
				m_empty.Name=" ";
				return m_empty;
			}
		}
	}
}
