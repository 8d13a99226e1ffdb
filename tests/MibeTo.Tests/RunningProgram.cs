using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
		public readonly string Folder;
		public OCApplication App;
		private readonly Thread m_thread;
		private readonly bool m_ownsFolder;

		public RunningProgram() : this(null)
		{
		}

		/// <summary>Starts the program in the given program folder (a new temporary one when null).</summary>
		internal RunningProgram(string folder)
		{
			// Only a folder this instance created is deleted in Dispose.
			m_ownsFolder = folder == null;
			// The trailing separator lets callers build paths by concatenation, as in Folder +
			// "Settings.xml".
			Folder = folder ?? Path.Combine(Path.GetTempPath(), "mibeto-app-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
			Directory.CreateDirectory(Folder);
			ManualResetEvent ready = new ManualResetEvent(false);
			m_thread = new Thread(delegate()
			{
				App = new OCApplication();
				EventHandler idle = null;
				idle = delegate
				{
					if (Thread.CurrentThread != m_thread)
						return;	// Idle is raised by every UI thread
					// Unsubscribing makes ready fire only once, at the first idle of this thread's
					// message loop.
					Forms.Application.Idle -= idle;
					ready.Set();
				};
				Forms.Application.Idle += idle;
				// Start runs the message loop and does not return while the program lives.
				// Readiness is therefore signalled from Idle.
				App.Start(Folder);
			});
			// Windows Forms needs an STA thread. A background thread does not keep the test
			// process alive.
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
			// Invoke blocks until the step returns. A modal dialog runs a nested loop on the UI
			// thread, so the timer still ticks inside it.
			App.Main.Invoke((Forms.MethodInvoker)delegate
			{
				Forms.Timer timer = new Forms.Timer();
				Forms.Form current = null;
				System.Collections.Generic.List<Forms.Form> seen = new System.Collections.Generic.List<Forms.Form>();
				timer.Interval = 50;
				timer.Tick += delegate
				{
					// The last open form is the topmost one.
					Forms.Form top = Forms.Application.OpenForms[Forms.Application.OpenForms.Count - 1];
					// Tracking current keeps the same dialog from being answered again on each
					// tick while it closes.
					if (top.Modal && top != current && top.Visible)
					{
						current = top;
						if (seen.Contains(top) && error == null)
							return;	// top again when its nested message box closed: already answered
						seen.Add(top);
						// An extra dialog is recorded as an error and cancelled, so the step ends
						// instead of hanging.
						if (answered == answers.Length)
						{
							error = error ?? new Exception("Unexpected dialog " + top.GetType().Name + " « " + top.Text + " »");
							top.DialogResult = Forms.DialogResult.Cancel;
							return;
						}
						// A failing answer aborts its dialog, and the failure is rethrown after
						// the step.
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
				throw new Exception("UI step failed: " + error, error);
			// Every answer must have been used. Fewer dialogs than answers fails the step.
			Assert.Equal(answers.Length, answered);
		}

		/// <summary>The text of a message box (Mono's MessageBoxForm keeps it in msgbox_text).</summary>
		public static string MessageOf(Forms.Form box)
		{
			return (string)box.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(box);
		}

		/// <summary>An answer that presses the given button of a message box or dialog.</summary>
		public static Action<Forms.Form> Press(Forms.DialogResult result)
		{
			return delegate(Forms.Form f) { f.DialogResult = result; };
		}

		/// <summary>An answer that checks the message box's text, then presses the given button.</summary>
		public static Action<Forms.Form> Says(string text, Forms.DialogResult answer = Forms.DialogResult.OK)
		{
			return delegate(Forms.Form box)
			{
				Assert.Equal(text, MessageOf(box));
				box.DialogResult = answer;
			};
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

		/// <summary>Fichier > Quitter, then waits for the program to end.</summary>
		public void Quit()
		{
			Run(delegate { App.Quit(); });
			// Waits at most 10 s. A thread still running after that is not reported here.
			m_thread.Join(10000);
		}

		/// <summary>The main menu's item at the given path of labels (Fichier, Nouveau, ...).</summary>
		public Forms.MenuItem Menu(params string[] path)
		{
			Forms.Menu menu = App.Main.Menu;
			foreach (string text in path)
				menu = menu.MenuItems.Cast<Forms.MenuItem>().First(m => m.Text == text);
			return (Forms.MenuItem)menu;
		}

		/// <summary>Every control of type T below root.</summary>
		public static IEnumerable<T> Find<T>(Forms.Control root) where T : Forms.Control
		{
			// The search is depth-first: a parent is returned before its children.
			foreach (Forms.Control c in root.Controls)
			{
				if (c is T)
					yield return (T)c;
				foreach (T t in Find<T>(c))
					yield return t;
			}
		}

		/// <summary>Shows the dialog on the device's screen (240×320 inside, as matchbox gives it) and checks that each control is within.</summary>
		public static void OnScreen(Forms.Form f)
		{
			f.ClientSize = new System.Drawing.Size(240, 320);
			foreach (Forms.Control c in f.Controls)
				Assert.True(!c.Visible || f.ClientRectangle.Contains(c.Bounds), c.GetType().Name + " « " + c.Text + " » at " + c.Bounds);
		}

		/// <summary>The fields on a label's line, left to right, as the user reads them.</summary>
		public static T[] Row<T>(Forms.Control root, string label) where T : Forms.Control
		{
			Forms.Label l = Find<Forms.Label>(root).First(c => c.Text == label);
			// Same line means within 4 px vertically. Only controls to the right of the label
			// count.
			return Find<T>(l.Parent).Where(c => Math.Abs(c.Top - l.Top) <= 4 && c.Left > l.Left).OrderBy(c => c.Left).ToArray();
		}

		public static T Beside<T>(Forms.Control root, string label) where T : Forms.Control
		{
			return Row<T>(root, label)[0];
		}

		/// <summary>The first control of type T below root showing the given text.</summary>
		public static T Named<T>(Forms.Control root, string text) where T : Forms.Control
		{
			return Find<T>(root).First(c => c.Text == text);
		}

		/// <summary>A tap of the stylus on the control (at the given point).</summary>
		public static void Tap(Forms.Control c, int x = 1, int y = 1)
		{
			c.Refresh();
			// The coordinates are relative to the control. The mouse-down comes before the click,
			// as with a stylus.
			Call(c, "OnMouseDown", new Forms.MouseEventArgs(Forms.MouseButtons.Left, 1, x, y, 0));
			Call(c, "OnClick", EventArgs.Empty);
		}

		public static void Call(object o, string method, params object[] args)
		{
			o.GetType().GetMethod(method, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).Invoke(o, args);
		}

		/// <summary>A rack with all its slots in the open cellar, saved as the rack editor does.</summary>
		public MibeTo.Mobile.Framework.Rack NewRack(string name, byte columns, byte rows)
		{
			return Run(() => TempCellar.BuildRack(App.ActiveCellar, name, columns, rows));
		}

		public void Dispose()
		{
			// A thread that ended within 1 s was stopped by Quitter. Otherwise the cellar is
			// closed and the program quit here.
			if (!m_thread.Join(1000))	// still running (Fichier > Quitter ends it)
			{
				Run(delegate { App.Close(); });
				Quit();
			}
			if (m_ownsFolder)
				try { Directory.Delete(Folder, true); } catch (IOException) { }
		}
	}

	/// <summary>
	/// All classes in the "Program" collection share one RunningProgram, and xUnit runs their tests
	/// one after another.
	/// </summary>
	[CollectionDefinition("Program")]
	public class ProgramCollection : ICollectionFixture<RunningProgram> { }
}
