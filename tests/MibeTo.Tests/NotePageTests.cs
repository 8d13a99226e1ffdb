using System;
using System.Windows.Forms;
using MibeTo.Mobile.Application;
using MibeTo.Mobile.Framework;
using Xunit;

namespace MibeTo.Tests
{
	public class NotePageTests
	{
		[Fact]
		public void A_note_entered_in_NotePage_comes_back_from_the_cellar_file()
		{
			using (TempCellar t = new TempCellar())
			{
				Wine wine = t.NewWine("Chinon");
				Note note = t.Create<Note>(ObjectType.Note);
				note.Wine = wine;

				// OCApplication non démarrée : la page n'a pas de DeviceManager à écouter
				NotePage page = new NotePage(note, new OCApplication());
				page.txtDate.Text = new DateTime(2023, 7, 14).ToShortDateString();
				page.txtName.Text = "Dégustation d'été";
				page.txtTastingWith.Text = "Léa et Paul";
				page.cmbVisualNote.SelectedIndex = 0;
				page.cmbVisualColor.SelectedIndex = 12;        // Grenat (rouge)
				page.cmbVisualIntensity.SelectedIndex = 7;     // Intense
				page.txtVisualComment.Text = "Reflets violacés";
				page.cmbOlfactiveNote.SelectedIndex = 5;
				page.cmbOlfactiveIntensity.SelectedIndex = 6;  // Bouqueté
				page.cmbOlfDominant.SelectedIndex = 11;        // Animale
				page.txtOlfactiveComment.Text = "Cuir, sous-bois";
				page.cmbGustatoryNote.SelectedIndex = 3;
				page.cmbAromatic.SelectedIndex = 5;            // Tres forte
				page.cmbDominant.SelectedIndex = 4;            // Moelleux
				page.cmbHarmonize.SelectedIndex = 5;           // Harmonieux
				page.cmbMatter.SelectedIndex = 4;              // Belle
				page.cmbSkeleton.SelectedIndex = 10;           // Enorme
				page.cmbComplexity.SelectedIndex = 7;          // Raffiné
				page.cmbFinalAromatic.SelectedIndex = 2;       // Faible
				page.txtPai.Text = "12";
				page.txtGustatoryComment.Text = "Attaque souple";
				page.txtGustatoryComment2.Text = "Tanins fondus";
				page.cmbCarafage.SelectedIndex = 8;            // Vingt quatre heures
				page.txtComponents.Text = "Cabernet franc";
				page.txtFollowingDay.Text = "Encore meilleur";
				page.txtComment.Text = "À revoir dans 5 ans";
				page.Show();
				page.btnSave.PerformClick();
				Assert.Equal(DialogResult.OK, page.DialogResult);
				page.ClearEvents();
				page.Dispose();

				// Comme WineWindow.ShowNoteDialog puis WineWindow.Save
				wine.NoteWorkqueue.Set(WorkqueueItemType.Update, note);
				wine.NoteWorkqueue.Apply(true);

				Note n = (Note)((Wine)t.Reopen().Get((ushort)ObjectType.Wine, wine.SystemUID)).Notes[0];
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
}
