/*
 * Round-trips framework objects through a temporary cellar file. Each test creates and saves
 * objects, reopens the cellar and checks what comes back. Together they cover reference items,
 * contacts, wines with their links, children added through work queues, a note without a wine,
 * image size limits and change notification by spies.
 */
using System;
using System.IO;
using MibeTo.Mobile.Framework;
using Xunit;

namespace MibeTo.Tests
{
	public class ObjectsTests
	{
		[Fact]
		public void Reference_items_come_back_renamed_and_deleted()
		{
			ObjectType type = ObjectType.Country;
			using (TempCellar t = new TempCellar())
			{
				// Two items of one type are saved. One is then renamed and the other deleted, so
				// the reopened collection must show the rename and lack the deleted item.
				BaseItem kept = t.Create<BaseItem>(type);
				kept.Name = "Élément gardé";
				kept.Save();
				BaseItem gone = t.Create<BaseItem>(type);
				gone.Name = "Supprimé";
				gone.Save();
				kept.Name = "Élément renommé";
				kept.Save();
				gone.Delete();

				ObjectCollection col = t.Reopen().GetCollection((ushort)type);

				Assert.Equal(1, col.Count);
				// The same SystemUID proves the rename updated the record in place instead of
				// adding a new one.
				Assert.Equal(kept.SystemUID, col[0].SystemUID);
				Assert.Equal("Élément renommé", ((BaseItem)col[0]).Name);
			}
		}

		[Fact]
		public void Contacts_come_back_with_every_field()
		{
			ObjectType type = ObjectType.Provider;
			using (TempCellar t = new TempCellar())
			{
				Contact c = t.Create<Contact>(type);
				c.Name = "Cave Dupré"; c.Address1 = "12 rue de la Paix"; c.Address2 = "Bâtiment B";
				c.Phone = "0102030405"; c.Fax = "0102030406"; c.Email = "cave@dupre.fr";
				c.ZipCode = "75002"; c.City = "Paris"; c.Web = "www.dupre.fr";
				c.Save();

				// Only one contact was saved, so index 0 is that contact.
				Contact b = (Contact)t.Reopen().GetCollection((ushort)type)[0];

				Assert.Equal(new[] { "Cave Dupré", "12 rue de la Paix", "Bâtiment B", "0102030405", "0102030406", "cave@dupre.fr", "75002", "Paris", "www.dupre.fr" },
					new[] { b.Name, b.Address1, b.Address2, b.Phone, b.Fax, b.Email, b.ZipCode, b.City, b.Web });
			}
		}

		[Fact]
		public void A_wine_comes_back_with_its_fields_links_and_cuvee()
		{
			using (TempCellar t = new TempCellar())
			{
				// The country and owner are saved before the wine so its links point at stored
				// items. They are compared by name after reopening.
				Country fr = t.Create<Country>(ObjectType.Country); fr.Name = "France"; fr.Save();
				Owner o = t.Create<Owner>(ObjectType.Owner); o.Name = "Domaine Leroy"; o.Save();
				Wine w = t.Create<Wine>(ObjectType.Wine);
				w.Name = "Richebourg"; w.Reference = "R-01"; w.Comment = "Grand cru"; w.Year = 2005;
				w.WineColor = ColorType.Red; w.Country = fr; w.Owner = o; w.BuyPrice = 120.5f; w.EvaluatePrice = 300f;
				w.ConsumeMin = 2012; w.ConsumeMax = 2030; w.BestMin = 2015; w.BestMax = 2025; w.GeneralNote = 5;
				w.Temperature = 16; w.Degree = 13.5f; w.Food = FoodType.RedMeat | FoodType.Cheese; w.Cuvee = "Vieilles vignes";
				w.Save();

				Wine b = (Wine)t.Reopen().Get((ushort)ObjectType.Wine, w.SystemUID);

				// A freshly loaded wine carries no pending change.
				Assert.Equal(ObjectState.None, b.State);
				// The fields are joined into one string so a single assert reports any that
				// differ. The float values print as 120.5, 300 and 13.5.
				Assert.Equal("Richebourg|R-01|Grand cru|2005|Red|France|Domaine Leroy|120.5|300|2012|2030|2015|2025|5|16|13.5|Vieilles vignes",
					string.Join("|", b.Name, b.Reference, b.Comment, b.Year, b.WineColor, b.Country.Name, b.Owner.Name, b.BuyPrice, b.EvaluatePrice,
						b.ConsumeMin, b.ConsumeMax, b.BestMin, b.BestMax, b.GeneralNote, b.Temperature, b.Degree, b.Cuvee));
				// Food combines two flags, so it is compared as a value and both flags must come
				// back.
				Assert.Equal(FoodType.RedMeat | FoodType.Cheese, b.Food);
			}
		}

