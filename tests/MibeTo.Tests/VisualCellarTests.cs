/*
 * Drives the running program through its visual cellar, wine list and legends, and checks what a
 * user would see. Helpers reach private controls by reflection, replay taps and menu clicks the
 * way Mono delivers them, and read back the pixels the rack viewer draws, so most checks compare
 * colours or layout rather than query the model. Each test opens a fresh cellar, builds racks and
 * wines through the model, then acts through windows, menus and dialogs; several close and reopen
 * the cellar to check what was persisted. Work on the program's objects is mostly wrapped in
 * p.Run, and a delegate passed after the action answers the dialog that action opens.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using MibeTo.Mobile.Application;
using MibeTo.Mobile.Application.Component;
using MibeTo.Mobile.Framework;
using Xunit;
using static MibeTo.Tests.RunningProgram;
using Forms = System.Windows.Forms;

namespace MibeTo.Tests
{
	/// <summary>
	/// La cave visuelle (RackWindow), la liste des vins (GridWindow) et les légendes, dans le programme démarré.
	/// </summary>
	[Collection("Program")]
	public class VisualCellarTests
	{
		/// <summary>
		/// Colour expected at the centre of a slot holding a red wine. The legend tests also expect
		/// it as the second colour of a slot that has only one matching legend.
		/// </summary>
		private static readonly Color Rouge = Color.FromArgb(182, 39, 39);
		private readonly RunningProgram p;

		public VisualCellarTests(RunningProgram program)
		{
			p = program;
			// Closes whatever cellar the previous test left open, so each test starts from
			// OpenNewCellar with no window left over.
			p.Run(delegate { p.App.Close(); });
		}

		#region Outils

		/// <summary>
		/// Private instance fields are looked up on each class from the runtime type up to object,
		/// because Type.GetField with NonPublic does not return private fields declared in a base
		/// class. The first match wins, and a name found nowhere throws MissingFieldException.
		/// </summary>
		private static T Field<T>(object o, string name)
		{
			for (Type t = o.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.NonPublic | BindingFlags.Instance);
				if (f != null)
					return (T)f.GetValue(o);
			}
			throw new MissingFieldException(o.GetType().Name, name);
		}

		/// <summary>Outils > Moteur graphique : la cave est refermée puis rouverte.</summary>
		private void Engine(string name)
		{
			// Nothing is clicked if the engine is already checked, so calling this twice in a row
			// is harmless. Otherwise the dialog that switching raises is answered OK.
			if (!p.Run(() => p.Menu("Outils", "Moteur graphique", name).Checked))
				p.Run(() => p.Menu("Outils", "Moteur graphique", name).PerformClick(), RunningProgram.Press(Forms.DialogResult.OK));
		}

		/// <summary>Un vin enregistré et placé comme le fait la fiche du vin.</summary>
		private Wine NewWine(string name, Action<Wine> fill, params RackItem[] slots)
		{
			// The wine is saved before its slots are queued, then Apply(true) places all of them
			// at once. With no slots the queue is applied empty and the wine stays unplaced.
			return p.Run(delegate
			{
				Wine w = (Wine)p.App.ActiveCellar.CreateItem(ObjectType.Wine);
				w.Name = name;
				if (fill != null)
					fill(w);
				w.Save();
				foreach (RackItem slot in slots)
					w.RackItemWorkqueue.Set(WorkqueueItemType.Add, slot);
				w.RackItemWorkqueue.Apply(true);
				return w;
			});
		}

		/// <summary>Un élément de liste (pays, région…), créé pendant la saisie d'un vin.</summary>
		private T Ref<T>(ObjectType type, string name) where T : BaseItem
		{
			// Not wrapped in p.Run, because it is meant to be called from a fill delegate, which
			// NewWine already runs inside p.Run.
			T item = (T)p.App.ActiveCellar.CreateItem(type);
			item.Name = name;
			item.Save();
			return item;
		}

		/// <summary>La fenêtre "Ma cave" avec l'emplacement choisi dans sa liste.</summary>
		private IRackWindow RackWindow(string rackName)
		{
			return p.Run(delegate
			{
				// Only the first rack window is used. The list is searched by rack name; a name
				// that is not in it gives index -1, which leaves nothing selected.
				IRackWindow w = (IRackWindow)p.App.Windows.GetWindows(WindowType.Rack)[0];
				Forms.ComboBox combo = Field<Forms.ComboBox>(w, "cmbRackList");
				combo.SelectedIndex = combo.Items.Cast<Rack>().ToList().FindIndex(r => r.Name == rackName);
				w.Show();
				return w;
			});
		}

		private static RackViewer Viewer(IRackWindow w)
		{
			// The viewer sits two levels down: a RackViewerPanel in the window's m_viewer, and the
			// RackViewer in that panel's own m_viewer.
			return Field<RackViewer>(Field<RackViewerPanel>(w, "m_viewer"), "m_viewer");
		}

		/// <summary>Ce que la cave visuelle affiche.</summary>
		private Bitmap Shot(RackViewer v)
		{
			return p.Run(delegate
			{
				// DrawToBitmap renders the viewer off screen, so the result does not depend on
				// other windows covering it.
				Bitmap bmp = new Bitmap(v.Width, v.Height);
				v.DrawToBitmap(bmp, new Rectangle(0, 0, v.Width, v.Height));
				return bmp;
			});
		}

		/// <summary>Le centre de la case telle que la cave visuelle la touche.</summary>
		private Point Centre(RackViewer v, RackItem item)
		{
			return p.Run(delegate
			{
				// Every pixel of the viewer is hit-tested with GetItemAt, and the centre is the
				// truncated mean of the pixels that return this slot. A slot covering x 10..19 and
				// y 0..9 gives (14, 4). This costs Width × Height hit tests and asserts that the
				// slot is hit at least once.
				Point[] all = Enumerable.Range(0, v.Width * v.Height).Select(i => new Point(i % v.Width, i / v.Width)).Where(pt => v.GetItemAt(pt) == item).ToArray();
				Assert.NotEmpty(all);
				return new Point((int)all.Average(pt => pt.X), (int)all.Average(pt => pt.Y));
			});
		}

		private static Color Pixel(Bitmap bmp, Point pt)
		{
			// Rebuilding the colour from ToArgb keeps only the ARGB value, so Assert.Equal against
			// colours made with Color.FromArgb compares nothing else.
			return Color.FromArgb(bmp.GetPixel(pt.X, pt.Y).ToArgb());
		}

		/// <summary>Un tap, comme Mono le livre : appui puis clic (après le délai d'un double tap).</summary>
		private static void Tap(RackViewer v, Point pt)
		{
			// Waiting longer than the double-click time keeps this tap from pairing with the
			// previous one. OnMouseDown and OnClick are called directly instead of going through
			// real input.
			System.Threading.Thread.Sleep(Forms.SystemInformation.DoubleClickTime + 1);
			Call(v, "OnMouseDown", new Forms.MouseEventArgs(Forms.MouseButtons.Left, 1, pt.X, pt.Y, 0));
			Call(v, "OnClick", EventArgs.Empty);
		}

		/// <summary>Un double tap : Mono livre le second tap comme un double clic.</summary>
		private static void DoubleTap(RackViewer v, Point pt)
		{
			Tap(v, pt);
			// The second press carries a click count of 2 and is followed by OnDoubleClick, with
			// no wait before it.
			Call(v, "OnMouseDown", new Forms.MouseEventArgs(Forms.MouseButtons.Left, 2, pt.X, pt.Y, 0));
			Call(v, "OnDoubleClick", EventArgs.Empty);
		}

		/// <summary>Menu contextuel de la case sous le pointeur.</summary>
		private Forms.Menu SlotMenu(RackViewer v, Point pt)
		{
			return p.Run(delegate
			{
				// The cursor is moved onto the point, in screen coordinates, before OnPopup
				// rebuilds the items for the slot under the pointer.
				Forms.Cursor.Position = v.PointToScreen(pt);
				Call(v.ContextMenu, "OnPopup", EventArgs.Empty);
				return (Forms.Menu)v.ContextMenu;
			});
		}

		private static Forms.MenuItem Item(Forms.Menu menu, params string[] path)
		{
			// At each level, each text picks the first item with exactly that text. A missing text
			// throws from First.
			foreach (string text in path)
				menu = menu.MenuItems.Cast<Forms.MenuItem>().First(m => m.Text == text);
			return (Forms.MenuItem)menu;
		}

		private string Windows(WindowType type, Func<IWindow, string> name)
		{
			return p.Run(delegate
			{
				WindowsCollection c = p.App.Windows.GetWindows(type);
				// Gives the names of all open windows of the type, comma-separated in collection
				// order. Gives an empty string when none is open.
				return string.Join(",", Enumerable.Range(0, c.Count).Select(i => name(c[i])));
			});
		}

		private static bool Same(Bitmap a, Bitmap b)
		{
			// Compares pixel by pixel over the size of a and stops at the first difference.
			return Enumerable.Range(0, a.Width * a.Height).All(i => a.GetPixel(i % a.Width, i / a.Width) == b.GetPixel(i % a.Width, i / a.Width));
		}

		/// <summary>Les points noirs (vin mis en surbrillance) dans la case.</summary>
		private int Black(Bitmap shot, RackViewer v, RackItem item)
		{
			// Counts the pixels inside the slot, as GetItemAt reports it, that are exactly opaque
			// black.
			return p.Run(() => Enumerable.Range(0, shot.Width * shot.Height).Count(i => v.GetItemAt(new Point(i % shot.Width, i / shot.Width)) == item
				&& shot.GetPixel(i % shot.Width, i / shot.Width).ToArgb() == Color.Black.ToArgb()));
		}

		#endregion

		#region Cave visuelle

		[Fact]
		public void Each_graphic_engine_draws_the_bottles_of_the_rack_chosen_in_the_list()
		{
			p.OpenNewCellar("moteurs");
			// Morgon is placed at (1,1) in both racks, which have the same size, so the two racks
			// differ only by their names.
			Rack cellier = p.NewRack("Cellier", 4, 3);
			Rack armoire = p.NewRack("Armoire Climadiff", 4, 3);
			NewWine("Morgon", null, cellier.Get(1, 1), armoire.Get(1, 1));

			foreach (string engine in new[] { "Mode arrondi", "Mode carré", "Rendu Climadiff V1", "Rendu Climadiff V2", "Mode perspective" })
			{
				Engine(engine);
				IRackWindow w = RackWindow("Cellier");
				Assert.Equal("Cellier", p.Run(() => w.Rack.Name));
				RackViewer v = Viewer(w);
				// plain is the Cellier drawing under the current engine. It is the reference for
				// the Climadiff-named rack below.
				Bitmap plain = Shot(v);
				// Slot (1,1) holds the red Morgon and must show Rouge at its centre; the empty
				// slot (0,0) must not.
				Assert.Equal(Rouge, Pixel(plain, Centre(v, p.Run(() => w.Rack.Get(1, 1)))));
				Assert.NotEqual(Rouge, Pixel(plain, Centre(v, p.Run(() => w.Rack.Get(0, 0)))));

				w = RackWindow("Armoire Climadiff");
				// Under the two Climadiff renderers the rack named "Armoire Climadiff" must be
				// drawn differently from Cellier. Under the other three engines both racks must be
				// drawn the same, pixel for pixel.
				Assert.True(Same(plain, Shot(Viewer(w))) != engine.StartsWith("Rendu Climadiff"), engine);
			}
		}

		[Fact]
		public void A_rack_renamed_in_Gestion_des_emplacements_shows_its_new_name_in_the_list()
		{
			p.OpenNewCellar("renommage");
			p.NewRack("Armoire Climadiff", 4, 3);
			Engine("Rendu Climadiff V1");
			IRackWindow w = RackWindow("Armoire Climadiff");
			// Reference drawing of the Climadiff-named rack under Rendu Climadiff V1, taken before
			// the rename.
			Bitmap climadiff = Shot(Viewer(w));

			// There is a single rack in the cellar, and the form's name box is changed, saved and
			// the form closed.
			p.Run(() => p.App.Commands["AdminRackCommand"].Execute(), delegate(Forms.Form f)
			{
				Field<Forms.TextBox>(f, "txtName").Text = "Cave du bas";
				Field<Forms.Button>(f, "btnSave").PerformClick();
				Field<Forms.Button>(f, "btnClose").PerformClick();
			});

			Assert.Equal("Cave du bas", p.Run(() => Field<Forms.ComboBox>(w, "cmbRackList").Text));
			// The combo shows the new name, and the drawing must change along with the name.
			Assert.False(Same(climadiff, Shot(Viewer(w))));
		}

		[Fact]
		public void The_first_rack_made_from_Home_replaces_the_no_rack_label()
		{
			p.OpenNewCellar("premier");
			// No rack exists yet, so the window is expected to show the m_adminRack label.
			IRackWindow w = p.Run(delegate { IRackWindow r = (IRackWindow)p.App.Windows.GetWindows(WindowType.Rack)[0]; r.Show(); return r; });
			OCLabel label = Field<OCLabel>(w, "m_adminRack");
			Assert.True(p.Run(() => label.Visible));

			p.Run(delegate
			{
				p.App.Commands["HomeCommand"].Execute();
				// The link is found by its text among the visible labels of the main window and
				// tapped there.
				ProgramStartTests.Tap(RunningProgram.Find<OCLabel>(p.App.Main).First(l => l.Visible && l.Text == "> Gérer les emplacements"));
			}, delegate(Forms.Form f)
			{
				Field<Forms.TextBox>(f, "txtName").Text = "Cave 1";
				Field<Forms.Button>(f, "btnSave").PerformClick();
				Field<Forms.Button>(f, "btnClose").PerformClick();
			});

			p.Run(() => w.Show());
			// Once a rack exists, the label is hidden and the viewer takes its place.
			Assert.False(p.Run(() => label.Visible));
			Assert.True(p.Run(() => Viewer(w).Visible));
		}

		[Fact]
		public void A_tap_shows_the_chosen_preview_and_a_double_tap_opens_or_creates_the_wine()
		{
			p.OpenNewCellar("taps");
			Rack rack = p.NewRack("Cave", 3, 2);
			Wine chinon = NewWine("Chinon", null, rack.Get(0, 0));
			// The preview kind is chosen through the menu; the tap below must use it.
			p.Run(() => p.Menu("Outils", "Prévisualisations", "Géographique sans image").PerformClick());
			IRackWindow w = RackWindow("Cave");
			RackViewer v = Viewer(w);
			// The bitmap is discarded; only the drawing pass before hit testing is wanted.
			Shot(v);
			// full holds Chinon, and empty is the last slot of the 3×2 rack.
			Point full = Centre(v, rack.Get(0, 0)), empty = Centre(v, rack.Get(2, 1));

			p.Run(() => Tap(v, full));
			WinePreviewContainer preview = Field<WinePreviewContainer>(Field<RackViewerPanel>(w, "m_viewer"), "m_previewContainer");
			// A single tap shows the preview container for the tapped slot, using the preview
			// chosen above.
			Assert.True(p.Run(() => preview.Visible));
			Assert.Same(rack.Get(0, 0), preview.Item);
			Assert.Equal("Géographique sans image", preview.WinePreview.GetName());

			p.Run(() => DoubleTap(v, full));
			// A double tap on a full slot opens that wine's window.
			Assert.Same(chinon, p.Run(() => ((IWineWindow)p.App.ActiveWindow).Wine));

			p.Run(() => DoubleTap(v, empty));
			WineWindow created = p.Run(() => (WineWindow)p.App.ActiveWindow);
			// A double tap on an empty slot opens a new wine window titled "Nouveau vin". Saving
			// it places the new wine in that slot.
			Assert.Equal("Nouveau vin", created.Caption);
			p.Run(() => created.Save());
			Assert.Same(created.Wine, p.Run(() => rack.Get(2, 1).Wine));
			// The preview choice is set back to "Nouveauté 1.0 (240 * 240)" at the end of the
			// test.
			p.Run(() => p.Menu("Outils", "Prévisualisations", "Nouveauté 1.0 (240 * 240)").PerformClick());
		}

		[Fact]
		public void The_slot_menu_opens_highlights_consumes_and_zooms_the_slot_under_the_pointer()
		{
			p.OpenNewCellar("menu");
			Rack rack = p.NewRack("Cave", 3, 2);
			// Chinon is in (0,0) and (2,1), and Morgon in (1,0); (0,1) stays empty.
			Wine chinon = NewWine("Chinon", null, rack.Get(0, 0), rack.Get(2, 1));
			Wine morgon = NewWine("Morgon", null, rack.Get(1, 0));
			IRackWindow w = RackWindow("Cave");
			RackViewer v = Viewer(w);
			Shot(v);

			Forms.Menu menu = SlotMenu(v, Centre(v, rack.Get(0, 1)));
			// On an empty slot the first item is "Element : " followed by the slot label, so (0,1)
			// reads B;A, and Consommer is disabled.
			Assert.Equal("Element : B;A", menu.MenuItems[0].Text);
			Assert.False(Item(menu, "Consommer").Enabled);

			menu = SlotMenu(v, Centre(v, rack.Get(1, 0)));
			// On a full slot the first item is the wine's name. Ouvrir > Emplacements opens that
			// wine on its slots page, whose m_wTextRack control must be visible.
			Assert.Equal("Morgon", menu.MenuItems[0].Text);
			p.Run(() => Item(menu, "Ouvrir", "Emplacements").PerformClick());
			Assert.Same(morgon, p.Run(() => ((IWineWindow)p.App.ActiveWindow).Wine));
			Assert.True(p.Run(() => Field<Forms.Control>(p.App.ActiveWindow, "m_wTextRack").Visible));

			// Brings the rack window back, since opening the wine made its window active.
			w.Show();
			menu = SlotMenu(v, Centre(v, rack.Get(0, 0)));
			// Highlighting from Chinon's slot (0,0) must paint black into its other slot (2,1) and
			// none into Morgon's (1,0).
			p.Run(() => Item(menu, "Mettre en surbrillance").PerformClick());
			Bitmap shot = Shot(v);
			Assert.True(Black(shot, v, rack.Get(2, 1)) > 0);
			Assert.Equal(0, Black(shot, v, rack.Get(1, 0)));

			// Consommer answered Yes empties (0,0) and leaves Chinon one slot. It also writes one
			// purchase record with one bottle consumed and a comment ending with the rack name and
			// the slot label.
			p.Run(() => Item(menu, "Consommer").PerformClick(), RunningProgram.Press(Forms.DialogResult.Yes));
			Assert.True(p.Run(() => rack.Get(0, 0).IsEmpty));
			Assert.Equal(1, p.Run(() => chinon.RackItems.Count));
			PurchaseSales fiche = p.Run(() => (PurchaseSales)chinon.Purchases[0]);
			Assert.Equal(1, fiche.ConsumeBottles);
			Assert.EndsWith("\"Cave\" -> A;A", fiche.Comment);

			// The width is read as the reference that Normal zoom must restore.
			int normal = v.Width;
			p.Run(() => Item(SlotMenu(v, Centre(v, rack.Get(1, 0))), "Zoom", "Large").PerformClick());
			Assert.True(v.Width > normal);
			p.Run(() => Item(SlotMenu(v, Centre(v, rack.Get(1, 0))), "Zoom", "Normal").PerformClick());
			Assert.Equal(normal, v.Width);
		}

		[Fact]
		public void The_delete_command_deletes_an_emptied_rack_after_confirmation()
		{
			p.OpenNewCellar("suppression");
			Rack cave = p.NewRack("Cave", 2, 1);
			p.NewRack("Cellier", 2, 1);
			NewWine("Chinon", null, cave.Get(1, 0));
			IRackWindow w = RackWindow("Cave");
			RackViewer v = Viewer(w);
			Shot(v);

			// The rack still holds Chinon, so the first attempt only shows the message that its
			// bottles must be removed.
			p.Run(() => w.OnCommand(40), Says("Vous devez supprimer les bouteilles présentes sur l'emplacement."));
			// Consuming the only bottle empties the rack even when the question that follows is
			// answered No, as the next attempt shows.
			p.Run(() => Item(SlotMenu(v, Centre(v, cave.Get(1, 0))), "Consommer").PerformClick(), RunningProgram.Press(Forms.DialogResult.No));
			// The rack is now empty, so it is deleted after Yes.
			p.Run(() => w.OnCommand(40), Says("Etes vous-sur de vouloir supprimer l'emplacement ?", Forms.DialogResult.Yes));

			// One rack is left, and the window moves to Cellier.
			Assert.Equal("1|Cellier", p.Run(() => p.App.ActiveCellar.GetCollection((ushort)ObjectType.Rack).Count + "|" + w.Rack.Name));
		}

		#endregion

		#region Fenêtres restaurées

		[Fact]
		public void The_wine_rack_and_list_windows_open_at_close_come_back_at_the_next_open()
		{
			string path = p.OpenNewCellar("fenetres");
			p.NewRack("Cave", 2, 1);
			Rack cellier = p.NewRack("Cellier", 2, 1);
			Wine chinon = NewWine("Chinon", null, cellier.Get(0, 0));
			RackWindow("Cellier");
			// The rack window on Cellier, the Chinon window and the wine list are all open when
			// the application closes.
			p.Run(delegate
			{
				p.App.GetWindow(WindowType.Wine, chinon).Show();
				p.App.Commands["GridCommand"].Execute();
				p.App.Close();
			});

			p.Run(() => p.App.Open(path));
			// Each window type must come back with exactly one window: the rack window on Cellier,
			// Chinon's window and the list.
			Assert.Equal("Cellier", Windows(WindowType.Rack, w => ((IRackWindow)w).Rack.Name));
			Assert.Equal("Chinon", Windows(WindowType.Wine, w => ((IWineWindow)w).Wine.Name));
			Assert.Equal("Liste des vins", Windows(WindowType.Grid, w => w.Caption));
		}

		#endregion

		#region Liste des vins

		private IGridWindow Grid()
		{
			return p.Run(delegate
			{
				// Runs the list command and takes the active window, so calling it again brings
				// the list back to the front.
				p.App.Commands["GridCommand"].Execute();
				return (IGridWindow)p.App.ActiveWindow;
			});
		}

		private static string Names(IGridWindow g)
		{
			// Names are read from the DataTable's DefaultView, so they follow the current sort and
			// search filter.
			return string.Join(",", Enumerable.Range(0, g.Wines.DefaultView.Count).Select(i => g.Wines.DefaultView[i]["Vin"]));
		}

		/// <summary>Un tap sur l'en-tête de la colonne, ou sur l'en-tête de la ligne quand column vaut -1.</summary>
		private static void TapHeader(WineDatagrid grid, int row, int column)
		{
			Rectangle cell = grid.GetCellBounds(row, Math.Max(column, 0));
			// For row 0 and column 1 with cell bounds at (120, 30), the tap lands at (124, 26),
			// just above the cell in the column header. With column -1, column 0's bounds are used
			// and the tap lands 4 px to their left, in the row header.
			Point pt = column < 0 ? new Point(cell.X - 4, cell.Y + 4) : new Point(cell.X + 4, cell.Y - 4);
			grid.Select();	// le tap donne le focus à la grille (Mono y ouvre l'éditeur de la cellule courante)
			Call(grid, "OnMouseDown", new Forms.MouseEventArgs(Forms.MouseButtons.Left, 1, pt.X, pt.Y, 0));
		}

		/// <summary>
		/// Le vin que montre la première ligne après le pas : l'éditeur de cellule s'il y est ouvert, sinon la ligne
		/// telle que la grille l'a redessinée (une ligne qu'elle n'invalide pas garde son dessin d'avant).
		/// </summary>
		private string ShownAfter(WineDatagrid grid, Action step)
		{
			// drawn starts as row 0's value, and any invalidation covering cell (0,1) rereads it.
			// A row that is not repainted keeps its old value.
			string drawn = p.Run(() => (string)grid[0, 0]);
			Forms.InvalidateEventHandler redraw = (s, e) => { if (e.InvalidRect.Contains(grid.GetCellBounds(0, 1))) drawn = (string)grid[0, 0]; };
			grid.Invalidated += redraw;
			p.Run(step);
			// The handler is detached after the step, so later grid activity does not change
			// drawn.
			grid.Invalidated -= redraw;
			Forms.TextBox editor = ((Forms.DataGridTextBoxColumn)grid.TableStyles[0].GridColumnStyles[0]).TextBox;
			// An open editor in column 0 wins over the drawn value.
			return p.Run(() => editor.Visible ? editor.Text : drawn);
		}

		[Fact]
		public void The_wine_list_shows_sorts_searches_and_opens_the_wines()
		{
			p.OpenNewCellar("liste");
			Rack rack = p.NewRack("Cave", 3, 1);
			NewWine("Meursault", w => { w.Year = 2010; w.WineColor = ColorType.White; w.ConsumeMin = 2011; w.ConsumeMax = 2015; }, rack.Get(0, 0));
			Wine pauillac = NewWine("Pauillac", w => { w.Year = 2005; w.Reference = "Grand vin"; }, rack.Get(1, 0), rack.Get(2, 0));
			NewWine("Sancerre", w => { w.Year = 2005; w.WineColor = ColorType.White; });
			IGridWindow g = Grid();
			WineDatagrid grid = Field<WineDatagrid>(g, "m_grid");

			// Unsorted, the wines come in creation order.
			Assert.Equal("Meursault,Pauillac,Sancerre", Names(g));
			Assert.Equal("Vin,Année,Réf.,Prix,Estimation", string.Join(",", grid.TableStyles[0].GridColumnStyles.Cast<Forms.DataGridColumnStyle>().Take(5).Select(c => c.HeaderText)));
			// Row 1 is Pauillac. Its colour reads Rouge although it was never set, and Bouteilles
			// counts its two slots.
			Assert.Equal("Pauillac|2005|Grand vin|Rouge|2", string.Join("|", new[] { "Vin", "Année", "Réf.", "Couleur", "Bouteilles" }.Select(c => g.Wines.Rows[1][c])));

			// The tap on the Année header sorts ascending; shown holds what row 0 displays
			// afterwards.
			string shown = ShownAfter(grid, () => TapHeader(grid, 0, 1));
			Assert.Equal("2005,2005,2010", string.Join(",", Enumerable.Range(0, 3).Select(i => g.Wines.DefaultView[i]["Année"])));
			p.Run(() => TapHeader(grid, 0, -1));
			// Tapping row 0's header must open the wine that the row showed after the sort.
			Assert.Equal(shown, p.Run(() => ((IWineWindow)p.App.ActiveWindow).Wine.Name));
			Grid();
			// After the list is brought back, a second tap on the same header reverses the sort
			// and puts the 2010 Meursault first.
			p.Run(() => TapHeader(grid, 0, 1));
			Assert.Equal("Meursault", g.Wines.DefaultView[0]["Vin"]);

			Forms.TextBox search = Field<Forms.TextBox>(g, "m_searchText");
			// Each pair is a search text and the expected names, compared sorted so the view's
			// order does not matter. "2005 rouge" must list the white 2005 Sancerre too, and
			// "-blanc" keeps only the non-white Pauillac.
			foreach (string[] q in new[] { new[] { "2005 rouge", "Pauillac,Sancerre" }, new[] { "-blanc", "Pauillac" }, new[] { "B2012", "Meursault" }, new[] { "0", "Sancerre" } })
			{
				p.Run(delegate { search.Text = q[0]; Field<Forms.Button>(g, "m_searchButton").PerformClick(); });
				Assert.Equal(q[1], string.Join(",", Names(g).Split(',').OrderBy(n => n)));
			}
			p.Run(delegate { search.Text = "rouge"; g.OnCommand(29); });
			// After OnCommand(29) with "rouge" typed, the box reads "0" again and the list still
			// shows only Sancerre.
			Assert.Equal("0|Sancerre", search.Text + "|" + Names(g));

			p.Run(delegate { search.Text = ""; g.OnCommand(28); });
			// The row is found by name, because the order may have changed. A tap on its row
			// header opens Pauillac.
			int row = Enumerable.Range(0, 3).First(i => (string)g.Wines.DefaultView[i]["Vin"] == "Pauillac");
			p.Run(() => TapHeader(grid, row, -1));
			Assert.Same(pauillac, p.Run(() => ((IWineWindow)p.App.ActiveWindow).Wine));
		}

		private static Action<Forms.Form> Columns(string header, bool show)
		{
			return delegate(Forms.Form f)
			{
				// The dialog is moved onto the screen before any control is used.
				RunningProgram.OnScreen(f);
				// To hide a column, the header is picked from lst2 and moved with button1. To show
				// it, the header is picked from lst1 and moved with btnAdd.
				Forms.ListBox from = Field<Forms.ListBox>(f, show ? "lst1" : "lst2");
				from.SelectedIndex = from.Items.IndexOf(header);
				Field<Forms.Button>(f, show ? "btnAdd" : "button1").PerformClick();
				Forms.ListBox shown = Field<Forms.ListBox>(f, "lst2");
				// When showing, btnUp is pressed until the header sits at index 2 of lst2, third
				// after Vin and Année. When hiding, the loop body never runs.
				for (shown.SelectedIndex = shown.Items.IndexOf(header); show && shown.SelectedIndex > 2; )
					Field<Forms.Button>(f, "btnUp").PerformClick();
				Field<Forms.Button>(f, "btnOk").PerformClick();
			};
		}

		[Fact]
		public void Personnaliser_hides_and_shows_columns_kept_in_WineGrid_xml()
		{
			string path = p.OpenNewCellar("colonnes");
			NewWine("Chinon", null);
			IGridWindow g = Grid();
			p.Run(() => g.OnCommand(30), Columns("Réf.", false));
			p.Run(() => p.App.Close());
			// Hiding Réf. and closing the program writes Réf.'s width as 0 into WineGrid.xml in
			// the program folder.
			Assert.Contains("Name=\"Réf.\" Width=\"0\"", System.IO.File.ReadAllText(p.Folder + "WineGrid.xml"));

			p.Run(() => p.App.Open(path));
			g = (IGridWindow)p.Run(() => p.App.Windows.GetWindows(WindowType.Grid)[0]);
			Forms.GridColumnStylesCollection columns = Field<WineDatagrid>(g, "m_grid").TableStyles[0].GridColumnStyles;
			// After reopening, Réf. is still hidden. Showing it again puts it third with width
			// 100.
			Assert.Equal(0, columns["Réf."].Width);
			p.Run(() => g.OnCommand(30), Columns("Réf.", true));
			Assert.Equal("Vin,Année,Réf.:100,Prix", string.Join(",", columns.Cast<Forms.DataGridColumnStyle>().Take(4).Select(c => c.HeaderText + (c.HeaderText == "Réf." ? ":" + c.Width : ""))));
		}

		#endregion

		#region Légendes

		/// <summary>Une légende saisie dans Gestion des légendes : nom, classement, condition(s), couleur, Enregistrer.</summary>
		private static void AddLegend(Forms.Form f, string name, int index, Color color, string kind, string value, string kind2 = null, string value2 = null)
		{
			Field<Forms.ComboBox>(f, "cmbLstLegend").SelectedIndex = 0;
			Field<Forms.TextBox>(f, "txtLegendName").Text = name;
			Field<Forms.TextBox>(f, "txtIndex").Text = index.ToString();
			Forms.ComboBox type = Field<Forms.ComboBox>(f, "cmbIfLegendType");
			// Kinds are chosen by their text; a kind missing from the combo gives index -1. The
			// second condition is filled only when kind2 is given.
			type.SelectedIndex = type.Items.IndexOf(kind);
			Field<Forms.TextBox>(f, "txtIfValue").Text = value;
			if (kind2 != null)
			{
				type = Field<Forms.ComboBox>(f, "cmbElseLegendType");
				type.SelectedIndex = type.Items.IndexOf(kind2);
				Field<Forms.TextBox>(f, "txtElseValue").Text = value2;
			}
			// La couleur est posée telle quelle ; la fenêtre des couleurs a son propre test
			f.GetType().GetField("m_color", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(f, color);
			Field<Forms.Button>(f, "btnSave").PerformClick();
		}

		private Color[] Slot(RackViewer v, RackItem item)
		{
			Bitmap shot = Shot(v);
			Point c = Centre(v, item);
			// Two samples are taken, 4 px up-left and 4 px down-right of the centre. The expected
			// pairs below read them as the first and the second colour of the slot.
			return new[] { Pixel(shot, new Point(c.X - 4, c.Y - 4)), Pixel(shot, new Point(c.X + 4, c.Y + 4)) };
		}

		[Fact]
		public void Legends_of_every_kind_colour_the_slots_and_come_back_with_their_cellar()
		{
			string path = p.OpenNewCellar("legendes");
			Engine("Mode carré");
			Rack rack = p.NewRack("Cave", 4, 3);
			string[] kinds = { "Année", "Apogée", "A boire", "Pays", "Région", "Cépage", "Appellation", "Catégorie", "Classement", "Bouteille", "Note", "Couleur" };
			string[] values = { "1998", "2030", "2040", "Italie", "Bourgogne", "Syrah", "Chablis", "Grand vin", "Grand cru", "Magnum", "18", "rosé" };
			Action<Wine>[] fills =
			{
				w => w.Year = 1998,
				w => { w.BestMin = 2028; w.BestMax = 2032; },
				w => { w.ConsumeMin = 2039; w.ConsumeMax = 2041; },
				w => w.Country = Ref<Country>(ObjectType.Country, "Italie"),
				w => w.Area = Ref<Area>(ObjectType.Area, "Bourgogne"),
				w => w.Cepage = Ref<TypeOfWine>(ObjectType.TypeOfWine, "Syrah"),
				w => w.Appellation = Ref<Name>(ObjectType.Name, "Chablis"),
				w => w.Category = Ref<Category>(ObjectType.Category, "Grand vin"),
				w => w.Classification = Ref<Classification>(ObjectType.Classification, "Grand cru"),
				w => w.BottleType = Ref<BottleType>(ObjectType.BottleType, "Magnum"),
				w => w.GeneralNote = 18,
				w => w.WineColor = ColorType.Rosé,
			};
			// Slots fill row by row: i 0..3 on row 0, 4..7 on row 1 and 8..11 on row 2. For
			// example, i = 6 is Get(2, 1).
			RackItem[] slots = Enumerable.Range(0, 12).Select(i => p.Run(() => rack.Get((byte)(i % 4), (byte)(i / 4)))).ToArray();
			for (int i = 0; i < 12; i++)
				NewWine(kinds[i], fills[i], slots[i]);
			// Fourteen distinct colours: colour i is (18i, 250 − 18i, 90), running from (0, 250,
			// 90) to (234, 16, 90) at index 13.
			Color[] colors = Enumerable.Range(0, 14).Select(i => Color.FromArgb(255, 18 * i, 250 - 18 * i, 90)).ToArray();

			p.Run(() => p.Menu("Outils", "Administration", "Gestion des légendes").PerformClick(), delegate(Forms.Form f)
			{
				// The delete button and the scroll bar must lie inside the dialog's client area.
				Assert.True(f.ClientRectangle.Contains(Field<Forms.Button>(f, "btnDelete").Bounds) && f.ClientRectangle.Contains(Field<Forms.VScrollBar>(f, "vScrollBar1").Bounds));
				for (int i = 0; i < 12; i++)
					AddLegend(f, kinds[i] + " " + values[i], i + 1, colors[i], kinds[i], values[i]);
				// The dash and index 20 make a legend that matches every wine except the Italian
				// one, and ranks after all the others.
				AddLegend(f, "Sauf l'Italie", 20, colors[12], "Pays", "-Italie");
				// Index 0, the lowest, with two conditions.
				AddLegend(f, "Rouge de 1998", 0, colors[13], "Année", "1998", "Couleur", "rouge");
				f.DialogResult = Forms.DialogResult.OK;
			});

			// Chaque case prend ses deux premières légendes (par classement), sinon la couleur du vin
			Action check = delegate
			{
				RackViewer v = Viewer(RackWindow("Cave"));
				for (int i = 0; i < 12; i++)
				{
					// Slot 0, the red 1998 wine, takes "Rouge de 1998" (index 0) then "Année 1998"
					// (index 1). Slot 3, the Italian wine, is left out of "Sauf l'Italie" and has
					// only its own legend, so its second half falls back to Rouge. Every other
					// slot shows its own legend, then "Sauf l'Italie" (index 20).
					Color[] expected = i == 0 ? new[] { colors[13], colors[0] } : i == 3 ? new[] { colors[3], Rouge } : new[] { colors[i], colors[12] };
					Assert.Equal(expected, Slot(v, p.Run(() => rack.Get((byte)(i % 4), (byte)(i / 4)))));
				}
			};
			check();

			p.Run(() => p.App.Close());
			p.OpenNewCellar("sans-legendes");
			// A cellar with no legends must load none, so nothing is kept from the previous
			// cellar.
			Assert.Equal(0, p.Run(() => p.App.Legends.Count));
			p.Run(() => p.App.Open(path));
			// The rack is fetched again from the reopened cellar.
			rack = p.Run(() => (Rack)p.App.ActiveCellar.GetCollection((ushort)ObjectType.Rack)[0]);
			// All 14 legends must come back with their cellar.
			Assert.Equal(14, p.Run(() => p.App.Legends.Count));
			check();

			p.Run(() => p.Menu("Outils", "Administration", "Gestion des légendes").PerformClick(), delegate(Forms.Form f)
			{
				Forms.ComboBox list = Field<Forms.ComboBox>(f, "cmbLstLegend");
				// The list holds legends among other entries; the one named "Année 1998" is found
				// by UserName.
				list.SelectedIndex = list.Items.Cast<object>().ToList().FindIndex(l => l is ILegend && ((ILegend)l).UserName == "Année 1998");
				// The picture box shows the stored colour of the selected legend.
				Assert.Equal(colors[0].ToArgb(), Field<Forms.PictureBox>(f, "userColor").BackColor.ToArgb());
				// The deletion is posted with BeginInvoke, so its confirmation box opens after
				// this handler returns and is answered Yes by the last delegate.
				f.BeginInvoke((Forms.MethodInvoker)delegate
				{
					Field<Forms.Button>(f, "btnDelete").PerformClick();
					f.DialogResult = Forms.DialogResult.OK;
				});
			}, RunningProgram.Press(Forms.DialogResult.Yes));
			Assert.Equal(13, p.Run(() => p.App.Legends.Count));
			// Without "Année 1998", slot (0,0) keeps "Rouge de 1998" first and takes "Sauf
			// l'Italie" second.
			Assert.Equal(new[] { colors[13], colors[12] }, Slot(Viewer(RackWindow("Cave")), p.Run(() => rack.Get(0, 0))));
		}

		[DllImport("libX11")] private static extern IntPtr XOpenDisplay(IntPtr name);
		[DllImport("libX11")] private static extern IntPtr XDefaultRootWindow(IntPtr d);
		[DllImport("libX11")] private static extern int XQueryTree(IntPtr d, IntPtr w, out IntPtr root, out IntPtr parent, out IntPtr children, out int n);
		[DllImport("libX11")] private static extern int XFetchName(IntPtr d, IntPtr w, out string name);
		[DllImport("libX11")] private static extern IntPtr XInternAtom(IntPtr d, string name, bool onlyIfExists);
		[DllImport("libX11")] private static extern int XSendEvent(IntPtr d, IntPtr w, bool propagate, IntPtr mask, long[] e);
		[DllImport("libX11")] private static extern int XCloseDisplay(IntPtr d);

		/// <summary>Attend la fenêtre des couleurs (au-dessus des autres) et lui envoie un évènement X (XEvent : 24 longs).</summary>
		private static void SendToColourWindow(params long[] e)
		{
			// Runs on a background thread because the colour window is modal and blocks the test's
			// own call until it is answered.
			new Thread(delegate()
			{
				IntPtr d = XOpenDisplay(IntPtr.Zero), root, parent, children, w = IntPtr.Zero;
				string name = null;
				// Polls every 50 ms. XQueryTree lists the root's children in stacking order,
				// bottom first, so the last one is the topmost, and the loop ends once its name is
				// Couleur.
				for (int n; name != "Couleur"; Thread.Sleep(50))
					if (XQueryTree(d, XDefaultRootWindow(d), out root, out parent, out children, out n) != 0 && n > 0)
						XFetchName(d, w = Marshal.ReadIntPtr(children, (n - 1) * IntPtr.Size), out name);
				// An XEvent is a union padded to 24 longs; any field the caller leaves out stays
				// zero.
				Array.Resize(ref e, 24);
				// Long 4 is the window field, which follows type, serial, send_event and display.
				e[4] = (long)w;
				if (e[0] == 33)	// ClientMessage WM_PROTOCOLS : WM_DELETE_WINDOW
				{
					// For a ClientMessage, long 5 is message_type, long 6 is the format (the
					// caller passes 32), and long 7 is the first data long.
					e[5] = (long)XInternAtom(d, "WM_PROTOCOLS", false);
					e[7] = (long)XInternAtom(d, "WM_DELETE_WINDOW", false);
				}
				XSendEvent(d, w, false, IntPtr.Zero, e);
				XCloseDisplay(d);
			}) { IsBackground = true }.Start();
		}

		[Fact]
		public void Modifier_la_couleur_takes_the_tapped_colour_and_keeps_it_when_closed()
		{
			p.OpenNewCellar("couleur");
			p.Run(() => p.Menu("Outils", "Administration", "Gestion des légendes").PerformClick(), delegate(Forms.Form f)
			{
				Forms.PictureBox shown = Field<Forms.PictureBox>(f, "userColor");
				Assert.Equal(Color.Red.ToArgb(), shown.BackColor.ToArgb());
				// Long 8 packs x = 160 in the low half and y = 18 in the high half, and long 10
				// leaves state 0 and sets button 1 in its high half. The thread starts before the
				// click because the click blocks until the colour window goes away.
				SendToColourWindow(4, 0, 0, 0, 0, 0, 0, 0, 160 | 18L << 32, 0, 1L << 32);	// ButtonPress, bouton 1, 6e case de la 1re ligne
				Field<Forms.Button>(f, "btnChooseColor").PerformClick();
				// The tapped cell gives (0, 128, 255).
				Assert.Equal(Color.FromArgb(0, 128, 255).ToArgb(), shown.BackColor.ToArgb());
				// Closing with WM_DELETE_WINDOW rather than a tap.
				SendToColourWindow(33, 0, 0, 0, 0, 0, 32);
				Field<Forms.Button>(f, "btnChooseColor").PerformClick();
				// Closing without a tap must keep the colour chosen before.
				Assert.Equal(Color.FromArgb(0, 128, 255).ToArgb(), shown.BackColor.ToArgb());
				f.DialogResult = Forms.DialogResult.OK;
			});
		}

		private static ILegend Legend(string kind, string value, int index = 1)
		{
			// Builds a legend the way the legend dialog does: a throwaway combo is filled with the
			// legend kinds, the kind is selected by text, then GetLegend makes the legend for the
			// value. Its colour is (10 × index, 0, 0), so index 2 gives (20, 0, 0).
			Forms.ComboBox kinds = new Forms.ComboBox();
			Utility.PushILegendToCombo(kinds, null);
			kinds.SelectedIndex = kinds.Items.IndexOf(kind);
			ILegend legend = Utility.GetLegend(kinds, value);
			legend.UserName = kind + " " + value;
			legend.Index = index;
			((DefaultLegend)legend).SetColor(Color.FromArgb(255, 10 * index, 0, 0));
			return legend;
		}

		[Theory]
		[InlineData("Année", "2005", "Cahors")]
		[InlineData("Année", "-2005", "Vouvray")]
		[InlineData("Année", "9999", "Vouvray")]
		[InlineData("Apogée", "2015", "Cahors")]
		[InlineData("Apogée", "-2015", "Vouvray")]
		[InlineData("A boire", "9999", "Vouvray")]
		[InlineData("Couleur", "Blanc", "Vouvray")]
		[InlineData("Couleur", "-rouge", "Vouvray")]
		[InlineData("Note", "16", "Cahors")]
		[InlineData("Note", "-16", "Vouvray")]
		public void A_legend_matches_its_value_or_with_a_dash_the_other_wines(string kind, string value, string expected)
		{
			using (TempCellar t = new TempCellar())
			{
				Wine cahors = t.NewWine("Cahors");
				// Cahors: 2005, apogee 2010–2020, note 16. Vouvray: the clock's current year,
				// white, to drink 2000–2100.
				cahors.Year = 2005; cahors.BestMin = 2010; cahors.BestMax = 2020; cahors.GeneralNote = 16;
				Wine vouvray = t.NewWine("Vouvray");
				vouvray.Year = (ushort)DateTime.Now.Year; vouvray.WineColor = ColorType.White; vouvray.ConsumeMin = 2000; vouvray.ConsumeMax = 2100;

				ILegend legend = Legend(kind, value);
				// Gives the matching wines, Cahors first, comma-joined. A dash before the value
				// inverts the match, so "Note -16" picks Vouvray.
				Assert.Equal(expected, string.Join(",", new[] { cahors, vouvray }.Where(w => legend.Match(w)).Select(w => w.Name)));
			}
		}

		[Fact]
		public void A_multiple_and_an_opposite_legend_come_back_from_the_legends_file_and_colour_by_index()
		{
			using (TempCellar t = new TempCellar())
			{
				Wine cahors = t.NewWine("Cahors");
				cahors.Year = 2005; cahors.GeneralNote = 16;
				MultipleLegend both = new MultipleLegend();
				both.Add(Legend("Année", "2005", 2));
				both.Add(Legend("Note", "-10", 2));
				// The multiple legend takes the colour of its first condition, (20, 0, 0).
				both.UserName = "Année 2005"; both.Index = 2; both.SetColor(both.Legends.Cast<ILegend>().First().GetColor());
				LegendCollection legends = new LegendCollection(null);
				legends.Add(both);
				legends.Add(Legend("Couleur", "-blanc", 1));
				legends.Add(Legend("Note", "15", 0));
				string file = System.IO.Path.Combine(t.Folder, "cave.legends");
				new LegendWriter(file).Write(legends);
				// Une légende multiple sans sa première condition est ignorée, les autres sont lues
				System.Xml.XmlDocument xml = new System.Xml.XmlDocument();
				xml.Load(file);
				// Appends an empty Legend element of type M, with no conditions.
				xml.DocumentElement.AppendChild(xml.CreateElement("Legend")).Attributes.Append(xml.CreateAttribute("Type")).Value = "M";
				xml.Save(file);

				LegendCollection back = new LegendCollection(null);
				new LegendReader(file).Read(back);
				// The legends come back in index order 0, 1, 2, and the empty multiple legend is
				// dropped.
				Assert.Equal("Note 15:15|Couleur -blanc:-blanc|Année 2005:2005,-10", string.Join("|", Enumerable.Range(0, back.Count).Select(i =>
					back[i].UserName + ":" + (back[i] is MultipleLegend ? string.Join(",", ((MultipleLegend)back[i]).Legends.Cast<ILegend>().Select(l => l.Value)) : back[i].Value))));
				// Cahors is a 2005, non-white wine with note 16. Note 15 fails, Couleur -blanc
				// matches with (10, 0, 0), and the multiple legend matches both its conditions,
				// giving (20, 0, 0).
				Assert.Equal(new[] { Color.FromArgb(255, 10, 0, 0), Color.FromArgb(255, 20, 0, 0) }, back.Matches(cahors));
				cahors.GeneralNote = 10;
				// With note 10, "Note -10" fails, so the multiple legend drops out and the second
				// colour falls back to Rouge.
				Assert.Equal(new[] { Color.FromArgb(255, 10, 0, 0), Rouge }, back.Matches(cahors));
			}
		}

		#endregion
	}
}
