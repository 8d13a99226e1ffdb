using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	/// <summary>
	/// List of objects
	/// </summary>
	public class ObjectCollection
	{
		private ushort m_code;
		private ArrayList m_list;
		/// <summary>
		/// Maps SystemUID to list position for GetFast. Only Add fills it, and only while
		/// addFastIndex is true.
		/// </summary>
		private Hashtable m_listIndex = new Hashtable();
		internal bool addFastIndex = false;
		internal bool internalUse = false;
		/// <summary>
		/// Makes the first Sort() call sort. Only Sort() clears it; Add does not set it again.
		/// </summary>
		internal bool needSorting = true;

		/// <summary>
		/// Initialize the list
		/// </summary>
		/// <param name="code">Code of the object</param>
		internal ObjectCollection(ushort code)
		{
			m_code = code;
			m_list = new ArrayList();
		}

		/// <summary>
		/// Get the object at a specified index
		/// </summary>
		public BaseObject this[int index]
		{
			get{return (BaseObject)m_list[index];}
		}

		public object[] ToArray()
		{
			return m_list.ToArray();
		}

		/// <summary>
		/// Get the code of the collection
		/// </summary>
		public ushort Code
		{
			get{return m_code;}
		}

		/// <summary>
		/// Get the count of items
		/// </summary>
		public int Count
		{
			get{return m_list.Count;}
		}

		/// <summary>
		/// Get an object associated to 
		/// </summary>
		/// <param name="systemUid">System uid</param>
		/// <returns>An objet, otherwise null</returns>
		public BaseObject Get(string systemUid)
		{
			// Linear scan by SystemUID; the first match wins.
			for(int i = 0; i < m_list.Count; i++)
			{
				if (((BaseObject)m_list[i]).SystemUID == systemUid)
				{
					return (BaseObject)m_list[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Get an object associated to a parent
		/// </summary>
		/// <param name="parentSystemUid">Parent system uid</param>
		/// <returns>An objet, otherwise null</returns>
		internal BaseObject GetFromParentUid(string parentSystemUid)
		{
			for(int i = 0; i < m_list.Count; i++)
			{
				// Matches on LinkedSystemUid, so it returns the first object linked to the given
				// parent.
				if (((BaseObject)m_list[i]).LinkedSystemUid == parentSystemUid)
				{
					return (BaseObject)m_list[i];
				}
			}

			return null;
		}

		/// <summary>
		/// Get an object associated to 
		/// </summary>
		/// <param name="systemUid">System uid</param>
		/// <returns>An objet, otherwise null</returns>
		internal BaseObject GetFast(string systemUid)
		{
			// Positions stored here are not updated by Remove or Sort, nor cleared by Dispose.
			object index = m_listIndex[systemUid];
			if (index != null)
			{
				return (BaseObject)m_list[Convert.ToInt32(index)];
			}
			return null;
		}

		/// <summary>
		/// Replace the object having the same system uid
		/// </summary>
		/// <param name="obj">The object</param>
		internal void Set(BaseObject obj)
		{
			// Does nothing when no object has that uid.
			for(int i = 0; i < m_list.Count; i++)
			{
				if (((BaseObject)m_list[i]).SystemUID == obj.SystemUID)
				{
					m_list[i] = obj;
					return;
				}
			}
		}

		/// <summary>
		/// Check if the object is contained in the list
		/// </summary>
		/// <returns>True if the object is contained in the list</returns>
		public bool Contains(BaseObject obj)
		{
			for(int i = 0; i < m_list.Count; i++)
			{
				// Compares uids, not references, so a different instance with the same uid counts
				// as contained.
				if (((BaseObject)m_list[i]).SystemUID == obj.SystemUID)
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Add an object to the list
		/// </summary>
		internal void Add(BaseObject obj)
		{
			m_list.Add(obj);
			if (addFastIndex)
			{
				// Hashtable.Add throws on a uid that is already indexed.
				m_listIndex.Add(obj.SystemUID, m_list.Count - 1);
			}
		}

		internal void ClearFastIndex()
		{
			m_listIndex.Clear();
		}

		/// <summary>
		/// Remove an object to the list
		/// </summary>
		internal void Remove(BaseObject obj)
		{
			for(int i = 0; i < m_list.Count; i++)
			{
				if (((BaseObject)m_list[i]).SystemUID == obj.SystemUID)
				{
					m_list.RemoveAt(i);
					return;
				}
			}
		}

		/// <summary>
		/// Dispose the list
		/// </summary>
		internal void Dispose()
		{
			m_list.Clear();
		}

		/// <summary>
		/// Always sorts and leaves needSorting as it is.
		/// </summary>
		internal void Sort(IComparer comparer)
		{
			m_list.Sort(comparer);
		}

		public void Sort()
		{
			if (needSorting)
			{
				m_list.Sort(new BaseObjectComparer());
				needSorting = false;
			}
		}
	}
}
