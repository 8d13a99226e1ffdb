/*
 * Hands out windows by type and tracks the ones it registers. Wine, rack, grid and home windows
 * are looked up among registered windows first, and created and registered when missing. The other
 * types are created fresh on each request and are not registered. Registered windows report
 * activation, closing and command changes back here. That updates the active window, raises the
 * application's activate event and re-registers commands.
 */
using System;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	internal class WindowManager
	{
		// Private field
		private IApplication		m_application;
		private WindowsCollection	m_windows;
		/// <summary>
		/// Null until a registered window raises Activate, and reset to null when that window
		/// closes.
		/// </summary>
		private IWindow				m_activeWindow	= null;

		// Constructor
		public WindowManager(IApplication application)
		{
			m_application	= application;
			m_windows		= new WindowsCollection(application);
		}

		// Public property
		public IApplication Application
		{
			get{return m_application;}
		}

		public WindowsCollection Windows
		{
			get{return m_windows;}
		}

		public IWindow ActiveWindow
		{
			get{return m_activeWindow;}
		}

		// Private method
		private void EnsureCellarIsOpen()
		{
			if(m_application.ActiveCellar == null)
			{
				throw new MibeToException("Aucune cave n'est ouverte.");
			}
		}

		/// <summary>
		/// Returns null instead of throwing when the type needs an open cellar and none is open, or
		/// when NewCellar is requested while a cellar is open. An unlisted type also gives null.
		/// </summary>
		public IWindow Get(WindowType windowType,params object[] args)
		{
			IWindow window = null;
			switch(windowType)
			{
				case WindowType.Wine:
					if(m_application.ActiveCellar!=null)
					{
						window = GetWineWindow(args);
					}
					break;
				case WindowType.Rack:
					if(m_application.ActiveCellar!=null)
					{
						window= GetRackWindow(args);
					}
					break;
				case WindowType.Home:
					window= GetHomeWindow();
					break;
				case WindowType.Grid:
					if(m_application.ActiveCellar!=null)
					{
						window= GetGridWindow();
					}
					break;
				case WindowType.AdminList:
					if(m_application.ActiveCellar!=null)
					{
						window = GetAdminListWindow();
					}
					break;
				case WindowType.Sync:
					if(m_application.ActiveCellar!=null)
					{
						window = GetSyncWindow();
					}
					break;
				case WindowType.AdminRack:
					if(m_application.ActiveCellar!=null)
					{
						window = GetAdminRackWindow();
					}
					break;
				case WindowType.AdminLegends:
					if(m_application.ActiveCellar!=null)
					{
						window = GetAdminLegendWindow();
					}
					break;
				case WindowType.NewCellar:
					if(m_application.ActiveCellar == null)
					{
						window = GetNewCellarWindow();
					}
					break;
				// The open-cellar window is returned whether or not a cellar is open, and a new
				// one is created each time.
				case WindowType.MibeTo:
					window = GetOpenCellarWindow();
					break;
			}
			return window;
		}

        /// <summary>
        /// Only windows passed here are added to m_windows and hooked. So only they can be reused
        /// by Get or become ActiveWindow.
        /// </summary>
        private void CreateWindowEvents(IWindow window)
        {
            if (window != null)
            {
                window._Close       += new EventHandler(window__Close);
                window.Activate     += new EventHandler(window_Activate);
                window.CommandChange += new EventHandler(window_CommandChange);
				
				m_windows.Add(window);
            }
        }

		/// <summary>
		/// Accepts exactly one argument that is a Wine, and returns null for anything else. A
		/// registered wine window whose Wine equals the argument under == is reused; asking twice
		/// for the same wine returns the first window.
		/// </summary>
		private IWindow GetWineWindow(params object[] args)
		{
			IWindow window = null;
            if (args != null && args.Length == 1 && args[0] is Wine)
            {
                WindowsCollection coll = m_windows.GetWindows(WindowType.Wine);

                Wine wine = (Wine)args[0];
				if (wine != null)
				{
					for (int i = 0; i < coll.Count; i++)
					{
						if (((IWineWindow)coll[i]).Wine ==  wine)
						{
							window = coll[i];
							break;
						}
					}
				}
				if (window == null) 
				{
					window = new WineWindow(m_application,wine);
					CreateWindowEvents(window);
				}
            }
			return window;
		}

		/// <summary>
		/// With no arguments, or anything other than a single Rack, each call creates and registers
		/// a new empty rack window. A Rack argument reuses the window already showing it, or
		/// creates one with that rack assigned.
		/// </summary>
		private IWindow GetRackWindow(params object[] args)
		{
			IWindow window = null;

			if (args == null || args.Length == 0)
			{
				window = new RackWindow(m_application,null);
				CreateWindowEvents(window);
			}
			else
			{
				if (args.Length == 1 && args[0] is Rack)
				{
					WindowsCollection coll = m_windows.GetWindows(WindowType.Rack);
					Rack rack = (Rack)args[0];
					if (rack != null)
					{
						for (int i = 0; i < coll.Count; i++)
						{
							if (((IRackWindow)coll[i]).Rack ==  rack)
							{
								window = coll[i];
								break;
							}
						}
					}
					if (window == null) 
					{
						window = new RackWindow(m_application,null);
						((IRackWindow)window).Rack = rack;
						CreateWindowEvents(window);
					}
				}
				else
				{
					window = new RackWindow(m_application,null);
					CreateWindowEvents(window);
				}
			}

			return window;
		}

		private IWindow GetGridWindow()
		{
			IWindow window = null;
			WindowsCollection coll = m_windows.GetWindows(WindowType.Grid);
			// The registered window is reused only when exactly one exists; with none, a new one
			// is created and registered.
			if(coll.Count == 1)
			{
				window = coll[0];
			}
			else
			{
				window = new GridWindow(m_application);
				CreateWindowEvents(window);
			}

			return window;
		}

		private IWindow GetHomeWindow()
		{
			IWindow window = null;
			WindowsCollection coll = m_windows.GetWindows(WindowType.Home);
			if(coll.Count == 1)
			{
				window = coll[0];
			}
			else
			{
				window = new HomeWindow(m_application);
				CreateWindowEvents(window);
			}

			return window;
		}

		private IWindow GetNewCellarWindow()
		{
			return new NewCellarWindow(m_application);
		}

		private IWindow GetAdminListWindow()
		{
			return new AdminListWindow(m_application);
		}

		private IWindow GetAdminRackWindow()
		{
			return new AdminRackWindow(m_application);
		}

		private IWindow GetOpenCellarWindow()
		{
			return new OpenCellarWindow(m_application);
		}

		private IWindow GetAdminLegendWindow()
		{
			return new AdminLegendWindow(m_application);
		}

		private IWindow GetSyncWindow()
		{
			return new SyncWindow(m_application);
		}

        private void window_Activate(object sender,EventArgs e)
        {
            SetActiveWindow((IWindow)sender);
        }

		/// <summary>
		/// Raises the application's activate event only when the active window actually changes,
		/// and never for null. Clearing the active window raises nothing.
		/// </summary>
		private void SetActiveWindow(IWindow window)
		{
			if (m_activeWindow != window)
			{
				m_activeWindow		= window;
                if (m_activeWindow != null)
                {
				    ((OCApplication)m_application).FireActivateWindow(new WindowEventArgs(m_activeWindow));
                }
			}
		}

        /// <summary>
        /// Unhooking and removing the closed window keeps it out of later lookups. Clearing the
        /// active window stops ActiveWindow from referring to a closed window.
        /// </summary>
        private void window__Close(object sender, EventArgs e)
        {
            ((IWindow)sender)._Close    -= new EventHandler(window__Close);
            ((IWindow)sender).Activate  -= new EventHandler(window_Activate);
            ((IWindow)sender).CommandChange -= new EventHandler(window_CommandChange);

			m_windows.Remove((IWindow)sender);

			if (m_activeWindow == (IWindow)sender)
			{
				SetActiveWindow(null);
			}
        }

        /// <summary>
        /// Re-registers the commands of the active window, not of the sender. A change raised by an
        /// inactive window therefore refreshes whatever window is active.
        /// </summary>
        private void window_CommandChange(object sender, EventArgs e)
        {
            ((OCApplication)m_application).ReRegisterWindowCommand(m_activeWindow);
        }
	}
}
