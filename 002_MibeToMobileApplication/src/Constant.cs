namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Catalogue de constantes
	/// </summary>
	public class Constant
	{
		/// <summary>
		/// Taille du clavier virtuel
		/// </summary>
		#region Constants Declarations

		public const int SIP_HEIGHT = 80;
		/// <summary>
		/// Declared const, so referencing assemblies embed the value and need rebuilding after a
		/// change.
		/// </summary>
		public const string APP_TITLE = "MibeTo Mobile";
		
		#endregion
	}
}
