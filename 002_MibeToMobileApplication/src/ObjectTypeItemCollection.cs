/*
 * Ordered list of ObjectTypeItem objects. Add accepts duplicates, and the indexer throws
 * ArgumentOutOfRangeException outside 0..Count-1.
 */
using System;
using System.Collections;

namespace MibeTo.Mobile.Application
{
	internal class ObjectTypeItemCollection
	{
		private ArrayList m_list = new ArrayList();

		#region Constructeur
		public ObjectTypeItemCollection()
		{
		}
		#endregion

		#region Add
		public void Add(ObjectTypeItem item)
		{
			m_list.Add(item);
		}
		#endregion

		#region Propriétés
		public int Count
		{
			get { return this.m_list.Count; }
		}

		public ObjectTypeItem this[int index]
		{
			get 
			{
				if(index > -1 && index < m_list.Count)
				{
					return (ObjectTypeItem) m_list[index];
				}
				throw new ArgumentOutOfRangeException();
			}
		}
		#endregion

		#region Informations
		/// <summary>
		/// Matches on Type, not on the instance: two items with the same Type but different display
		/// text count as equal.
		/// </summary>
		public bool Contains(ObjectTypeItem item)
		{
			for(int i = 0; i < this.m_list.Count; i++)
			{
				if(((ObjectTypeItem)this.m_list[i]).Type == item.Type)
				{
					return true;
				}
			}
			return false;
		}
		#endregion
	}
}
