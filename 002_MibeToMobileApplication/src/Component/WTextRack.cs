/*
 * Wraps a TextRackViewer bound to one wine in a panel with a vertical scrollbar on the right.
 * Resizing gives the viewer the remaining width, has it recompute its height, then sets the scroll
 * range; moving the scrollbar slides the viewer up. The viewer's rack-selection change is raised
 * again as RackSelected, and Selected reads its current rack.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MibeTo.Mobile.Application.Component;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component
{
	/// <summary>
	/// Description résumée de WTextRack.
	/// </summary>
	public class WTextRack : System.Windows.Forms.Panel
	{

		private Wine m_wine = null;
		private VScrollBar m_scroll = null;
		private TextRackViewer m_textRack = null;

		/// <summary>
		/// Constructeur d'un controle WTextRack
		/// </summary>
		/// <param name="wine">Vin ayant des place dans des racks</param>
		public WTextRack(Wine wine)
		{
			m_wine = wine;
			
			CreateChildsControls();
		}

		private void CreateChildsControls()
		{
			this.m_scroll = new System.Windows.Forms.VScrollBar();
			this.m_scroll.ValueChanged += new EventHandler(m_scroll_ValueChanged);
	
			this.m_textRack = new TextRackViewer();
			this.m_textRack.Location = new System.Drawing.Point(2,0);
			this.m_textRack.SetDatasource(m_wine);
			this.m_textRack.Font = Utility.GetThemeFontRegular();
			this.m_textRack.SelectedRackChange += new EventHandler(m_textRack_SelectedRackChange);

			this.Controls.Add(this.m_scroll);
			this.Controls.Add(this.m_textRack);
		}

		public event EventHandler RackSelected;

		private void FireRackSelected()
		{
			if(RackSelected!=null)
				RackSelected(this, EventArgs.Empty);
		}

		public Rack Selected
		{
			// Read straight from the viewer, so it reflects the selection at the moment of the
			// call.
			get{return m_textRack.SelectedRack;}
		}

		private void EnsureControlsLocation()
		{
			this.m_scroll.Location = new Point(Width-m_scroll.Width, 0);
			this.m_scroll.Height = Height;	

			this.m_textRack.Width = Width - m_scroll.Width;
			this.m_textRack.DetermineControlHeight(false);
			this.m_textRack.Top = 0;
		}

		internal void RefreshControl()
		{
			// Recomputes the viewer height with true, unlike the false used on resize, before the
			// range that depends on it.
			this.m_textRack.DetermineControlHeight(true);
			EnsureScrollBar();
		}

		internal void EnsureScrollBar()
		{
			// The extra 20 extends the range: a 300-high viewer in a 200-high panel gives 120.
			m_scroll.Maximum = Math.Max(0, this.m_textRack.Height - Height + 20);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			
			EnsureControlsLocation();
			EnsureScrollBar();
		}


		private void m_scroll_ValueChanged(object sender, EventArgs e)
		{
			// There is no header offset here, so a value of 40 moves the viewer 40 pixels up.
			m_textRack.Top = -m_scroll.Value;
		}


		private void m_textRack_SelectedRackChange(object sender, EventArgs e)
		{
			FireRackSelected();
		}
	}
}
