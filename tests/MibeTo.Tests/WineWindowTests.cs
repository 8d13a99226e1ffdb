/*
 * Drives wine windows in the running program. Wines are created through the Fichier menu, and
 * their general, purchase, note, slot, image and statistics pages are filled through the controls
 * a user would touch. The tests then close and reopen the cellar to check what was written.
 * Controls are found by the label beside them, by their text or by their type on the visible page.
 * Dialogs that an action opens are answered by the delegate passed after it, and the question
 * asked at closing is answered No where a test expects it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using MibeTo.Mobile.Application;
using MibeTo.Mobile.Application.Component;
using MibeTo.Mobile.Application.Layer;
using MibeTo.Mobile.Framework;
using Xunit;
using static MibeTo.Tests.RunningProgram;
using Forms = System.Windows.Forms;

namespace MibeTo.Tests
{
	/// <summary>
	/// La fiche d'un vin (WineWindow) et ses pages, dans le programme démarré.
	/// </summary>
	[Collection("Program")]
	public class WineWindowTests
	{
		private readonly RunningProgram p;

		public WineWindowTests(RunningProgram program)
		{
			p = program;
			// Each test starts with no cellar open.
			p.Run(delegate { p.App.Close(); });
		}

		#region Outils

		private static IEnumerable<T> All<T>(ObjectCollection items)
		{
			for (int i = 0; i < items.Count; i++)
				yield return (T)(object)items[i];
		}

		private static void Pick(Forms.ComboBox cb, string text)
		{
			// Items are matched on ToString; text not found gives -1, which clears the selection.
			cb.SelectedIndex = cb.Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(text);
		}

		/// <summary>Appui prolongé (clic droit ici) sur une fiche de la liste, puis l'article du menu contextuel.</summary>
		private static void Menu(Forms.Control list, int y, string item)
		{
			// The list is refreshed first. y is relative to the list, which must start at the top
			// of the page.
			list.Refresh();
			Assert.Equal(0, list.Top);	// la liste commence en haut de la page
			Forms.Cursor.Position = list.PointToScreen(new Point(20, y));
			Call(list, "OnMouseDown", new Forms.MouseEventArgs(Forms.MouseButtons.Right, 1, 20, y, 0));
			Call(list, "OnClick", EventArgs.Empty);	// Mono lève Click pour le bouton droit aussi
			Call(list.ContextMenu, "OnPopup", EventArgs.Empty);
			Forms.MenuItem mi = list.ContextMenu.MenuItems.Cast<Forms.MenuItem>().First(m => m.Text == item);
			// A disabled article fails the test here, instead of doing nothing when clicked.
			Assert.True(mi.Enabled, item);
			mi.PerformClick();
		}

		private void Items(ObjectType type, params string[] names)
		{
			p.Run(delegate
			{
				foreach (string name in names)
				{
					BaseObject o = p.App.ActiveCellar.CreateItem(type);
					// Contacts get their Name through Contact, and every other kind through
					// BaseItem.
					if (o is Contact) ((Contact)o).Name = name; else ((BaseItem)o).Name = name;
					o.Save();
				}
			});
		}

		/// <summary>Fichier > Nouveau > Nouveau vin, puis le nom.</summary>
		private WineWindow NewWine(string name)
		{
			return p.Run(delegate
			{
				Forms.Menu menu = p.App.Main.Menu;
				foreach (string text in new string[] { "Fichier", "Nouveau", "Nouveau vin" })
					menu = menu.MenuItems.Cast<Forms.MenuItem>().First(m => m.Text == text);
				((Forms.MenuItem)menu).PerformClick();
				// The new wine's window is the active one after the click.
				WineWindow w = (WineWindow)p.App.ActiveWindow;
				Beside<Forms.TextBox>(General(), "Nom").Text = name;
				return w;
			});
		}

		private WineWindow Open(Wine wine, TabPageType page = TabPageType.General)
		{
			return p.Run(delegate
			{
				WineWindow w = (WineWindow)p.App.GetWindow(WindowType.Wine, wine);
				w.Show();
				w.TabPage = page;
				return w;
			});
		}

		/// <summary>La page visible de la fiche ouverte.</summary>
		private T Page<T>() where T : Forms.Control
		{
			// Single throws unless exactly one visible control of that type exists.
			return Find<T>(p.App.Main).Single(c => c.Visible);
		}

		private WGeneral General()
		{
			return Page<WGeneral>();
		}

		private void Reopen(string path)
		{
			p.Run(delegate { p.App.Close(); p.App.Open(path); });
		}

		private Wine Wine(string name)
		{
			return p.Run(delegate
			{
				ObjectCollection wines = p.App.ActiveCellar.GetCollection((ushort)ObjectType.Wine);
				// Names are compared trimmed. The result is null when the wine is absent or the
				// cellar has no wine collection.
				for (int i = 0; wines != null && i < wines.Count; i++)
					if (((Wine)wines[i]).Name.Trim() == name)
						return (Wine)wines[i];
				return null;
			});
		}

		#endregion

		[Fact]
		public void A_new_wine_keeps_every_field_and_is_captioned_by_its_name()
		{
			string path = p.OpenNewCellar("fiche");
			Items(ObjectType.Owner, "Jean", "Marie");
			Items(ObjectType.Country, "Espagne", "France", "Italie");
			Items(ObjectType.Area, "Alsace", "Bordeaux", "Loire");
			Items(ObjectType.Appellation, "Margaux", "Pauillac");
			Items(ObjectType.Cepage, "Cabernet", "Merlot", "Syrah");
			Items(ObjectType.Category, "Grand vin", "Vin de table");
			Items(ObjectType.Bottle, "Bouteille", "Magnum");
			Items(ObjectType.Classement, "1er cru", "2e cru");
			// labels and values line up by index, and each label finds the control beside it.
			string[] labels = { "Référence", "Année", "Nom", "Proprietaire", "Pays", "Région", "Appellation", "Cépage", "Cuvée",
				"Catégorie", "Couleur", "Classement", "Bouteille", "Prix", "Estimation", "T°", "Degré", "Note", "Bouteilles", "Comment." };
			string[] values = { "CHM01", "2015", "Château Margaux", "Marie", "France", "Bordeaux", "Margaux", "Merlot", "Cuvée prestige",
				"Vin de table", "Blanc", "2e cru", "Magnum", 25.5f.ToString(), "40", "16", 13.5f.ToString(), "4 etoiles", "6", "Gibier, fromages" };
			string[] years = { "2020", "2030", "2022", "2028" };

			WineWindow w = NewWine("Château Margaux");
			p.Run(delegate
			{
				WGeneral g = General();
				// Both sections are expanded so their fields are on the page, and Gestion manuelle
				// is ticked by calling OnClick.
				Tap(Named<Forms.Control>(g, "+ Classification et prix"));
				Tap(Named<Forms.Control>(g, "+ Conservation"));
				Call(Named<Forms.CheckBox>(g, "Gestion manuelle"), "OnClick", EventArgs.Empty);
				for (int i = 0; i < labels.Length; i++)
				{
					Forms.Control c = Beside<Forms.Control>(g, labels[i]);
					// Combos are picked by text. Other controls are typed with '.' turned into ','
					// for decimals such as 13.5.
					if (c is Forms.ComboBox) Pick((Forms.ComboBox)c, values[i]); else c.Text = values[i].Replace('.', ',');
				}
				// Each of these rows has two boxes, from and to.
				Row<Forms.TextBox>(g, "Boire de ")[0].Text = years[0];
				Row<Forms.TextBox>(g, "Boire de ")[1].Text = years[1];
				Row<Forms.TextBox>(g, "Apogée de ")[0].Text = years[2];
				Row<Forms.TextBox>(g, "Apogée de ")[1].Text = years[3];
				w.OnCommand(16);
				w.Close();	// rien à demander : enregistré, géré manuellement
			});

			Reopen(path);
			w = Open(Wine("Château Margaux"));
			p.Run(delegate
			{
				WGeneral g = General();
				Tap(Named<Forms.Control>(g, "+ Classification et prix"));
				Tap(Named<Forms.Control>(g, "+ Conservation"));
				// After reopening, every field must read back as typed, both year pairs must come
				// back, and the window must be titled with the wine's name.
				Assert.Equal(values, labels.Select(l => Beside<Forms.Control>(g, l).Text).ToArray());
				Assert.Equal(years, new[] { "Boire de ", "Apogée de " }.SelectMany(l => Row<Forms.TextBox>(g, l).Select(t => t.Text)).ToArray());
				Assert.True(Named<Forms.CheckBox>(g, "Gestion manuelle").Checked);
				Assert.Equal("Château Margaux", w.Caption);
				w.Close();
			});
		}

		[Fact]
		public void The_find_button_fills_the_fields_from_the_wine_of_the_same_reference()
		{
			p.OpenNewCellar("reference");
			Items(ObjectType.Owner, "Jean", "Marie");
			Items(ObjectType.Country, "France", "Italie");
			p.Run(delegate
			{
				Wine model = (Wine)p.App.ActiveCellar.CreateItem(ObjectType.Wine);
				model.Reference = "CHM01";
				model.Name = "Château Margaux";
				model.Year = 2015;
				// The model takes owner index 1 (Marie) and country index 0 (France).
				model.Owner = (Owner)p.App.ActiveCellar.GetCollection((ushort)ObjectType.Owner)[1];
				model.Country = (Country)p.App.ActiveCellar.GetCollection((ushort)ObjectType.Country)[0];
				model.Save();
			});

			WineWindow w = NewWine("");
			p.Run(delegate
			{
				WGeneral g = General();
				Tap(Named<Forms.Control>(g, "+ Classification et prix"));
				// Blanc is chosen before the lookup, but Couleur reads Rouge afterwards.
				Pick(Beside<Forms.ComboBox>(g, "Couleur"), "Blanc");
				Beside<Forms.TextBox>(g, "Référence").Text = "CHM01";
				Tap(Beside<CommandButton>(g, "Référence"));
			}, Says("Champs correctement alimentés."));
			Assert.Equal(new[] { "Château Margaux", "2015", "Marie", "France", "Rouge" },
				p.Run(() => new[] { "Nom", "Année", "Proprietaire", "Pays", "Couleur" }.Select(l => Beside<Forms.Control>(General(), l).Text).ToArray()));
			// Closing asks about the unsaved wine and is answered No.
			p.Run(() => w.Close(), RunningProgram.Press(Forms.DialogResult.No));
		}

		[Fact]
		public void Assemblies_must_total_100_percent_and_come_back()
		{
			string path = p.OpenNewCellar("assemblages");
			Items(ObjectType.Cepage, "Cabernet", "Merlot");
			WineWindow w = NewWine("Pessac");
			Action open = () => Tap(Beside<CommandButton>(General(), "Cépage"));
			Action<Forms.Form, string, string> add = delegate(Forms.Form f, string cepage, string value)
			{
				Pick(f.Controls.OfType<Forms.ComboBox>().Single(), cepage);
				f.Controls.OfType<Forms.TextBox>().Single().Text = value;
				Named<Forms.Button>(f, "+").PerformClick();
			};
			Forms.Form first = null;
			// 60 + 30 = 90 %. The refusal box is answered by the second delegate, which also
			// cancels the first dialog.
			p.Run(open, delegate(Forms.Form f)
			{
				first = f;
				add(f, "Cabernet", "60");
				add(f, "Merlot", "30");
				// 90 % : refusé ; Appliquer après cette réponse, son message étant une autre boîte modale
				f.BeginInvoke((Forms.MethodInvoker)delegate { Named<Forms.Button>(f, "Appliquer").PerformClick(); });
			}, delegate(Forms.Form box)
			{
				Says("Le total des assemblages doit être égal à 100%.")(box);
				first.DialogResult = Forms.DialogResult.Cancel;
			});
			p.Run(open, delegate(Forms.Form f)
			{
				Call(Find<TagCheckBox>(f).Last(), "OnClick", EventArgs.Empty);	// X sur la ligne à 30 %
				add(f, "Merlot", "40");
				// With 60 + 40 = 100 %, Appliquer closes the dialog with OK.
				Named<Forms.Button>(f, "Appliquer").PerformClick();
				Assert.Equal(Forms.DialogResult.OK, f.DialogResult);
			});
			p.Run(delegate { w.OnCommand(16); w.Close(); }, RunningProgram.Press(Forms.DialogResult.No));

			Reopen(path);
			// The assemblies are stored as "60% Cabernet, 40% Merlot".
			Assert.Equal("60% Cabernet, 40% Merlot", p.Run(() => Wine("Pessac").Grid_Cepage));

			// Abandonnés (« Non » à la fermeture), ils ne sont pas écrits par l'enregistrement suivant
			w = Open(Wine("Pessac"));
			// Every line is removed and replaced by 100 % Cabernet.
			p.Run(open, delegate(Forms.Form f)
			{
				foreach (TagCheckBox x in Find<TagCheckBox>(f).ToArray())
					Call(x, "OnClick", EventArgs.Empty);
				add(f, "Cabernet", "100");
				Named<Forms.Button>(f, "Appliquer").PerformClick();
			});
			p.Run(() => w.Close(), RunningProgram.Press(Forms.DialogResult.No));
			w = Open(Wine("Pessac"));
			// A later save of another field must still leave the 60/40 split.
			p.Run(delegate { Beside<Forms.TextBox>(General(), "Référence").Text = "PES01"; w.OnCommand(16); w.Close(); }, RunningProgram.Press(Forms.DialogResult.No));
			Reopen(path);
			Assert.Equal("60% Cabernet, 40% Merlot", p.Run(() => Wine("Pessac").Grid_Cepage));
		}

		[Fact]
		public void Purchases_and_consumption_are_added_edited_deleted_and_saved()
		{
			string path = p.OpenNewCellar("achats");
			Items(ObjectType.Provider, "Cave Dupont", "Nicolas");
			WineWindow w = NewWine("Saint-Émilion");
			p.Run(() => w.TabPage = TabPageType.Sales);
			// Builds a handler that fills the date and provider, then any quantity that is not
			// null, then clicks Enregistrer.
			Func<DateTime, string, string, string, string, Action<Forms.Form>> entry = (date, provider, bought, price, drunk) => delegate(Forms.Form f)
			{
				Beside<Forms.TextBox>(f, "Date").Text = date.ToShortDateString();
				Pick(Beside<Forms.ComboBox>(f, "Fournisseur"), provider);
				if (bought != null) Beside<Forms.TextBox>(f, "Achat").Text = bought;
				if (price != null) Beside<Forms.TextBox>(f, "Prix").Text = price;
				if (drunk != null) Beside<Forms.TextBox>(f, "Consommation").Text = drunk;
				Named<Forms.Button>(f, "Enregistrer").PerformClick();
			};
			Action create = () => Tap(Named<OCLabel>(Page<WPurchase>(), "Cliquez ici pour créer une fiche"));
			p.Run(create, entry(new DateTime(2024, 3, 15), "Cave Dupont", "6", "12,5", null));
			p.Run(create, entry(new DateTime(2024, 6, 1), "(Vide)", null, null, "2"));
			p.Run(create, entry(new DateTime(2024, 9, 20), "Nicolas", "3", "20", null));
			p.Run(() => w.OnCommand(16));

			// Les fiches, de la plus récente à la plus ancienne, font 43 points de haut
			p.Run(() => Tap(Find<PurchaseSalesViewer>(Page<WPurchase>()).Single(), 20, 43 + 20), entry(new DateTime(2024, 6, 1), "(Vide)", null, null, "1"));
			// y = 20 hits the newest record, 20 September from Nicolas, which is deleted.
			p.Run(() => Menu(Find<PurchaseSalesViewer>(Page<WPurchase>()).Single(), 20, "Supprimer"), Says("Supprimer la fiche ?", Forms.DialogResult.Yes));
			p.Run(delegate { w.OnCommand(16); w.Close(); });

			Reopen(path);
			// Newest first: the June record shows 0 bought, 1 drunk, price 0 and no provider,
			// since "(Vide)" was picked. The March record keeps 6 bought at 12,5 from Cave Dupont.
			Assert.Equal(new[] { "01/06/2024 0 1 0 ", "15/03/2024 6 0 12,5 Cave Dupont" }, p.Run(() => All<PurchaseSales>(Wine("Saint-Émilion").Purchases)
				.Select(s => s.Date.ToString("dd/MM/yyyy") + " " + s.PurchaseBottles + " " + s.ConsumeBottles + " " + s.Price.ToString().Replace('.', ',') + " " + ("" + s.Provider).Trim()).ToArray()));
		}

		[Fact]
		public void A_tap_in_the_tasting_notes_opens_the_note_tapped_and_Supprimer_deletes_it()
		{
			string path = p.OpenNewCellar("notes");
			WineWindow w = NewWine("Chinon");
			p.Run(() => w.TabPage = TabPageType.Note);
			foreach (string name in new[] { "Printemps", "Été" })
				p.Run(() => Tap(Named<OCLabel>(Page<WNote>(), "Cliquez ici pour créer une fiche")), delegate(Forms.Form f)
				{
					// Printemps is dated April and Été July, so Été is the newer one.
					Beside<Forms.TextBox>(f, "Date").Text = new DateTime(2024, name == "Été" ? 7 : 4, 1).ToShortDateString();
					Beside<Forms.TextBox>(f, "Nom").Text = name;
					Named<Forms.Button>(f, "Enregistrer").PerformClick();
				});
			p.Run(() => w.OnCommand(16));

			// La plus récente en tête, 43 points par fiche
			p.Run(() => Tap(Find<NoteViewer>(Page<WNote>()).Single(), 20, 43 + 20), delegate(Forms.Form f)
			{
				// The second record, at y = 63, is the older Printemps; it is cancelled unchanged.
				Assert.Equal("Printemps", Beside<Forms.TextBox>(f, "Nom").Text);
				f.DialogResult = Forms.DialogResult.Cancel;
			});
			// y = 20 hits Été, which is deleted.
			p.Run(() => Menu(Find<NoteViewer>(Page<WNote>()).Single(), 20, "Supprimer"), Says("Supprimer la fiche ?", Forms.DialogResult.Yes));
			p.Run(delegate { w.OnCommand(16); w.Close(); }, RunningProgram.Press(Forms.DialogResult.No));

			Reopen(path);
			Assert.Equal(new[] { "Printemps" }, p.Run(() => All<Note>(Wine("Chinon").Notes).Select(n => n.Name.Trim()).ToArray()));
		}

		[Fact]
		public void Bottles_placed_through_the_rack_selector_are_in_the_rack_after_reopening()
		{
			string path = p.OpenNewCellar("emplacements");
			p.NewRack("Casier A", 4, 4);
			WineWindow w = NewWine("Bourgueil");
			p.Run(() => w.ShowChildDialog(WineChildWindowType.RackItems), delegate(Forms.Form f)
			{
				OnScreen(f);
				RackSelector rack = Find<RackSelector>(f).Single();
				Assert.True(rack.Visible && rack.Width > 0);
				// The selector must sit at the dialog's origin, so the tap points are relative to
				// both.
				Assert.Equal(Point.Empty, rack.Location);
				Tap(rack, 30, 30);	// A A
				// The taps at 30 and 50 px land in neighbouring cells; a second tap on B A removes
				// it again.
				Tap(rack, 50, 30);	// A B
				Tap(rack, 30, 50);	// B A
				Tap(rack, 30, 50);	// B A retirée
				f.DialogResult = Forms.DialogResult.OK;
			});
			p.Run(delegate
			{
				w.OnCommand(16);
				w.TabPage = TabPageType.Rack;
				// The text view of the slots must start at the top of its page.
				Assert.Equal(0, Find<TextRackViewer>(Page<WTextRack>()).Single().Top);
				w.Close();
			});

			Reopen(path);
			Assert.Equal(new[] { "Bourgueil", "Bourgueil", "", "" }, p.Run(delegate
			{
				Rack rack = (Rack)p.App.ActiveCellar.GetCollection((ushort)ObjectType.Rack)[0];
				// (0,0) and (1,0) hold Bourgueil. (0,1), tapped twice, and (2,0), never tapped,
				// are empty.
				return new[] { rack.Get(0, 0), rack.Get(1, 0), rack.Get(0, 1), rack.Get(2, 0) }.Select(i => i.IsEmpty ? "" : i.Wine.Name.Trim()).ToArray();
			}));
		}

		[Fact]
		public void An_image_up_to_63_KB_is_kept_and_a_larger_one_refused()
		{
			string path = p.OpenNewCellar("illustration");
			string small = p.Folder + "etiquette.png", large = p.Folder + "grande.bmp";
			using (Bitmap b = new Bitmap(80, 60, System.Drawing.Imaging.PixelFormat.Format24bppRgb))	// sans canal alpha, comme une photo
			{
				using (Graphics g = Graphics.FromImage(b)) g.Clear(Color.Blue);
				b.Save(small, System.Drawing.Imaging.ImageFormat.Png);
			}
			// 300 × 300 at the default 32 bits per pixel is about 360 000 bytes as BMP, well over
			// 63 KB.
			using (Bitmap b = new Bitmap(300, 300)) b.Save(large, System.Drawing.Imaging.ImageFormat.Bmp);
			Func<string, Action<Forms.Form>> choose = file => delegate(Forms.Form f)
			{
				// The first visible editable combo of the file dialog takes the path, then its
				// accept button is clicked.
				Find<Forms.ComboBox>(f).First(c => c.Visible && c.DropDownStyle == Forms.ComboBoxStyle.DropDown).Text = file;
				((Forms.Button)f.AcceptButton).PerformClick();
			};
			WineWindow w = NewWine("Vouvray");
			p.Run(() => w.TabPage = TabPageType.Image);
			p.Run(() => Tap(Named<OCLabel>(Page<WImage>(), "Cliquez ici pour ajouter une image")),
				choose(large), Says("MibeTo ne prend pas en charge les images superieures a 63 ko."));
			p.Run(() => Tap(Named<OCLabel>(Page<WImage>(), "Cliquez ici pour ajouter une image")), choose(small));
			p.Run(delegate { w.OnCommand(16); w.Close(); }, RunningProgram.Press(Forms.DialogResult.No));

			Reopen(path);
			w = Open(Wine("Vouvray"), TabPageType.Image);
			// The image must be shown at its own 80 × 60 size at the page origin.
			Assert.Equal(new Rectangle(0, 0, 80, 60), p.Run(() => Find<Forms.PictureBox>(Page<WImage>()).Single().Bounds));
			Assert.Equal(Color.Blue.ToArgb(), p.Run(delegate
			{
				Forms.PictureBox picture = Find<Forms.PictureBox>(Page<WImage>()).Single();
				// After a refresh, the screen pixel at the picture's centre (40, 30) is read, so
				// the check is on what is displayed.
				picture.Refresh();
				using (Bitmap screen = new Bitmap(1, 1))
				using (Graphics g = Graphics.FromImage(screen))
				{
					g.CopyFromScreen(picture.PointToScreen(new Point(40, 30)), Point.Empty, screen.Size);	// ce que l'écran montre
					return screen.GetPixel(0, 0).ToArgb();
				}
			}));
			p.Run(() => w.Close(), RunningProgram.Press(Forms.DialogResult.No));
		}

		[Fact]
		public void Statistiques_count_bottles_purchases_consumption_and_value()
		{
			p.OpenNewCellar("statistiques");
			Rack rack = p.NewRack("Casier A", 4, 4);
			Wine wine = p.Run(delegate
			{
				Wine v = (Wine)p.App.ActiveCellar.CreateItem(ObjectType.Wine);
				v.Name = "Cahors";
				v.EvaluatePrice = 40;
				v.Save();
				v.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(0, 0));
				v.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(1, 0));
				v.RackItemWorkqueue.Apply(true);
				// Two records: 6 bought at 12.5, then 1 consumed at price 0.
				foreach (byte[] s in new[] { new byte[] { 6, 0 }, new byte[] { 0, 1 } })
				{
					PurchaseSales sale = (PurchaseSales)p.App.ActiveCellar.CreateItem(ObjectType.PurchaseSales);
					sale.PurchaseBottles = s[0];
					sale.ConsumeBottles = s[1];
					sale.Price = s[0] > 0 ? 12.5f : 0;
					v.PurchaseWorkqueue.Set(WorkqueueItemType.Add, sale);
				}
				v.PurchaseWorkqueue.Apply(true);
				return v;
			});

			WineWindow w = Open(wine, TabPageType.Stat);
			// 6 bought and 1 consumed. In cellar is 2, the two slots, not 6 − 1. The average is
			// 12.5 because the consumption-only record is left out; over both records it would be
			// 6.25. The total is 6 × 12.5 = 75 and the estimate 2 × 40 = 80, each formatted N with
			// " €".
			Assert.Equal(new[] { "6", "1", "2", 12.5.ToString("N") + " €", 75.0.ToString("N") + " €", 80.0.ToString("N") + " €" }, p.Run(() =>
				new[] { "Nombre de bouteilles achetées", "Nombre de bouteilles consommées", "Nombre de bouteilles en cave", "Moyenne des achats", "Total des achats", "Estimation" }
				.Select(l => Beside<Forms.Label>(Page<WStats>(), l).Text).ToArray()));
			// The estimate's block must start 20 px down its page.
			Assert.Equal(20, p.Run(() => Beside<Forms.Label>(Page<WStats>(), "Estimation").Parent.Top));
			p.Run(() => w.Close());
		}

		[Fact]
		public void A_deleted_wine_is_gone_from_the_wines_and_the_racks_after_reopening()
		{
			string path = p.OpenNewCellar("suppression");
			Rack rack = p.NewRack("Casier A", 2, 2);
			Wine wine = p.Run(delegate
			{
				Wine v = (Wine)p.App.ActiveCellar.CreateItem(ObjectType.Wine);
				v.Name = "Madiran";
				v.Save();
				v.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(1, 1));
				v.RackItemWorkqueue.Apply(true);
				return v;
			});

			WineWindow w = Open(wine);
			// OnCommand(17) asks for confirmation and is answered Yes.
			p.Run(() => w.OnCommand(17), Says("Etes vous-sur de vouloir supprimer le vin ?", Forms.DialogResult.Yes));

			Reopen(path);
			Assert.Null(Wine("Madiran"));
			// After reopening, the wine is gone and its slot (1,1) is empty.
			Assert.True(p.Run(() => ((Rack)p.App.ActiveCellar.GetCollection((ushort)ObjectType.Rack)[0]).Get(1, 1).IsEmpty));
		}
	}
}
