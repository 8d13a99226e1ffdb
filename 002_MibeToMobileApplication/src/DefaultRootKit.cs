/*
 * Base root kit: OnInitialize keeps the application for the Application property, and
 * OnUnInitialize does nothing.
 */
namespace MibeTo.Mobile.Application
{
	public class DefaultRootKit : IRootKit
	{
		private IApplication m_application = null;

		internal DefaultRootKit(){}

		public IApplication Application
		{
			get{return m_application;}
		}

		public virtual void OnInitialize(IApplication application)
		{
			m_application = application;
		}

		public virtual void OnUnInitialize()
		{
		}
	}
}
