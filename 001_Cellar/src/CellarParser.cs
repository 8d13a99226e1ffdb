/*
 * Reads cellar file records for Cellar.Process in two steps per record. ParseHeader gets the
 * record code and its position in the file. For link, note, image and cuvée-link records it reads
 * keys straight from the reader into Index entries and returns false, so the record body is
 * skipped. For the other listed object types it returns true, so Process reads the body and calls
 * ParseItem. ParseItem loads the object, marks it unchanged, keeps its offset and hands it to the
 * cellar. SetReader and OnParseBegin must run before either parse method, since both use the
 * reader and the cellar.
 */
namespace MibeTo.Mobile.Framework
{
	using System;

	#region DefaultParser
	/// <summary>
	/// Base parser keeping the parsed cellar
	/// </summary>
	public class DefaultParser
	{
		/// <summary>
		/// Set only by OnParseBegin, so Cellar returns null before parsing begins.
		/// </summary>
		private Cellar m_cellar;

		/// <summary>
		/// Protected constructor to prevent direct class instantiation
		/// </summary>
		protected DefaultParser()
		{
		}
	
		/// <summary>
		/// Implementation of OnParseBegin
		/// </summary>
		public void OnParseBegin(Cellar cellar)
		{
			m_cellar = cellar;
		}

		/// <summary>
		/// Implementation of OnParseComplete
		/// </summary>
		public void OnParseComplete()
		{
		}

		/// <summary>
		/// Return the internal Cellar
		/// </summary>
		protected Cellar Cellar
		{
			get { return m_cellar; }
		}
	}
	#endregion

	internal class CellarParser : DefaultParser
	{
		/// <summary>
		/// The same reader Process walks through; ParseHeader reads keys from it at absolute record
		/// positions.
		/// </summary>
		private DocumentReader	m_dr;

		#region Construction
		/// <summary>
		/// Default Constructor
		/// </summary>
		public CellarParser()
		{	
		}

		/// <summary>
		/// Set the stream reader object
		/// </summary>
		/// <param name="documentReader">DocumentReader</param>
		public void SetReader(DocumentReader documentReader)
		{
			m_dr = documentReader;
		}
		#endregion

