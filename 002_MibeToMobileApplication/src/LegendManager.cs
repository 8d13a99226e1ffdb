using System;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Control the display of data
	/// </summary>
	public class LegendManager 
	{
		/// <summary>
		/// Application
		/// </summary>
		private IApplication m_application;

		/// <summary>
		/// Legend collection
		/// </summary>
		private LegendCollection m_legends;

		/// <summary>
		/// The manager subscribes to cellar open and close on construction, so the legends follow
		/// the active cellar for the manager's whole lifetime.
		/// </summary>
		internal LegendManager(IApplication application)
		{	
			m_application = application;
			m_legends = new LegendCollection(m_application);
			CreateEvents();
		}

		/// <summary>
		/// Gets the application
		/// </summary>
		public IApplication Application
		{
			get { return m_application; }
		}

		/// <summary>
		/// Return the legends count
		/// </summary>
		public int Count
		{
			get { return m_legends.Count; }
		}

		/// <summary>
		/// Return the legend at the given index
		/// </summary>
		public ILegend this[int index]
		{
			get {return m_legends[index];}
		}

		/// <summary>
		/// Return the legends collection.
		/// </summary>
		internal LegendCollection Legends
		{
			get {return m_legends;}
		}
		
		/// <summary>
		/// Creates the events
		/// </summary>
		private void CreateEvents() 
		{
			m_application.OpenCellar += new EventHandler(m_application_OpenCellar);
			m_application.CloseCellar += new EventHandler(m_application_CloseCellar);
		}

		/// <summary>
		/// Raised when legends collection is changed
		/// </summary>
		public event EventHandler Change;

		/// <summary>
		/// Raised when legends collection is saved
		/// </summary>
		public event EventHandler Save;
	
		/// <summary>
		/// Fire the Change event
		/// </summary>
		internal void FireChange()
		{
			if (Change!=null) Change(this,EventArgs.Empty);
		}

		/// <summary>
		/// Fire the Save event
		/// </summary>
		internal void FireSave()
		{
			if (Save!=null) Save(this,EventArgs.Empty);
		}

		/// <summary>
		/// Add a new legend to the current collection
		/// </summary>
		/// <param name="legend">A legend</param>
		internal void Add(ILegend legend)
		{
			m_legends.Add(legend);
			FireChange();
		}

		/// <summary>
		/// Remove a legend to the current collection
		/// </summary>
		/// <param name="legend">A legend</param>
		internal void Remove(ILegend legend)
		{
			m_legends.Remove(legend);
			FireChange();
		}

		/// <summary>
		/// Save the current colleciton to file.
		/// </summary>
		/// <remarks>Fire a Save event</remarks>
		internal void PerformSave()
		{	
			string id = m_application.ActiveCellar.UniqueIdentifier;
			// Path is joined without a separator, so it must already end with one. For example,
			// "\App\" and id "42" give "\App\Options\42.legends". This name must match the one
			// built when a cellar opens.
			string fileName = m_application.Path + "Options" + System.IO.Path.DirectorySeparatorChar + id + ".legends";

			LegendWriter writer = new LegendWriter(fileName);
			writer.Write( m_legends );
			writer = null;

			// The file is written before sorting, so it keeps the order the collection had at save
			// time.
			m_legends.Sort();

			// Change is raised before Save.
			FireChange();
			FireSave();
		}

		private void m_application_OpenCellar(object sender, EventArgs e)
		{
			// ActiveCellar must be set when OpenCellar is raised. If the file is missing, the
			// collection stays as CloseCellar left it, which is empty.
			string id = m_application.ActiveCellar.UniqueIdentifier;
			string fileName = m_application.Path + "Options" + System.IO.Path.DirectorySeparatorChar + id + ".legends";

			LegendReader reader = new LegendReader(fileName);
			reader.Read( this.m_legends );
			reader = null;
		}

		private void m_application_CloseCellar(object sender, EventArgs e)
		{
			// Clearing here matters because the reader leaves the collection untouched when a
			// cellar has no legend file.
			m_legends.Clear();
			FireChange();
		}
	}
}
