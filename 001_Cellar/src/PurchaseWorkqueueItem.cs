/*
 * Holds one sale together with the action queued for it; both values are fixed by the constructor
 * and only read afterwards.
 */
namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Item de la session de travail
	/// </summary>
	public sealed class PurchaseWorkqueueItem
	{
		internal PurchaseWorkqueueItem(PurchaseSales sales, WorkqueueItemType type)
		{
			m_sales = sales;
			m_type = type;
		}


		public WorkqueueItemType ItemType
		{
			get{return m_type;}
		}

		public PurchaseSales Item
		{
			get{return m_sales;}
		}
		private	WorkqueueItemType	m_type	= WorkqueueItemType.Add;
		private PurchaseSales		m_sales	= null;
	}
}
