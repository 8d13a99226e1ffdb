namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Represents EmptyLegend class
    /// </summary>
    internal class EmptyLegend
    {
        #region Constructeurs

        /// <summary>
        /// Initializes a new instance of the <see cref="EmptyLegend"/> class.
        /// Constructeur privé
        /// </summary>
        private EmptyLegend()
        {
        }

        #endregion

        #region Indexeurs

        /// <summary>
        /// The returned text includes the surrounding quote characters.
        /// </summary>
        public string UserName
        {
            get
            {
                return "\"Nouvelle légende\"";
            }
        }

        #endregion

        #region Instance Statique

        /// <summary>
        /// This is the single shared instance. The private constructor prevents creating others
        /// from outside the class.
        /// </summary>
        internal static EmptyLegend Empty = new EmptyLegend();
        
        #endregion
    }
}
