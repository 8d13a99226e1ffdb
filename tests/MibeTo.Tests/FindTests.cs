/*
 * Checks the cellar search language against three wines with known fields, one owner and one rack
 * slot, reading results from a reopened cellar.
 */
using System.Collections.Generic;
using MibeTo.Mobile.Framework;
using Xunit;

namespace MibeTo.Tests
{
	public class FindTests
	{
		/// <summary>
		/// Each row gives a query and the wine names expected, comma-joined in result order. An
		/// empty string means no match.
		/// </summary>
		[Theory]
		[InlineData("2005", "Margaux,Tavel")]
		[InlineData("rouge", "Margaux")]
		[InlineData("rosé", "Tavel")]
		[InlineData("2010 rouge", "Margaux,Chablis")]
		[InlineData("2005+rouge", "Margaux")]
		[InlineData("-blanc", "Margaux,Tavel")]
		[InlineData("5", "Margaux")]
		[InlineData("0", "Tavel")]
		[InlineData("T10", "Chablis")]
		[InlineData("D12", "Chablis")]
		[InlineData("B2018", "Margaux,Chablis")]
		[InlineData("A2013", "Margaux")]
		[InlineData("poisson", "Chablis")]
		[InlineData("viande*rouge", "Margaux")]
		[InlineData("maby", "Tavel")]
		[InlineData("prem", "Chablis")]
		[InlineData("introuvable", "")]
		public void Find_understands_the_query_language(string query, string expected)
		{
			using (TempCellar t = new TempCellar())
			{
				Owner maby = t.Create<Owner>(ObjectType.Owner); maby.Name = "Domaine Maby"; maby.Save();
				Wine a = t.Create<Wine>(ObjectType.Wine);
				a.Name = "Margaux"; a.Year = 2005; a.WineColor = ColorType.Red; a.GeneralNote = 5; a.Temperature = 16; a.Degree = 13.5f;
				a.ConsumeMin = 2010; a.ConsumeMax = 2020; a.BestMin = 2012; a.BestMax = 2015; a.Food = FoodType.RedMeat;
				a.Save();
				Wine b = t.Create<Wine>(ObjectType.Wine);
				b.Name = "Chablis"; b.Reference = "Premier"; b.Year = 2010; b.WineColor = ColorType.White; b.GeneralNote = 3; b.Temperature = 10; b.Degree = 12f;
				b.ConsumeMin = 2015; b.Food = FoodType.Fish; b.ManualManagement = true; b.Bottles = 6;
				b.Save();
				Wine c = t.Create<Wine>(ObjectType.Wine);
				c.Name = "Tavel"; c.Year = 2005; c.WineColor = ColorType.Rosé; c.Owner = maby;
				c.Save();
				Rack rack = t.NewRack("Cave", 1, 1);
				a.RackItemWorkqueue.Set(WorkqueueItemType.Add, rack.Get(0, 0));
				a.RackItemWorkqueue.Apply(true);

				// Searching a reopened cellar tests the stored values, not the objects still held
				// in memory.
				WineResults results = t.Reopen().Find(query);

				List<string> names = new List<string>();
				for (int i = 0; i < results.Count; i++)
					names.Add(results[i].Wine.Name);
				Assert.Equal(expected, string.Join(",", names));
			}
		}
	}
}
