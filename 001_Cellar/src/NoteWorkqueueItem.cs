namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Define the note workqueue
	/// </summary>
	public sealed class NoteWorkqueueItem
	{
		/// <summary>
		/// Both fields are set only in the constructor and exposed read-only, so an entry's note
		/// and type never change once queued.
		/// </summary>
		private WorkqueueItemType m_type = WorkqueueItemType.Add;
		private Note m_note	= null;

		/// <summary>
		/// Apply workqueue
		/// </summary>
		internal NoteWorkqueueItem(Note note, WorkqueueItemType type)
		{
			m_note = note;
			m_type = type;
		}

		/// <summary>
		/// Get the note type
		/// </summary>
		public WorkqueueItemType ItemType
		{
			get{return m_type;}
		}

		/// <summary>
		/// Get the item note
		/// </summary>
		public Note Item
		{
			get{return m_note;}
		}
	}
}