		[Fact]
		public void Children_added_through_the_work_queues_come_back_after_reopening()
		{
			using (TempCellar t = new TempCellar())
			{
				Wine w = t.NewWine("Margaux");
				Provider p = t.Create<Provider>(ObjectType.Provider); p.Name = "Caviste"; p.Save();
				TypeOfWine merlot = t.Create<TypeOfWine>(ObjectType.TypeOfWine); merlot.Name = "Merlot"; merlot.Save();

				PurchaseSales ps = t.Create<PurchaseSales>(ObjectType.PurchaseSales);
				ps.PurchaseBottles = 6; ps.Price = 25f; ps.Provider = p; ps.Date = new DateTime(2024, 3, 15); ps.Comment = "Foire aux vins";
				// Children are queued on the wine with Set, and they reach the file only when each
				// queue's Apply runs.
				w.PurchaseWorkqueue.Set(WorkqueueItemType.Add, ps);
				Note n = t.Create<Note>(ObjectType.Note);
				n.Name = "Dégustation"; n.GustatoryNote = 4; n.VisualColor = VisualColorType.Grenat; n.Comment = "Souple";
				w.NoteWorkqueue.Set(WorkqueueItemType.Add, n);
				Assembly a = t.Create<Assembly>(ObjectType.Assembly);
				a.Cepage = merlot; a.Percent = 60;
				w.AssemblyWorkqueue.Set(WorkqueueItemType.Add, a);
				w.PurchaseWorkqueue.Apply(true);
				w.NoteWorkqueue.Apply(true);
				w.AssemblyWorkqueue.Apply(true);

				Wine b = (Wine)t.Reopen().Get((ushort)ObjectType.Wine, w.SystemUID);

				PurchaseSales bps = (PurchaseSales)b.Purchases[0];
				// The date is formatted explicitly so the check does not depend on the current
				// culture. bps.Wine shows the purchase was linked back to its wine.
				Assert.Equal("6|25|Caviste|15/03/2024|Foire aux vins|Margaux", string.Join("|", bps.PurchaseBottles, bps.Price, bps.Provider.Name, bps.Date.ToString("dd/MM/yyyy"), bps.Comment, bps.Wine.Name));
				Note bn = (Note)b.Notes[0];
				Assert.Equal("Dégustation|4|Garnet|Souple", string.Join("|", bn.Name, bn.GustatoryNote, bn.VisualColor, bn.Comment));
				Assembly ba = (Assembly)b.Assemblies[0];
				Assert.Equal("Merlot|60", ba.Cepage.Name + "|" + ba.Percent);
				// Grid_Cepage builds its text from the assemblies, here a 60 percent Merlot share.
				Assert.Equal("60% Merlot", b.Grid_Cepage);
			}
		}

		[Fact]
		public void A_note_saved_without_a_wine_keeps_its_fields_in_place()
		{
			using (TempCellar t = new TempCellar())
			{
				Note n = t.Create<Note>(ObjectType.Note);
				n.Name = "Seule"; n.Comment = "Sans vin";
				// The note is saved directly, not through a wine's queue, so it has no owning
				// wine.
				n.Save();

				Note b = (Note)t.Reopen().Get((ushort)ObjectType.Note, n.SystemUID);

				Assert.Null(b.Wine);
				Assert.Equal("Seule|Sans vin", b.Name + "|" + b.Comment);
			}
		}

		[Fact]
		public void An_image_is_kept_only_up_to_its_size_limit()
		{
			using (TempCellar t = new TempCellar())
			{
				string small = Path.Combine(t.Folder, "petite.bmp");
				using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(4, 3))
					bmp.Save(small, System.Drawing.Imaging.ImageFormat.Bmp);
				string big = Path.Combine(t.Folder, "grande.bin");
				// A file of 64513 zero bytes, used as an image that must be refused because of its
				// size.
				File.WriteAllBytes(big, new byte[64513]);

				Image img = t.Create<Image>(ObjectType.Image);
				img.SetPath(small);
				img.Save();
				Wine w = t.NewWine("Illustré");
				w.Image = img;
				w.Save();
				Image tooBig = t.Create<Image>(ObjectType.Image);
				// This image is never saved; only its load state after SetPath is checked.
				tooBig.SetPath(big);

				Wine b = (Wine)t.Reopen().Get((ushort)ObjectType.Wine, w.SystemUID);

				// The oversized file was not loaded, while the small bitmap came back at its 4 by
				// 3 size.
				Assert.False(tooBig.IsLoaded);
				Assert.True(b.HasImage());
				using (System.Drawing.Image back = b.Image.GetImage())
					Assert.Equal(new System.Drawing.Size(4, 3), back.Size);
			}
		}

		[Fact]
		public void A_spy_hears_adds_updates_and_removes_of_its_type_only()
		{
			using (TempCellar t = new TempCellar())
			{
				// The spy listens to wines only and records the action of each change it hears.
				DefaultSpy spy = new DefaultSpy(ObjectType.Wine);
				System.Collections.Generic.List<ActionType> heard = new System.Collections.Generic.List<ActionType>();
				spy.Change += delegate { heard.Add(spy.Action); };
				t.Cellar.RegisterSpy(spy);

				Wine w = t.NewWine("Espionné");
				w.Year = 2001;
				w.Save();
				// A change to a country must not reach a wine spy.
				Country c = t.Create<Country>(ObjectType.Country); c.Name = "Italie"; c.Save();
				w.Delete();
				t.Cellar.UnRegisterSpy(spy);
				// This wine is created after unregistering, so it must not be heard, leaving
				// exactly add, update and remove.
				t.NewWine("Après");

				Assert.Equal(new[] { ActionType.Add, ActionType.Update, ActionType.Remove }, heard.ToArray());
			}
		}
	}
}
