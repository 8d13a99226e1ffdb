using System.IO;
using MibeTo.Mobile.Application;
using MibeTo.Mobile.Framework;
using Xunit;

namespace MibeTo.Tests
{
	[Collection("Program")]
	public class ProgramStartTests
	{
		private readonly RunningProgram p;
		public ProgramStartTests(RunningProgram program) { p = program; }

		[Fact]
		public void Opening_a_cellar_shows_the_visual_cellar_and_home()
		{
			p.OpenNewCellar("start");
			Assert.Equal(2, p.Run(() => p.App.Windows.Count));
			Assert.Equal(WindowType.Rack, p.Run(() => p.App.ActiveWindow.Type));
			Assert.True(File.Exists(p.Folder + "helpmobile.htm"));
		}
	}
}
