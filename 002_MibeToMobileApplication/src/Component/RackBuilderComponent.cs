/*
 * A custom-drawn grid editor for the slots of one rack. SetDataSource copies the rack's rows,
 * columns, spacing, naming and type from the builder, and records every slot that does not exist
 * as a "column#row" key in the hidden list. OnPaint draws the legends and one ellipse per slot
 * into a cached bitmap; on a recreate pass it also stores each clickable slot's rectangle for hit
 * testing. Left clicks toggle a slot's key in the hidden list, and BindDataToRackBuilder and
 * BindItemsToRackBuilder write the edited dimensions and slot set back to the builder. OnPaint
 * redraws only when the bitmap is null, so changes appear only after ClearBmp.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.WindowsCE.Forms;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component
{
	public class RackBuilderComponent : System.Windows.Forms.Control
	{		
		private const int MAX_ITEM_HEIGHT = 30;
		private const int MAX_ITEM_WIDTH = 30;
		
		#region Event

        /// <summary>
        /// Raised only through OnSendMessage, with this control as sender; the null check skips the
        /// call when there are no subscribers.
        /// </summary>
        public event MessageEventHandler ReceiveMessage;
        protected virtual void OnSendMessage(MessageEventArgs e)
        {
            if (null != ReceiveMessage)
            {
                ReceiveMessage(this, e);
            }
        }
		
		#endregion
		
		#region Variables
		
		private RackBuilder m_builder = null;
		/// <summary>
		/// Keys are column then row, e.g. column 3, row 1 gives "3#1"; a key here means the slot is
		/// drawn red with a cross and is left out when items are rebuilt.
		/// </summary>
		private ArrayList m_arrayHidden = new ArrayList();
		/// <summary>
		/// Maps the same "column#row" keys to on-screen rectangles; filled only during a recreate
		/// paint, and only for slots that hold no wine.
		/// </summary>
		private Hashtable m_itemsRectangle = new Hashtable();		
		/// <summary>
		/// When true, the next bitmap rebuild in OnPaint records the slot rectangles again.
		/// </summary>
		private bool m_needRecreate = true;		
		private byte m_rows = 0;
		private byte m_columns = 0;
		/// <summary>
		/// Number of rows or columns per group; OnPaint adds a gap of m_rowPixelSpace or
		/// m_columnPixelSpace pixels after each full group.
		/// </summary>
		private int m_rowInterval = 0;
		private int m_columnInterval = 0;
		private int m_defaultWidth = 30;
		private int m_defaultHeight = 30;
		private int m_rowPixelSpace = 15;
		private int m_columnPixelSpace = 15;
		private int m_legendHeight = 30;
		private int m_legendWidth = 30;		
		/// <summary>
		/// While true, the setters below skip Invalidate; ResumePaint sets it back to false.
		/// </summary>
		private bool m_isEditMode = true;
		private RackNamingType m_namingType = RackNamingType.Aa;
		private RackType m_rackType = RackType.ClassicII;
		/// <summary>
		/// Cached rendering of the whole control; null means the next OnPaint redraws everything.
		/// </summary>
		private Bitmap m_buffer = null;
		
		#endregion
		
		#region Constructor
		
		internal RackBuilderComponent()
			: base()
		{
			
		}		
		
		/// <summary>
		/// Releases the cached bitmap if the control is finalized while still holding one.
		/// </summary>
		~RackBuilderComponent()
		{
			ClearBmp();
		}
		
		#endregion	
						
		/// <summary>
		/// Clear must run before SetLocalVariables, because SetLocalVariables appends to the hidden
		/// list without emptying it first.
		/// </summary>
		public void SetDataSource(RackBuilder builder)
		{
			m_builder = builder;
			Clear();
			SetLocalVariables();
			m_needRecreate = true;					
			ClearBmp();
		}
		
		/// <summary>
		/// Flags a recreate even when the value is unchanged, but invalidates only on a real change
		/// made outside edit mode.
		/// </summary>
		public void SetNamingType(RackNamingType naming)
		{
			m_needRecreate = true;						
			if (m_namingType != naming)
			{
				m_namingType = naming;
				if (!m_isEditMode)
				{
					this.Invalidate();				
				}				
			}
		}
		
		public void SetRackType(RackType type)
		{
			m_needRecreate = true;						
			if (m_rackType != type)
			{
				m_rackType = type;
				if (!m_isEditMode)
				{
					this.Invalidate();				
				}				
			}
		}
		
		public void SuspendPaint()
		{
			m_isEditMode = true;
		}
		
		/// <summary>
		/// Clamps both intervals to at least 1 because they are divisors in OnPaint and
		/// DetermineControlSize.
		/// </summary>
		private void SetLocalVariables()
		{
			m_rows = m_builder.Rack.Rows;
			m_columns = m_builder.Rack.Columns;
			m_rowInterval = Math.Max((int)m_builder.Rack.RowSpace, 1);
			m_columnInterval = Math.Max((int)m_builder.Rack.ColumnSpace, 1);
			m_namingType = m_builder.Rack.NamingType;
			m_rackType = m_builder.Rack.RackType;
			m_needRecreate = true;
			
			// Rack.Exist takes the column first, then the row.
			for (byte y = 0; y < m_rows; y++)
			{
				for (byte x=0; x < m_columns; x++)
				{
					if (!m_builder.Rack.Exist(x,y))
					{
						m_arrayHidden.Add(x.ToString() + "#" + y.ToString());
					}
				}
			}			
		}
		
		/// <summary>
		/// With invalidate false this only leaves edit mode; with true it also drops the bitmap and
		/// flags a recreate, so the next paint rebuilds both the image and the hit rectangles.
		/// </summary>
		public void ResumePaint(bool invalidate)
		{
			m_isEditMode = false;
			if (invalidate)
			{
				ClearBmp();
				if (!m_needRecreate)
				{
					m_needRecreate = true;
				}
				this.Invalidate();
			}
		}
		
		/// <summary>
		/// Returns true when the count is unchanged or the builder allows it; on false, m_rows
		/// keeps its old value. The builder itself is resized only by BindDataToRackBuilder.
		/// </summary>
		public bool SetRows(byte rows)
		{
			m_needRecreate = true;			
			if (m_rows != rows)
			{
				if (m_builder.AllowResizeRows(rows))
				{
					m_rows = rows;
					return true;
				}
				else
				{
					return false;
				}	
			}
			return true;		
		}
		
		public bool SetColumns(byte columns)
		{
			m_needRecreate = true;			
			if (m_columns != columns)
			{
				if (m_builder.AllowResizeColumns(columns))
				{
					m_columns = columns;
					return true;
				}
				else
				{
					return false;
				}	
			}			
			return true;
		}
		
		public void SetName(string name)
		{
			m_builder.SetRackName(name);
		}
		
		#region Property
		
		public byte Rows
		{
			get { return m_rows; }
		}
		
		public byte Columns
		{
			get { return m_columns; }
		}
		
		#endregion
		
		/// <summary>
		/// Values are stored as given, without the clamp to 1 that SetLocalVariables applies.
		/// </summary>
		public void SetInterval(int row, int column)
		{
			m_needRecreate = true;
			m_rowInterval = row;
			m_columnInterval = column;
			if (!m_isEditMode)
			{
				this.Invalidate();
			}			
		}		
		
		private void Clear()
		{
			m_arrayHidden.Clear();
			m_itemsRectangle.Clear();
			m_needRecreate = true;
		}
		
		/// <summary>
		/// The integer division j / m_rowInterval runs before the cast to double, so Floor has no
		/// further effect; e.g. with an interval of 4 and a 15-pixel space, rows 0-3 get no gap,
		/// rows 4-7 get 15 and row 8 gets 30.
		/// </summary>
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{						
			if (m_buffer == null)
			{
				m_buffer = new Bitmap(this.Width, this.Height);
				Graphics aGraphics = Graphics.FromImage(m_buffer);
				aGraphics.Clear(this.BackColor);
	
				int x = 0;
				int y = 0;
	
				int spacerow = 0;
				int spacecolumn = 0;
	
				for (byte j=0; j < m_rows; j++)
				{
					y = m_legendHeight * (j + 1);
					spacerow = Convert.ToInt32(Math.Floor((double)(j / m_rowInterval)) * m_rowPixelSpace);
					y += spacerow;			
	
					Rectangle rectan  = new Rectangle(0,
				                                      y,
				                                      m_legendWidth,
				                                      m_legendHeight);
					// Row legends sit in column 0, one legend height below the previous row.
					DrawLegend(aGraphics, rectan, j, true);					
					
					for (byte i = 0; i < m_columns; i++)
					{
						// x and y are reset per slot because y was just used for the row legend.
						x = 0;			
						y = 0;
		
						// Superimposed2 shifts even rows right by half a slot width and
						// Superimposed2I shifts odd rows; Superimposed4 and Superimposed4I shift
						// even or odd columns down by half a slot height.
						if (m_rackType == RackType.Superimposed2 && j % 2 == 0)
						{
							x += m_defaultWidth / 2;
						}
						if (m_rackType == RackType.Superimposed2I && j % 2 != 0)
						{
							x += m_defaultWidth / 2;				
						}
						if (m_rackType == RackType.Superimposed4 && i % 2 == 0)
						{
							y += m_defaultHeight / 2;
						}
						if (m_rackType == RackType.Superimposed4I && i % 2 != 0)
						{
							y += m_defaultHeight / 2;
						}
						
						spacecolumn = Convert.ToInt32(Math.Floor((double)(i / m_columnInterval)) * m_columnPixelSpace);			
						
						// Column legends are drawn only while painting the first row, once per
						// column.
						if (j== 0)
						{
							rectan  = new Rectangle(m_legendWidth * (i + 1) + spacecolumn,
				                                    0,
				                                    m_legendWidth,
				                                    m_legendHeight);
							DrawLegend(aGraphics, rectan, i, false);														
						}
						
						// Example: column 2, row 0, 30-pixel slots, column interval 2 and a
						// 15-pixel space give x = 60 + 15 = 75, then 105 after the legend offset.
						x += i * m_defaultWidth;
						y += j * m_defaultHeight;
			
						x += spacecolumn;
						y += spacerow;						
						
						rectan  = new Rectangle(x + m_legendWidth,
				                                      y + m_legendHeight,
				                                      m_defaultWidth,
				                                      m_defaultHeight);
						DrawItem(aGraphics, rectan, j, i);
						if (m_needRecreate)
						{
							AddItems(rectan, j, i);		
						}
					}
				}

				// Cleared only after the full pass, so every slot's rectangle is refreshed
				// together.
				m_needRecreate = false;
				

				aGraphics.Dispose();
			}			
			e.Graphics.DrawImage(m_buffer, 0, 0);			
		}
		
		/// <summary>
		/// Empties both key collections without reloading the hidden list from the rack, then
		/// recomputes the size and repaints from scratch.
		/// </summary>
		internal void ForceToRefresh()
		{
			m_needRecreate = true;
			m_itemsRectangle.Clear();
			m_arrayHidden.Clear();
			DetermineControlSize();
			ClearBmp();
			this.Invalidate();			
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{			
			base.OnMouseDown (e);
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				this.HandleClick(e.X, e.Y);
			}			
		}
		
		/// <summary>
		/// Only slots with a recorded rectangle respond, so slots holding wine and clicks made
		/// before the first recreate paint change nothing. The first rectangle that contains the
		/// point toggles its key.
		/// </summary>
		private void HandleClick(int x, int y)
		{
			IDictionaryEnumerator enumerator = m_itemsRectangle.GetEnumerator();
			while (enumerator.MoveNext())
			{
				Rectangle rectan = (Rectangle)enumerator.Value;
				if (rectan.Contains(x, y))
				{
					if (m_arrayHidden.Contains(enumerator.Key))
					{
						m_arrayHidden.Remove(enumerator.Key);
					}
					else
					{
						m_arrayHidden.Add(enumerator.Key);
					}
					
					// The whole bitmap is dropped, but only the clicked rectangle is invalidated
					// for repainting.
					ClearBmp();					
					this.Invalidate(rectan);
					break;
				}
			}		
			enumerator = null;
		}		
		
		private void ClearBmp()
		{
			if (m_buffer != null)
			{
				m_buffer.Dispose();
				m_buffer = null;
			}			
		}
		
		private void AddItems(Rectangle r, byte row, byte column)
		{
			// Slots holding wine are never made clickable; a key already present has its rectangle
			// overwritten.
			if (!m_builder.Rack.ExistWine(column, row))
			{
				string key = column.ToString() + "#" + row.ToString();
				if (!m_itemsRectangle.Contains(key))
				{
					m_itemsRectangle.Add(key, r);
				}
				else
				{
					m_itemsRectangle[key] = r;
				}
			}	
		}
		
		private void DrawLegend(Graphics g, Rectangle rectan, byte value, bool besideY)
		{
			SizeF stringSize;
			SolidBrush fontBrush;
			string textToPrint = "";
			
			if (besideY)
			{
				if (m_namingType == RackNamingType.Aa || m_namingType == RackNamingType.AI)
				{
					textToPrint = Convert.ToChar(65+value).ToString();
				}
				else if (m_namingType == RackNamingType.II || m_namingType == RackNamingType.I)
				{
					textToPrint = Convert.ToString(value + 1);
				}
			}
			else
			{
				if (m_namingType == RackNamingType.Aa || m_namingType == RackNamingType.I)
				{
					textToPrint = Convert.ToChar(65+value).ToString();
				}
				else if (m_namingType == RackNamingType.II || m_namingType == RackNamingType.AI)
				{
					textToPrint = Convert.ToString(value + 1);					
				}
			}
			
			// Any other naming type leaves the text empty, and nothing is drawn.
			if (textToPrint != "")
			{
				fontBrush = new SolidBrush(this.ForeColor);	
				stringSize = g.MeasureString(textToPrint, this.Font);				
				// Centers the text; e.g. a 30-pixel cell and 10-pixel-wide text start 10 pixels
				// in.
				g.DrawString(textToPrint, 
				             this.Font, 
				             fontBrush, 
				             rectan.X + (rectan.Width / 2 - stringSize.Width / 2), 
				             rectan.Y + (rectan.Height / 2 - stringSize.Height / 2));				
				
				fontBrush.Dispose();
				fontBrush = null;
			}				
		}
		
		/// <summary>
		/// Existing slot with wine: green with a cross. Any slot whose key is hidden: red with a
		/// cross. Everything else: gray.
		/// </summary>
		private void DrawItem(Graphics g, Rectangle rectan, byte row, byte column)
		{
			Pen p = null;	
			if (m_builder.Rack.Exist(column, row))
			{
				if (m_builder.Rack.ExistWine(column, row))
				{
					p = new Pen(Color.FromArgb(1, 223, 0)); //Green
					DrawCross(g, rectan);
				}
				else if (m_arrayHidden.Contains(column.ToString() + "#" + row.ToString()))
				{
					p = new Pen(Color.Red);
					DrawCross(g, rectan);
				}
				else
				{
					p = new Pen(Color.Gray);
				}
			}
			else if (m_arrayHidden.Contains(column.ToString() + "#" + row.ToString()))
			{
				p = new Pen(Color.Red);
				DrawCross(g, rectan);					
			}
			else
			{
				p = new Pen(Color.Gray);
			}
		
			Rectangle rectan2  = rectan;
			// Inset by one pixel so the ellipse outline stays inside the slot rectangle.
			rectan2.Inflate(-1, -1);
			g.DrawEllipse(p, rectan2);			
			p.Dispose();
		}
		
		private void DrawCross(Graphics g, Rectangle rectan)
		{
			Pen p = new Pen(Color.LightGray);
			// The rectangle is a copy, so this inset does not affect the caller; a 30 by 30 slot
			// gives 18 by 18 diagonals.
			rectan.Inflate(-6, -6);
			g.DrawLine(p, rectan.X, rectan.Y, rectan.X + rectan.Width, rectan.Y + rectan.Height);
			g.DrawLine(p, rectan.X, rectan.Y + rectan.Height, rectan.X + rectan.Width, rectan.Y);
			p.Dispose();
			p = null;
		}
		
		public void BindDataToRackBuilder()
		{
			m_builder.SetColumnsSize(m_columns);
			m_builder.SetRowsSize(m_rows);
			m_builder.SetRackType(m_rackType);
			m_builder.SetNamingType(m_namingType);
			// Convert.ToByte throws OverflowException for intervals outside 0 to 255.
			m_builder.SetSpace(Convert.ToByte(this.m_rowInterval), Convert.ToByte(this.m_columnInterval));
		}
		
		/// <summary>
		/// Keys are parsed back as column before '#' and row after it, while RemoveRackItem and
		/// CreateRackItem take the row first.
		/// </summary>
		public void BindItemsToRackBuilder()
		{
			for (int k = 0; k < this.m_arrayHidden.Count; k++)
			{
				string value = this.m_arrayHidden[k].ToString();
				byte column = Convert.ToByte(value.Substring(0,value.IndexOf('#')));
				byte row = Convert.ToByte(value.Substring(value.IndexOf('#') + 1));
				m_builder.RemoveRackItem(row, column);
			}
			
			// Creates and saves an item for each slot within the current bounds that neither
			// exists nor is marked hidden.
			for (byte i = 0; i < m_rows; i++)
			{
				for (byte j=0; j < m_columns; j++)
				{
					if (!m_builder.Rack.Exist(j, i) && !m_arrayHidden.Contains(j.ToString() + "#" + i.ToString()))
					{
						RackItem item = m_builder.CreateRackItem(i, j);
						item.Save();
					}					
				}		
			}
			m_builder.NotifyChange();
			// The lists are emptied before SetLocalVariables, which appends the slots that are now
			// missing as new hidden keys.
			m_arrayHidden.Clear();
			m_itemsRectangle.Clear();
			SetLocalVariables();
			m_needRecreate = true;
		}
		
		/// <summary>
		/// Intervals are capped at the row or column count before dividing. Example: 5 columns of
		/// 30 pixels with an interval of 2 give 30 × 6 = 180, plus 2 × 15 = 30 of gaps, plus one
		/// more slot width, for 240.
		/// </summary>
		internal void DetermineControlSize()
		{
			Size aSize = Utility.GetItemSize(RackSizeMode.Normal);			
			m_defaultWidth = aSize.Width;
			m_defaultHeight = aSize.Height;			
			m_legendHeight = m_defaultHeight;
			m_legendWidth = m_defaultWidth;
			
			int w = m_defaultWidth * (m_columns + 1);
			int h = m_defaultHeight * (m_rows + 1);
			
			int intervalrow = this.m_rowInterval;
			int intervalcol = this.m_columnInterval;
			
			if (intervalrow > this.m_rows)
			{
				intervalrow = this.m_rows;	
			}
			
			if (intervalcol > this.m_columns)
			{
				intervalcol = this.m_columns;
			}
			
			double spacesingle = Math.Floor((double)(m_columns / intervalcol)) * this.m_columnPixelSpace;						
			w += Convert.ToInt32(spacesingle);
			
			spacesingle = Math.Floor((double)(m_rows / intervalrow)) * this.m_rowPixelSpace;						
			h += Convert.ToInt32(spacesingle);			
			
			h += aSize.Height;
			w += aSize.Width;			
			// Size is assigned only on a real change, so an unchanged size does not trigger
			// another resize.
			if (this.Width != w || this.Height != h)		
			{
				this.Size = new Size(w, h);	
			}
		}				
	}	
}
