/*
 * Tests the per-child workqueues a Wine exposes (notes, purchases, rack items, assemblies) against
 * a temporary cellar. Items are staged with Set and written with Apply(true). Results are then
 * read back through Reopen and Get by type and SystemUID, so the assertions check what reached
 * storage rather than the in-memory objects.
 */
using MibeTo.Mobile.Framework;
using Xunit;

namespace MibeTo.Tests
{
	public class WorkqueueTests
	{
		[Fact]
		public void Cleared_or_cancelled_queue_items_are_not_written()
		{
			using (TempCellar t = new TempCellar())
			{
				Wine w = t.NewWine("Pomerol");
				Note cleared = t.Create<Note>(ObjectType.Note);
				w.NoteWorkqueue.Set(WorkqueueItemType.Add, cleared);
				// Clear drops the staged add, so this note must never be written.
				w.NoteWorkqueue.Clear();
				PurchaseSales cancelled = t.Create<PurchaseSales>(ObjectType.PurchaseSales);
				w.PurchaseWorkqueue.Set(WorkqueueItemType.Add, cancelled);
				// Queuing Add then Remove and then withdrawing the Remove leaves nothing for this
				// item, which the Count of 1 below relies on.
				w.PurchaseWorkqueue.Set(WorkqueueItemType.Remove, cancelled);
				w.PurchaseWorkqueue.Remove(WorkqueueItemType.Remove, cancelled);
				PurchaseSales kept = t.Create<PurchaseSales>(ObjectType.PurchaseSales);
				kept.ConsumeBottles = 1;
				w.PurchaseWorkqueue.Set(WorkqueueItemType.Add, kept);
				// Setting the same item twice must still give one entry.
				w.PurchaseWorkqueue.Set(WorkqueueItemType.Add, kept);
				Assert.Equal(1, w.PurchaseWorkqueue.Count);
				w.PurchaseWorkqueue.Apply(true);
				w.NoteWorkqueue.Apply(true);

				Wine b = (Wine)t.Reopen().Get((ushort)ObjectType.Wine, w.SystemUID);

				Assert.Equal(0, b.Notes.Count);
				Assert.Equal(1, b.Purchases.Count);
				Assert.True(((PurchaseSales)b.Purchases[0]).IsConsumed);
				// A consumed purchase is expected back with LinkedState.Change.
				Assert.Equal(LinkedState.Change, b.Purchases[0].LinkedState);
			}
		}

		[Fact]
		public void Removing_through_a_queue_deletes_the_child_from_the_file()
		{
			using (TempCellar t = new TempCellar())
			{
				Wine w = t.NewWine("Graves");
				Note n = t.Create<Note>(ObjectType.Note);
				w.NoteWorkqueue.Set(WorkqueueItemType.Add, n);
				w.NoteWorkqueue.Apply(true);
				Wine b = (Wine)t.Reopen().Get((ushort)ObjectType.Wine, w.SystemUID);
				Note bn = (Note)b.Notes[0];

				// Removing on the reopened copy is checked twice, in the live Notes list and again
				// after a fresh reopen.
				b.NoteWorkqueue.Set(WorkqueueItemType.Remove, bn);
				b.NoteWorkqueue.Apply(true);

				Assert.Equal(0, b.Notes.Count);
				Assert.Equal(0, ((Wine)t.Reopen().Get((ushort)ObjectType.Wine, w.SystemUID)).Notes.Count);
			}
		}

		[Fact]
		public void Deleting_a_wine_takes_its_children_and_empties_its_slots()
		{
			using (TempCellar t = new TempCellar())
			{
				Rack rack = t.NewRack("Cave 1", 2, 2);
				Wine w = t.NewWine("Supprimé");
				w.Cuvee = "Réserve";
				w.Save();
				// The cuvee UID is captured now because the wine and its cuvee are gone after
				// Delete.
				string cuvee = w.InternalCuvee.SystemUID;
				w.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(0, 0));
				w.RackItemWorkqueue.Apply(true);
				w.PurchaseWorkqueue.Set(WorkqueueItemType.Add, t.Create<PurchaseSales>(ObjectType.PurchaseSales));
				w.PurchaseWorkqueue.Apply(true);
				w.NoteWorkqueue.Set(WorkqueueItemType.Add, t.Create<Note>(ObjectType.Note));
				w.NoteWorkqueue.Apply(true);
				w.AssemblyWorkqueue.Set(WorkqueueItemType.Add, t.Create<Assembly>(ObjectType.Assembly));
				w.AssemblyWorkqueue.Apply(true);
				// An unrelated wine shows Delete does not reach beyond its own wine.
				Wine other = t.NewWine("Gardé");

				w.Delete();
				Cellar c = t.Reopen();

				Assert.Null(c.Get((ushort)ObjectType.Wine, w.SystemUID));
				Assert.Null(c.Get((ushort)ObjectType.InternalCuvee, cuvee));
				Assert.NotNull(c.Get((ushort)ObjectType.Wine, other.SystemUID));
				Rack back = (Rack)c.GetCollection((ushort)ObjectType.Rack)[0];
				Assert.True(back.Empty);
				// Deletion empties the slots but keeps all 2 × 2 = 4 of them.
				Assert.Equal(4, back.Count);
				// A new wine with the same name must not inherit the deleted wine's children.
				Wine again = t.NewWine("Supprimé");
				Assert.Equal(0, again.Purchases.Count + again.Notes.Count + again.Assemblies.Count);
			}
		}
	}
}
