/*
 * Creates an empty object for a given type and attaches it to the cellar. Header, Rack, RackItem
 * and every type without a case throw NotSupportedException; racks and their cells must come from
 * RackBuilder instead.
 */
using System;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Framework.Factory {

	internal class ObjectCreator {
		/// <summary>
		/// Every supported case creates the object and calls SetCellar before returning it, so no
		/// object leaves here without a cellar. For example, ObjectType.Wine returns a new Wine
		/// bound to c.
		/// </summary>
		public static BaseObject CreateItem(ObjectType type, Cellar c) {
			BaseObject obj = null;

			switch (type) {
				case ObjectType.Header:
					throw new NotSupportedException();
				case ObjectType.Country:
					obj = new Country();
					obj.SetCellar(c);
					break;
				case ObjectType.Name:
					obj = new Name();
					obj.SetCellar(c);
					break;
				case ObjectType.Category:
					obj = new Category();
					obj.SetCellar(c);
					break;
				case ObjectType.Area:
					obj = new Area();
					obj.SetCellar(c);
					break;
				case ObjectType.BottleType:
					obj = new BottleType();
					obj.SetCellar(c);
					break;
				case ObjectType.Classification:
					obj = new Classification();
					obj.SetCellar(c);
					break;
				case ObjectType.TypeOfWine:
					obj = new TypeOfWine();
					obj.SetCellar(c);
					break;
				case ObjectType.Wine:
					obj = new Wine();
					obj.SetCellar(c);
					break;
				case ObjectType.Owner:
					obj = new Owner();
					obj.SetCellar(c);
					break;
				case ObjectType.Provider:
					obj = new Provider();
					obj.SetCellar(c);
					break;
				case ObjectType.Note:
					obj = new Note();
					obj.SetCellar(c);
					break;
				case ObjectType.PurchaseSales:
					obj = new PurchaseSales();
					obj.SetCellar(c);
					break;
				case ObjectType.Image:
					obj = new Image();
					obj.SetCellar(c);
					break;
				case ObjectType.Assembly:
					obj = new Assembly();
					obj.SetCellar(c);
					break;
				case ObjectType.Rack:
					throw new NotSupportedException("Impossible de créer un objet Rack, utilisez la classe RackBuilder.");
				case ObjectType.RackItem:
					throw new NotSupportedException("Impossible de créer un objet RackItem, utilisez la classe RackBuilder.");
				// This also covers ImageHeader, InternalCuvee and Unknow, which have no case here.
				default:
					throw new NotSupportedException("Non supporté");
			}
			return obj;
		}
	}
}
