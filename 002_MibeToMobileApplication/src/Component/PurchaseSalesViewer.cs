/*
 * Lists a wine's purchase and consumption records as stacked rows and lets a left click select
 * one. SetWine only stores the wine. DetermineControlSize sets Height, clears the hit-test table
 * and flags it for rebuild. OnPaint then draws pending added records followed by saved ones into
 * an off-screen bitmap, while DrawItem records each row's bounds. OnClick matches the point kept
 * by OnMouseDown against those bounds, sets SelectedPurchaseSale and raises Selected.
 */
using System;
using System.Drawing;
using Image = System.Drawing.Image;
using System.Collections;
using System.Windows.Forms;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component {
	/// <summary>
	/// Summary description for PurchaseSalesViewer.
	/// </summary>
	public class PurchaseSalesViewer : System.Windows.Forms.Control
	{
		/// <summary>
		/// Row height for a record both bought and consumed: its three text lines at Y, Y+16 and
		/// Y+32 need more than the 43 pixels of a two-line row.
		/// </summary>
		const int PURCHASE_CONSUME_HEIGHT=60;
		const int PURCHASE_HEIGHT=43; // 24 + 16 + 3
		const int CONSUME_HEIGHT=43; // 24 + 16 + 3
		const int LINE_WIDTH=60;

		public event EventHandler Selected;

		private Wine m_wine=null;

		/// <summary>
		/// Format patterns filled by Utility.Format with bottle counts and prices, drawn on the
		/// row's lower lines.
		/// </summary>
		private string ITEMS_SOLD="{0} bouteille(s) achetée(s) à {1} €";
		private string ITEMS_TOTAL="{0} €";
		private string ITEMS_CONSUME="{0} bouteille(s) consommée(s)";

		private Font m_deletedFont=Utility.GetThemeFontStrikeout();
		private Font m_titleFont=Utility.GetThemeFontRegular();
		private Color m_addedColor=Color.Orange;

		/// <summary>
		/// Row bounds mapped to records for hit testing; filled only while m_needRecreate is true,
		/// and OnPaint clears that flag after the first full pass.
		/// </summary>
		private Hashtable m_purchaseList=new Hashtable();
		private bool m_needRecreate=true;

		private PurchaseSales m_selected=null;

		private Image m_image=null;
		
		private Point m_lastClick=Point.Empty;

		internal PurchaseSalesViewer()
		{
			m_image=AppHelper.GetImage("puceoc.gif");
		}
		/// <summary>
		/// The finalizer releases the bullet image and both theme fonts; this control does not
		/// override Dispose.
		/// </summary>
		~PurchaseSalesViewer()
		{
			if( m_image!=null )
			{
				m_image.Dispose();
				m_image=null;
			}
			if( m_deletedFont!=null )
			{
				m_deletedFont.Dispose();
				m_deletedFont=null;
			}
			if( m_titleFont!=null )
			{
				m_titleFont.Dispose();
				m_titleFont=null;
			}
		}

		public void SetWine( Wine wine )
		{
			m_wine=wine;
		}

		/// <summary>
		/// Left empty so the background is not erased before OnPaint copies its bitmap over the
		/// whole client area.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
		
		protected override void OnPaint(PaintEventArgs e)
		{
			Bitmap bmp=new Bitmap( this.Width, this.Height);
			Graphics g=Graphics.FromImage(bmp);

			g.Clear( this.BackColor );

            int top=0;
			Rectangle bounds=Rectangle.Empty;

			// Records added in the workqueue but not yet in Purchases come first, drawn with the
			// orange date highlight.
			for( int index=0; index<m_wine.PurchaseWorkqueue.Count; index++ )
			{
				if( m_wine.PurchaseWorkqueue[index].ItemType==WorkqueueItemType.Added &&
					m_wine.Purchases.Contains( m_wine.PurchaseWorkqueue[index].Item )==false )
				{
					bounds=new Rectangle( 0, top, this.Width, MeasureItemHeight( m_wine.PurchaseWorkqueue[index].Item ) );

					DrawItem( g, bounds, m_wine.PurchaseWorkqueue[index].Item, true );

					top+=bounds.Height;
				}
			}

			for( int index=0; index<m_wine.Purchases.Count; index++ )
			{
				bounds=new Rectangle( 0, top, this.Width, MeasureItemHeight( (PurchaseSales)m_wine.Purchases[index] ) );

				DrawItem( g, bounds, (PurchaseSales)m_wine.Purchases[index], false );

				top+=bounds.Height;
			}

			m_needRecreate=false;

			e.Graphics.DrawImage( bmp, new Point(0, 0) );

			g.Dispose();
			bmp.Dispose();
		}

		private void DrawItem( Graphics g, Rectangle bounds, PurchaseSales item, bool fromQueue )
		{
			Font font=null;
			Color color=this.ForeColor;
			WorkqueueItemType workqueue;

			if( fromQueue )
			{
				font=this.Font;
			}
			else
			{
				// Saved records whose workqueue entry is Deleted are drawn in the strikeout font.
				workqueue=m_wine.PurchaseWorkqueue.GetType( item );

				if( workqueue==WorkqueueItemType.Deleted )
					font=m_deletedFont;
				else
					font=this.Font;
			}

			SolidBrush brush1=new SolidBrush( color );
			SolidBrush brush2=new SolidBrush( this.ForeColor );

			// An edited record gets an orange box behind its date plus " (*)"; the extra " W" in
			// the measured text widens the box to cover text drawn 14 pixels in.
			if( item.State==ObjectState.Editing )
			{
				SizeF size=g.MeasureString( item.Date.ToShortDateString()+" (*) W", m_titleFont );
				
				Rectangle rect=new Rectangle( bounds.X, bounds.Y, System.Convert.ToInt32( size.Width ), System.Convert.ToInt32( size.Height ) );

				SolidBrush sb=new SolidBrush( m_addedColor );
				g.FillRectangle( sb, rect );
				sb.Dispose();
				sb=null;

				g.DrawString( item.Date.ToShortDateString()+" (*)", m_titleFont, brush2, bounds.X + 14, bounds.Y );
			}
			else
			{
				if( fromQueue )
				{
					SizeF size=g.MeasureString( item.Date.ToShortDateString()+" W", m_titleFont );
				
					Rectangle rect=new Rectangle( bounds.X, bounds.Y, System.Convert.ToInt32( size.Width ), System.Convert.ToInt32( size.Height ) );

					SolidBrush sb=new SolidBrush( m_addedColor );
					g.FillRectangle( sb, rect );
					sb.Dispose();
					sb=null;
				}

				g.DrawString( item.Date.ToShortDateString(), m_titleFont, brush2, bounds.X + 14, bounds.Y );
			}

			g.DrawImage( m_image, bounds.X, bounds.Y+3 );

            bool sold=item.IsSold;
            bool consume=item.IsConsumed;

			// The three cases match MeasureItemHeight. Bought and consumed draws the purchase,
			// total and consumption lines; consumed only draws just the consumption line; anything
			// else, including neither flag set, draws purchase and total. The total is Price ×
			// PurchaseBottles in the "N" format inside a 50-pixel box at the right edge, so 6
			// bottles at 12.5 show 75 with the current culture's separators and decimals.
			if( sold && consume )
			{
				RectangleF rectf2=new RectangleF( bounds.Right - 50, bounds.Y + 16, 50, 16f );
				g.DrawString( Utility.Format(ITEMS_SOLD, item.PurchaseBottles.ToString() , item.Price.ToString()), font, brush1, bounds.X, bounds.Y + 16 );
				g.DrawString( Utility.Format( ITEMS_TOTAL, (item.Price * item.PurchaseBottles).ToString( "N" ) ), font, brush1, rectf2 );
				g.DrawString( Utility.Format( ITEMS_CONSUME, item.ConsumeBottles.ToString(), item.Price.ToString() ), font, brush1, bounds.X, bounds.Y + 32 );
			}
            else if (!sold && consume)
            {
				g.DrawString( Utility.Format( ITEMS_CONSUME, item.ConsumeBottles.ToString(), item.Price.ToString() ), font, brush1, bounds.X, bounds.Y + 16 );
            }
			else
			{
				RectangleF rectf=new RectangleF( bounds.Right - 50, bounds.Y + 16, 50, 16f );
				g.DrawString( Utility.Format( ITEMS_SOLD, item.PurchaseBottles.ToString() , item.Price.ToString()), font, brush1, bounds.X, bounds.Y + 16 );
				g.DrawString( Utility.Format( ITEMS_TOTAL, (item.Price * item.PurchaseBottles).ToString( "N" ) ), font, brush1, rectf );
			}

			// Orange one-pixel separator 6 pixels above the row's bottom edge.
			Rectangle line=new Rectangle( bounds.Left, bounds.Top+bounds.Height-6, bounds.Right-15, 1 );
			SolidBrush sbrush=new SolidBrush( Color.Orange );
			g.FillRectangle( sbrush, line );
			sbrush.Dispose();
			sbrush=null;

			// Hashtable.Add throws on a repeated key, so rows are registered only on the first
			// paint after DetermineControlSize.
			if( m_needRecreate )
			{
				m_purchaseList.Add( bounds, item );
			}

			brush1.Dispose();
			brush2.Dispose();
		}

		/// <summary>
		/// Non-left buttons store (-1, -1), which lies outside every row because rows start at x=0
		/// and y≥0.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Clic droit : menu contextuel seulement, aucune fiche ouverte
			m_lastClick=( e.Button==MouseButtons.Left )? new Point(e.X, e.Y) : new Point(-1, -1);
			base.OnMouseDown (e);
		}

		/// <summary>
		/// Selects the first row containing the saved point and raises Selected; a miss changes
		/// nothing.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			Point pt=m_lastClick;

			IDictionaryEnumerator enumerator=m_purchaseList.GetEnumerator();

			while( enumerator.MoveNext() )
			{
				if( ((Rectangle)enumerator.Key).Contains( pt.X, pt.Y ) )
				{
					m_selected=(PurchaseSales)enumerator.Value;
					FireChange();
					break;
				}
			}
			
			base.OnClick (e);
		}

		/// <summary>
		/// Same hit test without raising Selected; returns whether a row contained the point and
		/// keeps the old selection otherwise.
		/// </summary>
		public bool GetItemAt( Point p )
		{
			bool found=false;
			Point pt=p;

			IDictionaryEnumerator enumerator=m_purchaseList.GetEnumerator();

			while( enumerator.MoveNext() )
			{
				if( ((Rectangle)enumerator.Key).Contains( pt.X, pt.Y ) )
				{
					m_selected=(PurchaseSales)enumerator.Value;
					found=true;
					break;
				}
			}

			return found;
		}

		public PurchaseSales SelectedPurchaseSale
		{
			get
			{
				return m_selected;
			}
		}

		private void FireChange()
		{
			if( Selected!=null )
			{
				Selected( this, EventArgs.Empty );
			}
		}

		/// <summary>
		/// Uses the same filter and heights as OnPaint so Height matches the drawn rows: one
		/// bought-only record and one bought-and-consumed record give 43 + 60 = 103 pixels.
		/// </summary>
		internal void DetermineControlSize()
		{
			int height=0;

			m_purchaseList.Clear();
			
			m_needRecreate=true;

			for( int index=0; index<m_wine.PurchaseWorkqueue.Count; index++ )
			{
				if( m_wine.PurchaseWorkqueue[index].ItemType==WorkqueueItemType.Added &&
					m_wine.Purchases.Contains( m_wine.PurchaseWorkqueue[index].Item )==false )
				{
					height+=MeasureItemHeight( m_wine.PurchaseWorkqueue[index].Item );
				}
			}

			for( int index=0; index<m_wine.Purchases.Count; index++ )
			{
				height+=MeasureItemHeight( (PurchaseSales)m_wine.Purchases[index] );
			}

			this.Height=height;

			this.Invalidate();
		}

		/// <summary>
		/// Chooses the row height with the same tests DrawItem uses to pick its lines.
		/// </summary>
		private int MeasureItemHeight( PurchaseSales ps )
		{
			int height=0;
            bool sold=ps.IsSold;
            bool consume=ps.IsConsumed;

			if( sold && consume )
                height=PURCHASE_CONSUME_HEIGHT;
            else if( !sold && consume )
                height=CONSUME_HEIGHT;
            else
				height=PURCHASE_HEIGHT;

			return height;
		}
	}
}
