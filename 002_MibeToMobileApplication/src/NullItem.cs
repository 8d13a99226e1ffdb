/*
 * Empty lazily creates one shared NullItem and returns it on every call; it stands for an empty
 * value and displays as (Vide) through ToString.
 */
namespace MibeTo.Mobile.Application
{
	public class NullItem
	{
		private static NullItem m_item = null;
		#region Singleton
		public static NullItem Empty
		{
			get
			{
				if(m_item == null)
				{
					m_item = new NullItem();
				}

				return m_item;
			}
		}
		#endregion

		#region ToString
		public override string ToString()
		{
			return "(Vide)";
		}
		#endregion
	}
}
