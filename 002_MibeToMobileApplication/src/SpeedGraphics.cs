/*
 * Cache of GDI brushes, fonts and pens, keyed by a type prefix plus the values that define each
 * one, so repeated drawing reuses one object per combination. Returned objects are shared, so
 * callers must not dispose them. Dispose disposes every cached object and empties the cache, after
 * which new requests create fresh objects.
 */
using System;
using System.Collections;
using System.Drawing;

namespace MibeTo.Mobile.Application
{
	public class SpeedGraphics
	{
		private const string KEY_SOLID_BRUSH		= "B";
		private const string KEY_FONT_BRUSH			= "F";
		private const string KEY_PEN				= "P";
		private const string KEY_GRADIENT_BRUSH		= "GS";

		private Hashtable m_speed = null;

		#region Constructeur
		public SpeedGraphics()
		{
			this.m_speed = new Hashtable();
		}
		#endregion

		#region Dispose
		public void Dispose()
		{
			IDictionaryEnumerator Enum = this.m_speed.GetEnumerator();
			while(Enum.MoveNext())
			{
				if(Enum.Value is IDisposable)
				{
					((IDisposable) Enum.Value).Dispose();
				}
			}

			this.m_speed.Clear();
		}
		#endregion

		#region GetBrush
		public SolidBrush GetBrush(Color color)
		{
			SolidBrush brush = null;
			// The key uses the ARGB integer, so colors with equal ARGB values but different names
			// share one brush.
			string key = KEY_SOLID_BRUSH + color.ToArgb().ToString();

			brush = (SolidBrush) this.m_speed[key];

			if(brush == null)
			{
				brush = new SolidBrush(color);
				this.m_speed.Add(key, brush);
			}
			return brush;
		}
		#endregion

		#region GetFont
		public Font GetFont(string name, FontStyle style, float size)
		{
			Font font = null;
			string key = KEY_SOLID_BRUSH + name + style.ToString() + size.ToString();

			font = (Font) this.m_speed[key];

			if(font == null)
			{
				font = new Font(name, size, style);
				this.m_speed.Add(key, font);
			}
			return font;
		}
		#endregion

		#region GetPen
		public Pen GetPen(Color color, float width)
		{
			Pen result = null;
			// Example: GetPen(Color.Red, 2) builds "P" + "-65536" + "2", giving the key
			// "P-655362".
			string key = KEY_PEN + color.ToArgb().ToString() + width.ToString();

			result = (Pen) this.m_speed[key];

			if(result == null)
			{
				result = new Pen(color, width);
				this.m_speed.Add(key, result);
			}
			return result;
		}
		#endregion
	}
}
