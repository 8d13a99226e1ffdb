namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Item de la session de travail
	/// </summary>
	public sealed class RackItemWorkqueueItem
	{
		/// <summary>
		/// Pairs a rack slot with the action to perform on it. Both are set at construction and are
		/// read-only afterwards.
		/// </summary>
		internal RackItemWorkqueueItem(RackItem item, WorkqueueItemType type)
		{
			m_item = item;
			m_type = type;
		}

		/// <summary>
		/// Obtient le type d'action pour cet item
		/// </summary>
		public WorkqueueItemType ItemType
		{
			get{return m_type;}
		}

		/// <summary>
		/// Obtient l'élément associé dans la session de travail
		/// </summary>
		public RackItem Item
		{
			get{return m_item;}
		}
		private	WorkqueueItemType m_type = WorkqueueItemType.Add;
		private	RackItem m_item = null;
	}
}
