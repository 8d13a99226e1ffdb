namespace MibeTo.Mobile.Application
{
    public class AboutCommand : AbstractCommand
    {
        /// <summary>
		/// Initializes a new instance of the AboutCommand class.
		/// </summary>
        internal AboutCommand(IApplication application)
            : base(application)
        {

        }

        /// <summary>
        /// <see cref="ICommand.Execute"/>
        /// </summary>
        public override void Execute()
        {
            // Modal box, so Execute returns only once it is dismissed. No application state is
            // read, so it works with or without an open cellar.
            System.Windows.Forms.MessageBox.Show("MibeTo Mobile\nVersion 1.0 (b)\n© Julien Moreau", "A propos de...", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Exclamation, System.Windows.Forms.MessageBoxDefaultButton.Button1);
        }
    }
}
