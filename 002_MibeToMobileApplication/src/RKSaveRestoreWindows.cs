/*
 * Keeps, for each cellar, the set of open windows. Before a cellar closes, it writes
 * Options/<uid>.windows as a Windows element holding one Window element per wine, rack or grid
 * window, where T is W, R or G and Uid names the wine or rack. It then closes those windows. After
 * a cellar opens, it reads the file back in document order and reopens the windows it lists, and
 * it runs NewRackCommand when no rack window ends up open.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Xml;

namespace MibeTo.Mobile.Application
{
	public sealed class RKSaveRestoreWindows:DefaultRootKit
	{
		/// <summary>
		/// Constructor
		/// </summary>
		internal RKSaveRestoreWindows():base(){}

		/// <summary>
		/// Root is initialized
		/// </summary>
		public override void OnInitialize(IApplication application)
		{
			// mandatory
			base.OnInitialize(application);
		
			((OCApplication)this.Application).InternalEndOpenCellar += new EventHandler(RKSaveRestoreWindows_InternalEndOpenCellar);
			((OCApplication)this.Application).InternalBeginCloseCellar += new EventHandler(RKSaveRestoreWindows_InternalBeginCloseCellar);
		}

		/// <summary>
		/// Root is uninitialized
		/// </summary>
		public override void OnUnInitialize()
		{
			// mandatory
			base.OnUnInitialize();

			((OCApplication)this.Application).InternalBeginCloseCellar -= new EventHandler(RKSaveRestoreWindows_InternalBeginCloseCellar);
			((OCApplication)this.Application).InternalEndOpenCellar -= new EventHandler(RKSaveRestoreWindows_InternalEndOpenCellar);
		}

		/// <summary>
		/// Reads ActiveCellar without a null check, so it relies on a cellar being open when the
		/// event fires.
		/// </summary>
		private void RKSaveRestoreWindows_InternalBeginCloseCellar(object sender, System.EventArgs e)
		{
			// Set cursor
			this.Application.SetCursor(true);

			// Delete file
			string uid = this.Application.ActiveCellar.UniqueIdentifier;
			// For example, a cellar whose identifier is abc gives Path + "Options" + separator +
			// "abc.windows"; the restore handler builds the same name.
			string fileName = this.Application.Path + "Options" + Path.DirectorySeparatorChar + uid + ".windows";
			// The previous list is removed before the new one is written.
			if(System.IO.File.Exists(fileName))
				System.IO.File.Delete(fileName);

			// Save winodws
			XmlTextWriter writer=null;
			WindowsCollection windowsCol = this.Application.Windows;
			try 
			{

				// Create file
				writer = new XmlTextWriter(fileName,null);
				writer.Formatting = Formatting.Indented;
				writer.WriteStartDocument();

				// Write Start
				writer.WriteStartElement("Windows");

				// Exist windows
				if(windowsCol != null && windowsCol.Count > 0)
				{
					for(int pos=0;pos < windowsCol.Count;pos++)
					{
						if(windowsCol[pos].Type == WindowType.Wine)
						{
							// Wine windows whose wine is in the Mark state are not recorded, so
							// they do not reopen with the cellar.
							if( ((IWineWindow)windowsCol[pos]).Wine.State != Framework.ObjectState.Mark)
							{
								writer.WriteStartElement("Window");
								// type (R:rack, W:wine, G:grid)
								writer.WriteAttributeString("T","W");
								// Uid for rack and wines
								writer.WriteAttributeString("Uid",((IWineWindow)windowsCol[pos]).Wine.SystemUID);
								writer.WriteEndElement();
							}
						}
						else if(windowsCol[pos].Type == WindowType.Rack)
						{
							// A rack window with no rack has no Uid to save, so it is skipped.
							if(((IRackWindow)windowsCol[pos]).Rack != null)
							{
								writer.WriteStartElement("Window");
								// type (R:rack, W:wine, G:grid)
								writer.WriteAttributeString("T","R");
								// Uid for rack and wines
								writer.WriteAttributeString("Uid",((IRackWindow)windowsCol[pos]).Rack.SystemUID);
								writer.WriteEndElement();
							}
						}
						else if(windowsCol[pos].Type == WindowType.Grid)
						{
							// The grid needs no Uid; on restore the single grid window is simply
							// shown again.
							writer.WriteStartElement("Window");
							// type (R:rack, W:wine, G:grid)
							writer.WriteAttributeString("T","G");
							writer.WriteEndElement();
						}
						// Messages are pumped after each window so the interface keeps responding
						// while the list is written.
						System.Windows.Forms.Application.DoEvents();
					}

					// Release wine window
					WindowsCollection windows = windowsCol.GetWindows(WindowType.Wine);
					// The loop always takes element 0 and removes it itself, so it ends even if
					// Close leaves the window in this filtered list.
					while(windows.Count > 0)
					{
						windows[0].Close();
						windows.Remove(windows[0]);
					}
					// Release rack window
					windows = windowsCol.GetWindows(WindowType.Rack);
					while(windows.Count > 0)
					{
						windows[0].Close();
						windows.Remove(windows[0]);
					}
					// Release grid window
					windows = windowsCol.GetWindows(WindowType.Grid);
					// Only the first grid window is closed.
					if(windows.Count > 0)
						windows[0].Close();
				}

				// Write End
				writer.WriteEndElement();
				writer.WriteEndDocument();
			}
			finally
			{
				// The writer is closed on every path, including when writing throws.
				if(writer != null) writer.Close();
			}

			this.Application.SetCursor(false);
		}

		private void RKSaveRestoreWindows_InternalEndOpenCellar(object sender, System.EventArgs e)
		{
			// Without an open cellar, nothing is restored and no rack window is created.
			if(this.Application.ActiveCellar == null)
				return;

			// Set cursor
			this.Application.SetCursor(true);

			string uid = this.Application.ActiveCellar.UniqueIdentifier;
			string fileName = this.Application.Path + "Options" + Path.DirectorySeparatorChar + uid + ".windows";
			
			// restore windows
			if(System.IO.File.Exists(fileName))
			{
				XmlTextReader reader=null;
				try
				{
					// Open file
					reader = new XmlTextReader(fileName);
					// A null XmlResolver stops external resources from being resolved, and
					// WhitespaceHandling.None skips whitespace nodes.
					reader.XmlResolver = null;
					reader.WhitespaceHandling = WhitespaceHandling.None;

					while(reader.Read())
					{
						if(reader.NodeType == XmlNodeType.Element && reader.Name == "Window")
						{
							// Get Grid
							if(reader.GetAttribute("T") == "G")
							{
								// Get window
								IWindow window = this.Application.GetWindow(WindowType.Grid);
								if(window != null)
									window.Show();
								window = null;
							}
							else
							{
								// Valid Uid
								Framework.BaseObject objectToReplace=null;
								// T selects the object type used to look up Uid in the active
								// cellar; if the lookup yields null, for example because T is
								// neither W nor R, the element is skipped.
								if(reader.GetAttribute("T") == "W")
									objectToReplace = this.Application.ActiveCellar.Get((ushort)Framework.ObjectType.Wine,reader.GetAttribute("Uid"));
								else if(reader.GetAttribute("T") == "R")
									objectToReplace = this.Application.ActiveCellar.Get((ushort)Framework.ObjectType.Rack,reader.GetAttribute("Uid"));
								if(objectToReplace != null)
								{
									// Get window
									IWindow window = null;
									// A rack window is taken first and then given its rack, while
									// a wine window receives its object directly through
									// GetWindow.
									if(objectToReplace.ObjectType == Framework.ObjectType.Rack)
									{
										window = this.Application.GetWindow(WindowType.Rack);
										((IRackWindow)window).Rack = (Framework.Rack)objectToReplace;
									}
									else
										window = this.Application.GetWindow(WindowType.Wine,objectToReplace);
			
									if(window != null)
									{
										window.Show();
										System.Windows.Forms.Application.DoEvents();
									}
								}
							}
						}
					}
				}
				catch
				{
					// Any error while reading closes the reader and deletes the file, so a broken
					// list is not read again; windows already shown stay open.
					if(reader != null)
						reader.Close();
					File.Delete(fileName);
				}
				finally
				{
					if(reader != null)
						reader.Close();
				}
			}

			// create rack if no rack is opened
			WindowsCollection windowsCol = this.Application.Windows.GetWindows(WindowType.Rack);
			// This also covers a missing or deleted list: with no rack window open, NewRackCommand
			// opens one.
			if(windowsCol.Count == 0)
				this.Application.Commands["NewRackCommand"].Execute();
			windowsCol = null;

			// Reset cursor
			this.Application.SetCursor(false);
		}
		
	}
}
