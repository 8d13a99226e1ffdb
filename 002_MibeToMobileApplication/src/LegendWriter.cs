using System.IO;
using System.Xml;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Writes a LegendCollection to a file in the xml format
	/// </summary>
	internal class LegendWriter
	{
		private string m_fileName = string.Empty;
		
		public LegendWriter(string fileName)
		{
			m_fileName = fileName;
		}

		public bool Write(LegendCollection legends)
		{
			// si le fichier existe déjà on l'efface
			if (File.Exists(m_fileName)) 
			{
				// The old file is deleted before the null check. A null collection therefore still
				// removes the previous file and then returns false.
				File.Delete(m_fileName);
			}

			if (legends == null) 	return false;

			XmlTextWriter writer = null;
			try
			{
				writer = new XmlTextWriter(m_fileName, null);
				writer.Formatting=Formatting.Indented;
			
				writer.WriteStartDocument();
				writer.WriteStartElement("Legends");

				for( int i = 0 ; i<legends.Count ; i++)
				{
					LegendFactory.Write(legends[i],writer);
				}

				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			finally
			{
				// The writer is closed even when a legend fails to write. The exception still
				// propagates and may leave a partial file behind.
				if (writer!=null)
					writer.Close();
			}

			return true;
		}
	}
}
