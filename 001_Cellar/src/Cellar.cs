namespace MibeTo.Mobile.Framework
{
	using System;
	using System.Collections;
	using System.Diagnostics;
	using System.IO;

	using MibeTo.Mobile.Framework.Factory;

	/// <summary>
	/// One open document: in-memory collections, index tables, header and spies. After Clear the
	/// instance cannot be used again.
	/// </summary>
	public sealed class Cellar
	{		
		#region Fields
		private CollectionManager m_collections;
		private TableIndexManager m_tableIndex;
		private Application		  m_application;
		private SpyManager		  m_spy;
		#endregion

		#region Events
		#region ReadOnlyChange
		/// <summary>
		/// Explicit accessors keep the delegate private, so only this class raises the event.
		/// </summary>
		private EventHandler m_onReadOnlyChange = null;
		internal event EventHandler ReadOnlyChange
		{
			add		{ m_onReadOnlyChange += value; }
			remove  { m_onReadOnlyChange -= value; }
		}
		#endregion
		#endregion

		#region Members
		private DocumentInfo	m_documentInfo  = null;
		private string			m_filePath		= string.Empty;
		private bool			m_isFirstLoad   = true;
		private bool			m_bulkEnabled	= false;

		#region Item used for computing
		internal RackItemCollection rackItems = new RackItemCollection();
		#endregion
		#endregion

		#region Construction
		internal Cellar(Application app)
		{
			m_application  = app;

			m_documentInfo = new DocumentInfo();
			m_documentInfo.SetCellar(this);
			
			m_collections  = new CollectionManager();
			m_tableIndex   = new TableIndexManager();

			m_spy		   = new SpyManager();
		}
		#endregion

		#region Properties
		/// <summary>
		/// Enable/disable bulk mode to save time when inserting a lot of items
		/// </summary>
		public bool BulkEnabled
		{
			get		{ return m_bulkEnabled; }
			set		{ m_bulkEnabled = value; }
		}
		#endregion

		#region Privates Methods
		/// <summary>
		/// Allow the cellar saving state to be sent to the listeners
		/// </summary>
		/// <param name="value"></param>
		internal void SetReadOnly(bool value)
		{
			// Listeners are told only when the value actually changes.
			if (value != m_documentInfo.IsReadOnly)
			{
				// Set the new value
				m_documentInfo.IsReadOnly = value;
				OnReadOnlyChange(EventArgs.Empty);
			}
		}

		/// <summary>
		/// Save a MibeTo object
		/// </summary>
		/// <param name="item"></param>
		/// <param name="code"></param>
		internal void Save(ushort code, BaseObject item)
		{
			// Once the key sequence reaches LAST_KEY, no new UID can be issued, so the cellar
			// turns read-only. From then on every save returns silently, without writing or
			// throwing.
			if (m_documentInfo.Key == KeyGenerator.LAST_KEY || ReadOnly)
			{
				if (!ReadOnly)
					SetReadOnly(true);
				return;
			}

			// Captured up front. These flags decide the collection update and the spy notification
			// below.
			bool deleted = item.State == ObjectState.Delete;
			bool added = item.State == ObjectState.New;
			bool updated = item.State == ObjectState.Update;

			if (item.State == ObjectState.New)
			{
				// Set the object uid
				string key = KeyGenerator.Next(m_documentInfo.Key);
				// New objects get their SystemUID here, so it is EMPTY_UID until the first Save.
				item.SetSystemUID(key);
				// Save the object uid before writing the header
				// to secure the cellar if a error ocurred
				m_documentInfo.SetKey(key);
			}

			if (updated)
			{
				if (!item.AllowUpdate)
					throw new Exception("Impossible de mettre à jour l'objet, accés refusé.");
			}
			if (deleted)
			{
				if (!item.AllowDelete)
					throw new Exception("Impossible de supprimer l'objet, accés refusé.");
			}
			// Save the item to the stream
			ObjectWriter.Write(code, item);

			// If this is not an header object , save the header object too
			if (item.ObjectType != ObjectType.Header && !BulkEnabled)
				ObjectWriter.WriteHeader((ushort)ObjectType.Header, m_documentInfo);

			// Update cellar internal object collection
			if (added || deleted)
				Set(item, added);
			else if (updated)
			{
				ObjectCollection col = m_collections[code];
				if (col != null)
					col.needSorting = true;// don't sort now, because we need update
				col = null;
			}

			// Notify the registered spies
			if (!BulkEnabled)
			{
				if (added)
					m_spy.Notify(item, ActionType.Add);
				else if (updated)
					m_spy.Notify(item, ActionType.Update);
				else if (deleted)
					m_spy.Notify(item, ActionType.Remove);
			}
		}

		/// <summary>
		/// Fire the event when collection state is changed
		/// </summary>
		/// <param name="e"></param>
		private void OnReadOnlyChange(EventArgs e)
		{
			if (m_onReadOnlyChange != null)
				m_onReadOnlyChange(this, e);
		}
		#endregion

		#region Static Methods
		#endregion

		#region Methods
		/// <summary>
		/// Get a MibeTo Object
		/// </summary>
		/// <param name="code">MibeTo object type code</param>
		/// <param name="systemUid">MibeTo object unique identifier</param>
		/// <returns>A MibeTo object (BaseObject derived class)</returns>
		public BaseObject Get(ushort code, string systemUid)
		{
			// First check in the collection
			ObjectCollection col = m_collections[code];
			if (col != null)
				return col.Get(systemUid);

			// We don't have the item in memory, 
			// so we find in the cellar file 
			//
			// 1) find it into the internal index
			Table table = m_tableIndex[code];
			if (table != null)
			{
				// Objects read from the file are new instances on each call and are not shared
				// with any collection.
				Index index = table.Get(systemUid);
				if (index != null)
				{
					BaseObject obj = CreateItem((ObjectType)(code));
					obj.SetState(ObjectState.None);
					obj.Offset = index.Offset;
					// 2) Load item
					if (ObjectFinder.FindAndLoad(obj, index))
						return obj;	
				}
				index = null;
			}

			return null;
		}

		/// <summary>
		/// Save an object manualy or automaticaly
		/// </summary>
		/// <param name="obj"></param>
		/// <param name="add"></param>
		private void Set(BaseObject obj, bool add)
		{
			ushort code = (ushort)obj.ObjectType;

			// Find and save the object type collection if any
			ObjectCollection col = m_collections[code];
			if (col != null)
			{
				// For a type held in a collection, an addition returns here and is not put into
				// the index table. A removal continues and also drops the index entry.
				if (add && !col.Contains(obj))
				{
					col.Add(obj);
					col.needSorting = true; // don't sort now, because we need additions
					col = null;

					return;
				}
				else if (!add && col.Contains(obj))
				{
					col.Remove(obj);
					col.needSorting = true;
				}
			}

			// Save internal index of the item type
			Table table = m_tableIndex[code];
			if (table != null)
			{
				Index index = table.Get(obj.SystemUID);
				if (index == null && add != false)
				{
					// Index entries point at the item's file offset. ForeignKey is set only for
					// IIndexContainer types, which GetChilds relies on.
					index = new Index();
					index.Offset	 = obj.Offset;
					index.PrimaryKey = obj.SystemUID;
					if (obj is IIndexContainer)
						index.ForeignKey = ((IIndexContainer)obj).ForeignKey;
					
					table.Set(index);
				}
				else if (index != null && add == false)
					table.Remove(index.PrimaryKey);

				table = null;
			}
		}

		/// <summary>
		/// Create a MibeTo object
		/// </summary>
		/// <param name="type">The object type</param>
		/// <returns>New object of type derived from BaseObject</returns>
		public BaseObject CreateItem(ObjectType type)
		{
			// Create an object using the ObjectCreation class
			// which map ObjectType to class type
			BaseObject obj = ObjectCreator.CreateItem(type, this);
			// The New state means the first Save assigns a key and adds the item to its
			// collection.
			obj.SetState(ObjectState.New);
			return obj;
		}

		/// <summary>
		/// Get a collection from MibeTo Object type
		/// </summary>
		/// <param name="code">OpenCell object type code</param>
		/// <returns>The internal collection</returns>
		public ObjectCollection GetCollection(ushort code)
		{
			ObjectCollection col = m_collections[code];
			if (col != null)
			{
				// Internal collections are refused to callers. Code inside this class reads them
				// through m_collections.
				if (col.internalUse)
					throw new ApplicationException("Private Collection");
				return col;
			}
			return null;
		}

		/// <summary>
		/// Retrieve a collection of child items
		/// </summary>
		/// <param name="parent">ParentItem</param>
		/// <param name="childType">Child item type</param>
		/// <returns></returns>
		internal ObjectCollection GetChilds(BaseObject parent, ObjectType childType)
		{
			// Create a new collection for outing childs items
			ObjectCollection items = new ObjectCollection(0);
			// Search in internal tables the for corresponding childs
			for (int i = 0; i < m_tableIndex.Count; i++)
			{
				Table table = m_tableIndex[i];
				if (table.Code == (ushort)childType)
				{
					// Get ForeignKey equal to parent system uid
					ArrayList foreignKeys = table.Find(parent.SystemUID);
					// For each foreignkey found, get and create item
					for (int j = 0; j < foreignKeys.Count; j++)
					{	
						Index index = (Index)foreignKeys[j];
						BaseObject obj = CreateItem(childType);
						obj.SetState(ObjectState.None);

						// Get and load item
						obj.Offset = index.Offset;
						if (ObjectFinder.FindAndLoad(obj, index))
							items.Add(obj);	
						index = null;
					}
					foreignKeys.Clear();
					foreignKeys = null;
				}
				table = null;
			}
			return items;
		}

		internal void AddToCollection(ushort code, BaseObject obj)
		{
			ObjectCollection col = m_collections[code];
			if (col != null)
			{
				col.Add(obj);
			}
		}

		internal void AddToTableIndex(ushort code, Index index)
		{
			Table table = m_tableIndex[code];
			if (table != null)
			{
				table.Set(index);
			}
		}

		/// <summary>
		/// Parse the MibeTo file using the cellar parser
		/// so client can decouple the view and data creation
		/// </summary>
		/// <param name="parser">Parser client interface</param>
		internal void Process(CellarParser parser)
		{
			// Reads records in file order. The first Header record fills the document info, and
			// all other records go to the parser.
			bool valid = true;

			// use a new file stream for reading only
			DocumentReader fs = new DocumentReader();
			fs.Open(m_filePath);

			try
			{
				// set the stream reader inside our own internal parser
				parser.SetReader(fs);
				parser.OnParseBegin(this);

				// Loop reading record and find the associate parse method
				while (fs.ReadHeader())
				{
					// Counts every record read, the header included.
					m_documentInfo.Increment();

					// Check if it is header
					if (m_isFirstLoad && fs.RecordHeader.Code == (ushort)ObjectType.Header)
					{
						m_isFirstLoad = false;

						// An unreadable header is skipped. m_isFirstLoad is already false, so no
						// later header is used as document info.
						if (!fs.ReadData())
							continue;

						m_documentInfo.Load(fs.Data);
						m_documentInfo.SetToNone();

						// Set the new cellar properties
						if (m_documentInfo.IsReadOnly)
							SetReadOnly(true);
						if (m_documentInfo.Key == KeyGenerator.LAST_KEY)
							SetReadOnly(true);

						// Only the major version must match. Minor differences are accepted.
						if (m_documentInfo.MajorVersion == m_application.MajorVersion)
							continue;

						// On a mismatch the reader is closed and valid stays false, so linking and
						// OnParseComplete are skipped.
						fs.Close();
						valid = false;
						MisMatchVersionEventArgs e = new MisMatchVersionEventArgs(m_application.MajorVersion, m_documentInfo.MajorVersion, m_filePath);
						m_application.OnMisMatchVersion(e);
						break;
					}

					// use the inner parser
					if (parser.ParseHeader(fs.RecordHeader, fs.Position))
					{
						if (fs.ReadData())
							parser.ParseItem(fs.RecordHeader, fs.Data, fs.Offset);
					}
					else
					{
						fs.MoveNextRecord();
					}
				}

				// When loading is complete, compute links between item
				// and so on
				if (valid)
				{
					// Linking waits until every record is read, so a rack item may appear in the
					// file before its rack or its wine.
					ObjectCollection racks  = GetCollection((ushort)ObjectType.Rack);
					ObjectCollection wines  = GetCollection((ushort)ObjectType.Wine);

					if (racks != null)
					{
						for (int i = 0; i < rackItems.Count; i++)
						{
							Rack rack = (Rack)racks.Get(rackItems[i].ParentUID);
							// Rack items whose rack is missing are dropped. A missing wine leaves
							// the item in its rack only.
							if (rack != null)
							{
								// Set rack item parent
								rackItems[i].SetParent(rack);
								// Add rack item to rack
								rack.Add(rackItems[i]);
								// Add rack item to wine
								Wine wine = (Wine)wines.GetFast(rackItems[i].WineUID);
								if (wine != null)
								{
									wine.RackItems.Add(rackItems[i]);
								}
							}
						}
					}
					rackItems.Clear();
					rackItems = null;
					racks = null;

					// Compute cuvée's
					ObjectCollection cuvées = m_collections[(ushort)ObjectType.InternalCuvee];
					if (cuvées != null)
					{
						for (int i = 0; i < cuvées.Count; i++)
						{
							Cuvee cuv = (Cuvee)cuvées[i];
							Wine w = (Wine)wines.GetFast(cuv.WineSystemUid);
							if (w != null)
							{
								w.SetCuvee(cuv);
								cuv.SetParent(w);
							}
						}
					}
					// GetFast serves loading only. The fast index is turned off and cleared once
					// cuvées are linked.
					wines.addFastIndex = false;
					wines.ClearFastIndex();
				}

				// Parsing was successful then do the finish
				if (valid)
				{
					parser.OnParseComplete();

					// Closed only after OnParseComplete. On a mismatch the reader was closed
					// earlier, and on an exception the catch closes it.
					fs.Close(); // Free the mutex when parsing complete
				}
			}
			catch
			{
				fs.Close();
				throw;
			}

			fs = null;
			parser = null;

			m_isFirstLoad = false;
		}

		#region Cellar Properties

		/// <summary>
		/// Get if the cellar is read-only
		/// </summary>
		public bool ReadOnly
		{
			get { return m_documentInfo.IsReadOnly; }
		}

		/// <summary>
		/// Get if the cellar is linked
		/// </summary>
		/// <remarks></remarks>
		public bool Linked
		{
			get { return m_documentInfo.IsLinked; }
		}

		/// <summary>
		/// Get the count of object inside cellar
		/// </summary>
		/// <value></value>
		/// <remarks></remarks>
		public ulong Objects
		{
			get { return m_documentInfo.ObjectCount; }
		}

		/// <summary>
		/// Get the document full path
		/// </summary>
		/// <value></value>
		/// <remarks></remarks>
		public string FilePath
		{
			get { return m_filePath; }
		}
		#endregion

		/// <summary>
		/// Hook a spy to this cellar
		/// </summary>
		/// <param name="spy"></param>
		public void RegisterSpy(ISpy spy)
		{
			m_spy.Register(spy);
		}

		/// <summary>
		/// Unhook a spy to this cellar
		/// </summary>
		/// <param name="spy"></param>
		public void UnRegisterSpy(ISpy spy)
		{
			m_spy.UnRegister(spy);
		}

		/// <summary>
		/// Open a MibeTo file
		/// </summary>
		internal void Open()
		{			
			m_isFirstLoad = true;

			CellarParser parser = new CellarParser();
			Process(parser);	
		}

		/// <summary>
		/// Set the cellar document path if valid
		/// </summary>
		/// <param name="path">The new valid document name</param>
		internal void SetFilePath(string path)
		{
			m_filePath = path;
		}

		/// <summary>
		/// Create a new default cellar
		/// </summary>
		internal void CreateNewCellar()
		{
			// The header goes through the normal Save path. As New it takes the first key, and
			// since it is the Header no second header write follows. Application.Create replaces
			// the default name and comment through SetInfos.
			m_documentInfo = new DocumentInfo();
			m_documentInfo.SetCellar(this);
			m_documentInfo.SetState(ObjectState.New);
			m_documentInfo.Offset = 0;
			m_documentInfo.SetVersion(m_application.MajorVersion, m_application.MinorVersion);
			m_documentInfo.Name = "Ma cave";
			m_documentInfo.Comment = "Description de la cave";
			m_documentInfo.SetUID(Utils.NewGuid());
			m_documentInfo.Save();
		}

		/// <summary>
		/// Clear the collections and indexes in memory when close document
		/// </summary>
		internal void Clear()
		{
			// Disposes and drops collections and indexes. Any later Get or Save on this instance
			// fails.
			m_collections.Dispose();
			m_tableIndex.Dispose();

			m_collections = null;
			m_tableIndex = null;
		}

		/// <summary>
		/// Get the document information
		/// </summary>
		internal DocumentInfo Headers
		{
			get { return m_documentInfo; }
		}

		/// <summary>
		/// Get the cellar unique identifier
		/// </summary>
		public string UniqueIdentifier
		{
			get { return m_documentInfo.UID; }
		}

        internal void Close()
        {
        }

		/// <summary>
		/// Copy the cellar file to the backup destination
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public bool CreateBackup(string fileName, bool compress)
		{
			bool success = false;
			try
			{
				// An existing backup is deleted first. Any failure returns false, even after the
				// old file is gone.
				if (System.IO.File.Exists(fileName))
					System.IO.File.Delete(fileName);
				System.IO.File.Copy(m_filePath, fileName);
				success = true;
			}
			catch
			{
                success = false;
			}
			return success;
		}

		/// <summary>
		/// Find in cellar from a search string
		/// </summary>
		/// <param name="search"></param>
		/// <returns></returns>
		public WineResults Find(string search)
		{
			WineResults results = null;
			WineQueryParser parser = new WineQueryParser(search);
			ObjectCollection wines = GetCollection((ushort)ObjectType.Wine);
			WineQueryEngine engine = new WineQueryEngine(parser, wines);
			results = engine.Search();
			results.Sort();
			return results;
		}
		
		/// <summary>
		/// Generate a new Linked ID
		/// </summary>
		public void GenerateNewID()
		{
			// Writes the header directly, without the read-only and key checks that Save applies.
			m_documentInfo.SetUID(Utils.NewGuid());
			ObjectWriter.WriteHeader((ushort)ObjectType.Header, m_documentInfo);
		}

		/// <summary>
		/// Set the linked ID
		/// </summary>
		/// <param name="uid"></param>
		public void SetLinkedID(string uid)
		{
			m_documentInfo.SetUID(uid);
			ObjectWriter.WriteHeader((ushort)ObjectType.Header, m_documentInfo);
		}

		/// <summary>
		/// Set the cellar name and the description
		/// </summary>
		/// <param name="name"></param>
		/// <param name="description"></param>
		public void SetInfos(string name, string description)
		{
			m_documentInfo.Name = name;
			m_documentInfo.Comment = description;
			ObjectWriter.WriteHeader((ushort)ObjectType.Header, m_documentInfo);
		}

		/// <summary>
		/// Get the cellar name
		/// </summary>
		public string Name
		{
			get { return m_documentInfo.Name; }
		}

		/// <summary>
		/// Get the cellar description
		/// </summary>
		public string Description
		{
			get { return m_documentInfo.Comment; }
		}

		/// <summary>
		/// Get the cellar space used in percentage
		/// </summary>
		public int SpaceUsed
		{
			get
			{
				// Share of the key range used, e.g. 2500 of a MAX of 10000 gives 25.
				// Convert.ToInt32 rounds half to even, so 12.5 gives 12.
				int curSpace = KeyGenerator.Current(m_documentInfo.Key);
				double val = (double)curSpace / (double)KeyGenerator.MAX* (double)100;
				return Convert.ToInt32(val);
			}
		}

		/// <summary>
		/// Gets a sync type 
		/// </summary>
		/// <param name="server"></param>
		/// <returns></returns>
		public SyncClient GetSyncEngine(string server, int port, SynchronisationType syncType)
		{	
			// Every client starts with a ClientVersion step, followed by the steps for the chosen
			// type. An unknown type returns null.
			SyncClient client = null;
			switch (syncType)
			{
				case SynchronisationType.Complete:
					client = new SyncClient(server, port, this);
					client.Add(new ClientVersion(client));
					client.Add(new CompleteSync(client));
					return client;

				case SynchronisationType.PartialUpdate:
					client = new SyncClient(server, port, this);
					client.Add(new ClientVersion(client));
					client.Add(new PartialSync(client));
					return client;

				case SynchronisationType.CompleteUpdate:
					client = new SyncClient(server, port, this);
					client.Add(new ClientVersion(client));
					client.Add(new PartialSync(client));
					client.Add(new UpdateSync(client));
					return client;

				case SynchronisationType.Image:
					client = new SyncClient(server, port, this);
					client.Add(new ClientVersion(client));
					client.Add(new ImageSync(client));
					return client;

				default:
					return client;
			}
		}
		#endregion
	}
}
