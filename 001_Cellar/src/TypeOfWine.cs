namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Cette classe détermine un type de vin comme blanc, rouge, rosé
	/// </summary>
	public class TypeOfWine:BaseItem
	{
		internal TypeOfWine()
		{}

		public override ObjectType ObjectType
		{
			get{return ObjectType.TypeOfWine;}
		}

		#region Empty

		private static	TypeOfWine	m_empty	= new TypeOfWine();

		internal static TypeOfWine Empty
		{
			get 
			{
				// A shared instance. Each read resets the UID and name, so caller edits to it do
				// not survive the next read.
				m_empty.SetSystemUID(Constants.EMPTY_UID);
				m_empty.Name=" ";
				return m_empty;
			}
		}
		#endregion
	}
}
