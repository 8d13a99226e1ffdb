/*
 * Drives the list-management page of the running program as a user would. Each test opens the page
 * through AdminListCommand, picks a list in its type combo, types names, taps the editor's buttons
 * and answers each message box in order. Gestures run on the page's own message loop through
 * BeginInvoke, and a failure there is carried back to the test thread after the page has closed.
 * Results are then read straight from the active cellar, often after reopening its file, so the
 * tests check what the page saved rather than what it shows.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MibeTo.Mobile.Application;
using MibeTo.Mobile.Application.Component;
using MibeTo.Mobile.Framework;
using Microsoft.WindowsCE.Forms;
using Xunit;
using static MibeTo.Tests.RunningProgram;

namespace MibeTo.Tests
{
	/// <summary>
	/// Outils > Administration > Gestion des listes (AdminListCommand) : la page, ses deux éditeurs et leurs messages.
	/// </summary>
	[Collection("Program")]
	public class AdminListTests
	{
		private readonly RunningProgram p;

		public AdminListTests(RunningProgram program)
		{
			p = program;
			// Each test starts with the soft keyboard hidden, so a keyboard left shown cannot
			// shift the layout another test measures.
			p.Run(delegate { Keyboard(false); });
		}

		/// <summary>Affiche ou masque le clavier logiciel (un seul pour tout le programme) ; rend la hauteur qu'il couvre.</summary>
		private static int Keyboard(bool shown)
		{
			using (InputPanel sip = new InputPanel())
			{
				sip.Enabled = shown;
				// Bounds is read while the panel is still alive. A hidden keyboard counts as 0, so
				// callers can pass the result straight to Visible.
				return shown ? sip.Bounds.Height : 0;
			}
		}

		/// <summary>Le bouton est visible dans la page, au-dessus de ce que couvre le clavier.</summary>
		private static void Visible(Panel editor, string button, int keyboard)
		{
			Button b = Find<Button>(editor).Single(c => c.Text == button);
			Form page = editor.FindForm();
			// The button's vertical centre is mapped to the screen and back into page coordinates,
			// which accounts for nested panels. For example, with a client height of 268 and an 80
			// px keyboard, the centre must lie between 0 and 188.
			Assert.InRange(page.PointToClient(b.PointToScreen(new Point(0, b.Height / 2))).Y, 0, page.ClientSize.Height - keyboard);
		}

		/// <summary>
		/// Ouvre Gestion des listes, choisit la liste par son libellé et fait les gestes sur son éditeur depuis la boucle
		/// de la page, comme des touches de l'utilisateur ; chaque message reçoit sa réponse.
		/// </summary>
		private void Edit(string list, Action<Panel> gestures, params Action<Form>[] messages)
		{
			Exception error = null;
			// Queued with BeginInvoke so the gestures run once the modal page is showing and
			// pumping its loop. Exceptions are stored because they would otherwise be thrown on
			// that loop, not in the test.
			Action<Form> page = f => f.BeginInvoke((MethodInvoker)delegate
			{
				try
				{
					ObjectTypeComboBox types = Find<ObjectTypeComboBox>(f).Single();
					types.SelectedIndex = types.FindStringExact(list);
					gestures(Editor(f));
				}
				catch (Exception e) { error = e; }
				// Set whether or not the gestures failed, so the modal page always closes and Run
				// returns instead of leaving the test waiting.
				f.DialogResult = DialogResult.OK;
			});
			// The page handler comes first because the page opens before any message its gestures
			// raise. The finally rethrows the stored failure, wrapped with the page name, once Run
			// has returned.
			try { p.Run(() => p.App.Commands["AdminListCommand"].Execute(), new[] { page }.Concat(messages).ToArray()); }
			finally { if (error != null) throw new Exception("Gestion des listes : " + error.Message, error); }
		}

		private static Panel Editor(Form page)
		{
			// Both editor kinds live in the page, and Single requires exactly one of them to be
			// visible for the selected list.
			return Find<Panel>(page).Single(e => (e is BaseItemEditor || e is ContactItemEditor) && e.Visible);
		}

		private static void Name(Panel editor, string name)
		{
			// The first text box of either editor holds the item name, which the last test reads
			// back.
			Find<TextBox>(editor).First().Text = name;
		}

		private static void Tap(Panel editor, string button)
		{
			Find<Button>(editor).Single(b => b.Text == button).PerformClick();
		}

		private static void Choose(Panel editor, string item)
		{
			ComboBox items = Find<ComboBox>(editor).First();
			// Picking an existing item loads it into the editor, and Modifier and Supprimer then
			// act on that item.
			items.SelectedIndex = items.FindStringExact(item);
		}

		private static string[] Items(Panel editor)
		{
			return Find<ComboBox>(editor).First().Items.Cast<object>().Select(i => i.ToString()).ToArray();
		}

		private string[] Names(ObjectType type)
		{
			// Runs through Run against the cellar itself. Names are trimmed and sorted so tests
			// compare content, not padding or insertion order.
			return p.Run(() => p.App.ActiveCellar.GetCollection((ushort)type).ToArray().Select(o => o.ToString().Trim()).OrderBy(n => n).ToArray());
		}

		[Fact]
		public void Each_list_of_the_combo_edits_the_list_its_label_names_and_the_first_fills_the_editor()
		{
			p.OpenNewCellar("listes");
			string[] labels = { "Pays", "Région", "Cépage", "Appellation", "Catégorie", "Bouteille", "Classement", "Fournisseur", "Propriétaire" };
			// The page opens on Pays, then the gesture switches through all nine lists itself and
			// creates one item in each. One Says per label answers the nine creation messages in
			// order.
			Edit("Pays", delegate(Panel e)
			{
				ObjectTypeComboBox combo = Find<ObjectTypeComboBox>(e.FindForm()).Single();
				foreach (string label in labels)
				{
					combo.SelectedIndex = combo.FindStringExact(label);
					Panel editor = Editor(e.FindForm());
					Name(editor, label + " 1");
					Tap(editor, "Créer");
				}
			}, labels.Select(l => Says("Elément crée.")).ToArray());

			// Listed in the same order as labels, so each label is paired with the object type its
			// list edits.
			ObjectType[] types = { ObjectType.Country, ObjectType.Area, ObjectType.TypeOfWine, ObjectType.Name, ObjectType.Category,
				ObjectType.BottleType, ObjectType.Classification, ObjectType.Provider, ObjectType.Owner };
			// Single also proves each list got exactly one item and nothing leaked into a
			// neighbouring list.
			Assert.Equal(labels.Select(l => l + " 1"), types.Select(t => Names(t).Single()));
			// A fresh opening shows the first list with its only item loaded into the name box.
			Edit("Pays", e => Assert.Equal("Pays 1", Find<TextBox>(e).First().Text));
		}

		[Fact]
		public void Countries_are_added_renamed_and_deleted_and_stay_so_after_reopening()
		{
			string path = p.OpenNewCellar("pays");
			Edit("Pays", delegate(Panel e)
			{
				Name(e, "France");
				Tap(e, "Créer");
				// The keyboard is shown between steps to check that the editor still works while
				// the keyboard covers the lower screen.
				Keyboard(true);
				Name(e, "Italie");
				Tap(e, "Créer");
				Name(e, "Espagne");
				// Nothing has been chosen since Italie was created, so Modifier renames that last
				// item. This is why the final list holds Espagne and not Italie.
				Tap(e, "Modifier");
				Keyboard(false);
				Choose(e, "France");
				// The delete confirmation is answered Yes by the last Says.
				Tap(e, "Supprimer");
				Assert.Equal(new[] { "Espagne" }, Items(e));
				// After a delete the editor is left empty rather than showing a neighbouring item.
				Assert.Equal("", Find<ComboBox>(e).First().Text);
				Assert.Equal("", Find<TextBox>(e).First().Text);
			}, Says("Elément crée."), Says("Elément crée."), Says("Elément modifié."), Says("Supprimer l'élément ?", DialogResult.Yes));

			// Reopening the file drops the in-memory state, so the checks that follow see only
			// what was written.
			p.Run(() => p.App.Open(path));
			Assert.Equal(new[] { "Espagne" }, Names(ObjectType.Country));
			Edit("Pays", e => Assert.Equal(new[] { "Espagne" }, Items(e)));
		}

		[Fact]
		public void Providers_are_added_renamed_and_deleted_with_the_keyboard_and_stay_so_after_reopening()
		{
			string path = p.OpenNewCellar("fournisseurs");
			Edit("Fournisseur", delegate(Panel e)
			{
				Visible(e, "Créer", 0);
				// The same button must stay above the keyboard once it is shown, with the
				// keyboard's height passed as the covered band.
				Visible(e, "Créer", Keyboard(true));
				Name(e, "Cave Dupont");
				// A field other than the name, set only on the first provider. It must survive the
				// later rename and the file reopening, as the last check shows.
				Find<TextBox>(e).ElementAt(3).Text = "Lyon";
				Tap(e, "Créer");
				Name(e, "Domaine Martin");
				Tap(e, "Créer");
				// Hides the keyboard again and checks that the lower Supprimer button is back in
				// view.
				Visible(e, "Supprimer", Keyboard(false));
				Choose(e, "Cave Dupont");
				Name(e, "Cave Durand");
				Tap(e, "Modifier");
				Choose(e, "Domaine Martin");
				Tap(e, "Supprimer");
				// The second provider was deleted and the first renamed, leaving a single item.
				Assert.Equal(new[] { "Cave Durand" }, Items(e));
			}, Says("Elément crée."), Says("Elément crée."), Says("Elément modifié."), Says("Supprimer l'élément ?", DialogResult.Yes));

			p.Run(() => p.App.Open(path));
			Assert.Equal(new[] { "Cave Durand" }, Names(ObjectType.Provider));
			Edit("Fournisseur", delegate(Panel e)
			{
				Assert.Equal(new[] { "Cave Durand" }, Items(e));
				Assert.Equal("Lyon", Find<TextBox>(e).ElementAt(3).Text);
			});
		}

		[Fact]
		public void An_empty_name_is_refused_by_both_editors()
		{
			p.OpenNewCellar("vide");
			// A name made only of spaces is refused just like an empty one.
			Edit("Pays", e => { Name(e, "  "); Tap(e, "Créer"); }, Says("Le nom est obligatoire"));
			// The provider editor is tapped with nothing typed at all.
			Edit("Fournisseur", e => Tap(e, "Créer"), Says("Le nom est obligatoire"));
			Assert.Empty(Names(ObjectType.Country));
			Assert.Empty(Names(ObjectType.Provider));
		}

		[Fact]
		public void The_wine_editor_offers_the_new_country_and_provider()
		{
			p.OpenNewCellar("vin");
			p.Run(() => p.App.Commands["NewWineCommand"].Execute());
			// The wine window is opened before the lists change, so the checks below show it
			// reloads combos it had already filled.
			WineWindow wine = p.Run(() => (WineWindow)p.App.ActiveWindow);
			Edit("Pays", e => { Name(e, "Espagne"); Tap(e, "Créer"); }, Says("Elément crée."));
			Edit("Fournisseur", e => { Name(e, "Cave Dupont"); Tap(e, "Créer"); }, Says("Elément crée."));

			// la fiche ouverte avant l'ajout : son combo Pays est rechargé
			ComboBox country = p.Run(() => (ComboBox)typeof(WGeneral).GetField("m_country", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find<WGeneral>(p.App.Main).Single()));
			Assert.Equal(new[] { "(Vide)", "Espagne" }, p.Run(() => country.Items.Cast<object>().Select(i => i.ToString()).ToArray()));
			// The purchase-sales dialog is opened from the Sales tab, and its provider combo is
			// found as the one holding NullItem.Empty.
			p.Run(delegate { wine.TabPage = TabPageType.Sales; wine.ShowChildDialog(WineChildWindowType.PurchaseSales); }, delegate(Form f)
			{
				Assert.Equal(new[] { "(Vide)", "Cave Dupont" }, Find<ComboBox>(f).Single(c => c.Items.Contains(NullItem.Empty)).Items.Cast<object>().Select(i => i.ToString()));
				f.DialogResult = DialogResult.Cancel;
			});
			// The unsaved wine is discarded by answering No.
			p.Run(() => wine.Close(), Says("Enregistrer les modifications apportées à la fiche ?", DialogResult.No));
		}
	}
}
