using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Define the note workqueue
	/// </summary>
	public sealed class NoteWorkqueue
	{
		private ArrayList		m_list		= new ArrayList();
		private Wine			m_wine		= null;

		/// <summary>
		/// Apply workqueue
		/// </summary>
		internal NoteWorkqueue(Wine wine)
		{
			m_wine = wine;
		}

		/// <summary>
		/// Apply the workqueue
		/// </summary>
		public void Apply(bool addToSyncQueue)
		{
			// Items run in queue order. Set keeps at most one entry per note, so a note is never
			// both added and removed in one pass.
			for (int i=0; i<m_list.Count; i++)
			{
				NoteWorkqueueItem wqItem = (NoteWorkqueueItem)m_list[i];
				if (wqItem.ItemType == WorkqueueItemType.Add)
				{
					// The note is attached to this wine before queuing and saving, and the
					// Contains check stops a note already listed from being added twice.
					wqItem.Item.Wine = m_wine;
					if (addToSyncQueue)
					{
						wqItem.Item.SendToSyncQueue();
					}
					wqItem.Item.Save();

					if (!m_wine.Notes.Contains(wqItem.Item))
					{
						m_wine.Notes.Add(wqItem.Item);
					}
				}
				else if (wqItem.ItemType == WorkqueueItemType.Remove)
				{
					// The note is detached and queued for deletion before Save. A note missing
					// from Notes is still saved; only the list removal is skipped.
					wqItem.Item.Wine = null;
					wqItem.Item.SendToDeleteQueue();
					wqItem.Item.Save();

					if (m_wine.Notes.Contains(wqItem.Item))
					{
						m_wine.Notes.Remove(wqItem.Item);
					}
				}
			}

			// The sort and the change event run once, after every item. An exception above skips
			// Clear, so the queue keeps every item, including ones already saved.
			m_wine.Notes.Sort(new NoteComparer());
			m_wine.FirePropertyChange("NoteWorkqueue");
			this.Clear();
		}

		/// <summary>
		/// Get the item in the queue with the specified index
		/// </summary>
		public NoteWorkqueueItem this[int index]
		{
			get{return (NoteWorkqueueItem)m_list[index];}
		}

		/// <summary>
		/// Put an item in the queue
		/// </summary>
		/// <param name="type">The type</param>
		/// <param name="target">The target</param>
		public void Set(WorkqueueItemType type, Note target)
		{
			// None, and a request already queued, both return without firing a change event.
			if (type == WorkqueueItemType.None)
				return;

			if (Get(type, target) != null)
			{
				return;
			}
			
			// Queuing Add cancels a pending Remove of the same note, and the reverse, so each note
			// has at most one entry.
			if (type == WorkqueueItemType.Add)
			{
				Remove(WorkqueueItemType.Remove, target);
				m_list.Add(new NoteWorkqueueItem(target, type));
			}
			else if (type == WorkqueueItemType.Remove)
			{
				Remove(WorkqueueItemType.Add, target);
				m_list.Add(new NoteWorkqueueItem(target, type));
			}
			m_wine.FirePropertyChange("NoteWorkqueue");
		}

		/// <summary>
		/// Remove an item in the queue
		/// </summary>
		/// <param name="type">The type</param>
		/// <param name="target">The target</param>
		public void Remove(WorkqueueItemType type, Note target)
		{
			// Only the first match is removed; Set prevents a second entry of the same type and
			// note.
			for (int i = 0; i < m_list.Count; i++)
			{
				NoteWorkqueueItem item = (NoteWorkqueueItem)m_list[i];
				if (item.ItemType == type && item.Item == target)
				{
					m_list.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Get the item type
		/// </summary>
		/// <param name="target">TArget</param>
		/// <returns>Type</returns>
		public new WorkqueueItemType GetType(Note target)
		{
			// Returns None when the note is not queued.
			foreach (NoteWorkqueueItem item in m_list)
			{
				if (item.Item == target)
				{
					return item.ItemType;
				}
			}
			return WorkqueueItemType.None;
		}

		/// <summary>
		/// Get the workqueue item
		/// </summary>
		/// <param name="type">The type</param>
		/// <param name="target">The target</param>
		/// <returns>An item</returns>
		public NoteWorkqueueItem Get(WorkqueueItemType type, Note target)
		{
			foreach (NoteWorkqueueItem item in m_list)
			{
				if (item.ItemType == type
					&& item.Item == target)
				{
					return item;
				}
			}
			return null;
		}

		/// <summary>
		/// Clear the workqueue
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Get the number of item in the queue
		/// </summary>
		public int Count
		{
			get{return m_list.Count;}
		}

		/// <summary>
		/// Get the number of item added in the queue
		/// </summary>
		public int ItemAdded
		{
			get{
				return 0;}
		}

		/// <summary>
		/// Get the number of itemremoved in the queue
		/// </summary>
		public int ItemRemoved
		{
			get{return 0;}
		}

		/// <summary>
		/// Get the related wine
		/// </summary>
		public Wine Wine
		{
			get{return m_wine;}
		}
	}
}
