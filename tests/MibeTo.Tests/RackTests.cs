/*
 * Builds racks in a temporary cellar, places wines in slots through the wine's rack workqueue, and
 * reopens the file to check what was kept. Rack.Get and Exist take the column first: in a 6×4
 * rack, Exist(5, 3) is true and Exist(6, 0) is past the last column 5.
 */
using MibeTo.Mobile.Framework;
using Xunit;

namespace MibeTo.Tests
{
	public class RackTests
	{
		[Fact]
		public void A_built_rack_comes_back_with_its_slots_and_placed_bottles()
		{
			using (TempCellar t = new TempCellar())
			{
				Rack rack = t.NewRack("Cave 1", 6, 4);
				Wine w = t.NewWine("Chablis");
				// Both additions are queued, then applied together by Apply(true).
				w.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(2, 1));
				w.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(5, 3));
				w.RackItemWorkqueue.Apply(true);

				Cellar c = t.Reopen();
				Rack b = (Rack)c.GetCollection((ushort)ObjectType.Rack)[0];
				Wine bw = (Wine)c.Get((ushort)ObjectType.Wine, w.SystemUID);

				// Six columns by four rows give 24 slots.
				Assert.Equal("Cave 1|6|4|24", b.Name + "|" + b.Columns + "|" + b.Rows + "|" + b.Count);
				Assert.True(b.Exist(5, 3));
				Assert.False(b.Exist(6, 0));
				Assert.True(b.ExistWine(2, 1));
				Assert.False(b.ExistWine(0, 0));
				Assert.False(b.Empty);
				Assert.Equal(2, b.FindByWine(bw).Count);
				Assert.Equal(2, bw.RackItems.Count);
				Assert.Equal("B;C", b.Get(2, 1).GetLegend());
				Assert.Equal("Cave 1 : B;C  D;F ", bw.Grid_RackItems);
			}
		}

		[Fact]
		public void Consuming_a_bottle_frees_its_slot_in_the_file()
		{
			using (TempCellar t = new TempCellar())
			{
				Rack rack = t.NewRack("Cave 1", 2, 1);
				Wine w = t.NewWine("Sancerre");
				w.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(1, 0));
				w.RackItemWorkqueue.Apply(true);
				bool changed = false;
				rack.Change += delegate { changed = true; };

				// Consuming raises the rack's Change event, removes the slot from the wine and
				// marks the slot as changed for linked synchronisation.
				rack.Get(1, 0).Consume();

				Assert.True(changed);
				Assert.Equal(0, w.RackItems.Count);
				Rack b = (Rack)t.Reopen().GetCollection((ushort)ObjectType.Rack)[0];
				Assert.True(b.Empty);
				Assert.Equal(LinkedState.Change, b.Get(1, 0).LinkedState);
			}
		}

		[Fact]
		public void Resizing_is_refused_at_zero_and_over_bottles()
		{
			using (TempCellar t = new TempCellar())
			{
				Rack rack = t.NewRack("Cave 1", 3, 3);
				Wine w = t.NewWine("Bourgueil");
				w.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(2, 2));
				w.RackItemWorkqueue.Apply(true);
				RackBuilder b = new RackBuilder(rack);

				// A zero size is refused, and so is shrinking to 2 columns or 2 rows while a
				// bottle sits at column 2, row 2.
				Assert.False(b.SetRowsSize(0));
				Assert.False(b.AllowResizeColumns(2));
				Assert.False(b.AllowResizeRows(2));
				b.SetColumnsSize(2);
				// The refused SetColumnsSize leaves the rack at 3 columns. Once the bottle is
				// consumed, the same call succeeds and the saved rack has 2×3 = 6 slots.
				Assert.Equal(3, rack.Columns);
				w.RackItems[0].Consume();
				Assert.True(b.SetColumnsSize(2));
				b.Save();
				b.Close();

				Rack back = (Rack)t.Reopen().GetCollection((ushort)ObjectType.Rack)[0];
				Assert.Equal("2|3|6", back.Columns + "|" + back.Rows + "|" + back.Count);
			}
		}
	}
}