		/// <summary>
		/// Returning true makes Process read the record data and call ParseItem; returning false
		/// makes it call MoveNextRecord and skip the body.
		/// </summary>
		public bool ParseHeader(RecordHeader recordHeader, long offset)
		{
			// RackItem table index
			if (recordHeader.Code == (ushort)ObjectType.RackItem)
			{
				return true;
			}
			
			// Wine table index
			else if (recordHeader.Code == (ushort)ObjectType.Wine)
			{
				return true;
			}

			// Rack table index
			else if (recordHeader.Code == (ushort)ObjectType.Rack)
			{
				return true;
			}

			// Name table index
			else if (recordHeader.Code == (ushort)ObjectType.Name)
			{
				return true;
			}

			// Link Wine/provider - table index
			else if (recordHeader.Code == (ushort)ObjectType.WineProviders)
			{
				Index provider = new Index();
				// The primary key is read at the record position and the foreign key at offset +
				// 9. GetChilds later finds child records by matching the foreign key to a parent's
				// SystemUID, then loads each one from Offset.
				provider.PrimaryKey = m_dr.ReadKey(offset);
				provider.ForeignKey = m_dr.ReadKey(offset + 9);
				provider.Offset = offset;

				// Nothing is indexed when the cellar has no table for this code.
				Cellar.AddToTableIndex(recordHeader.Code, provider);
				// Only the index is kept in memory; the full record is loaded later through Get or
				// GetChilds.
				return false;
			}

			// Link Wine/note - table index
			else if (recordHeader.Code == (ushort)ObjectType.Note)
			{
				Index note = new Index();
				note.PrimaryKey = m_dr.ReadKey(offset);
				note.ForeignKey = m_dr.ReadKey(offset + 9);
				note.Offset = offset;

				Cellar.AddToTableIndex(recordHeader.Code, note);
				return false;
			}

			// Image direct load
			else if (recordHeader.Code == (ushort)ObjectType.ImageHeader)
			{
				Index image				= new Index();
				image.PrimaryKey		= m_dr.ReadKey(offset);
				image.ForeignKey			= null;
				image.Offset			= offset;

				// The record is indexed under its own code, but the lightweight header object
				// below goes into the Image collection.
				Cellar.AddToTableIndex(recordHeader.Code, image);

				// Create on the fly the image header
				ImageHeader imageHeader = new ImageHeader();
				imageHeader.SetCellar(Cellar);
				// The linked uid is read at offset + 4, not at offset + 9 as in the link records.
				imageHeader.SetLinkedSystemUid(m_dr.ReadKey(offset + 4));
				Cellar.AddToCollection((ushort)ObjectType.Image, imageHeader);

				return false;
			}

			// Image loader
			else if (recordHeader.Code == (ushort)ObjectType.Image)
			{
				// Don't load image in memory
				Index image				= new Index();
				image.PrimaryKey		= m_dr.ReadKey(offset);
				image.ForeignKey		= m_dr.ReadKey(offset + 9);
				image.Offset			= offset;

				// Image data is not read now; only its position is kept for later loading.
				Cellar.AddToTableIndex(recordHeader.Code, image);
				return false;
			}

			// Bottle type 
			else if (recordHeader.Code == (ushort)ObjectType.BottleType)
			{
				return true;
			}

			// Classification
			else if (recordHeader.Code == (ushort)ObjectType.Classification)
			{
				return true;
			}

			// Category
			else if (recordHeader.Code == (ushort)ObjectType.Category)
			{
				return true;
			}

			// Area
			else if (recordHeader.Code == (ushort)ObjectType.Area)
			{
				return true;
			}

			// Country
			else if (recordHeader.Code == (ushort)ObjectType.Country)
			{
				return true;
			}

			// TypeOfWine
			else if (recordHeader.Code == (ushort)ObjectType.TypeOfWine)
			{
				return true;
			}

			// Owner
			else if (recordHeader.Code == (ushort)ObjectType.Owner)
			{
				return true;
			}

			// Provider
			else if (recordHeader.Code == (ushort)ObjectType.Provider)
			{
				return true;
			}

			// Internal cuvée
			else if (recordHeader.Code == (ushort)ObjectType.InternalCuvee)
			{
				return true;
			}

			// Internal cuvée link
			else if (recordHeader.Code == (ushort)ObjectType.WineCuvee)
			{
				Index cuvee = new Index();
				cuvee.PrimaryKey = m_dr.ReadKey(offset);
				cuvee.ForeignKey = m_dr.ReadKey(offset + 9);
				cuvee.Offset = offset;

				Cellar.AddToTableIndex(recordHeader.Code, cuvee);
				// The link is only indexed. Process later attaches cuvées to wines by their stored
				// wine uid.
				return false;				
			}
			// Unknown codes are skipped without being indexed or loaded.
			return false;
		}

		/// <summary>
		/// bm holds the record body read by Process. The return value is not used by Process.
		/// </summary>
		public bool ParseItem(RecordHeader recordHeader, BytesManager bm, long offset)
		{
			// RackItem
			if (recordHeader.Code == (ushort)ObjectType.RackItem)
			{
				// Rack items are built directly rather than through CreateItem, so SetCellar must
				// be called after Load.
				RackItem rackItem = new RackItem();
				rackItem.Load(bm);
				rackItem.SetCellar(Cellar);
				rackItem.SetToNone();
				rackItem.Offset = offset;
				// Not added to a collection here; after the read loop, Process links each rack
				// item to its rack and wine, then clears this list.
				Cellar.rackItems.Add(rackItem);
				return true;
			}
			
			// Wine
			else if (recordHeader.Code == (ushort)ObjectType.Wine)
			{
				// CreateItem marks the object New, so SetToNone below is what keeps loaded objects
				// from being treated as new.
				Wine wine = (Wine)Cellar.CreateItem(ObjectType.Wine);
				wine.Load(bm);
				wine.SetToNone();
				// The offset lets later saves and loads find this record in the file.
				wine.Offset = offset;
				// AddToCollection drops the object when no collection exists for the code.
				Cellar.AddToCollection((ushort)ObjectType.Wine, wine);
				return true;
			}

			// Rack
			else if (recordHeader.Code == (ushort)ObjectType.Rack)
			{
				Rack rack = new Rack();
				rack.Load(bm);
				rack.SetCellar(Cellar);
				rack.SetToNone();
				rack.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.Rack, rack);
				return true;
			}

