/*
 * Fills in a tasting note through the NotePage dialog of the running program, then checks every
 * field after saving and reopening the cellar file. Labels and values are paired by index. Each
 * label is found on the form from top to bottom, and its input is the control beside it, set by
 * text or by picking the combo item with that text. The wine is then closed, the file reopened and
 * the note's properties compared with the entered values in their stored types.
 */
using System;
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
	/// La fiche de dégustation (NotePage), ouverte depuis la fiche d'un vin dans le programme démarré.
	/// </summary>
	[Collection("Program")]
	public class NotePageTests
	{
		private readonly RunningProgram p;

		public NotePageTests(RunningProgram program)
		{
			p = program;
			// Each test starts with no cellar open.
			p.Run(delegate { p.App.Close(); });
		}

		[Fact]
		public void A_note_entered_in_NotePage_comes_back_from_the_cellar_file()
		{
			// Les libellés de la fiche de haut en bas (Note, Intensité, Commentaire... reviennent d'une partie à l'autre)
			string[] labels = { "Date", "Nom", "Dégusté avec",
				"Note", "Couleur", "Intensité", "Commentaire",
				"Note", "Intensité", "Dominante", "Commentaire",
				"Note", "Arômes", "Dominante", "Equilibre", "Matière", "Charpente", "Complexité", "Finale", "P.A.I.", "Commentaire", "Suite",
				"Carafage", "Composants", "Le lendemain", "Commentaire" };
			// One value per label at the same index. For combos the value is the item text shown,
			// and text boxes take the value as is.
			string[] values = { new DateTime(2023, 7, 14).ToShortDateString(), "Dégustation d'été", "Léa et Paul",
				"0 étoile", "Grenat (rouge)", "Intense", "Reflets violacés",
				"5 étoiles", "Bouqueté", "Animale", "Cuir, sous-bois",
				"3 étoiles", "Tres forte", "Moelleux", "Harmonieux", "Belle", "Enorme", "Raffiné", "Faible", "12", "Attaque souple", "Tanins fondus",
				"Vingt quatre heures", "Cabernet franc", "Encore meilleur", "À revoir dans 5 ans" };

			string path = p.OpenNewCellar("degustation");
			WineWindow w = p.Run(delegate
			{
				p.Menu("Fichier", "Nouveau", "Nouveau vin").PerformClick();
				WineWindow ww = (WineWindow)p.App.ActiveWindow;
				ww.TabPage = TabPageType.Note;
				return ww;
			});
			// Tapping the prompt label in the visible note tab opens the note dialog, which the
			// second delegate fills.
			p.Run(() => Tap(Named<OCLabel>(Find<WNote>(p.App.Main).Single(c => c.Visible), "Cliquez ici pour créer une fiche")), delegate(Forms.Form f)
			{
				// Labels such as Note and Commentaire repeat, so each search starts below the top
				// of the previous label.
				int top = -1;
				for (int i = 0; i < labels.Length; i++)
				{
					Forms.Label l = Find<Forms.Label>(f).Where(c => c.Text == labels[i] && c.Top > top).OrderBy(c => c.Top).First();
					// The field is the nearest control to the right in the same parent whose top
					// lies within 4 px of the label's.
					Forms.Control field = Find<Forms.Control>(l.Parent).Where(c => Math.Abs(c.Top - l.Top) <= 4 && c.Left > l.Left).OrderBy(c => c.Left).First();
					top = l.Top;
					// A combo is set by the index of its matching item text, so each value must
					// match an item's text exactly.
					if (field is Forms.ComboBox)
						((Forms.ComboBox)field).SelectedIndex = ((Forms.ComboBox)field).Items.Cast<object>().Select(o => o.ToString()).ToList().IndexOf(values[i]);
					else
						field.Text = values[i];
				}
				Named<Forms.Button>(f, "Enregistrer").PerformClick();
			});
			// The message raised while the wine is closed is answered No.
			p.Run(delegate { w.OnCommand(16); w.Close(); }, Press(Forms.DialogResult.No));

			p.Run(delegate { p.App.Close(); p.App.Open(path); });
			// The first note of the first wine, as read back from the file.
			Note n = p.Run(() => (Note)((Wine)p.App.ActiveCellar.GetCollection((ushort)ObjectType.Wine)[0]).Notes[0]);
			// Star counts come back as bytes 0, 5 and 3, the P.A.I. text comes back as byte 12,
			// and combo choices come back as enum values.
			Assert.Equal(new object[] { new DateTime(2023, 7, 14), "Dégustation d'été", "Léa et Paul",
					(byte)0, VisualColorType.Garnet, VisualIntensityType.Intense, "Reflets violacés",
					(byte)5, OlfactiveIntensityType.Bouquete, OlfDominantType.Animal, "Cuir, sous-bois",
					(byte)3, AromaticType.VeryStrong, DominantType.Marrowy, HarmonizeType.Harmonious, MatterType.Beautiful,
					SkeletonType.Enormous, ComplexityType.Refined, AromaticType.Weak, (byte)12, "Attaque souple", "Tanins fondus",
					CarafageType.TwentyFour, "Cabernet franc", "Encore meilleur", "À revoir dans 5 ans" },
				new object[] { n.CreationTime, n.Name, n.TastingWith,
					n.VisualNote, n.VisualColor, n.VisualIntensity, n.VisualComment,
					n.OlfactiveNote, n.OlfactiveIntensity, n.OlfDominant, n.OlfactiveComment,
					n.GustatoryNote, n.Aromatic, n.Dominant, n.Harmonize, n.Matter,
					n.Skeleton, n.Complexity, n.FinalAromatic, n.Pai, n.GustatoryComment, n.GustatoryComment2,
					n.Carafage, n.Components, n.FollowingDay, n.Comment });
		}
	}
}
