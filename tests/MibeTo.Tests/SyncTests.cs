/*
 * Synchronises a linked temporary cellar with a SyncServer that serves a fresh copy of
 * sample-cellar.txt, a tab-separated store whose lines start with the object type and uid. Most
 * tests call Cellar.GetSyncEngine directly, while one goes through the Synchronisation dialog of
 * the shared program. Tests first take the desktop data with a Complete sync, then change either
 * side and check the other side, either in the cellar file after Reopen or in the store file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Threading;
using MibeTo.Desktop;
using MibeTo.Mobile.Framework;
using Xunit;
using Forms = System.Windows.Forms;

namespace MibeTo.Tests
{
	// Synchronisation with the desktop program: Cellar.GetSyncEngine against the stand-in
	// (stubs/SyncServer) on a copy of its sample data, on the port SyncPage2 calls.
	[Collection("Program")]
	public class SyncTests : IDisposable
	{
		private readonly RunningProgram p;
		private readonly TempCellar m_pocket = new TempCellar(linked: true);
		private readonly string m_data;
		private readonly SyncServer m_server;
		private readonly int m_port;

		public SyncTests(RunningProgram program)
		{
			p = program;
			m_data = Path.Combine(m_pocket.Folder, "desktop.txt");
			File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "sample-cellar.txt"), m_data);
			// The port used is the one Start returns, not necessarily 51236.
			m_server = new SyncServer(m_data, 51236);
			m_port = m_server.Start();
		}

		public void Dispose()
		{
			m_server.Stop();
			m_pocket.Dispose();
		}

		private Cellar Cellar
		{
			get { return m_pocket.Cellar; }
		}

		private void Sync(SynchronisationType type)
		{
			// The error is checked right after Start, so the exchange is expected to be over when
			// Start returns.
			SyncClient client = Cellar.GetSyncEngine("127.0.0.1", m_port, type);
			client.Start();
			Assert.Null(client.GetLastError());
		}

		private BaseObject[] Items(ObjectType type)
		{
			return All(Cellar.GetCollection((ushort)type));
		}

		private static BaseObject[] All(ObjectCollection list)
		{
			// Reads the collection by index into an array.
			return Enumerable.Range(0, list.Count).Select(i => list[i]).ToArray();
		}

		private Wine WineNamed(string name)
		{
			// Null when no wine has the name; it throws when two do.
			return Items(ObjectType.Wine).Cast<Wine>().SingleOrDefault(w => w.Name == name);
		}

		private string[] StoreLine(string type, string uid)
		{
			// Null when no line matches both type and uid.
			return File.ReadAllLines(m_data).Select(l => l.Split('\t')).SingleOrDefault(f => f[0] == type && f[1] == uid);
		}

		// As the wine window does: a wine changed, and a wine created with a purchase.
		private Wine ChangeOnThePocket()
		{
			Wine gc = WineNamed("Gevrey-Chambertin Vieilles Vignes");
			gc.Name = "Gevrey-Chambertin VV";
			// The change is queued for synchronisation before it is saved, as the wine window
			// does.
			gc.SendToSyncQueue();
			gc.Save();
			Wine created = (Wine)Cellar.CreateItem(ObjectType.Wine);
			created.Name = "Chablis Montmains";
			created.Year = 2020;
			created.Country = (Country)Items(ObjectType.Country)[0];
			created.SendToSyncQueue();
			created.Save();
			PurchaseSales purchase = (PurchaseSales)Cellar.CreateItem(ObjectType.PurchaseSales);
			purchase.PurchaseBottles = 6;
			created.PurchaseWorkqueue.Set(WorkqueueItemType.Add, purchase);
			created.PurchaseWorkqueue.Apply(true);
			return created;
		}

		private void AssertInStore(Wine created)
		{
			// Field 3 holds the name, field 14 the year, and field 2 of a Purchase line holds its
			// wine's linked uid.
			Assert.Equal("Gevrey-Chambertin VV", StoreLine("Wine", "000D")[3]);
			string[] wine = StoreLine("Wine", created.LinkedSystemUid);
			Assert.Equal(new[] { "Chablis Montmains", "2020", "0001" }, new[] { wine[3], wine[14], wine[19] });
			string uid = ((PurchaseSales)created.Purchases[0]).LinkedSystemUid;
			Assert.Equal(created.LinkedSystemUid, StoreLine("Purchase", uid)[2]);
			m_pocket.Reopen(); // the uids given back are kept in the cellar file
			Wine kept = WineNamed("Chablis Montmains");
			Assert.Equal(created.LinkedSystemUid, kept.LinkedSystemUid);
			Assert.Equal(uid, ((PurchaseSales)kept.Purchases[0]).LinkedSystemUid);
			// After a successful send, the wine no longer counts as changed.
			Assert.Equal(LinkedState.None, kept.LinkedState);
		}

		[Fact]
		public void Complete_sync_recreates_the_cellar_with_the_desktop_data()
		{
			// Outils > Synchronisation sur la cave liée : "Copie exacte" vers l'adresse saisie, gardée dans les réglages
			m_pocket.App.Close();
			// The temporary cellar is closed in its own Application so the shared program can open
			// the same file.
			p.Run(() => p.App.Open(m_pocket.FilePath));
			string state = null;
			p.Run(() => p.Menu("Outils", "Synchronisation").PerformClick(), delegate(Forms.Form f)
			{
				Forms.ComboBox type = RunningProgram.Find<Forms.ComboBox>(f).Single();
				type.SelectedIndex = type.Items.IndexOf("Copie exacte");
				RunningProgram.Find<Forms.TextBox>(f).Single().Text = "127.0.0.1";
				// Démarrer is posted with BeginInvoke so that this answer returns and the dialog's
				// modal loop keeps running. The loop then waits up to 400×50 ms = 20 s for the
				// button to be enabled again. The confirmation it raises is the second modal form,
				// answered Yes.
				f.BeginInvoke((Forms.MethodInvoker)delegate
				{
					Forms.Button start = RunningProgram.Named<Forms.Button>(f, "Démarrer");
					start.PerformClick();
					for (int i = 0; i < 400 && !start.Enabled; i++, Thread.Sleep(50))	// rendu à la fin du travail
						Forms.Application.DoEvents();
					Thread.Sleep(100);	// le fil de synchronisation s'achève
					// The status is read from the only light-gray label.
					state = RunningProgram.Find<Forms.Label>(f).Single(l => l.BackColor == System.Drawing.Color.LightGray).Text;
					f.Close();
				});
			}, RunningProgram.Press(Forms.DialogResult.Yes));
			Assert.Equal("Votre cave est à jour.", state);
			Assert.Equal("127.0.0.1", p.Run(() => p.App.Settings.Server));
			p.Run(() => p.App.Close());
			m_pocket.Reopen();

			Assert.Equal(new[] { "Bourgogne", "Vallée du Rhône" }, Items(ObjectType.Area).Cast<BaseItem>().Select(a => a.Name).OrderBy(n => n));
			Assert.Equal(2, Items(ObjectType.Wine).Length);
			Wine gc = WineNamed("Gevrey-Chambertin Vieilles Vignes");
			Assert.Equal("Gevrey-Chambertin", gc.Appellation.Name);
			Assert.Equal("Jean Dupont", gc.Owner.Name);
			Assert.Equal(42.5f, gc.BuyPrice);
			PurchaseSales purchase = (PurchaseSales)All(gc.Purchases).Single();
			Assert.Equal("Domaine Rossignol", purchase.Provider.Name);
			Assert.Equal(new DateTime(2018, 3, 12), purchase.Date);
			Assert.Equal("Noël 2023", ((Note)All(gc.Notes).Single()).Name);
			Rack rack = (Rack)Items(ObjectType.Rack).Single();
			Assert.Equal("Cave principale", rack.Name);
			// The slot refers to the same loaded wine instance, not to a copy.
			Assert.Same(gc, rack.Get(1, 0).Wine);
			Assert.Equal(2, gc.RackItems.Count);
			Assert.Same(WineNamed("Côtes du Rhône Les Terrasses"), rack.Get(0, 1).Wine);
		}

		[Fact]
		public void Partial_update_sends_the_pocket_changes()
		{
			Sync(SynchronisationType.Complete);
			Wine created = ChangeOnThePocket();

			Sync(SynchronisationType.PartialUpdate);

			AssertInStore(created);
		}

		[Fact]
		public void Complete_update_sends_the_pocket_changes_then_takes_the_desktop_ones()
		{
			Sync(SynchronisationType.Complete);
			Wine created = ChangeOnThePocket();
			Sync(SynchronisationType.CompleteUpdate);
			AssertInStore(created);

			// On the desktop: a wine renamed, another removed with its purchase, note and bottle.
			File.WriteAllLines(m_data, File.ReadAllLines(m_data)
				.Where(l => !l.Contains("\t000G"))
				.Select(l => l.Replace("\tGevrey-Chambertin VV\t", "\tGevrey-Chambertin 2015\t")));
			// The second CompleteUpdate brings the desktop's rename and removal into the cellar,
			// while the wine created on the Pocket stays.
			Sync(SynchronisationType.CompleteUpdate);

			Wine gc = WineNamed("Gevrey-Chambertin 2015");
			Assert.Equal(2, gc.RackItems.Count);
			Assert.Null(WineNamed("Côtes du Rhône Les Terrasses"));
			// The slot that held the removed wine no longer returns an item.
			Assert.Null(((Rack)Items(ObjectType.Rack).Single()).Get(0, 1));
			Assert.NotNull(WineNamed("Chablis Montmains"));
		}

		[Fact]
		public void Image_sync_puts_the_desktop_image_on_the_wine()
		{
			Sync(SynchronisationType.Complete);

			Sync(SynchronisationType.Image);

			Image image = WineNamed("Gevrey-Chambertin Vieilles Vignes").Image;
			Assert.NotNull(image);
			using (System.Drawing.Image bitmap = image.GetImage())
				Assert.Equal(32, bitmap.Width);
		}

		[Fact]
		public void Partial_update_without_the_desktop_reports_the_error_and_keeps_the_cellar()
		{
			Sync(SynchronisationType.Complete);
			Wine gc = WineNamed("Gevrey-Chambertin Vieilles Vignes");
			gc.Comment = "Changé sur le Pocket";
			gc.SendToSyncQueue();
			gc.Save();
			// With the server stopped the connection fails, so the queued change cannot be sent.
			m_server.Stop();

			SyncClient client = Cellar.GetSyncEngine("127.0.0.1", m_port, SynchronisationType.PartialUpdate);
			bool error = false;
			client.Error += delegate { error = true; };
			client.Start();

			Assert.True(error);
			Assert.IsType<SocketException>(client.GetLastError());
			m_pocket.Reopen();
			Assert.Equal(2, Items(ObjectType.Wine).Length);
			// The cellar still has both wines, and the edit stays flagged Change for the next
			// synchronisation.
			Assert.Equal(LinkedState.Change, WineNamed("Gevrey-Chambertin Vieilles Vignes").LinkedState);
		}
	}
}
