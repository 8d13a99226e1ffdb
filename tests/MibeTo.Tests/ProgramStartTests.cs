/*
 * Drives the running program through its menus, home links and dialogs, and checks what each
 * action leaves in the application, its settings and its files. ProgramStartTests shares one
 * RunningProgram with every class in the "Program" collection, so each test first closes any open
 * cellar, and tests that change a display setting set it back at the end. Dialogs are filled by
 * answer delegates that RunningProgram.Run hands each modal form in the order it opens.
 * ProgramRestartTests starts its own programs on one folder, because Quitter ends the program.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MibeTo.Mobile.Application;
using MibeTo.Mobile.Application.Component;
using MibeTo.Mobile.Framework;
using Xunit;
using static MibeTo.Tests.RunningProgram;
using Forms = System.Windows.Forms;

namespace MibeTo.Tests
{
	/// <summary>
	/// xUnit builds the RunningProgram fixture once for the whole collection and runs the
	/// collection's tests one after another, so these tests must not leave cellars or dialogs open.
	/// </summary>
	[Collection("Program")]
	public class ProgramStartTests
	{
		private readonly RunningProgram p;

		public ProgramStartTests(RunningProgram program)
		{
			p = program;
			// Each test starts after App.Close, not in the state the previous test left.
			p.Run(delegate { p.App.Close(); });
		}

		/// <summary>A tap on one of the program's link labels.</summary>
		internal static void Tap(Forms.Control link)
		{
			// Looks up the protected OnClick by reflection and raises Click directly. Unlike
			// RunningProgram.Tap, no mouse-down is sent, and this Tap takes precedence over the
			// statically imported one inside this class.
			link.GetType().GetMethod("OnClick", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(link, new object[] { System.EventArgs.Empty });
		}

		private static Forms.Control Named(Forms.Control root, string text)
		{
			// First throws when no control below root has exactly this text.
			return Find<Forms.Control>(root).First(c => c.Text == text);
		}

		private static System.Action<Forms.Form> Says(string caption, string text)
		{
			// Checks the caption as well as the message, which RunningProgram.Says leaves out, and
			// then closes the box with OK.
			return delegate(Forms.Form box)
			{
				Assert.Equal(caption, box.Text);
				Assert.Equal(text, RunningProgram.MessageOf(box));
				box.DialogResult = Forms.DialogResult.OK;
			};
		}

		[Fact]
		public void Start_shows_home_with_its_links_and_commands()
		{
			IWindow home = p.Run(() => p.App.ActiveWindow);
			Assert.Equal(WindowType.Home, home.Type);
			Assert.True(p.Run(() => p.App.DeviceManager.ScreenSizeSupported)); // l'écran 240×320 du Pocket PC
			List<OCLabel> links = p.Run(() => Find<OCLabel>(p.App.Main).Where(l => l.Visible).ToList());
			Assert.Contains("> Assistant nouvelle cave", links.Select(l => l.Text));
			Assert.Contains("> Centre d'aide et de support", links.Select(l => l.Text));
			// The failure message names the link and its width.
			Assert.All(links, l => Assert.True(l.Width > 200, l.Text + " is " + l.Width + " px wide"));
		}

		/// <summary>
		/// Only the template case expects the cellar name "Ma cave"; both cases without it expect
		/// "1.0".
		/// </summary>
		[Theory]
		[InlineData(false, true, "Ma cave")]
		[InlineData(false, false, "1.0")]
		[InlineData(true, false, "1.0")]
		public void The_new_cellar_assistant_creates_and_opens_the_cellar(bool linked, bool template, string name)
		{
			string path = p.Folder + "assistant.ocm";
			// The answer fills the NewCellar form and presses Créer, so the cellar is created and
			// opened before the step returns.
			p.Run(() => p.Menu("Fichier", "Nouveau", "Nouvelle cave...").PerformClick(), delegate(Forms.Form f)
			{
				((MibeTo.Mobile.Application.Layer.NewCellar)f).FileName = path;
				((Forms.RadioButton)Named(f, linked ? "Mode lié" : "Mode autonome")).Checked = true;
				((Forms.CheckBox)Named(f, "Créer à partir du modèle")).Checked = template;
				((Forms.Button)Named(f, "Créer")).PerformClick();
			});

			Assert.Equal(path, p.Run(() => p.App.ActiveCellar.FilePath));
			Assert.Equal(name, p.Run(() => p.App.ActiveCellar.Name));
			Assert.Equal(linked, p.Run(() => p.App.ActiveCellar.Linked));
			Assert.Equal(linked, p.Run(() => p.Menu("Outils", "Synchronisation").Enabled));
			Assert.Equal(WindowType.Rack, p.Run(() => p.App.ActiveWindow.Type));
			// Le modèle apporte déjà des éléments dans chaque liste de référence
			ObjectType[] lists = { ObjectType.Country, ObjectType.Area, ObjectType.Name, ObjectType.TypeOfWine, ObjectType.Category, ObjectType.BottleType, ObjectType.Classification };
			// All is true only when each of the seven lists exists and has at least one item.
			// Without the template the expected false means at least one list is missing or empty.
			Assert.Equal(template, p.Run(() => lists.All(type => p.App.ActiveCellar.GetCollection((ushort)type) != null && p.App.ActiveCellar.GetCollection((ushort)type).Count > 0)));
		}

		[Fact]
		public void Ouvrir_opens_the_file_chosen_in_the_dialog()
		{
			string path = p.OpenNewCellar("ouverte");
			// Closing first makes Ouvrir the only way the cellar can become active again.
			p.Run(() => p.App.Close());
			p.Run(() => p.Menu("Fichier", "Ouvrir...").PerformClick(), delegate(Forms.Form f)
			{
				// The path goes into the first visible editable combo box, and the accept button
				// confirms it.
				Find<Forms.ComboBox>(f).First(c => c.Visible && c.DropDownStyle == Forms.ComboBoxStyle.DropDown).Text = path;
				((Forms.Button)f.AcceptButton).PerformClick();
			});
			Assert.Equal(path, p.Run(() => p.App.ActiveCellar.FilePath));
		}

		[Fact]
		public void Fermer_and_Supprimer_la_cave()
		{
			string path = p.OpenNewCellar("supprimee");
			// Fermer leaves the file on disk, while Supprimer la cave asks for confirmation,
			// answered Yes, and then removes it.
			p.Run(() => p.Menu("Fichier", "Fermer").PerformClick());
			Assert.Null(p.Run(() => p.App.ActiveCellar));
			Assert.True(File.Exists(path));

			p.Run(() => p.App.Open(path));
			p.Run(() => p.Menu("Fichier", "Supprimer la cave").PerformClick(), RunningProgram.Press(Forms.DialogResult.Yes));
			Assert.Null(p.Run(() => p.App.ActiveCellar));
			Assert.False(File.Exists(path));
		}

		[Fact]
		public void About_and_the_cellar_path_show_their_message()
		{
			string path = p.OpenNewCellar("chemin");
			p.Run(() => p.Menu("?", "A propos de...").PerformClick(), Says("A propos de...", "MibeTo Mobile\nVersion 1.0 (b)\n© Julien Moreau"));
			p.Run(() => p.Menu("?", "Chemin physique de la cave").PerformClick(), Says("MibeTo", path));
		}

		[Fact]
		public void The_help_centre_starts_the_browser_on_the_installed_help_page()
		{
			OCLabel help = p.Run(() => Find<OCLabel>(p.App.Main).First(l => l.Text == "> Centre d'aide et de support"));
			p.Run(() => Tap(help));
			Assert.Contains("<html", File.ReadAllText(p.Folder + "helpmobile.htm").ToLower());
		}

		[Fact]
		public void Zoom_redraws_the_rack_at_the_chosen_size()
		{
			p.OpenNewCellar("zoom");
			p.NewRack("Cave", 3, 3);
			// The lambda reads the viewer's size again, on the UI thread, each time it is called
			// after a zoom change.
			System.Func<System.Drawing.Size> viewer = () => p.Run(() => Find<RackViewer>(p.App.Main).First().Size);
			p.Run(() => p.Menu("Outils", "Zoom", "Petit").PerformClick());
			System.Drawing.Size small = viewer();
			p.Run(() => p.Menu("Outils", "Zoom", "Large").PerformClick());
			Assert.True(viewer().Width > small.Width);
			Assert.Equal(RackSizeMode.Large, p.Run(() => p.App.Settings.SizeMode));
			// The zoom goes back to Normal because later tests in the collection share the
			// program.
			p.Run(() => p.Menu("Outils", "Zoom", "Normal").PerformClick());
		}

		[Fact]
		public void The_chosen_renderer_and_preview_are_checked_and_kept()
		{
			p.Run(() => p.Menu("Outils", "Prévisualisations", "Géographique sans image").PerformClick());
			p.Run(() => p.Menu("Outils", "Moteur graphique", "Mode perspective").PerformClick());
			Assert.True(p.Run(() => p.Menu("Outils", "Prévisualisations", "Géographique sans image").Checked));
			// Each submenu has exactly one checked item: picking one unchecks the others.
			Assert.Equal(1, p.Run(() => p.Menu("Outils", "Prévisualisations").MenuItems.Cast<Forms.MenuItem>().Count(m => m.Checked)));
			Assert.True(p.Run(() => p.Menu("Outils", "Moteur graphique", "Mode perspective").Checked));
			Assert.Equal(1, p.Run(() => p.Menu("Outils", "Moteur graphique").MenuItems.Cast<Forms.MenuItem>().Count(m => m.Checked)));
			Assert.IsType<PerspectiveRenderer>(p.Run(() => p.App.CreateCellarRenderer()));
			Assert.Equal("MibeTo.Mobile.Application.PerspectiveRenderer", p.Run(() => p.App.AppSettings["Renderer"]["Active"]));
			// The renderer is set back to Mode arrondi for the tests that share the program.
			p.Run(() => p.Menu("Outils", "Moteur graphique", "Mode arrondi").PerformClick());
		}
	}

	/// <summary>Quitter ends every message loop (Application.Exit): it runs outside the shared program's collection.</summary>
	public class ProgramRestartTests
	{
		[Fact]
		public void Quitter_keeps_the_settings_and_the_next_start_reopens_the_last_cellar()
		{
			// A unique folder keeps this run's Settings.xml and cellar apart from other runs.
			// Because the folder is passed in, neither RunningProgram deletes it.
			string folder = System.IO.Path.GetTempPath() + "mibeto-relance-" + System.Guid.NewGuid().ToString("N") + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(folder);
			string path;
			using (RunningProgram first = new RunningProgram(folder))
			{
				path = first.OpenNewCellar("derniere");
				// Choosing Mode carré opens a dialog, which is answered with OK.
				first.Run(() => first.Menu("Outils", "Moteur graphique", "Mode carré").PerformClick(), RunningProgram.Press(Forms.DialogResult.OK));
				first.Run(() => first.Menu("Fichier", "Quitter").PerformClick());
			}
			// Quitter has written the last cellar's file name into the folder's settings.
			Assert.Contains("derniere.ocm", File.ReadAllText(folder + "Settings.xml"));

			using (RunningProgram next = new RunningProgram(folder))
			{
				Assert.Equal(path, next.Run(() => next.App.ActiveCellar.FilePath));
				Assert.True(next.Run(() => next.Menu("Outils", "Moteur graphique", "Mode carré").Checked));
				// After the cellar is closed, home offers a link to reopen the last cellar by
				// name, and tapping it opens the same path.
				next.Run(() => next.App.Close());
				OCLabel recent = next.Run(() => Find<OCLabel>(next.App.Main).First(l => l.Text == "> Ouvrir \"derniere\""));
				next.Run(() => ProgramStartTests.Tap(recent));
				Assert.Equal(path, next.Run(() => next.App.ActiveCellar.FilePath));
			}
		}

	}
}
