/*
 * When initialized, asks the application for its home window and shows it if one is returned.
 */
namespace MibeTo.Mobile.Application
{
	public class RKHomeWindow:DefaultRootKit
	{
		internal RKHomeWindow():base(){}

		public override void OnInitialize(IApplication application)
		{
			base.OnInitialize(application);

			// Show home window
			IWindow homeWindow = application.GetWindow(WindowType.Home);
			if(homeWindow != null)
				homeWindow.Show();
		}
	}
}
