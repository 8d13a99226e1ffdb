/*
 * Shows one rack through an ICellarRenderer in Select mode and lets left taps cycle the workqueue
 * state of the tapped rack item for a single wine. The rendering is cached in a bitmap that Clear
 * drops; unless the control is disposing, Clear also invalidates it so the next paint redraws
 * through the renderer. The control's size comes from the renderer's preferred size for the rack
 * and size mode.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;
using Microsoft.WindowsCE.Forms;

namespace MibeTo.Mobile.Application.Component
{
	public sealed class RackSelector : System.Windows.Forms.Control
	{		
		private Rack m_rack = null;
		private RackSizeMode m_sizeMode = RackSizeMode.Normal;
		private Wine m_wine = null;
		private ICellarRenderer m_renderer = null;
		private Bitmap m_buffer = null;
		
		internal RackSelector(ICellarRenderer renderer)
			: base()
		{
			m_renderer = renderer;
		}				
				
		public void SetDataSource(Rack rack, Wine wine)
		{
			m_rack = rack;
			m_wine = wine;
			
			Clear(false);			
		}
		
		/// <summary>
		/// When disposing, the bitmap is freed without Invalidate.
		/// </summary>
		private void Clear(bool disposing)
		{
			if (m_buffer != null)
			{
				m_buffer.Dispose();
				m_buffer = null;
			}			
			
			if (!disposing)
			{
				this.Invalidate();				
			}			
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
				Clear(true);
			base.Dispose(disposing);
		}

		/// <summary>
		/// Left empty: OnPaint draws a bitmap the size of the whole control, already filled with
		/// BackColor, so the base background erase is skipped.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
			
		}
		
		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{			
			if (m_buffer == null)
			{
				m_buffer = new Bitmap(this.Width, this.Height);
				Graphics aGraphics = Graphics.FromImage(m_buffer);
				aGraphics.Clear(this.BackColor);		
				m_renderer.Draw(
				                aGraphics,
				                new Rectangle(0,0, this.Width, this.Height),
				                m_rack,
				                m_wine,
				                null,
				                RendererMode.Select,
				                m_sizeMode);
				aGraphics.Dispose();
			}			
			e.Graphics.DrawImage(m_buffer, 0,0);
		}
		
		protected override void OnMouseDown(MouseEventArgs e)
		{			
			if ((e.Button & MouseButtons.Left) == MouseButtons.Left)
			{
				this.HandleClick(e.X, e.Y);
			}
			base.OnMouseDown (e);	
		}
		
		/// <summary>
		/// Empty slot: None or Restock becomes Etch, and Etch becomes Restock. Slot holding this
		/// wine: Etch or None becomes Restock, and Restock becomes Etch. Other states, and slots
		/// holding another wine, stay unchanged.
		/// </summary>
		private void HandleClick(int x, int y)
		{
			RackItem item = m_renderer.GetItemAt(new Point(x, y));
			if (item != null)
			{
				if (item.IsEmpty)
				{					
					WorkqueueItemType aType = m_wine.RackItemWorkqueue.GetAt(item);
					if (aType == WorkqueueItemType.None || aType == WorkqueueItemType.Restock)
					{
						m_wine.RackItemWorkqueue.Set(WorkqueueItemType.Etch, item);
					}
					else if (aType == WorkqueueItemType.Etch)
					{
						m_wine.RackItemWorkqueue.Set(WorkqueueItemType.Restock, item);
					}					
				}
				else 
				{
					if (item.Wine == m_wine)
					{
						WorkqueueItemType aType = m_wine.RackItemWorkqueue.GetAt(item);					
						if (aType == WorkqueueItemType.Etch || aType == WorkqueueItemType.None)
						{
							m_wine.RackItemWorkqueue.Set(WorkqueueItemType.Restock, item);
						}					
						else if (aType == WorkqueueItemType.Restock)
						{
							m_wine.RackItemWorkqueue.Set(WorkqueueItemType.Etch, item);
						}
					}
				}
				// Repaints after any hit, whether or not the state changed.
				Clear(false);				
			}			
		}
		
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			// Resizing is skipped while hidden or before a rack is set.
			if (this.Visible && m_rack != null)
			{				
				DetermineControlSize();
				Clear(false);
			}
		}
		
		internal void ForceToRefresh()
		{
			DetermineControlSize();
			Clear(false);
		}
		
		internal void DetermineControlSize()
		{			
			this.Size = m_renderer.GetPreferredSize(m_rack, m_sizeMode);			
		}
		
		#region Properties
		
		/// <summary>
		/// A change only drops the cached bitmap; the control is not resized until
		/// DetermineControlSize runs, e.g. through ForceToRefresh.
		/// </summary>
		public RackSizeMode SizeMode
		{
			get
			{ 
				return m_sizeMode; 
			}
			set
			{
				if (m_sizeMode != value)
				{
					m_sizeMode = value;					
					Clear(false);
				}
			}
		}
		
		#endregion
	}
}
