/*
 * Ordered list of Section objects, looked up by name with a linear, case-sensitive search that
 * stops at the first match. Create returns the existing section for a name or appends a new one.
 * Set appends without checking, so a name can appear twice, and lookups and Remove then reach only
 * the first.
 */
using System.Collections;

namespace MibeTo.Mobile.Application
{
	#region SectionCollection
	public class SectionCollection
	{
		private ArrayList m_sectionList;

		#region Constructeur
		public SectionCollection()
		{
			m_sectionList = new ArrayList();
		}
		#endregion

		#region Méthodes
		public bool Contains(string name)
		{
			for(int i = 0; i < m_sectionList.Count; i++)
			{
				if(((Section)this.m_sectionList[i]).Name == name)
				{
					return true;
				}
			}
			return false;
		}

		internal void Set(Section section)
		{
			m_sectionList.Add(section);
		}

		public Section Create(string name)
		{
			if(!Contains(name))
			{
				Section section = new Section(name);
				this.m_sectionList.Add(section);
				return section;
			}
			return this[name];
		}

		/// <summary>
		/// Throws ArgumentOutOfRangeException for an index outside 0..Count-1, while the name
		/// indexer returns null when no section matches.
		/// </summary>
		public Section this[int index]
		{
			get { return (Section) this.m_sectionList[index]; }
		}

		public Section this[string name]
		{
			get
			{
				for(int i = 0; i < m_sectionList.Count; i++)
				{
					if(((Section)this.m_sectionList[i]).Name == name)
					{
						return (Section) this.m_sectionList[i];
					}
				}
				return null;
			}
		}

		public int Count
		{
			get { return this.m_sectionList.Count; }
		}

		public void Remove(string name)
		{
			for(int i = 0; i < m_sectionList.Count; i++)
			{
				if(((Section)this.m_sectionList[i]).Name == name)
				{
					this.m_sectionList.RemoveAt(i);
					return;
				}
			}
		}
		#endregion
	}
	#endregion
}
