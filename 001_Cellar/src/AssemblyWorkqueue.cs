using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// Holds pending add and remove changes for one Wine's assemblies until Apply commits them.
	/// </summary>
	public sealed class AssemblyWorkqueue
	{
		internal AssemblyWorkqueue(Wine wine)
		{
			m_wine=wine;
		}
		/// <summary>
		/// Apply change
		/// </summary>
		public void Apply(bool addToSyncQueue)
		{
			for(int i=0;i<m_list.Count;i++)
			{
				AssemblyWorkqueueItem item=(AssemblyWorkqueueItem)m_list[i];
				if(item.ItemType==WorkqueueItemType.Add)
				{
					// Wine is assigned before Save so the stored assembly carries its owner.
					item.Item.Wine=m_wine;
					if(addToSyncQueue) item.Item.SendToSyncQueue();
					item.Item.Save();
					// Contains check keeps an assembly from being listed twice.
					if(!m_wine.Assemblies.Contains(item.Item))
						m_wine.Assemblies.Add(item.Item);
					
				}
				else if(item.ItemType==WorkqueueItemType.Remove)
				{
					// Owner is cleared before Save, mirroring the add branch.
					item.Item.Wine=null;
					item.Item.SendToDeleteQueue();
					item.Item.Save();
					if(m_wine.Assemblies.Contains(item.Item))
						 m_wine.Assemblies.Remove(item.Item);
				}
			}
			// Sorting after all changes keeps the list highest Percent first.
			m_wine.Assemblies.Sort(new AssemblyComparer());
			m_wine.FirePropertyChange("AssemblyWorkqueue");
			// Emptying the queue after commit means a second Apply repeats no saves.
			Clear();
		}
		/// <summary>
		/// Item
		/// </summary>
		public AssemblyWorkqueueItem this[int index]
		{
			get	{return (AssemblyWorkqueueItem)m_list[index];}
		}
		/// <summary>
		/// Set Assembly state
		/// </summary>
		/// <param name="type"></param>
		/// <param name="target"></param>
		public void Set(WorkqueueItemType type,Assembly target)
		{
			// A duplicate or None request returns early, so no change notification fires.
			if(type==WorkqueueItemType.None) return;
			if(Get(type,target)!=null) return;
			if(type==WorkqueueItemType.Add)
			{
				// A new Add cancels a pending Remove, and the reverse; the queue holds at most one
				// entry per assembly.
				Remove(WorkqueueItemType.Remove,target);
				m_list.Add(new AssemblyWorkqueueItem(target,type));
			}
			else if(type==WorkqueueItemType.Remove)
			{
				Remove(WorkqueueItemType.Add,target);
				m_list.Add(new AssemblyWorkqueueItem(target,type));
			}
			m_wine.FirePropertyChange("AssemblyWorkqueue");
		}
		/// <summary>
		/// Remove Assembly fron queue
		/// </summary>
		/// <param name="type"></param>
		/// <param name="target"></param>
		public void Remove(WorkqueueItemType type,Assembly target)
		{
			// Only the first match is removed, which suffices because Set allows one entry per
			// assembly; no match is a no-op.
			for(int i=0;i<m_list.Count;i++)
			{
				AssemblyWorkqueueItem item=(AssemblyWorkqueueItem)m_list[i];
				if(item.ItemType==type && item.Item==target)
				{
					m_list.RemoveAt(i);
					return;
				}
			}
		}
		/// <summary>
		/// Get state of an Assembly
		/// </summary>
		/// <param name="target"></param>
		/// <returns></returns>
		public WorkqueueItemType GetType(Assembly target)
		{
			// Returns None when the assembly has no pending change.
			for(int i=0;i<m_list.Count;i++)
			{
				AssemblyWorkqueueItem item=(AssemblyWorkqueueItem)m_list[i];
				if(item.Item==target)
				{
					return item.ItemType;
				}
			}
			return WorkqueueItemType.None;
		}
		/// <summary>
		/// Get state
		/// </summary>
		/// <returns></returns>
		public AssemblyWorkqueueItem Get(WorkqueueItemType type,Assembly target)
		{
			for(int i=0;i<m_list.Count;i++)
			{
				AssemblyWorkqueueItem item=(AssemblyWorkqueueItem)m_list[i];
				if(item.ItemType==type && item.Item==target)
				{
					return item;
				}
			}
			return null;
		}
		/// <summary>
		/// Reset state
		/// </summary>
		public void Clear()
		{
			m_list.Clear();
		}
		/// <summary>
		/// The count of items
		/// </summary>
		public int Count
		{
			get 
			{
				return m_list.Count;
			}
		}
		/// <summary>
		/// Get the Count of items that are scheduled as added
		/// </summary>
		public int ItemAdded
		{
			get 
			{
				int r=0;
				for(int i=0;i<m_list.Count;i++)
				{
					AssemblyWorkqueueItem item=(AssemblyWorkqueueItem)m_list[i];
					if(item.ItemType==WorkqueueItemType.Add) r++;
				}
				return r;
			}
		}
		/// <summary>
		/// Get the Count of items that are scheduled as deleted
		/// </summary>
		public int ItemRemoved
		{
			get 
			{
				int r=0;
				for(int i=0;i<m_list.Count;i++)
				{
					AssemblyWorkqueueItem item=(AssemblyWorkqueueItem)m_list[i];
					if(item.ItemType==WorkqueueItemType.Remove) r++;
				}
				return r;
			}
		}
		/// <summary>
		/// The Wine object holder
		/// </summary>
		public Wine Wine
		{
			get {
				return m_wine;
			}
		}
		private ArrayList m_list=new ArrayList();
		private Wine m_wine=null;

	}
}
