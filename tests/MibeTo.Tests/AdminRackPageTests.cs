using System;
using System.Linq;
using System.Windows.Forms;
using MibeTo.Mobile.Application.Component;
using MibeTo.Mobile.Framework;
using Xunit;
using static MibeTo.Tests.RunningProgram;

namespace MibeTo.Tests
{
	/// <summary>
	/// Outils > Administration > Gestion des emplacements (Layer.AdminRackPage), dans le programme démarré.
	/// </summary>
	[Collection("Program")]
	public class AdminRackPageTests
	{
		private readonly RunningProgram p;

		public AdminRackPageTests(RunningProgram program)
		{
			p = program;
			// Each test starts with no cellar open.
			p.Run(delegate { p.App.Close(); });
		}

		#region Outils

		private static void Enter(Form page, string label, params string[] values)
		{
			TextBox[] boxes = Row<TextBox>(page, label);
			// Values fill the row's boxes left to right; boxes beyond the values given keep their
			// text.
			for (int i = 0; i < values.Length; i++)
				boxes[i].Text = values[i];
		}

		private static void Choose(Form page, string label, string item)
		{
			ComboBox cb = Row<ComboBox>(page, label)[0];
			cb.SelectedIndex = cb.FindStringExact(item);
		}

		private static void Save(Form page)
		{
			Named<Button>(page, "Enregistrer").PerformClick();
		}

		/// <summary>Un appui du stylet dans l'aperçu, au point donné.</summary>
		private static void Tap(Form page, int x, int y)
		{
			RackBuilderComponent preview = Find<RackBuilderComponent>(page).Single();
			// The preview is drawn before the tap, as the user would see it.
			preview.Refresh();
			Call(preview, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		/// <summary>
		/// Ouvre la page par le menu et fait les gestes depuis sa boucle, comme des touches de l'utilisateur ;
		/// chaque message reçoit sa réponse ; puis Fermer.
		/// </summary>
		private void Page(Action<Form> gestures, params Action<Form>[] messages)
		{
			Exception error = null;
			Action<Form> page = f => f.BeginInvoke((MethodInvoker)delegate
			{
				try { gestures(f); }
				catch (Exception e) { error = e; }
				// Fermer is pressed even after a failed gesture, so that the menu click returns.
				Named<Button>(f, "Fermer").PerformClick();
			});
			try { p.Run(() => p.Menu("Outils", "Administration", "Gestion des emplacements").PerformClick(), new[] { page }.Concat(messages).ToArray()); }
			finally { if (error != null) throw new Exception("Gestion des emplacements : " + error.Message, error); }
		}

		private Rack OnlyRack()
		{
			return p.Run(delegate
			{
				ObjectCollection racks = p.App.ActiveCellar.GetCollection((ushort)ObjectType.Rack);
				// Each test builds exactly one rack per cellar.
				Assert.Equal(1, racks.Count);
				return (Rack)racks[0];
			});
		}

		#endregion

		[Fact]
		public void A_rack_made_in_the_page_grows_keeps_its_bottle_is_renamed_and_comes_back_from_the_file()
		{
			string path = p.OpenNewCellar("emplacements");
			Page(delegate(Form f)
			{
				Assert.Equal("<Nouvel emplacement>", Row<ComboBox>(f, "Emplacement :")[0].Text);
				Button save = Named<Button>(f, "Enregistrer");
				int bottom = save.Bottom;
				f.Height += 32;	// la page suit la taille de l'écran : les boutons restent en bas
				Assert.Equal(bottom + 32, save.Bottom);
				Enter(f, "Nom :", "Cave 1");
				Enter(f, "Taille :", "3", "4");
				Enter(f, "Espacement :", "2", "3");
				Choose(f, "Type :", "Décalage vert. à partir 1ere ligne");
				Choose(f, "Nommage :", "Chiffre en X et lettre en Y");
				TabControl tabs = Find<TabControl>(f).Single();
				tabs.SelectedTab = tabs.TabPages.Cast<TabPage>().Single(t => t.Text == "Aperçu");
				Tap(f, 50, 30);	// B1 exclue : après la légende, des cases de 20 px (la 2e colonne n'est pas décalée)
				Save(f);
			});

			Rack rack = OnlyRack();
			p.Run(delegate
			{
				Wine w = (Wine)p.App.ActiveCellar.CreateItem(ObjectType.Wine);
				w.Name = "Chablis";
				w.Save();
				w.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(3, 2));	// dernière ligne
				w.RackItemWorkqueue.Apply(true);
			});

			Page(delegate(Form f)
			{
				Assert.Equal("Cave 1", Row<ComboBox>(f, "Emplacement :")[0].Text);
				// Growing to 5 × 6 is accepted. Shrinking to 2 rows would drop the row holding the
				// Chablis bottle, so it is refused with the message below.
				Enter(f, "Taille :", "5", "6");
				Save(f);
				Enter(f, "Taille :", "2", "6");
				Save(f);
				Assert.Equal("5", Row<TextBox>(f, "Taille :")[0].Text);	// la taille acceptée est rétablie
				Enter(f, "Nom :", "Cave Un");
				Save(f);
			}, Says("Impossible de retirer ces lignes : des bouteilles y sont rangées."));

			p.Run(delegate { p.App.Close(); p.App.Open(path); });
			Rack back = OnlyRack();
			// Count 29 = 5 × 6 cells minus the excluded B1.
			Assert.Equal("Cave Un|5|6|2|3|29", back.Name + "|" + back.Rows + "|" + back.Columns + "|" + back.RowSpace + "|" + back.ColumnSpace + "|" + back.Count);
			Assert.Equal(RackType.VerticalShiftOnFirstLine, back.RackType);
			Assert.Equal(RackNamingType.LetterYandNumericX, back.NamingType);
			// Cell (1, 0) is the one excluded by the tap in the preview; the bottle stays at (3,
			// 2) after the resize.
			Assert.False(back.Exist(1, 0));
			Assert.True(back.ExistWine(3, 2));

			// Un espacement nul (reçu de l'ordinateur) : la cave se dessine, la page l'affiche ramené à 1
			p.Run(delegate { p.App.Close(); });
			p.OpenNewCellar("espacement-nul");
			p.Run(delegate
			{
				RackBuilder b = new RackBuilder(p.App.ActiveCellar);
				b.SetRackName("Cave 0");
				b.SetSpace(0, 0);
				b.Save();
				b.Close();
			});
			Page(delegate(Form f)
			{
				Find<RackBuilderComponent>(f).Single().Refresh();
				Assert.Equal(new[] { "1", "1" }, Row<TextBox>(f, "Espacement :").Select(t => t.Text).ToArray());
			});
		}
	}
}
