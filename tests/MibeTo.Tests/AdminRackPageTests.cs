using System.Windows.Forms;
using MibeTo.Mobile.Application;
using MibeTo.Mobile.Application.Component;
using MibeTo.Mobile.Application.Layer;
using MibeTo.Mobile.Framework;
using Xunit;

namespace MibeTo.Tests
{
	/// <summary>
	/// AdminRackPage sans la fenêtre : ses pièces (aperçu RackBuilderPanel, combos de Utility) et ses étapes Bind/Resize/Save.
	/// RackBuilderPanel ne fait que garder l'IApplication que la page lui passe : null suffit.
	/// </summary>
	public class AdminRackPageTests
	{
		[Fact]
		public void A_rack_built_through_the_page_comes_back_from_the_cellar_file()
		{
			using (TempCellar t = new TempCellar())
			using (RackBuilderPanel panel = new RackBuilderPanel(null))
			using (ComboBox type = new ComboBox())
			using (ComboBox naming = new ComboBox())
			{
				RackBuilder builder = AdminRackPage.Bind(panel, t.Cellar, null);   // <Nouvel emplacement>
				RackBuilerComponent c = panel.Component;
				Utility.PushRackType(type);
				type.SelectedIndex = 3;                                          // Décalage vert. à partir 1ere ligne
				Utility.PushLegend(naming);
				naming.SelectedIndex = 3;                                        // Chiffre en X et lettre en Y
				c.SetRackType(Utility.GetRackType(type));
				c.SetNamingType(Utility.GetNamingType(naming));
				c.SetInterval(2, 3);
				Assert.Null(AdminRackPage.Resize(c, 4, 6));
				Assert.Null(AdminRackPage.Save(c, builder, "Cave 1"));
				builder.Close();

				Rack r = (Rack)t.Reopen().GetCollection((ushort)ObjectType.Rack)[0];
				Assert.Equal("Cave 1|4|6|2|3|24", r.Name + "|" + r.Rows + "|" + r.Columns + "|" + r.RowSpace + "|" + r.ColumnSpace + "|" + r.Count);
				Assert.Equal(RackType.VerticalShiftOnFirstLine, r.RackType);
				Assert.Equal(RackNamingType.NumericOnXLetterOnY, r.NamingType);
				Assert.Equal("D;6", r.Get(5, 3).GetLegend());
			}
		}

		[Fact]
		public void Shrinking_over_a_bottle_is_refused_and_the_rest_is_saved()
		{
			using (TempCellar t = new TempCellar())
			using (RackBuilderPanel panel = new RackBuilderPanel(null))
			{
				Rack rack = t.NewRack("Cave 1", 6, 4);
				Wine w = t.NewWine("Chablis");
				w.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(1, 1));
				w.RackItemWorkqueue.Apply(true);

				RackBuilder builder = AdminRackPage.Bind(panel, t.Cellar, rack);
				Assert.Equal(AdminRackPage.MSG_ZERO, AdminRackPage.Resize(panel.Component, 0, 6));
				Assert.Equal(AdminRackPage.MSG_ROWS, AdminRackPage.Resize(panel.Component, 1, 6));
				Assert.Equal(AdminRackPage.MSG_COLUMNS, AdminRackPage.Resize(panel.Component, 4, 1));
				Assert.Null(AdminRackPage.Resize(panel.Component, 3, 5));
				Assert.Null(AdminRackPage.Save(panel.Component, builder, "Cave Un"));
				builder.Close();

				Rack back = (Rack)t.Reopen().GetCollection((ushort)ObjectType.Rack)[0];
				Assert.Equal("Cave Un|3|5|15", back.Name + "|" + back.Rows + "|" + back.Columns + "|" + back.Count);
				Assert.True(back.ExistWine(1, 1));
			}
		}
	}
}
