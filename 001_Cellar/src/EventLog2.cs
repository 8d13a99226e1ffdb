using System;
using System.IO;
using System.Text;

namespace MibeTo.Mobile.Framework
{
    public class EventLog2
    {
        /// <summary>
        /// Defines the format for messages that get written to the log file.
        /// </summary>
        private const string FORMAT_MESSAGE = "{0} -> {1}";

        private const long MAX_LOG_SIZE = 1024000L;
        
        /// <summary>
        /// Define the name of the log file name.
        /// </summary>
        private const string FILE_NAME = "ocmdebug.txt";
        private static string path;

        /// <summary>
        /// The previous log is deleted once per process. Failures are ignored.
        /// </summary>
        static EventLog2()
        {
			path = @"\Program files\";
            if (File.Exists(path + FILE_NAME))
            {
                try
                {
                    File.Delete(path + FILE_NAME);
                }
                catch
                {
                }
            }
        }

        /// <summary>
        /// Method used to write data to file in use.
        /// </summary>
        public static void Write(string message)
        {
            // The file is opened in append mode and closed for every message. Errors are
            // swallowed, so logging never throws to the caller.
            StreamWriter fileWriter = null;
            try
            {
                fileWriter = new StreamWriter(path + FILE_NAME, true, Encoding.Default);
                fileWriter.WriteLine(message);
            }
            catch
            {
            }
            finally
            {
                if (fileWriter != null)
                    fileWriter.Close();
            }
        }

		public static void Write(Exception e)
		{
			Write("Erreur :: Pile");
			Write(e.ToString());
		}
    }
}
