/*
 * Keeps at most one open Cellar and forwards its read-only changes as Application events. Open
 * first closes any current cellar, then creates a new one, subscribes to it, points it at the
 * file, opens it and only then raises OpenCellar. Close unsubscribes before raising CloseCellar
 * and clearing the cellar. Create makes a new file, either by copying an embedded template or by
 * building and then releasing a cellar, so no cellar is left active afterwards. IsValidMibeToFile
 * is static and needs no open cellar.
 */
using System;
using System.IO;
using System.Reflection;

namespace MibeTo.Mobile.Framework
{
	public sealed class Application
	{
		public event EventHandler OpenCellar=null;
		public event EventHandler CloseCellar=null;
		public event EventHandler Error=null;
		public event EventHandler ReadOnlyChange=null;
		public event MisMatchVersionEventHandler MisMatchVersion=null;
		
		public Application(){}
		
		internal void OnMisMatchVersion(MisMatchVersionEventArgs args)
		{
			if(MisMatchVersion!=null)
			{
				if(m_activeCellar!=null)
				{
					// Teardown only happens when a MisMatchVersion handler exists, and CloseCellar
					// is not raised on this path.
					RemoveHandlers();
					m_activeCellar.Clear();
					m_activeCellar=null;
				}
				MisMatchVersion(this,args);
			}
		}
		/// <summary>
		/// Fire change read only event
		/// </summary>
		/// <param name="e"></param>
		private void OnReadOnlyChange(EventArgs e)
		{
			if(ReadOnlyChange!=null)
				ReadOnlyChange(this,e);
		}
		private void OnOpenCellar(EventArgs e)
		{
			if(OpenCellar!=null && m_activeCellar!=null)
				OpenCellar(this,e);
		}
		private void OnCloseCellar(EventArgs e)
		{
			if(CloseCellar!=null)
				CloseCellar(this,e);
		}
		private void OnError(EventArgs e)
		{
			if(Error!=null)
				Error(this,e);
		}
		/// <summary>
		/// Object that contains all references to the loaded database
		/// </summary>
		public Cellar ActiveCellar
		{
			get {return m_activeCellar;}
		}
		/// <summary>
		/// Allow to open a cellar (ocm) file
		/// </summary>
		/// <param name="path"></param>
		public void Open(string path)
		{
			// Closing first unhooks the old cellar and raises CloseCellar before it is replaced.
			Close();
			m_activeCellar=new Cellar(this);
			// The handler is attached before Open runs, so a read-only change raised during
			// opening is already forwarded.
			AddHandlers();
			m_activeCellar.SetFilePath(path);
			m_activeCellar.Open();
			OnOpenCellar(new EventArgs());
		}
		public void Close()
		{
			if(m_activeCellar!=null)
			{
				// The handler is removed before CloseCellar is raised and before Clear, so changes
				// during teardown are not forwarded.
				RemoveHandlers();
				OnCloseCellar(new EventArgs());
				m_activeCellar.Clear();
				m_activeCellar=null;
			}
		}

		public void Create(string path,string name,string description,bool createAslinked, bool useCoreTemplate)
		{
			Close();
			// Any existing file is deleted before either creation path runs.
			if(File.Exists(path)) File.Delete(path);
			// The template is copied only when it is requested and the cellar is not linked. The
			// early return means name and description are not written into the copy.
			if(useCoreTemplate && !createAslinked)
			{
				Stream s=GetTemplate();
				FileStream f=new FileStream(path,FileMode.Create,FileAccess.Write);
				try
				{
					byte[] buffer=new byte[1024];
					int n=0;
					// Copies in chunks of 1024 bytes until Read returns 0. A 2500-byte template is
					// written as 1024, 1024, then 452.
					while((n=s.Read(buffer,0,1024))>0)
						f.Write(buffer,0,n);
				}
				finally
				{
					// Both streams are closed even if a read or write throws.
					f.Close();f=null;
					s.Close();s=null;
				}
				return;
			}
			m_activeCellar=new Cellar(this);
			m_activeCellar.SetFilePath(path);
			m_activeCellar.CreateNewCellar();
			m_activeCellar.Headers.SetLinkedMode(createAslinked);
			m_activeCellar.SetInfos(name,description);
			// The new cellar is cleared and dropped, so the caller must call Open to use the file.
			m_activeCellar.Clear();
			m_activeCellar=null;
		}
		private Stream GetTemplate()
		{
			System.Reflection.Assembly a=System.Reflection.Assembly.GetCallingAssembly();
			return a.GetManifestResourceStream("MibeTo.Mobile.Framework.files.Template.ocm");
		}

		private void AddHandlers()
		{
			m_activeCellar.ReadOnlyChange+=new EventHandler(m_activeCellar_ReadOnlyChange);
		}
		private void RemoveHandlers()
		{
			m_activeCellar.ReadOnlyChange-=new EventHandler(m_activeCellar_ReadOnlyChange);
		}

		/// <summary>
		/// Re-raises the event with the Application as sender and a fresh EventArgs.
		/// </summary>
		private void m_activeCellar_ReadOnlyChange(object sender, EventArgs e)
		{
			OnReadOnlyChange(new EventArgs());
		}
		public static bool IsValidMibeToFile(string path)
		{
			bool r=false;
			DocumentReader d=new DocumentReader();
			DocumentInfo info=new DocumentInfo();
			d.Open(path);
			try
			{
				// The file counts as valid only if it has a readable header record with the Header
				// code and its data loads into DocumentInfo.
				if(d.ReadHeader())
				{
					if(d.RecordHeader.Code==(ushort)ObjectType.Header)
					{
						if(d.ReadData())
						{
							info.Load(d.Data);info.SetToNone();
							r=true;
						}
					}
				}
			}
			finally
			{
				d.Close();d=null;
			}
			return r;
		}
		/// <summary>
		/// Name of the application
		/// </summary>
		public string ApplicationName
		{
			get {return "MibeTo";}
		}
		/// <summary>
		/// Version of MibeTo
		/// </summary>
		public byte MajorVersion
		{
			// These two properties together report version 0.2.
			get {return Convert.ToByte(0);}
		}
		public byte MinorVersion
		{
			get {return Convert.ToByte(2);}
		}
		private Cellar m_activeCellar=null;
	}
}
