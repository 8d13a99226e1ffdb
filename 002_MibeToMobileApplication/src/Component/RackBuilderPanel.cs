/*
 * Hosts a RackBuilderComponent in an inner panel with a vertical and a horizontal scroll bar.
 * Moving a scroll bar shifts the component to a negative offset inside the panel. SetDatasource
 * loads the builder, sizes the component, lays out the children and then sets the scroll ranges;
 * OnResize repeats the layout and the range update.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component
{
	public class RackBuilderPanel : System.Windows.Forms.Panel
	{
		private IApplication m_application = null;
		private Panel m_container = null;
		private VScrollBar m_vScroll = null;
		private HScrollBar m_hScroll = null;
		private RackBuilderComponent m_viewer = null;
		
		public RackBuilderPanel(IApplication application)
			: base()
		{
			m_application = application;			
			CreateChildsControl();
		}
		
		private void CreateChildsControl()
		{
			m_container = new Panel();
					
			m_vScroll = new VScrollBar();
			m_hScroll = new HScrollBar();
			
			m_vScroll.Minimum = 0;
			m_hScroll.Minimum = 0;
			m_vScroll.SmallChange = 25;
			m_hScroll.SmallChange = 25;
			
			m_vScroll.ValueChanged += new EventHandler(m_vScroll_ValueChanged);
			m_hScroll.ValueChanged += new EventHandler(m_hScroll_ValueChanged);
			
			m_viewer = new RackBuilderComponent();
			m_viewer.Location = new Point(0,0);
			m_viewer.Font = Utility.GetThemeFontRegular();
			
			Controls.Add(m_container);
			Controls.Add(m_vScroll);
			Controls.Add(m_hScroll);
			
			m_container.Controls.Add(m_viewer);
		}
		
		private void ReorderControls()
		{
			if (m_container != null)
			{
				// The inner panel fills the area left of the vertical bar and above the horizontal
				// bar.
				m_container.Size = new Size(this.Width - m_vScroll.Width, this.Height - m_hScroll.Height);
				m_container.Location = new Point(0,0);			
			}
			
			if (m_vScroll != null)
			{
				m_vScroll.Height = this.Height - m_hScroll.Height;
				m_vScroll.Location = new Point(this.Width - m_vScroll.Width, 0);			
			}
			if (m_hScroll != null)
			{
				m_hScroll.Width = this.Width - m_vScroll.Width;
				m_hScroll.Location = new Point(0, this.Height - m_hScroll.Height);			
			}		
		}		
		
		internal void EnsureScrollBars()
		{
			if (m_viewer != null)
			{
				// The range is the overflow plus 20 pixels; e.g. a 400-pixel-tall component in a
				// 300-pixel panel gives 120, and a component that fits gives 0.
				m_vScroll.Maximum = Math.Max(0, m_viewer.Height - this.Height + 20);
				m_hScroll.Maximum = Math.Max(0, m_viewer.Width - this.Width + 20);
			}
		}
		
		internal void SetDatasource(RackBuilder builder)
		{
			if (m_viewer != null)
			{
				m_viewer.SetDataSource(builder);				
				// The component must be sized before EnsureScrollBars, because the scroll ranges
				// are computed from its size.
				m_viewer.DetermineControlSize();
				m_viewer.Invalidate();				
				ReorderControls();		
				EnsureScrollBars();
			}					
		}
		
		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);		
			ReorderControls();
			EnsureScrollBars();
		}
		
		private void m_vScroll_ValueChanged(object sender, EventArgs e)
		{
			if (m_viewer != null)
			{
				// Negating the value moves the component up inside the clipping panel by the
				// scrolled amount.
				m_viewer.Top = -this.m_vScroll.Value;
			}
		}
		
		private void m_hScroll_ValueChanged(object sender, EventArgs e)
		{
			if (m_viewer != null)
			{
				m_viewer.Left = -this.m_hScroll.Value;
			}
		}	
				
		#region Properties
		
		internal RackBuilderComponent Component
		{
			get { return m_viewer; }
		}
		
		#endregion
	}
}
