/*
 * One entry of the recent-file list. It keeps its path, its owning collection and the application,
 * so Open reopens the path through the application's Open, and Delete removes the entry from its
 * collection.
 */
namespace MibeTo.Mobile.Application
{
	public class RecentFile
	{
		private IApplication m_application = null;
		private RecentFileCollection m_parent = null;
		private string m_path = null;

		#region Constructeur
		internal RecentFile(IApplication application, RecentFileCollection parent, string path)
		{
			this.m_application = application;
			this.m_parent = parent;
			this.m_path = path;
		}
		#endregion

		#region Propriétés
		public IApplication Application
		{
			get { return this.m_application; }
		}

		public string FilePath
		{
			get { return m_path; }
		}
		#endregion

		#region Méthodes
		#region Open
		public void Open()
		{
			this.m_application.Open(this.m_path);
		}
		#endregion

		#region Delete
		public void Delete()
		{
			this.m_parent.Remove(this);
		}
		#endregion
		#endregion
	}
}
