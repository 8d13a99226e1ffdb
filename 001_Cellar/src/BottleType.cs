/*
 * A named item tagged ObjectType.BottleType. Empty returns one shared, reset instance.
 */
namespace MibeTo.Mobile.Framework
{
	public class BottleType : BaseItem
	{
		internal BottleType(){}
		public override ObjectType ObjectType
		{
			get {return ObjectType.BottleType;}
		}
		private static BottleType m_empty=new BottleType();
		static internal BottleType Empty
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
