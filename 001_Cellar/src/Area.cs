/*
 * A named item tagged ObjectType.Area. Empty returns one shared instance.
 */
namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Area type object. 
	/// </summary>
	public class Area : BaseItem
	{
		internal Area(){}
		public override ObjectType ObjectType
		{
			get {return ObjectType.Area;}
		}
		private static Area m_empty=new Area();
		static internal Area Empty
		{
			get 
			{
				// Each access resets the UID and name; setting Name also marks the shared instance
				// as Update.
				m_empty.SetSystemUID(Constants.EMPTY_UID);
				m_empty.Name=" ";
				return m_empty;
			}
		}
	}
}
