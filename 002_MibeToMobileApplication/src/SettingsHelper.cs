/*
 * Typed access to the ApplicationSettings section of the application's settings, opened through
 * AppSettings.CreateOrOpen on each read or write. SizeMode is stored as the numeric byte of the
 * enum. It is reread on every get until it has been set once, after which the cached value is
 * returned. Server is cached after its first read. Changing SizeMode raises PropertyChanged;
 * setting Server does not.
 */
using System;

namespace MibeTo.Mobile.Application
{
	public class SettingsHelper
	{
		private const string APP_SETTINGS = "ApplicationSettings";
		private const string DEFAULT_SERVER = "cellar-server.example";
		
		private const string APP_SETTINGS_SERVER = "Server";
		private static RackSizeMode DEFAULT_SIZE_MODE = RackSizeMode.Normal;

		private System.ComponentModel.PropertyChangedEventHandler m_pceh;

		private IApplication m_application = null;
		private bool m_sizeModeDefined = false;
		private RackSizeMode m_sizeMode = RackSizeMode.Normal;
		private string m_server = null;

		#region Constructeur
		internal SettingsHelper(IApplication application)
		{
			this.m_application = application;
		}
		#endregion

		#region Evénements
		/// <summary>
		/// Subscriptions are added and removed under a lock on this object.
		/// </summary>
		public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged
		{
			add
			{
				lock(this)
				{
					this.m_pceh += value;
				}
			}

			remove
			{
				lock(this)
				{
					this.m_pceh -= value;
				}
			}
		}

		internal void FirePropertyChange(string propertyName)
		{
			if(this.m_pceh != null)
			{
				this.m_pceh(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		#endregion

		#region SizeMode
		public RackSizeMode SizeMode
		{
			get
			{
				if(!this.m_sizeModeDefined)
				{
					Section section = this.m_application.AppSettings.CreateOrOpen(APP_SETTINGS);

					if(section.Contains("SizeMode"))
					{
						byte val = 0;
						try
						{
							// Example: a stored "2" gives (RackSizeMode)2, while a value that is
							// not a number from 0 to 255 falls back to 1; with no SizeMode key at
							// all, DEFAULT_SIZE_MODE is returned.
							val = Convert.ToByte(section.Get("SizeMode", "1"));
						}
						catch
						{
							val = 1;
						}

						return (RackSizeMode)val;
					}

					return DEFAULT_SIZE_MODE;
				}
				else
				{
					return this.m_sizeMode;
				}
			}
			set 
			{
				Section section = this.m_application.AppSettings.CreateOrOpen(APP_SETTINGS);
				section.Set("SizeMode", Convert.ToString((byte) value));

				this.m_sizeModeDefined = true;
				this.m_sizeMode = value;
				
				FirePropertyChange("SizeMode");
			}
		}
		#endregion

		#region Server
		public string Server
		{
			get 
			{
				// The stored value, or DEFAULT_SERVER when the key is absent, is read once and
				// kept for later calls.
				if(this.m_server == null)
				{
					Section section = this.m_application.AppSettings.CreateOrOpen(APP_SETTINGS);
					this.m_server = section.Get(APP_SETTINGS_SERVER, DEFAULT_SERVER);
				}

				return this.m_server;
			}
			set
			{
				Section section = this.m_application.AppSettings.CreateOrOpen(APP_SETTINGS);
				section.Set(APP_SETTINGS_SERVER, value);

				this.m_server = value;
			}
		}
		#endregion
	}
}
