using System;
using System.IO;
using System.Threading;
using MibeTo.Mobile.Application;
using Xunit;
using Forms = System.Windows.Forms;

namespace MibeTo.Tests
{
	/// <summary>
	/// The program itself, started as Main starts it (OCApplication.Start on its own UI thread) in a temporary
	/// program folder, with its root kits started as MainApp's first activation starts them.
	/// Tests run their steps on the UI thread with Run.
	/// </summary>
	public sealed class RunningProgram : IDisposable
	{
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "mibeto-app-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
		public OCApplication App;
		private readonly Thread m_thread;

		public RunningProgram()
		{
			Directory.CreateDirectory(Folder);
			ManualResetEvent ready = new ManualResetEvent(false);
			m_thread = new Thread(delegate()
			{
				App = new OCApplication();
				EventHandler idle = null;
				idle = delegate { Forms.Application.Idle -= idle; ready.Set(); };
				Forms.Application.Idle += idle;
				App.Start(Folder);
			});
			m_thread.SetApartmentState(ApartmentState.STA);
			m_thread.IsBackground = true;
			m_thread.Start();
			Assert.True(ready.WaitOne(60000), "the program did not start");
			Run(delegate { App.FireApplicationInternalLoad(); App.FireStartUp(); });
		}

		/// <summary>
		/// Runs a step on the UI thread; each modal dialog it opens (message boxes included) is handed,
		/// in turn, to the next answer, which fills it and closes it as the user would.
		/// </summary>
		public void Run(Action step, params Action<Forms.Form>[] answers)
		{
			Exception error = null;
			int answered = 0;
			App.Main.Invoke((Forms.MethodInvoker)delegate
			{
				Forms.Timer timer = new Forms.Timer();
				Forms.Form current = null;
				timer.Interval = 50;
				timer.Tick += delegate
				{
					Forms.Form top = Forms.Application.OpenForms[Forms.Application.OpenForms.Count - 1];
					if (top.Modal && top != current && top.Visible && answered < answers.Length)
					{
						current = top;
						try { answers[answered++](top); }
						catch (Exception e) { error = e; top.DialogResult = Forms.DialogResult.Abort; }
					}
				};
				timer.Start();
				try { step(); }
				catch (Exception e) { error = error ?? e; }
				timer.Dispose();
			});
			if (error != null)
				throw new Exception("UI step failed", error);
			Assert.Equal(answers.Length, answered);
		}

		/// <summary>An answer that presses the given button of a message box or dialog.</summary>
		public static Action<Forms.Form> Press(Forms.DialogResult result)
		{
			return delegate(Forms.Form f) { f.DialogResult = result; };
		}

		public T Run<T>(Func<T> step)
		{
			T result = default(T);
			Run(delegate { result = step(); });
			return result;
		}

		/// <summary>Creates a cellar file in the program folder and opens it as Ouvrir does.</summary>
		public string OpenNewCellar(string name, bool linked = false)
		{
			string path = Folder + name + ".ocm";
			Run(delegate
			{
				App.Application.Create(path, "1.0", "MibeTo Mobile", linked, false);
				App.Open(path);
			});
			return path;
		}

		public void Dispose()
		{
			Run(delegate { App.Close(); App.Quit(); });
			m_thread.Join(10000);
			try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}

	[CollectionDefinition("Program")]
	public class ProgramCollection : ICollectionFixture<RunningProgram> { }
}
