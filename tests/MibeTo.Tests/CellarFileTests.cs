/*
 * Tests the cellar file format directly, without the running program. A temporary cellar is
 * created, sometimes patched at fixed header offsets, then reopened through the application to
 * check its header, version check, read-only key, key counting, accented text and backups.
 */
using System.IO;
using System.Text;
using MibeTo.Mobile.Framework;
using Xunit;

namespace MibeTo.Tests
{
	public class CellarFileTests
	{
		// Header record: code(2) length(2) | key(4) name(30) comment(60) creation(10) update(10) major(1) ...
		private const int KEY_OFFSET = 4;
		/// <summary>
		/// The offsets skip the code and length fields, placing the key at 4 and the major version
		/// byte at 4 + 4 + 30 + 60 + 10 + 10 = 118.
		/// </summary>
		private const int MAJOR_OFFSET = 4 + 4 + 30 + 60 + 10 + 10;

		[Fact]
		public void Create_then_open_gives_back_the_header()
		{
			using (TempCellar t = new TempCellar())
			{
				string uid = t.Cellar.UniqueIdentifier;
				// Reopening reads the header back from disk, so the asserts below compare stored
				// values with those given at creation.
				Cellar c = t.Reopen();

				Assert.True(Application.IsValidMibeToFile(t.FilePath));
				Assert.Equal("Cave test", c.Name);
				Assert.Equal("Ma description", c.Description);
				Assert.False(c.Linked);
				Assert.Equal(19, uid.Length);
				Assert.Equal(uid, c.UniqueIdentifier);
				Assert.False(c.ReadOnly);

				// Des caves créées à la suite ont chacune leur identifiant, de A à Z
				string[] uids = new string[30];
				// Thirty cellars are created one after another. The HashSet count equals 30 only
				// if no identifier repeats.
				for (int i = 0; i < uids.Length; i++)
				{
					t.App.Create(Path.Combine(t.Folder, i + ".ocm"), "Cave", "", false, false);
					t.App.Open(Path.Combine(t.Folder, i + ".ocm"));
					uids[i] = t.App.ActiveCellar.UniqueIdentifier;
				}
				Assert.Equal(uids.Length, new System.Collections.Generic.HashSet<string>(uids).Count);
				Assert.Contains("Z", string.Join("", uids));
			}
		}

		[Fact]
		public void A_file_that_is_not_a_cellar_is_refused()
		{
			string path = Path.GetTempFileName();
			File.WriteAllText(path, "pas une cave, juste du texte");
			Assert.False(Application.IsValidMibeToFile(path));
			File.Delete(path);
		}

		[Fact]
		public void A_version_mismatch_is_raised_and_the_cellar_is_not_opened()
		{
			using (TempCellar t = new TempCellar())
			{
				// Overwrites only the major version byte and leaves the rest of the header intact.
				t.Patch(MAJOR_OFFSET, new byte[] { 7 });
				MisMatchVersionEventArgs args = null;
				t.App.MisMatchVersion += delegate(object s, MisMatchVersionEventArgs e) { args = e; };

				t.App.Open(t.FilePath);

				Assert.NotNull(args);
				// The mismatch is reported through the event rather than an exception, and no
				// cellar becomes active.
				Assert.Null(t.App.ActiveCellar);
			}
		}

		[Fact]
		public void The_last_key_makes_the_cellar_read_only_and_nothing_is_written()
		{
			using (TempCellar t = new TempCellar())
			{
				t.Patch(KEY_OFFSET, Encoding.ASCII.GetBytes("ZZZZ"));
				// The length is taken before reopening, so any write during the read-only session
				// would show up as growth.
				long length = new FileInfo(t.FilePath).Length;
				bool raised = false;
				t.App.ReadOnlyChange += delegate { raised = true; };

				Cellar c = t.Reopen();
				// This write attempt must be ignored: the file length stays the same and a
				// reopened cellar holds no wine.
				t.NewWine("Jamais écrit");

				Assert.True(c.ReadOnly);
				Assert.True(raised);
				Assert.Equal(length, new FileInfo(t.FilePath).Length);
				Assert.Equal(0, t.Reopen().GetCollection((ushort)ObjectType.Wine).Count);
			}
		}

		[Fact]
		public void Keys_count_positionally_and_carry_to_the_next_digit()
		{
			using (TempCellar t = new TempCellar())
			{
				Assert.Equal(0, t.Cellar.SpaceUsed);

				t.Patch(KEY_OFFSET, Encoding.ASCII.GetBytes("Z111"));
				// SpaceUsed is derived from the key. A fresh cellar reports 0 and this key reports
				// 98.
				Assert.Equal(98, t.Reopen().SpaceUsed);

				t.Patch(KEY_OFFSET, Encoding.ASCII.GetBytes("111Z"));
				t.Reopen();
				// With key 111Z the next two objects get 1121 and then 1122, so the last character
				// carries into the one before it.
				Country a = t.Create<Country>(ObjectType.Country); a.Save();
				Country b = t.Create<Country>(ObjectType.Country); b.Save();
				Assert.Equal("1121", a.SystemUID);
				Assert.Equal("1122", b.SystemUID);
			}
		}

		[Fact]
		public void Accented_text_keeps_its_width_in_the_file()
		{
			using (TempCellar t = new TempCellar())
			{
				// Accented characters in the header and the wine text must not shift later fields.
				// The second wine, created after the accented one, checks that following records
				// stay readable.
				t.Cellar.SetInfos("Cave d'Élodie", "Caveau à Mâcon");
				Wine w = t.NewWine("Château Pétrus");
				w.Comment = "Très élégant, à déguster";
				w.Save();
				t.NewWine("Après");

				Cellar c = t.Reopen();

				Assert.Equal("Cave d'Élodie", c.Name);
				Assert.Equal("Caveau à Mâcon", c.Description);
				ObjectCollection wines = c.GetCollection((ushort)ObjectType.Wine);
				Assert.Equal(2, wines.Count);
				Wine back = (Wine)c.Get((ushort)ObjectType.Wine, w.SystemUID);
				Assert.Equal("Château Pétrus", back.Name);
				Assert.Equal("Très élégant, à déguster", back.Comment);
			}
		}

		[Fact]
		public void A_backup_is_a_copy_that_opens()
		{
			using (TempCellar t = new TempCellar())
			{
				t.NewWine("Sauvé");
				string backup = Path.Combine(t.Folder, "sauvegarde.ocm");

				Assert.True(t.Cellar.CreateBackup(backup, false));
				Assert.True(Application.IsValidMibeToFile(backup));
				t.App.Open(backup);
				Assert.Equal("Sauvé", ((Wine)t.App.ActiveCellar.GetCollection((ushort)ObjectType.Wine)[0]).Name);
				// A destination inside a missing folder makes the backup return false rather than
				// throw.
				Assert.False(t.App.ActiveCellar.CreateBackup(Path.Combine(t.Folder, "absent", "x.ocm"), false));
			}
		}
	}
}
