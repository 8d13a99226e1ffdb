using System;
using System.IO;
using System.Xml;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for LegendReader.
	/// </summary>
	internal class LegendReader
	{
		private string m_fileName = string.Empty;

		public LegendReader(string fileName)
		{
			m_fileName = fileName;
		}

		/// <summary>
		/// Read a file containing a legends for a cellar and feed the LegendCollection
		/// </summary>
		/// <param name="legends">Legend collection</param>
		/// <returns></returns>
		public bool Read(LegendCollection legends)
		{	
			// With no file, the method returns false and does not clear the collection.
			if (! File.Exists(m_fileName)) 
			{
				return false;
			}

			legends.Clear();

			XmlTextReader reader = null;
			try
			{
				reader = new XmlTextReader(m_fileName);
				// With no resolver, external DTDs and entities are never fetched.
				reader.XmlResolver = null;
				reader.WhitespaceHandling = WhitespaceHandling.None;

				while (reader.Read())
				{
					if (reader.NodeType == XmlNodeType.Element)
					{
						if( reader.Name=="Legend")
						{
							ILegend l = LegendFactory.Create(reader);
							// Legend elements for which the factory returns null are skipped.
							if (l!=null)
								legends.Add(l);
						}
						
					}
				}
			}
			finally
			{
				if (reader!=null)
					reader.Close();

				// Sorting in finally keeps a partly read collection sorted even when parsing
				// throws.
				legends.Sort();
			}
			return true;
		}	
	}
}
