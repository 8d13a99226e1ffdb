/*

 File: RecentFileManager.cs
 Description:
 ----------------------------------------------------------------------------
 Load and display most recent file in file menu
*/
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Stores the recent-file list in the "RecentsFile" settings section, with one property per
	/// entry named FILE_1, FILE_2 and so on, in collection order.
	/// </summary>
	public class RecentFileManager
	{
		private const string SECTION_NAME = "RecentsFile";

		// Private field
		private IApplication		m_application	= null;
		private RecentFileCollection m_recentFiles	= null;


		// Internal method
		internal RecentFileManager(IApplication application)
		{
			m_application	= application;
			m_recentFiles	= new RecentFileCollection(application);
		}

		// Public property
		public RecentFileCollection RecentFiles
		{
			get{return m_recentFiles;}
		}

		public IApplication Application
		{
			get{return m_application;}
		}

		/// <summary>
		/// Reads FILE_1 to FILE_n, where n is the section's property count; with three properties
		/// it reads FILE_1, FILE_2 and FILE_3. Load appends to the collection without clearing it
		/// first.
		/// </summary>
		public void Load()
		{
			Section recentFilesSection = this.Application.AppSettings.CreateOrOpen(SECTION_NAME);
			int countRecentFile		   = recentFilesSection.PropertiesCount;
			if (countRecentFile > 0)
			{
				for (int i=0;i<countRecentFile;i++)
				{
					m_recentFiles.Add(recentFilesSection.Get("FILE_" + (i + 1).ToString(),string.Empty));
				}
			}
			recentFilesSection = null;
		}

		public void Save()
		{
			// Builds a new section from scratch and hands it to AppSettings.Set, numbering entries
			// from 1 in collection order.
			Section recentFilesSection = new Section(SECTION_NAME);
			for (int i = 0; i < m_recentFiles.Count; i++)
			{
				recentFilesSection.Set("FILE_" + (i + 1).ToString(),m_recentFiles[i].FilePath);
			}
			this.Application.AppSettings.Set(recentFilesSection);
		}
	}
}
