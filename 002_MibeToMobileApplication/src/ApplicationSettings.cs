/*
 * Keeps named sections of key/value properties in memory and stores them in Settings.xml under a
 * base path. The constructor first creates an empty file when none exists, then loads it. Sections
 * are read or created through Get, CreateOrOpen or the indexer. Nothing reaches disk until Save
 * rewrites the whole file, and ForceToRefresh reloads it, which drops unsaved edits.
 */
using System;
using System.IO;
using System.Collections;
using MibeTo.Mobile.Application.Component;
using System.Xml;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Summary description for ApplicationSettings.
	/// </summary>
	public class ApplicationSettings
	{
		private const string FILE_NAME = "Settings.xml";
		private SectionCollection m_sections;

		private string m_basePath = string.Empty;
		
		public ApplicationSettings(string basePath)
		{
			m_basePath = basePath;
			EnsureFileExist();
			Load();
		}

		private string SettingsFilePath
		{
			// The path is plain concatenation, so basePath must end with a directory separator: a
			// base of "data" gives "dataSettings.xml".
			get{return m_basePath+FILE_NAME;}
		}

		#region Save
		public void Save()
		{
			XmlTextWriter writer = null;

			try
			{
				// Every section is written out and the file is overwritten. Values go through
				// ToString, so they load back as strings. A failure is only printed to the console
				// and can leave a partly written file.
				writer = new XmlTextWriter(this.SettingsFilePath, System.Text.Encoding.Default);
				writer.Formatting = Formatting.Indented;
		
				writer.WriteStartDocument();
				writer.WriteStartElement("ApplicationSettings");
				for(int i=0; i<this.m_sections.Count; i++)
				{
					Section actual = m_sections[i];
					
					writer.WriteStartElement("Section");
					writer.WriteAttributeString("Name", actual.Name);
					IDictionaryEnumerator enumerator = actual.GetEnumerator();
					while(enumerator.MoveNext())
					{
						writer.WriteStartElement("Property");
						writer.WriteAttributeString("Key",enumerator.Key.ToString());
						writer.WriteAttributeString("Value",enumerator.Value.ToString());
						writer.WriteEndElement();
					}
					enumerator = null;
					writer.WriteEndElement();
				}
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
			finally
			{
				if(writer!=null)
						writer.Close();
			}

		}
		#endregion


		public Section Get(string name)
		{
			return m_sections[name];
		}

		public Section CreateOrOpen(string name)
		{
			if(m_sections.Contains(name))
			{
				return Get(name);
			}

			return m_sections.Create(name);
		}

		public Section this[string name]
		{
			// Reading through the indexer adds the section when it is missing.
			get{return CreateOrOpen(name);}
		}

		public bool Contains(string name)
		{
			return m_sections.Contains(name);
		}
		
		public void Remove(string name)
		{
			if(Contains(name))
				m_sections.Remove(name);
		}

		public void ForceToRefresh()
		{
			Load();
		}

		#region Load
		private void Load()
		{
			// Load starts from an empty collection, so anything not on disk is lost. Sections read
			// before a parse error are kept, because the error is only printed.
			m_sections = new SectionCollection();
			Section actualSection = null;

			XmlTextReader textReader = null;
			try
			{
				textReader = new XmlTextReader(this.SettingsFilePath);
				// With no resolver set, no external entities or DTDs are fetched.
				textReader.XmlResolver = null;
				textReader.WhitespaceHandling = WhitespaceHandling.None;
      
				while (textReader.Read()) 
				{
					if (textReader.NodeType == XmlNodeType.Element) 
					{
						if(textReader.Name == "Section")
						{
							actualSection = m_sections.Create(textReader.GetAttribute("Name"));
						}
						else if(textReader.Name == "Property")
						{
							// Elements are read flat. A Property belongs to the latest Section
							// seen, and one that comes before any Section is skipped.
							if(actualSection!=null)
							{
								actualSection.Set(textReader.GetAttribute("Key"), textReader.GetAttribute("Value"));
							}
						}
					}
				}
			}
			catch(Exception ex)
			{
				Console.WriteLine(ex.ToString());
			}
			finally
			{
				if(textReader!=null)
					textReader.Close();
			}
			

		}
		#endregion

		#region EnsureFilerExist
		private void EnsureFileExist()
		{
			if(!File.Exists(this.SettingsFilePath))
			{
				XmlTextWriter textWriter = new XmlTextWriter(SettingsFilePath, null);
				textWriter.WriteStartDocument(true);
				textWriter.WriteStartElement("ApplicationSettings");
				textWriter.WriteEndElement();
				textWriter.WriteEndDocument();
				textWriter.Flush();
				textWriter.Close();
			}
		}
		#endregion


		internal void Set(Section section)
		{
			// Any section with the same name is dropped first, so the given instance replaces it.
			if(this.Contains(section.Name))
			{
				m_sections.Remove(section.Name);
			}

			this.m_sections.Set(section);
		}
	}
}
