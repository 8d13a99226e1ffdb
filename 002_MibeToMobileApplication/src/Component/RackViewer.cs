using System;
using System.Drawing;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component
{
	/// <summary>
	/// Contrôle affichant un rack.
	/// </summary>
	/// <remarks>
	/// Ce contrôle nécessite la définition de la cave à afficher ( SetDataSource )
	/// et du mode d'affichage ( SizeMode ).
	/// </remarks>
	public class RackViewer : Control
	{
		public event EventHandler RackItemClick;
		public event EventHandler RackItemDoubleClick;

		private Rack m_rack = null;
		private RackItem m_selectedItem = null;
		private Wine m_wine = null;
		private Bitmap m_buffer = null;

		/// <summary>
		/// Tick count of the previous click, compared in OnClick to detect a double tap.
		/// </summary>
		private int m_previousClick = SystemInformation.DoubleClickTime + 1; 
		private RackSizeMode m_sizeMode = RackSizeMode.Normal;
		private ICellarRenderer m_cellarRenderer = null;
		private Point m_lastClick = Point.Empty;

        private LegendCollection m_legends = null;
		/// <summary>
		/// Constructeur de la classe.
		/// </summary>
		/// <param name="cellarRenderer"></param>
		internal RackViewer(ICellarRenderer cellarRenderer)
		{
			m_cellarRenderer = cellarRenderer;
		}

		~RackViewer()
		{
			ClearBitmap();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
				ClearBitmap();
			base.Dispose(disposing);
		}

		public void ClearBitmap()
		{
			if(m_buffer != null)
			{			
				m_buffer.Dispose();
				m_buffer = null;
			}
		}
		/// <summary>
		/// Renders the buffer immediately, with the same arguments as OnPaint, so the next paint
		/// only blits it.
		/// </summary>
		public void SetSelectedWine(Wine w)
		{
			if(m_wine != w)
			{
				m_wine = w;
				ClearBitmap();
				m_buffer = new Bitmap(Width, Height);
				Graphics g = Graphics.FromImage(m_buffer);	
				g.Clear(BackColor);
				m_cellarRenderer.Draw(g, this.Bounds, m_rack, m_wine, m_legends, RendererMode.Window, m_sizeMode);
				g.Dispose();
				Invalidate();

			}
		}
		/// <summary>
		/// Get or set the size mode.
		/// </summary>
		public RackSizeMode SizeMode
		{
			get	{return m_sizeMode;}
			// Does not drop the buffer. The new mode shows only after the buffer is rebuilt and
			// DetermineControlSize runs.
			set	
			{
				if(m_sizeMode != value)
				{
					m_sizeMode = value;
				}
			}
		}

		/// <summary>
		/// Provoque la génération de l'événement DoubleClick.
		/// </summary>
		private void FireDoubleClick()
		{
			if(RackItemDoubleClick != null)
			{
				RackItemDoubleClick(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Provoque la génération de l'événement OnClick.
		/// </summary>
		private void FireClick()
		{
			if(RackItemClick != null)
			{
				RackItemClick(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Définit les sources de données du rack et des légendes.
		/// </summary>
		/// <param name="rack">Cave à afficher.</param>
		/// <param name="legends">Légendes de la cave.</param>
		public void SetDataSource(Rack rack, LegendCollection legends)
		{
			m_rack = rack;
            m_legends = legends;
			ClearBitmap();
		}

		/// <summary>
		/// Rafraichit la représentation de la cave.
		/// </summary>
		/// <param name="e">PaintEventArgs.</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			if(m_rack == null)
			{
				e.Graphics.Clear(BackColor);
			}
			else
			{
				if(m_buffer != null)
				{
					e.Graphics.DrawImage(m_buffer, 0, 0);
				}
				else
				{
					// The loading text is drawn first and then covered by the buffer within the
					// same paint.
					SolidBrush bb = new SolidBrush(Color.Orange);
					e.Graphics.DrawString("Chargement...", Font, bb, 0, 10);
					bb.Dispose();
					m_buffer = new Bitmap(Width, Height);
					Graphics g = Graphics.FromImage(m_buffer);	
					g.Clear(BackColor);
					m_cellarRenderer.Draw(g, this.Bounds, m_rack, m_wine, m_legends, RendererMode.Window, m_sizeMode);
					e.Graphics.DrawImage(m_buffer, 0, 0);
					g.Dispose();
				}
			}			
		}

		/// <summary>
		/// Renvoit l'item du rack aux coordonnées du dernier clic.
		/// </summary>
		/// <returns>Un le RackItem ou null.</returns>
		public RackItem GetItemAt()
		{
			// Uses the point saved by OnMouseDown and the renderer's layout from its last Draw.
			return m_cellarRenderer.GetItemAt(m_lastClick);
		}

		/// <summary>
		/// Renvoit l'item du rack aux coordonnées passées en paramètre.
		/// </summary>
		/// <param name="pt">Un Point.</param>
		/// <returns>Un le RackItem ou null.</returns>
		public RackItem GetItemAt(Point pt)
		{
			return m_cellarRenderer.GetItemAt(pt);
		}

		/// <summary>
		/// Effectue le traîtement d'un double click.
		/// </summary>
		/// <param name="x">Point en X.</param>
		/// <param name="y">Point en Y.</param>
		private void HandleDoubleClick(int x, int y)
		{
			RackItem item = m_cellarRenderer.GetItemAt(new Point(x, y));
			if(item != null)
			{
				m_selectedItem = item;
				FireDoubleClick();
			}
		}

		/// <summary>
		/// Effectue le traîtement d'un single click.
		/// </summary>
		/// <param name="x">Point en X.</param>
		/// <param name="y">Point en Y.</param>
		private void HandleClick(int x, int y)
		{
			RackItem item = m_cellarRenderer.GetItemAt(new Point(x, y));
			if(item != null)
			{
				m_selectedItem = item;
				FireClick();
			}
		}

		public RackItem Selected
		{
			get {return m_selectedItem;}
		}
		/// <summary>
		/// Défini la bonne taille du contrôle en fonction
		/// du mode text et du theme courant.
		/// </summary>
		internal void DetermineControlSize()
		{
			Size = m_cellarRenderer.GetPreferredSize(m_rack, m_sizeMode);
		}


		/// <summary>
		/// Mémorise la position du clic
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			m_lastClick = new Point(e.X, e.Y);
			base.OnMouseDown(e);
		}

		/// <summary>
		/// Surcharge de OnClick
		/// </summary>
		/// <param name="e">EventArgs.</param>
		protected override void OnClick(EventArgs e)
		{
			// Every tap is a click. When it comes within DoubleClickTime of the previous one,
			// RackItemDoubleClick fires first, then RackItemClick.
			int tick = Environment.TickCount;
			Point pt = m_lastClick;
			// now check the elapsed time
			if (tick - m_previousClick <= SystemInformation.DoubleClickTime)
			{
				HandleDoubleClick(pt.X, pt.Y);
			}
			// Updated on every tap, so three quick taps raise two double clicks.
			m_previousClick = tick;
			HandleClick(pt.X, pt.Y);

			base.OnClick(e);
		}

		/// <summary>
		/// Le second tap d'un double tap arrive ici : le traiter comme un clic
		/// </summary>
		protected override void OnDoubleClick(EventArgs e)
		{
			// Without this the second tap would never reach the tick comparison in OnClick.
			OnClick(e);
			base.OnDoubleClick(e);
		}
	}
}
