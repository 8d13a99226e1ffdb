/*
 * Saves and restores the column layout of a DataGrid's first table style as an XML file. Save
 * writes one Column element per column with its index, mapping name and width. Load reads these
 * elements back and matches them to the grid's existing column styles by mapping name. It then
 * rebuilds the column collection in file order, so a saved layout restores both column order and
 * widths. Both methods expect TableStyles[0] to exist.
 */
using System;
using System.IO;
using System.Xml;
using System.Collections;
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Description résumée de WineGridHelper.
	/// </summary>
	public class WineGridHelper
	{
		DataGrid m_grid = null;

		internal WineGridHelper(DataGrid grid)
		{
			m_grid = grid;
		}

		public void Save(string filePath)
		{
			// The existing file is deleted first, so a failure while writing leaves no file rather
			// than the old layout.
			if(File.Exists(filePath))
			{
				File.Delete(filePath);
			}

			XmlTextWriter xtw = null;
			GridColumnStylesCollection cols = m_grid.TableStyles[0].GridColumnStyles;

			try
			{
				// Encoding.Default is the system's ANSI code page, and the reader in Load detects
				// the encoding from the XML declaration.
				xtw = new XmlTextWriter(filePath, System.Text.Encoding.Default);
				xtw.Formatting = Formatting.Indented;
				xtw.WriteStartDocument();
				xtw.WriteStartElement("Columns");
			
				if(cols != null)
					if(cols.Count > 0)
					{
						for(int i = 0; i < cols.Count; i++)
						{
							xtw.WriteStartElement("Column");
							xtw.WriteAttributeString("Index", i.ToString());
							xtw.WriteAttributeString("Name", cols[i].MappingName);
							xtw.WriteAttributeString("Width", cols[i].Width.ToString());
							xtw.WriteEndElement();
						}
					}

				xtw.WriteEndElement();
				xtw.WriteEndDocument();
			}
			finally
			{
				if(xtw != null)
				{
					xtw.Close();
				}
			}
		}

		public void Load(string filePath)
		{
			if(File.Exists(filePath))
			{
				XmlTextReader xtr = null;

				try
				{
					ArrayList array = new ArrayList();
					xtr = new XmlTextReader(filePath);
					// With no resolver, external DTDs or entities named in the file are not
					// fetched.
					xtr.XmlResolver = null;
					xtr.WhitespaceHandling = WhitespaceHandling.None;

					while(xtr.Read())
					{
						if(xtr.NodeType == XmlNodeType.Element)
						{
							if(xtr.Name == "Column")
							{
								bool hasErrors = false;
								int width = 0;
								string name = string.Empty;

								// Index is parsed only to check it; column order comes from the
								// order of the elements. A Column whose Index or Width fails to
								// parse is skipped.
								try
								{
									Convert.ToInt32(xtr.GetAttribute("Index"));
								}
								catch
								{
									hasErrors = true;
								}

								try
								{
									width = Convert.ToInt32(xtr.GetAttribute("Width"));
								}
								catch
								{
									hasErrors = true;
								}

								name = xtr.GetAttribute("Name");

								if(!hasErrors)
								{
									// Names that match no grid column are ignored, so a stale file
									// cannot add columns.
									DataGridColumnStyle col = GetColumn(name);

									if(col != null)
									{
										col.Width = width;
										array.Add(col);
									}
								}
							}
						}
					}

					// Grid columns missing from the file are appended after the saved ones, so the
					// layout only reorders and resizes columns and never drops one.
					EnsureColumns(array);
					m_grid.TableStyles[0].GridColumnStyles.Clear();

					for(int i = 0; i < array.Count; i++)
					{
						m_grid.TableStyles[0].GridColumnStyles.Add((DataGridColumnStyle)array[i]);
					}
				}
				finally
				{
					if(xtr != null)
					{
						xtr.Close();
					}
				}
			}
		}

		private void EnsureColumns(ArrayList array)
		{
			for(int i = 0; i < m_grid.TableStyles[0].GridColumnStyles.Count; i++)
			{
				if(!array.Contains(m_grid.TableStyles[0].GridColumnStyles[i]))
				{
					array.Add(m_grid.TableStyles[0].GridColumnStyles[i]);
				}
			}
		}

		private DataGridColumnStyle GetColumn(string name)
		{
			DataGridColumnStyle ret = null;

			for(int i = 0; i < m_grid.TableStyles[0].GridColumnStyles.Count; i++)
			{
				if(m_grid.TableStyles[0].GridColumnStyles[i].MappingName == name)
				{
					ret = m_grid.TableStyles[0].GridColumnStyles[i];
					break;
				}
			}

			return ret;
		}
	}
}