			// Owner
			else if (recordHeader.Code == (ushort)ObjectType.Owner)
			{
				Owner owner = new Owner();
				owner.Load(bm);
				owner.SetCellar(Cellar);
				owner.SetToNone();
				owner.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.Owner, owner);
				return true;
			}

			// Provider
			else if (recordHeader.Code == (ushort)ObjectType.Provider)
			{
				Provider provider = new Provider();
				provider.Load(bm);
				provider.SetCellar(Cellar);
				provider.SetToNone();
				provider.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.Provider, provider);
				return true;
			}

			// Country
			else if (recordHeader.Code == (ushort)ObjectType.Country)
			{
				Country country = (Country)Cellar.CreateItem(ObjectType.Country);
				country.Load(bm);
				country.SetToNone();
				country.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.Country, country);
				return true;
			}

			// Name
			else if (recordHeader.Code == (ushort)ObjectType.Name)
			{
				Name name = (Name)Cellar.CreateItem(ObjectType.Name);
				name.Load(bm);
				name.SetToNone();
				name.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.Name, name);
				return true;
			}	

			// Type of wine
			else if (recordHeader.Code == (ushort)ObjectType.TypeOfWine)
			{
				TypeOfWine tow = (TypeOfWine)Cellar.CreateItem(ObjectType.TypeOfWine);
				tow.Load(bm);
				tow.SetToNone();
				tow.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.TypeOfWine, tow);
				return true;
			}

			// Area
			else if (recordHeader.Code == (ushort)ObjectType.Area)
			{
				Area area = (Area)Cellar.CreateItem(ObjectType.Area);
				area.Load(bm);
				area.SetToNone();
				area.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.Area, area);
				return true;
			}

			// Category
			else if (recordHeader.Code == (ushort)ObjectType.Category)
			{
				Category category = (Category)Cellar.CreateItem(ObjectType.Category);
				category.Load(bm);
				category.SetToNone();
				category.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.Category, category);
				return true;
			}

			// Classification
			else if (recordHeader.Code == (ushort)ObjectType.Classification)
			{
				Classification classification = (Classification)Cellar.CreateItem(ObjectType.Classification);
				classification.Load(bm);
				classification.SetToNone();
				classification.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.Classification, classification);
				return true;
			}

			// Bottle type
			else if (recordHeader.Code == (ushort)ObjectType.BottleType)
			{
				BottleType bt = (BottleType)Cellar.CreateItem(ObjectType.BottleType);
				bt.Load(bm);
				bt.SetToNone();
				bt.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.BottleType, bt);
				return true;
			}

			// Cuvée
			else if (recordHeader.Code == (ushort)ObjectType.InternalCuvee)
			{
				// Cuvees are stored under InternalCuvee. Process later matches WineSystemUid to a
				// wine and calls SetCuvee and SetParent.
				Cuvee cuv = new Cuvee();
				cuv.Load(bm);
				cuv.SetCellar(Cellar);
				cuv.SetToNone();
				cuv.Offset = offset;
				Cellar.AddToCollection((ushort)ObjectType.InternalCuvee, cuv);
				return true;
			}

			// Every code that ParseHeader accepts has a branch above, so this is reached only for
			// other codes.
			return false;
		}
	}
}
