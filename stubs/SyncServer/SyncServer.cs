// Stand-in for the MibeTo desktop program's synchronisation service: the TCP peer that the
// Pocket's sync client (Cellar.GetSyncEngine, SyncClient and the OCMClient listeners) talks to.
// The desktop program is not in the project; this peer does its side of the exchange as the
// client code defines it, on its own store: a plain text file, one object per line.
//   0x01 [version]      -> 0x01 [1]                         (ClientVersion)
//   0x0C [record]       -> 0x0D [uid(4)]                    (PartialSync: the object is stored;
//                                                            "0000" gets a new unique uid)
//   0x16 [0]            -> 0x16 [record], one per request, then 0x15   (CompleteSync, UpdateSync)
//   0x2A [0]            -> 0x2A [0x0F, wine uid(4), chunk no, length(2), bytes], then 0x29 (ImageSync)
//   0xAB 0xAC           -> end of the session
// Frames: header byte, ushort total length (the 3 header bytes included), data; the desktop's
// answers count one more in their length field. Numbers are little-endian, text is fixed-width
// by character count in Windows-1252.
// Usage: mono SyncServer.exe <data file> [port]     (port 51236 by default, SyncPage2.PORT)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace MibeTo.Desktop
{
	public class SyncServer
	{
		public const int DEFAULT_PORT = 51236;
		private const byte VERSION = 1;
		private const int CHUNK = 1024;
		private static readonly Encoding Text = Encoding.GetEncoding(1252);
		private static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

		// Record types by wire code (CompleteSync.GetTypeFromCode) and their fields after the
		// uid, in wire order (PartialSync.BuildMessage, CompleteSync/UpdateSync.Set*):
		// s<n> text of n characters, f float, u ushort, b byte.
		private static readonly string[] Types = { null, "Country", "Area", "Appellation", "Cepage", "Category",
			"BottleType", "Classification", "Provider", "Owner", "Wine", "Purchase", "Rack", "RackItem", "Note" };
		private const string ITEM = "Name:s50";
		private const string CONTACT = "Name:s60 Address1:s100 Address2:s100 Phone:s20 Fax:s20 Email:s30 ZipCode:s10 City:s30 Web:s60";
		private static readonly string[][] Layouts = {
			null, F(ITEM), F(ITEM), F(ITEM), F(ITEM), F(ITEM), F(ITEM), F(ITEM), F(CONTACT), F(CONTACT),
			F("Reference:s10 Name:s60 Comment:s200 CreateTime:s10 UpdateTime:s10 BuyPrice:f EvaluatePrice:f"
				+ " ConsumeMin:u ConsumeMax:u BestMin:u BestMax:u GeneralNote:b Year:u Temperature:b Food:b Color:b"
				+ " Appellation:s4 Country:s4 Cepage:s4 Area:s4 BottleType:s4 Classification:s4 Owner:s4 Ubication:s4"
				+ " Category:s4 Degree:f ManualManagement:b Bottles:u"),
			F("Wine:s4 Provider:s4 Date:s10 Price:f ConsumeBottles:b PurchaseBottles:b Comment:s255"),
			F("Columns:b Rows:b HSpace:b VSpace:b RackType:b NamingType:b Name:s50"),
			F("Rack:s4 Wine:s4 Column:b Row:b"),
			F("Wine:s4 CreateTime:s10 UpdateTime:s10 Name:s30 TastingWith:s200 Comment:s200 VisualNote:b VisualComment:s200"
				+ " OlfactiveNote:b OlfactiveComment:s200 GustatoryNote:b GustatoryComment:s200 GustatoryComment2:s200"
				+ " FollowingDay:s100 Pai:b Components:s200 Carafage:b VisualIntensity:b VisualColor:b OlfactiveIntensity:b"
				+ " Matter:b Harmonize:b Aromatic:b FinalAromatic:b Dominant:b Skeleton:b Complexity:b OlfDominant:b") };
		private const int WINE = 10, PURCHASE = 11, RACK = 12, RACKITEM = 13, NOTE = 14;

		private class Record
		{
			public int Code;
			public string Uid;
			public string[] Values;
		}

		private readonly string m_file;
		private int m_port;
		private TcpListener m_listener;
		private List<Record> m_records = new List<Record>();
		private Dictionary<string, byte[]> m_images = new Dictionary<string, byte[]>(); // wine uid -> image file
		private int m_lastUid;

		public SyncServer(string dataFile, int port)
		{
			m_file = dataFile;
			m_port = port;
		}

		public static int Main(string[] args)
		{
			if (args.Length < 1)
			{
				Console.Error.WriteLine("Usage: mono SyncServer.exe <data file> [port]");
				return 2;
			}
			SyncServer server = new SyncServer(args[0], args.Length > 1 ? int.Parse(args[1]) : DEFAULT_PORT);
			server.Load();
			Console.WriteLine("MibeTo sync stand-in on 127.0.0.1:" + server.Start() + ", data " + args[0]);
			Thread.Sleep(Timeout.Infinite);
			return 0;
		}

		/// <summary>Listens on 127.0.0.1 (port 0: any free port) and serves sessions one after the other.</summary>
		/// <returns>The port listened on.</returns>
		public int Start()
		{
			m_listener = new TcpListener(IPAddress.Loopback, m_port);
			m_listener.Start();
			m_port = ((IPEndPoint)m_listener.LocalEndpoint).Port;
			Thread thread = new Thread(Run);
			thread.IsBackground = true;
			thread.Start();
			return m_port;
		}

		public void Stop()
		{
			m_listener.Stop();
		}

		private void Run()
		{
			while (true)
			{
				TcpClient client;
				try
				{
					client = m_listener.AcceptTcpClient();
				}
				catch (Exception)
				{
					return; // stopped
				}
				try
				{
					Session(client.GetStream());
				}
				catch (Exception e)
				{
					Console.Error.WriteLine("Session ended: " + e.Message);
				}
				finally
				{
					client.Close();
				}
			}
		}

		#region Session

		private void Session(NetworkStream s)
		{
			Load(); // the data file is the store: read it again at each session
			List<byte[]> objects = null, chunks = null;
			int next = 0;
			while (true)
			{
				int header = s.ReadByte();
				if (header < 0)
					return;
				if (header == 0xAB)
				{
					s.ReadByte(); // 0xAC
					return;
				}
				byte[] data = Read(s, BitConverter.ToUInt16(Read(s, 2), 0) - 3);
				switch (header)
				{
					case 0x01:
						Send(s, 0x01, new byte[] { VERSION });
						break;
					case 0x0C:
						string uid = Put(data);
						if (uid == null)
							return;
						Send(s, 0x0D, Text.GetBytes(uid));
						break;
					case 0x16:
						// The byte asks for changed objects only (0) or all (1); UpdateSync removes
						// every linked object it does not receive, so the whole store is served.
						if (objects == null)
						{
							objects = Objects();
							next = 0;
						}
						if (next < objects.Count)
						{
							Send(s, 0x16, objects[next++]);
						}
						else
						{
							Send(s, 0x15, new byte[0]);
							objects = null;
						}
						break;
					case 0x2A:
						if (chunks == null)
						{
							chunks = Chunks();
							next = 0;
						}
						if (next < chunks.Count)
						{
							Send(s, 0x2A, chunks[next++]);
						}
						else
						{
							Send(s, 0x29, new byte[0]);
							chunks = null;
						}
						break;
					default:
						Console.Error.WriteLine("Unknown frame 0x" + header.ToString("X2") + ", session closed");
						return;
				}
			}
		}

		private static byte[] Read(Stream s, int count)
		{
			byte[] b = new byte[count];
			for (int n = 0; n < count; )
			{
				int r = s.Read(b, n, count - n);
				if (r <= 0)
					throw new EndOfStreamException("Connection closed within a frame");
				n += r;
			}
			return b;
		}

		private static void Send(Stream s, byte header, byte[] data)
		{
			byte[] frame = new byte[3 + data.Length];
			frame[0] = header;
			BitConverter.GetBytes((ushort)(frame.Length + 1)).CopyTo(frame, 1);	// as the desktop sends it
			data.CopyTo(frame, 3);
			s.Write(frame, 0, frame.Length);
		}

		/// <summary>Stores an object the Pocket sends; returns its uid, null for an unknown record type.</summary>
		private string Put(byte[] data)
		{
			int code = data[0];
			if (code < 1 || code >= Types.Length)
				return null;
			Record r = new Record();
			r.Code = code;
			r.Uid = Text.GetString(data, 1, 4).Trim();
			r.Values = new string[Layouts[code].Length];
			int pos = 5;
			for (int i = 0; i < r.Values.Length; i++)
			{
				string field = Layouts[code][i];
				switch (Kind(field))
				{
					case 's': r.Values[i] = Text.GetString(data, pos, Width(field)).Trim(); pos += Width(field); break;
					case 'f': r.Values[i] = BitConverter.ToSingle(data, pos).ToString("R", Inv); pos += 4; break;
					case 'u': r.Values[i] = BitConverter.ToUInt16(data, pos).ToString(Inv); pos += 2; break;
					default: r.Values[i] = data[pos].ToString(Inv); pos += 1; break;
				}
			}
			Record old = Find(code, r.Uid);
			if (old != null)
			{
				old.Values = r.Values;
			}
			else
			{
				if (r.Uid == "0000" || r.Uid.Length != 4 || m_records.Exists(x => x.Uid == r.Uid))
					r.Uid = NewUid();
				m_records.Add(r);
			}
			Save();
			return r.Uid;
		}

		/// <summary>The whole store, in the order CompleteSync needs: lists, contacts, each wine
		/// followed by its purchases and notes, racks, then the bottles placed in them.</summary>
		private List<byte[]> Objects()
		{
			List<byte[]> list = new List<byte[]>();
			for (int code = 1; code < WINE; code++)
				foreach (Record r in m_records)
					if (r.Code == code)
						list.Add(Encode(r));
			foreach (Record w in m_records)
			{
				if (w.Code != WINE)
					continue;
				list.Add(Encode(w));
				foreach (int code in new int[] { PURCHASE, NOTE })
					foreach (Record r in m_records)
						if (r.Code == code && Value(r, "Wine") == w.Uid)
							list.Add(Encode(r));
			}
			foreach (int code in new int[] { RACK, RACKITEM })
				foreach (Record r in m_records)
					if (r.Code == code && (code == RACK || Find(RACK, Value(r, "Rack")) != null))
						list.Add(Encode(r));
			return list;
		}

		private static byte[] Encode(Record r)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write((byte)r.Code);
			WriteText(w, r.Uid, 4);
			for (int i = 0; i < r.Values.Length; i++)
			{
				string field = Layouts[r.Code][i];
				switch (Kind(field))
				{
					case 's': WriteText(w, r.Values[i], Width(field)); break;
					case 'f': w.Write(float.Parse(r.Values[i], Inv)); break;
					case 'u': w.Write(ushort.Parse(r.Values[i], Inv)); break;
					default: w.Write(byte.Parse(r.Values[i], Inv)); break;
				}
			}
			return ms.ToArray();
		}

		/// <summary>Images of the store's wines, cut in chunks: 0x0F, wine uid, chunk number, length, bytes.</summary>
		private List<byte[]> Chunks()
		{
			List<byte[]> list = new List<byte[]>();
			foreach (KeyValuePair<string, byte[]> image in m_images)
			{
				if (Find(WINE, image.Key) == null)
					continue;
				for (int start = 0, n = 0; start < image.Value.Length; start += CHUNK, n++)
				{
					int length = Math.Min(CHUNK, image.Value.Length - start);
					MemoryStream ms = new MemoryStream();
					BinaryWriter w = new BinaryWriter(ms);
					w.Write((byte)0x0F);
					WriteText(w, image.Key, 4);
					w.Write((byte)n);
					w.Write((ushort)length);
					w.Write(image.Value, start, length);
					list.Add(ms.ToArray());
				}
			}
			return list;
		}

		private static void WriteText(BinaryWriter w, string value, int width)
		{
			w.Write(Text.GetBytes(value.PadRight(width).Substring(0, width)));
		}

		#endregion

		#region Store

		private static string[] F(string layout)
		{
			return layout.Split(' ');
		}

		private static char Kind(string field)
		{
			return field[field.IndexOf(':') + 1];
		}

		private static int Width(string field)
		{
			return int.Parse(field.Substring(field.IndexOf(':') + 2), Inv);
		}

		private static string Value(Record r, string name)
		{
			return r.Values[Array.FindIndex(Layouts[r.Code], f => f.StartsWith(name + ":"))];
		}

		private Record Find(int code, string uid)
		{
			return m_records.Find(x => x.Code == code && x.Uid == uid && uid != "0000");
		}

		private string NewUid()
		{
			string uid;
			do
			{
				int n = ++m_lastUid;
				uid = "";
				for (int i = 0; i < 4; i++, n /= 36)
					uid = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ"[n % 36] + uid;
			}
			while (m_records.Exists(x => x.Uid == uid));
			return uid;
		}

		private void Load()
		{
			m_records.Clear();
			m_images.Clear();
			m_lastUid = 0;
			string[] lines = File.ReadAllLines(m_file, Encoding.UTF8);
			for (int n = 0; n < lines.Length; n++)
			{
				if (lines[n].Trim().Length == 0 || lines[n].StartsWith("#"))
					continue;
				string[] f = lines[n].Split('\t');
				int code = Array.IndexOf(Types, f[0]);
				if (f[0] == "UidCounter" && f.Length == 2)
				{
					m_lastUid = int.Parse(f[1], Inv);
				}
				else if (f[0] == "Image" && f.Length == 3)
				{
					m_images[f[1]] = Convert.FromBase64String(f[2]);
				}
				else if (code > 0 && f.Length == Layouts[code].Length + 2)
				{
					Record r = new Record();
					r.Code = code;
					r.Uid = f[1];
					r.Values = new string[f.Length - 2];
					for (int i = 0; i < r.Values.Length; i++)
						r.Values[i] = Unescape(f[i + 2]);
					m_records.Add(r);
				}
				else
				{
					throw new FormatException(m_file + ":" + (n + 1) + ": not an object line (see the # lines at the top)");
				}
			}
		}

		private void Save()
		{
			StringBuilder sb = new StringBuilder();
			sb.Append("# MibeTo desktop stand-in store: one object per line, tab-separated: type, uid, fields.\n");
			sb.Append("# Text fields: \\t, \\n, \\r, \\\\ for tab, newline, return, backslash. Fields of each type:\n");
			for (int code = 1; code < Types.Length; code++)
				sb.Append("# " + Types[code] + "\tUid\t" + string.Join("\t", Layouts[code]) + "\n");
			sb.Append("# Image\tWine uid\tthe image file (PNG, GIF, JPEG) in base64\n");
			sb.Append("UidCounter\t" + m_lastUid.ToString(Inv) + "\n");
			foreach (Record r in m_records)
			{
				sb.Append(Types[r.Code] + "\t" + r.Uid);
				foreach (string v in r.Values)
					sb.Append("\t" + v.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"));
				sb.Append("\n");
			}
			foreach (KeyValuePair<string, byte[]> image in m_images)
				sb.Append("Image\t" + image.Key + "\t" + Convert.ToBase64String(image.Value) + "\n");
			File.WriteAllText(m_file, sb.ToString(), new UTF8Encoding(false));
		}

		private static string Unescape(string s)
		{
			StringBuilder sb = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length)
				{
					c = s[++i];
					c = c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c;
				}
				sb.Append(c);
			}
			return sb.ToString();
		}

		#endregion
	}
}
