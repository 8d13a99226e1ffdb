/*
 * Holds Wine objects for data binding and raises ListChanged so bound controls refresh. ApplySort
 * copies the unsorted order into a snapshot, then reorders the inner list with BaseObjectComparer;
 * RemoveSort puts that snapshot back. A clear, insert, removal, replacement or bulk copy discards
 * the snapshot, so after such a change RemoveSort keeps the current order.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for BindingList.
	/// </summary>
	public class BindingList2 : CollectionBase, IBindingList
	{
		private ListChangedEventHandler onListChanged;
		private PropertyDescriptor m_sortProperty;
		private ListSortDirection m_sortDirection;
		/// <summary>
		/// The order before the first ApplySort; null when no sort is active or when the list has
		/// changed since that sort.
		/// </summary>
		private ArrayList m_originalList;
		/// <summary>
		/// A single Reset argument object, reused each time the list is cleared.
		/// </summary>
		private ListChangedEventArgs resetEvent = new 
			ListChangedEventArgs(ListChangedType.Reset, -1);
		private bool m_allowAddNew=false;

		public BindingList2() 
		{
		}

		public Wine this[string systemUid]
		{
			get
			{
				// Linear scan that returns the first Wine whose SystemUID matches, or null when
				// none does.
				for(int i=0; i<this.Count; i++)
				{
					if(((Wine)this.List[i]).SystemUID==systemUid)
					{
						return (Wine)this.List[i];
					}
				}
				return null;
			}
		}
		public Wine this[int index]
		{
			get
			{
				return (Wine)List[index];
			}
			set
			{
				List[index]=value;
			}
		}
		//
		//	Bulk copy doesn't call "Added"-event like normal collection
		//	would do.
		//	Raise ListChanged instead.
		//
		public void CopyFrom(ArrayList source, int index) 
		{
			// InsertRange on InnerList skips the per-item hooks, so the snapshot is cleared here.
			// The event carries the index of the first inserted item.
			InnerList.InsertRange(index, source);
			m_originalList = null;
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemAdded, index));
		}

		public int Add(Wine value)
		{
			return List.Add(value);
		}

		public int IndexOf(Wine value) 
		{
			return List.IndexOf(value);
		}

		public void Insert(int index, Wine value) 
		{
			List.Insert(index, value);
		}

		public void Remove(Wine value) 
		{
			List.Remove(value);
		}

		public bool Contains(Wine value) 
		{
			return List.Contains(value);
		}

		public void Notify()
		{
			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
		}

		#region IBindingList Members
		public virtual object AddNew()
		{
			return null;
		}

		protected virtual void SetAllowAddNew(bool value)
		{
			m_allowAddNew = value;
		}

		protected override void OnClearComplete()
		{
			// Respond to Clear method (raise ListChanged)
			m_originalList = null;
			OnListChanged(resetEvent);
		}

		protected override void OnInsertComplete(int index, object value) 
		{
			// Only the snapshot is cleared; inserts and removals raise no ListChanged here.
			m_originalList = null;
		}

		protected override void OnRemoveComplete(int index, object value) 
		{
			m_originalList = null;
		}

		// Respond to SetThing event - raise ItemChanged
		protected override void OnSetComplete(int index, object oldValue, 
			object newValue) 
		{
			// This is a reference comparison, so setting the same object again raises nothing.
			if(oldValue!=newValue)
			{
				m_originalList = null;
				OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
			}
		}

		public void AddIndex(PropertyDescriptor property)
		{
		}
		

		public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
		{
			m_sortProperty = property;
			m_sortDirection = direction;

			// The snapshot is taken only once, so after two sorts RemoveSort still returns to the
			// order before the first one.
			if(m_originalList==null)
			{
				SaveList();
			}

			DoSort();

			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
		}

		public bool AllowNew
		{
			get
			{
				return m_allowAddNew;
			}
		}

		public PropertyDescriptor SortProperty
		{
			get{return m_sortProperty;}
		}

		public int Find(PropertyDescriptor property, object key)
		{
			return 0;
		}

		public bool SupportsSorting
		{
			get{return true;}
		}

		public bool IsSorted
		{
			get{return m_sortProperty!=null;}
		}

		public bool AllowRemove
		{
			get{return false;}
		}

		public bool SupportsSearching
		{
			get {return false;}
		}

		public ListSortDirection SortDirection
		{
			get{return m_sortDirection;}
		}

		#endregion

		internal void DataObjectChanged(Wine wine)
		{
			// The raised index is the wine's current position, found with IndexOf.
			int index = List.IndexOf(wine);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemChanged, index));
		}

		internal void DataObjectCancelChanged(Wine wine)
		{
			int index = List.IndexOf(wine);
			// Removing through List runs OnRemoveComplete, which drops the snapshot, before
			// ItemDeleted is raised with the old position.
			List.RemoveAt(index);
			OnListChanged(new ListChangedEventArgs(ListChangedType.ItemDeleted, index));
		}

		#region IBindingList Members

		protected virtual void OnListChanged(ListChangedEventArgs ev) 
		{
			if (onListChanged != null) 
			{
				onListChanged(this, ev);
			}
		}

		public event ListChangedEventHandler ListChanged
		{
			add { onListChanged += value; }
			remove { onListChanged -= value; }
		}

		#endregion

		#region IBindingList Members


		public bool SupportsChangeNotification
		{
			get {return true;}
			
		}

		public bool AllowEdit
		{
			get {return false;}
		}

		public void RemoveSort()
		{
			// Clearing through List fires OnClearComplete, which nulls the field and raises a
			// Reset. The saved list still reaches ResetList as an argument and is added back
			// through InnerList with no further events.
			if(this.m_originalList!=null)
				this.ResetList(this.m_originalList);
			m_sortProperty = null;

			OnListChanged(new ListChangedEventArgs(ListChangedType.Reset, 0));
		}

		public void RemoveIndex(PropertyDescriptor property)
		{
		}


		#endregion


		private void DoSort()
		{
			// Sorting InnerList directly triggers no per-item hooks, so the snapshot survives and
			// ApplySort raises a single Reset afterwards.
			base.InnerList.Sort(new BaseObjectComparer(m_sortProperty, m_sortDirection));
		}

		private void SaveList()
		{
			m_originalList = new ArrayList(base.List);
		}

		private void ResetList(ArrayList newList)
		{
			base.List.Clear();
			base.InnerList.AddRange(newList);
		}

	}

}
