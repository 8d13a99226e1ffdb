/*
 * Keeps the index entries of one object type in a hashtable keyed by primary key, offering lookup,
 * removal, enumeration and a search on foreign key.
 */
using System;
using System.Collections;

namespace MibeTo.Mobile.Framework
{
	internal class Table
	{
		public Table(UInt16 code)
		{
			m_index = new Hashtable();
			m_code = code;
		}

		public UInt16 Code
		{
			get{return m_code;}
		}

		public void Set(Index index)
		{
			// Hashtable.Add throws ArgumentException when the primary key is already present, so
			// each key can be set only once.
			m_index.Add(index.PrimaryKey,index);
		}

		public Index Get(string primaryKey)
		{
			return (Index)m_index[primaryKey];
		}

		public bool Contains(string primaryKey)
		{
			return m_index.ContainsKey(primaryKey);
		}

		public void Remove(string primaryKey)
		{
			m_index.Remove(primaryKey);
		}

		/// <summary>
		/// Scans every entry; an empty list means no index carries that foreign key.
		/// </summary>
		public ArrayList Find(string foreignKey)
		{
			ArrayList list = new ArrayList();
			IDictionaryEnumerator e = m_index.GetEnumerator();
            
			while(e.MoveNext())
			{
				Index i = (Index)e.Value;
				if(i.ForeignKey == foreignKey)
				{
					list.Add(i);
				}
			}

			return list;
		}

		public IDictionaryEnumerator Get()
		{
			return m_index.GetEnumerator();
		}

		public int Count
		{
			get{return m_index.Count;}
		}

		internal void Dispose()
		{
			m_index.Clear();
		}
		private Hashtable m_index;
		private UInt16 m_code;

	}

}
