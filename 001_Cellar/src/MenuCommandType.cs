namespace MibeTo.Mobile.Framework
{
    /// <summary>
    /// Identifiants des commandes de la page d'accueil (>= 16)
    /// </summary>
    public enum MenuCommandType : byte
    {
        /// <summary>
        /// The following members number on from 16, so MibeTo is 20.
        /// </summary>
        Help = 16,
        NewWine,
        MyCellar,
        NewCellar,
        MibeTo,
    }
}
