/*
 * Most-recently-used list capped at MAX_RECENT_FILES, which is 1, so it holds at most one path.
 * Add reuses an entry whose path matches exactly; otherwise, when the list is full, it drops the
 * oldest entry at index 0 before appending. The indexer returns null for an index out of range
 * instead of throwing.
 */
using System;
using System.Collections;

namespace MibeTo.Mobile.Application
{
	public class RecentFileCollection
	{
		private const int MAX_RECENT_FILES = 1;

		private ArrayList m_list = null;
		private IApplication m_application = null;

		#region Constructeur
		internal RecentFileCollection(IApplication application)
		{
			this.m_application = application;
			this.m_list = new ArrayList(MAX_RECENT_FILES);
		}
		#endregion

		#region Propriétés
		public IApplication Application
		{
			get { return this.m_application; }
		}

		public int Count
		{
			get { return this.m_list.Count; }
		}

		public RecentFile this[int index]
		{
			get 
			{ 
				if(index > -1 && index < this.m_list.Count)
				{
					return (RecentFile) m_list[index];
				}

				return null;
			}
		}
		#endregion

		#region Add
		/// <summary>
		/// Example: with 'a' stored, Add('b') removes 'a' and returns a new entry for 'b'; Add('a')
		/// while 'a' is stored returns that entry unchanged, without reordering.
		/// </summary>
		public RecentFile Add(string filePath)
		{
			RecentFile result = Get(filePath);

			//Si la limite est atteinte.
			if(this.m_list.Count == MAX_RECENT_FILES && result == null)
			{
				this.m_list.RemoveAt(0);
			}

			if(result == null)
			{
				result = new RecentFile(this.m_application, this, filePath);
				m_list.Add(result);
			}

			return result;
		}

		private RecentFile Get(string path)
		{
			for(int i = 0; i < this.m_list.Count; i++)
			{
				if(this[i].FilePath == path)
				{
					return this[i];
				}
			}
			return null;
		}
		#endregion

		#region Remove
		internal void Remove(RecentFile recentFile)
		{
			if(this.m_list.Contains(recentFile))
			{
				this.m_list.Remove(recentFile);
			}
		}
		#endregion

		#region Maximum
		public int Maximum
		{
			get { return MAX_RECENT_FILES; }
		}
		#endregion
	}
}
