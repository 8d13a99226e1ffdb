/*
 * Registers the application's command set with a CommandManager. Eleven command objects, each
 * built around the same IApplication, are stored under string keys such as "OpenCommand" or
 * "HomeCommand", all with the flag argument true.
 */
namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for CommandFactory.
	/// </summary>
	internal sealed class CommandFactory
	{
		/// <summary>
		/// Each call builds new command instances. The key strings here are the names the manager
		/// stores them under, so renaming one changes the name it is filed under.
		/// </summary>
		public static void Register(IApplication application, CommandManager commandManager)
		{
			commandManager.Register("OpenCommand", new OpenCellarCommand(application) as ICommand, true);
			commandManager.Register("AboutCommand", new AboutCommand(application) as ICommand, true);
			commandManager.Register("NewCommand", new NewCellarCommand(application) as ICommand, true);
			commandManager.Register("NewWineCommand", new NewWineWindowCommand(application) as ICommand, true);
			commandManager.Register("GridCommand", new GridWindowCommand(application) as ICommand, true);
			commandManager.Register("NewRackCommand", new NewRackWindowCommand(application) as ICommand, true);
			commandManager.Register("HomeCommand", new ShowHomeWindowCommand(application) as ICommand, true);
			commandManager.Register("AdminListCommand", new ShowAdminListWindowCommand(application) as ICommand, true);
			commandManager.Register("AdminRackCommand", new ShowAdminRackWindowCommand(application) as ICommand, true);
			commandManager.Register("ShowSyncCommand", new ShowSyncWindowCommand(application) as ICommand, true);
			commandManager.Register("ShowAdminLegendsCommand", new ShowAdminLegendWindowCommand(application) as ICommand, true); 
		}
	}
}
