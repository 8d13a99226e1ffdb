/*
 * Draws a wine's notes as a stacked list of 43-pixel rows and lets a left click select one.
 * SetWine calls DetermineControlSize, which sets Height, clears the hit-test table and flags it
 * for rebuild. The next OnPaint draws every row into an off-screen bitmap while DrawItem records
 * each row's bounds. OnClick looks up the point saved by OnMouseDown in that table, sets
 * SelectedNote and raises Selected.
 */
using System;
using System.Drawing;
using Image = System.Drawing.Image;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component {
	/// <summary>
	/// Summary description for NoteViewer.
	/// </summary>
	public class NoteViewer : System.Windows.Forms.Control
	{
		public event EventHandler Selected;

		private Wine m_wine=null;
		private Font m_deletedFont=new Font( "Tahoma", 8.25f, FontStyle.Strikeout );
		private Font m_titleFont=new Font( "Tahoma", 8.25f, FontStyle.Regular );
		private Color m_addedColor=Color.Orange;

		/// <summary>
		/// Row bounds mapped to notes for hit testing, filled only while m_needRecreate is true.
		/// </summary>
		private Hashtable m_noteList=new Hashtable();
		/// <summary>
		/// Set by DetermineControlSize; OnPaint clears it after registering all rows so later
		/// repaints do not add the same bounds again.
		/// </summary>
		private bool m_needRecreate=true;

		private Note m_selected=null;
		
		private Image m_image=null;
		private Image m_star=null;
		
		private Point m_lastClick=Point.Empty;

		internal NoteViewer()
		{
			m_image=AppHelper.GetImage("puceoc.gif");
			m_star=AppHelper.GetImage("smallstar.gif");
		}
		protected override void Dispose( bool disposing )
		{
			if( m_image!=null )
			{
				m_image.Dispose();
				m_image=null;
			}
			if( m_star!=null )
			{
				m_star.Dispose();
				m_star=null;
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
			base.Dispose( disposing );
		}

		/// <summary>
		/// OnPaint and DetermineControlSize both read m_wine, so this must be called before the
		/// control first paints.
		/// </summary>
		internal void SetWine( Wine wine )
		{
			m_wine=wine;

			DetermineControlSize();
		}

		/// <summary>
		/// Left empty so the background is not erased before OnPaint copies its full-size bitmap
		/// over it.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent)
		{
		}
		
		/// <summary>
		/// Rows stack from top 0 and each is 43 pixels tall, so three rows start at y=0, 43 and 86.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e)
		{
			Bitmap bmp=new Bitmap( this.Width, this.Height);
			Graphics g=Graphics.FromImage(bmp);

			g.Clear( this.BackColor );

            int top=0;
			int i=0;
			Rectangle bounds=Rectangle.Empty;

			// Pending added notes not yet in Notes come first and get the orange date highlight.
			for( int index=0; index<m_wine.NoteWorkqueue.Count; index++ )
			{
				if( m_wine.NoteWorkqueue[index].ItemType==WorkqueueItemType.Added &&
					m_wine.Notes.Contains( m_wine.NoteWorkqueue[index].Item ) == false )
				{
					bounds=new Rectangle( 0, top, this.Width, MeasureItemHeight( m_wine.NoteWorkqueue[index].Item ) );

					DrawItem( g, bounds, m_wine.NoteWorkqueue[index].Item, true, i );

					top+=bounds.Height;

					i ++;
				}
			}

			for( int index=0; index<m_wine.Notes.Count; index++ )
			{
				bounds=new Rectangle( 0, top, this.Width, MeasureItemHeight( (Note)m_wine.Notes[index] ) );

				DrawItem( g, bounds, (Note)m_wine.Notes[index], false, i );

				top+=bounds.Height;

				i++;
			}

			m_needRecreate=false;

			e.Graphics.DrawImage( bmp, new Point(0, 0) );

			g.Dispose();
			bmp.Dispose();
		}

		private void DrawItem( Graphics g, Rectangle bounds, Note item, bool fromQueue, int i )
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
				// A saved note is struck through when its workqueue entry is Deleted; otherwise
				// the control font is used.
				workqueue=m_wine.NoteWorkqueue.GetType( item );

				if( workqueue==WorkqueueItemType.Deleted )
					font=m_deletedFont;
				else
					font=this.Font;
			}

			SolidBrush brush1=new SolidBrush( color );
			SolidBrush brush2=new SolidBrush( this.ForeColor );
			
			// An edited note gets an orange box behind its date and the " (*)" marker; the box is
			// measured with an extra " W" so it covers text drawn 14 pixels in.
			if( item.State==ObjectState.Editing )
			{
				SizeF size=g.MeasureString( item.CreationTime.ToShortDateString()+" (*) W", m_titleFont );
				
				Rectangle rect=new Rectangle( bounds.X, bounds.Y, System.Convert.ToInt32( size.Width ), System.Convert.ToInt32( size.Height ) );

				SolidBrush sb=new SolidBrush( m_addedColor );
				g.FillRectangle( sb, rect );
				sb.Dispose();

				g.DrawString( item.CreationTime.ToShortDateString()+" (*)", m_titleFont, brush2, bounds.X + 14, bounds.Y );
			}
			else
			{
				if( fromQueue )
				{
					SizeF size=g.MeasureString( item.CreationTime.ToShortDateString()+" W", m_titleFont );
				
					Rectangle rect=new Rectangle( bounds.X, bounds.Y, System.Convert.ToInt32( size.Width ), System.Convert.ToInt32( size.Height ) );

					SolidBrush sb=new SolidBrush( m_addedColor );
					g.FillRectangle( sb, rect );
					sb.Dispose();
				}

				g.DrawString( item.CreationTime.ToShortDateString(), m_titleFont, brush2, bounds.X + 14, bounds.Y );
			}

			g.DrawString( item.Name, font, brush1, bounds.X, bounds.Y+16 );
			
			g.DrawImage( m_image, bounds.X, bounds.Y+3 );

			// One star per unit of Average, 15 pixels apart; an Average of 3 puts them at
			// Right-90, Right-75 and Right-60.
			for( byte j=0; j<item.Average; j++ )
			{
				g.DrawImage( m_star, (bounds.Right-90)+j*15, bounds.Y+1 );
			}

			Rectangle line=new Rectangle( bounds.Left, bounds.Top+bounds.Height-6, bounds.Right-15, 1 );
			SolidBrush sbrush=new SolidBrush( Color.Orange );
			g.FillRectangle( sbrush, line );
			sbrush.Dispose();

			// Only the first paint after DetermineControlSize registers rows; Hashtable.Add throws
			// on a repeated key, so this guard matters.
			if( m_needRecreate )
			{
				m_noteList.Add( bounds, item );
			}

			brush1.Dispose();
			brush2.Dispose();
		}

		/// <summary>
		/// A non-left button stores (-1, -1), which no row contains because rows start at x=0 and
		/// y≥0.
		/// </summary>
		protected override void OnMouseDown(MouseEventArgs e)
		{
			// Clic droit : menu contextuel seulement, aucune fiche ouverte
			m_lastClick=( e.Button==MouseButtons.Left )? new Point(e.X, e.Y) : new Point(-1, -1);
			base.OnMouseDown (e);
		}

		/// <summary>
		/// Selects the first row containing the saved point; a miss leaves the selection unchanged
		/// and raises nothing.
		/// </summary>
		protected override void OnClick(EventArgs e)
		{
			Point pt=m_lastClick;

			IDictionaryEnumerator enumerator=this.m_noteList.GetEnumerator();

			while( enumerator.MoveNext() )
			{
				if( ((Rectangle)enumerator.Key).Contains( pt.X, pt.Y ) )
				{
					m_selected=(Note)enumerator.Value;
					FireChange();
					break;
				}
			}
			
			base.OnClick (e);
		}

		/// <summary>
		/// Same hit test as OnClick but raises no Selected event; returns false and keeps the old
		/// selection on a miss.
		/// </summary>
		public bool GetItemAt( Point p )
		{
			bool found=false;
			Point pt=p;

			IDictionaryEnumerator enumerator=this.m_noteList.GetEnumerator();

			while( enumerator.MoveNext() )
			{
				if( ((Rectangle)enumerator.Key).Contains( pt.X, pt.Y ) )
				{
					m_selected=(Note)enumerator.Value;
					found=true;
					break;
				}
			}

			return found;
		}

		public Note SelectedNote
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
		/// Applies the same filter as OnPaint so Height matches what is drawn: two pending notes
		/// and three saved ones give 5 × 43 = 215 pixels.
		/// </summary>
		internal void DetermineControlSize()
		{
			int height=0;

			m_noteList.Clear();
			
			m_needRecreate=true;

			for( int i=0; i<m_wine.NoteWorkqueue.Count; i++ )
			{
				if( m_wine.NoteWorkqueue[i].ItemType==WorkqueueItemType.Added &&
					m_wine.Notes.Contains( m_wine.NoteWorkqueue[i].Item ) == false )
				{
					height+=MeasureItemHeight( m_wine.NoteWorkqueue[i].Item );
				}
			}
			
			for( int i=0; i<m_wine.Notes.Count; i++ )
			{
				height+=MeasureItemHeight( (Note)m_wine.Notes[i] );
			}
		
			this.Height=height;

			this.Invalidate();
		}

		private int MeasureItemHeight( Note note )
		{
			return 43;
		}
	}
}
