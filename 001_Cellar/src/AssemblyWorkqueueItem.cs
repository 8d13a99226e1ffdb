namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Immutable pairing of an assembly with its pending action; the constructor is internal to
	/// this library.
	/// </summary>
	public sealed class AssemblyWorkqueueItem
	{
		internal AssemblyWorkqueueItem(Assembly assembly,WorkqueueItemType type)
		{
			m_assembly=assembly;
			m_type=type;
		}
		/// <summary>
		/// The action type
		/// </summary>
		public WorkqueueItemType ItemType
		{
			get {return m_type;}
		}
		/// <summary>
		/// The target object
		/// </summary>
		public Assembly Item
		{
			get {return m_assembly;}
		}
		private WorkqueueItemType	m_type=WorkqueueItemType.Add;
		private Assembly			m_assembly=null;		

	}
}
