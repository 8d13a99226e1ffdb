/*
 * Wraps the Windows CE common colour picker for managed code. One native CHOOSECOLOR block is
 * built per dialog, and the properties set its flags, initial colour and 16-entry custom colour
 * buffer. ShowDialog then hands that same block to the native ChooseColor call. Colours cross the
 * boundary as BGR integers, so every colour property converts between the .NET ARGB form and that
 * layout. Dispose releases the unmanaged custom colour buffer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace MibeTo.Mobile.Application
{
	public sealed class ColorDialog : CommonDialog
	{
		[Flags()]
		private enum ColorFlags : uint
		{
			RGBINIT = 0x00000001,
			FULLOPEN = 0x00000002,
			PREVENTFULLOPEN = 0x00000004,
			SOLIDCOLOR = 0x00000080,
			ANYCOLOR = 0x00000100,
		}

		/// http://msdn.microsoft.com/library/en-us/shellcc/platform/commctls/commondialogboxes/commondialogboxreference/commondialogboxstructures/choosecolor.asp
		[StructLayout(LayoutKind.Sequential)]
		private class CHOOSECOLOR : IDisposable
		{
			/// <summary>
			/// Field order and types follow the native CHOOSECOLOR layout under sequential
			/// marshalling; reordering or adding fields changes what the native call reads.
			/// </summary>
			private int			lStructSize;
			internal IntPtr		hwndOwner;
			private IntPtr		hInstance;
			internal int		rgbResult;
			internal IntPtr		lpCustColors;
			internal uint		Flags;
			private int			lCustData;
			private IntPtr		lpfnHook;
			private IntPtr		lpTemplateName;

			/// <summary>
			/// Sets lStructSize from the marshalled size of this object, starts the result at white
			/// with no flags, and allocates native memory for the custom colour array, which lives
			/// until Dispose.
			/// </summary>
			public CHOOSECOLOR()
			{
				this.lCustData = 0;
				this.lStructSize = Marshal.SizeOf(this);
				this.hwndOwner = IntPtr.Zero;
				this.hInstance = IntPtr.Zero;
				this.rgbResult = 0x00FFFFFF;
				this.lpCustColors = LocalAlloc(64, 64);
				this.Flags = 0;
				this.lCustData = 0;
				this.lpfnHook = IntPtr.Zero;
				this.lpTemplateName = IntPtr.Zero;
			}

			public void Dispose()
			{
				LocalFree(this.lpCustColors);
			}
		}

		[DllImport("commdlg.dll")]
		private static extern bool ChooseColor(CHOOSECOLOR lpcc);

		[DllImport("commdlg.dll")]
		private static extern int CommDlgExtendedError();

		[DllImport("coredll.dll")]
		private static extern IntPtr LocalAlloc(uint flags, uint size);

		[DllImport("coredll.dll")]
		private static extern IntPtr LocalFree(IntPtr addr);

		private CHOOSECOLOR m_color;
		private int[] m_custom;
		
		public ColorDialog()
		{
			this.m_color = new CHOOSECOLOR();
			this.m_custom = new int[16];
		}

		/// <summary>
		/// Swaps the first and third bytes and clears the alpha byte: on a little-endian platform
		/// 0xFF112233 gives bytes 33 22 11 FF, then 11 22 33 00, that is 0x00332211.
		/// </summary>
		private int ARGBToBGR(int color)
		{
			byte[] colorBytes = BitConverter.GetBytes(color);
			byte temp = colorBytes[2];
			byte temp2 = colorBytes[0];
			colorBytes[0] = temp;
			colorBytes[2] = temp2;
			colorBytes[3] = 0;
			return BitConverter.ToInt32(colorBytes, 0);
		}
		
		/// <summary>
		/// Reverse of ARGBToBGR with alpha forced to 255, so 0x00332211 becomes 0xFF112233 and
		/// Color.FromArgb yields an opaque colour.
		/// </summary>
		private int BGRToARGB(int BGR)
		{
			byte[] colorBytes = new byte[4];
			BitConverter.GetBytes(BGR).CopyTo(colorBytes, 0);
			byte temp = colorBytes[0];
			byte temp2 = colorBytes[2];
			colorBytes[0] = temp2;
			colorBytes[2] = temp;
			colorBytes[3] = 255;
			return BitConverter.ToInt32(colorBytes, 0);
		}
	
		protected override void Dispose(bool disposing)
		{
			this.m_color.Dispose();
			base.Dispose(disposing);
		}
	
		public override void Reset()
		{
		}

		protected override bool RunDialog(IntPtr hwndOwner)
		{
			return false;
		}

		public DialogResult ShowDialog()
		{
			// A true result maps to OK; any other result maps to Cancel.
			if(ChooseColor(this.m_color))
				return DialogResult.OK;
			else
			{
				CommDlgExtendedError();
				return DialogResult.Cancel;
			}
		}

		public bool AllowFullOpen
		{
			get { return ((this.m_color.Flags & (uint)ColorFlags.PREVENTFULLOPEN) == 0); }
			set 
			{
				if(value)
					this.m_color.Flags &= ~(uint)ColorFlags.PREVENTFULLOPEN;
				else
					this.m_color.Flags |= (uint)ColorFlags.PREVENTFULLOPEN;
			}
		}

		public Color Color
		{
			get { return Color.FromArgb(this.BGRToARGB(this.m_color.rgbResult)); }
			set 
			{
				this.m_color.rgbResult = this.ARGBToBGR(value.ToArgb()); 
				// RGBINIT makes the dialog open on rgbResult rather than on its default colour.
				this.m_color.Flags |= (uint)ColorFlags.RGBINIT;
			}
		}

		public int[] CustomColors
		{
			get
			{
				// Each get re-reads the 16 entries at 4-byte offsets into the same cached array,
				// so callers share that array and see it overwritten.
				for(int i = 0; i < 16; i++)
				{
					this.m_custom[i] = this.BGRToARGB(Marshal.ReadInt32(this.m_color.lpCustColors, i * 4));
				}
				return this.m_custom;
			}
			set
			{
				// Up to 16 entries are copied and the remaining slots zeroed; a longer array
				// contributes only its first 16 entries.
				if(value.Length < 17)
				{
					int index = value.Length;
					for(int i = 0; i < index; i++)
					{
						Marshal.WriteInt32(this.m_color.lpCustColors, i * 4, this.ARGBToBGR(value[i]));
					}
					for(int i = index; i < 16; i++)
					{
						Marshal.WriteInt32(this.m_color.lpCustColors, i * 4, 0);
					}
				}
				else
				{
					for(int i = 0; i < 16; i++)
					{
						Marshal.WriteInt32(this.m_color.lpCustColors, i * 4, this.ARGBToBGR(value[i]));
					}
				}
			}
		}

		public bool FullOpen
		{
			get { return (((this.m_color.Flags & (uint)ColorFlags.FULLOPEN) != 0) ? true : false); }
			set
			{
				if(value)
				{
					// When full open is not allowed, the recursive call with false clears FULLOPEN
					// instead of setting it.
					if(this.AllowFullOpen)
						this.m_color.Flags |= (uint)ColorFlags.FULLOPEN;
					else
						this.FullOpen = false;
				}
				else
					this.m_color.Flags &= ~(uint)ColorFlags.FULLOPEN;
			}
		}
	}
}
