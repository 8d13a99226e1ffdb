using System;
using System.IO;
using MibeTo.Mobile.Framework;

namespace MibeTo.Tests
{
	/// <summary>
	/// A cellar file in its own temporary folder, created and opened as the program does.
	/// </summary>
	internal sealed class TempCellar : IDisposable
	{
		/// <summary>
		/// Each instance gets its own folder under the temp path, so cellars of different tests
		/// never share files.
		/// </summary>
		public readonly string Folder = Path.Combine(Path.GetTempPath(), "mibeto-" + Guid.NewGuid().ToString("N"));
		public readonly string FilePath;
		public readonly Application App = new Application();

		public TempCellar(bool linked = false)
		{
			Directory.CreateDirectory(Folder);
			FilePath = Path.Combine(Folder, "cave.ocm");
			App.Create(FilePath, "Cave test", "Ma description", linked, false);
			App.Open(FilePath);
		}

		public Cellar Cellar { get { return App.ActiveCellar; } }

		public Cellar Reopen()
		{
			App.Open(FilePath);
			return App.ActiveCellar;
		}

		/// <summary>Overwrites bytes of the file (the header record starts at offset 4).</summary>
		public void Patch(int offset, byte[] bytes)
		{
			// The cellar is closed before the file is written, so the program neither holds the
			// file nor writes over the patch; call Reopen to read the patched bytes.
			App.Close();
			using (FileStream fs = new FileStream(FilePath, FileMode.Open, FileAccess.Write))
			{
				fs.Seek(offset, SeekOrigin.Begin);
				fs.Write(bytes, 0, bytes.Length);
			}
		}

		public T Create<T>(ObjectType type) where T : BaseObject
		{
			return (T)Cellar.CreateItem(type);
		}

		public Wine NewWine(string name)
		{
			Wine w = Create<Wine>(ObjectType.Wine);
			w.Name = name;
			w.Save();
			return w;
		}

		public Rack NewRack(string name, byte columns, byte rows)
		{
			return BuildRack(Cellar, name, columns, rows);
		}

		/// <summary>A rack and all its slots saved as the rack editor does (RackBuilder, then each new slot).</summary>
		internal static Rack BuildRack(Cellar cellar, string name, byte columns, byte rows)
		{
			RackBuilder b = new RackBuilder(cellar);
			b.SetRackName(name);
			b.SetColumnsSize(columns);
			b.SetRowsSize(rows);
			b.Save();
			// Every slot is created row by row and saved, before NotifyChange runs once for the
			// whole rack.
			for (byte r = 0; r < rows; r++)
				for (byte c = 0; c < columns; c++)
					b.CreateRackItem(r, c).Save();
			b.NotifyChange();
			b.Close();
			return b.Rack;
		}

		public void Dispose()
		{
			// The cellar is closed before the folder is deleted, since the files in it are still
			// open otherwise.
			App.Close();
			Directory.Delete(Folder, true);
		}
	}
}
