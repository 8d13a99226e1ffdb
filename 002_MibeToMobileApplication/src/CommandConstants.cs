namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Constantes de commandes du wizard
	/// </summary>
	public class CommandConstants
	{
		/// <summary>
		/// Commande new wizard
		/// </summary>
		public const string CM_NEW_WIZARD = "NewCommand";

		/// <summary>
		/// Commande open
		/// </summary>
		public const string CM_OPEN = "OpenCommand";

		/// <summary>
		/// Commande description du logiciel
		/// </summary>
		public const string CM_ABOUT = "AboutCommand";

		/// <summary>
		/// Commande nouveau vin
		/// </summary>
		public const string CM_NEW_WINE = "NewWineCommand";

		/// <summary>
		/// Commande de liste de vins
		/// </summary>
		public const string CM_WINES_GRID = "GridCommand";

		/// <summary>
		/// Commande de rack
		/// </summary>
		public const string CM_VIEW_RACK = "NewRackCommand";

		/// <summary>
		/// Commande vers home
		/// </summary>
		public const string CM_HOME = "HomeCommand";

		/// <summary>
		/// Ecran d'administration
		/// </summary>
		public const string CM_ADMIN_LIST = "AdminListCommand";

		/// <summary>
		/// Ecran d'administration
		/// </summary>
		public const string CM_ADMIN_RACK = "AdminRackCommand";

		/// <summary>
		/// Commande de syncho.
		/// </summary>
		public const string CM_SYNC = "ShowSyncCommand";

		/// <summary>
		/// Ecran d'administration des legendes
		/// </summary>
		public const string CM_ADMIN_LEGENDS = "ShowAdminLegendsCommand";
	}
}
