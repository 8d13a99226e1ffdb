namespace MibeTo.Mobile.Application
{
    /// <summary>
    /// Abstract command
    /// </summary>
    public abstract class AbstractCommand : ICommand
    {
        /// <summary>
        /// Member for property Application
        /// </summary>
        private IApplication m_application;

        /// <summary>
		/// Execute command.
		/// </summary>
        public abstract void Execute();

        /// <summary>
		/// Initializes a new instance of the AbstractCommand class.
		/// </summary>
		public AbstractCommand(IApplication application)
		{
            // Stored as given, with no null check; the commands shown read it through Application
            // on every Execute.
            m_application = application;
        }

        /// <summary>
        /// Property Application
        /// </summary>
        protected IApplication Application
        {
            get
            {
                return m_application;
            }
        }
    }
}
