using System;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Classe générale abstraire des rendus
	/// </summary>
	public abstract class DefaultRenderer : ICellarRenderer, ICloneable
	{
		#region Constantes

		/// <summary>
		/// Upper bound in pixels for the item size DetermineItemSize computes.
		/// </summary>
		private const int MAX_ITEM_HEIGHT = 60;
		private const int MAX_ITEM_WIDTH = 60;

		/// <summary>
		/// Extra gap in pixels inserted after every RowSpace rows and every ColumnSpace columns.
		/// </summary>
		private const int PIXEL_SPACE = 15;
		/// <summary>
		/// The perspective depth is the item width divided by this. A 40-pixel item gets 10 pixels
		/// of depth.
		/// </summary>
		private const int FACTOR = 4;

		#endregion

		#region Implementation ICloneable

		public abstract object Clone();

		#endregion

		#region Variables
		/// <summary>
		/// Pile des éléments 
		/// </summary>
		private Hashtable m_list = new Hashtable();

		/// <summary>
		/// Gestion de la pile des pinceaux
		/// </summary>
		private SpeedGraphics m_cache = new SpeedGraphics();

		/// <summary>
		/// Nom du rendu
		/// </summary>
		private string m_name = null;

		/// <summary>
		/// Police du rendu
		/// </summary>
		private Font m_font = null;

		/// <summary>
		/// Couleur des textes de légende
		/// </summary>
		private Color m_foreColor = Color.Black;

		/// <summary>
		/// RENDER_MODE par défaut
		/// </summary>
		private RendererMode m_mode = RendererMode.Window;

		/// <summary>
		/// Taille courante des items
		/// </summary>
		private Size m_itemSize = Size.Empty;

		/// <summary>
		/// Objet métier RACK
		/// </summary>
		private Rack m_rack = null;

		/// <summary>
		/// Objet métier vin
		/// </summary>
		private Wine m_wine = null;

		/// <summary>
		/// Légende des couleures
		/// </summary>
		private LegendCollection m_legends = null;
		#endregion

		#region Implementation ICellarRenderer

		/// <summary>
		/// Cosntructeur de Rendu
		/// </summary>
		/// <param name="name">Nom du rendu</param>
		public DefaultRenderer( string name )
		{
			// An empty name is rejected the same way as null.
			if ( name == null || name == string.Empty )
			{
				throw new ArgumentNullException( "name" );
			}

			m_name = name;
		}

		/// <summary>
		/// Détermine la taille prefere du rendu pour un rack
		/// </summary>
		/// <param name="rack">Rack</param>
		/// <param name="sizeMode">Mode de taille, voir les constantes.</param>
		/// <returns>Taille désirée</returns>
		public Size GetPreferredSize( Rack rack, RackSizeMode sizeMode )
		{
			// The layout reserves one extra row and one extra column of items for legends. For
			// example, with 20 × 20 items, 4 columns with ColumnSpace 2 give 20 × 5 + (4 / 2) × 15
			// + 20 = 150 pixels. 3 rows with RowSpace 0 give 20 × 4 + 3 × 15 + 20 = 145 pixels.
			Size item = Utility.GetItemSize(sizeMode);

			// Determiner la taille demandee
			int width = item.Width;
			int height = item.Height;

			int widthPixel = width*(rack.Columns+1);
			int heightPixel = height*(rack.Rows+1);

			int rows = Math.Max((int)rack.RowSpace, 1);
			int columns = Math.Max((int)rack.ColumnSpace, 1);

			if ( rows >= rack.Rows )
			{
				rows = rack.Rows;
			}

			if ( columns >= rack.Columns )
			{
				columns = rack.Columns;
			}

			#region Calcul de l'espace minimal necessaire pour cellier

			
			// en fonction du nombre de colonne, determiner le nombre de pixel vide ajoutes
			double nbSpaCols = Math.Floor((double)(rack.Columns/Math.Max((int)rack.ColumnSpace, 1)))*PIXEL_SPACE;

			// The division is integer division, so Floor does not change the value.
			widthPixel += Convert.ToInt32(nbSpaCols);
			
			// en fonction du nombre de rangee, determiner le nombre de pixel vide ajoutes
			double nbSpaRows = Math.Floor((double)(rack.Rows/Math.Max((int)rack.RowSpace, 1)))*PIXEL_SPACE;

			heightPixel += Convert.ToInt32(nbSpaRows);

			// prendre en compte les legendes
			heightPixel = heightPixel + item.Height;
			widthPixel = widthPixel + item.Width;

			#endregion
			
			return new Size(widthPixel, heightPixel);
		}

		/// <summary>
		/// Destruction d'objet
		/// </summary>
		~DefaultRenderer()
		{
			// Draw already disposes the cache and font after each call. This releases what the
			// last call left behind.
			m_cache.Dispose();
			m_list.Clear();
			if ( m_font != null)
			{
				m_font.Dispose();
			}
		}

		/// <summary>
		/// Retourne le nom du rendu
		/// </summary>
		/// <returns>Nom du rendu</returns>
		public virtual string GetName()
		{
			return m_name;
		}

		/// <summary>
		/// Retourne l'objet à la position précisée
		/// </summary>
		/// <param name="p">Position</param>
		/// <returns>Objet ou null</returns>
		public virtual RackItem GetItemAt( Point p )
		{						 
			// Hit testing uses only the rectangles recorded by the last Draw. It returns null
			// before any Draw, or for a point outside every item.
			foreach ( DictionaryEntry de in m_list )
			{
				Rectangle r = (Rectangle)de.Key;
                if (r.Contains(p.X, p.Y))
                {
                    return (RackItem)de.Value;
                }
			}

			return null;
		}

		/// <summary>
		///	Affiche un cellier selon le bon rendu
		/// </summary>
		/// <param name="g">Contexte graphique</param>
		/// <param name="bounds">Limite</param>
		/// <param name="rack">Détail de la cave</param>
		/// <param name="activeWine">Information additionnelle de l'item actif</param>
		/// <param name="legends">Legendes</param>
		/// <param name="mode">Mode d'affichage</param>
		/// <param name="sizeMode">Taille d'affichage</param>
		public void Draw( Graphics g, Rectangle bounds, Rack rack, Wine activeWine, LegendCollection legends, RendererMode mode, RackSizeMode sizeMode)
		{
			// The draw helpers read these fields rather than parameters, so they must be set
			// before Render.
			m_rack = rack;
			m_wine = activeWine;
			m_mode = mode;
			m_legends = legends;

			// The previous render's hit rectangles are dropped, so GetItemAt matches only what is
			// drawn now.
			m_list.Clear();
			m_font = new Font("Arial", 8.25f, FontStyle.Regular);
			m_itemSize = Utility.GetItemSize(sizeMode);
			Render( g, bounds );
			// Pens and brushes from the cache must not be kept beyond this call.
			m_cache.Dispose();
			m_font.Dispose();
		}

		/// <summary>
		/// Mode de rendu
		/// </summary>
		/// <param name="g">Surface de dessin</param>
		/// <param name="bounds">Limite de dessin</param>
		protected virtual void Render( Graphics g, Rectangle bounds )
		{
			#region Dessiner les rangees ( RACK(V) )
			
			// Un espacement nul compte pour 1
			int rowSpace = Math.Max((int)m_rack.RowSpace, 1);
			int columnSpace = Math.Max((int)m_rack.ColumnSpace, 1);

			for ( byte eachRow = 0; eachRow < m_rack.Rows; eachRow++ )
			{
				// This is the row legend cell in column 0. With 20-pixel items and RowSpace 2, row
				// 3 sits at 20 + 60 + (3 / 2) × 15 = 95.
				Rectangle r = new Rectangle(0, m_itemSize.Height + (m_itemSize.Height*eachRow) + Convert.ToInt32(Math.Floor((double)(eachRow/rowSpace)*PIXEL_SPACE) ), 
					m_itemSize.Width, m_itemSize.Height);

				if ( DrawLegend == true )
				{
					DrawLegendText(g, r, eachRow, true);
				}
				#region Dessiner les colonnes du RACK(H)
				for ( byte eachColumn = 0; eachColumn < m_rack.Columns; eachColumn++ )
				{					
					// Serpentine racks stagger alternate rows by half an item horizontally, or
					// alternate columns by half an item vertically. The enum is compared as int.
					int x = 0;
					int y = 0;

					// Inverser la deuxieme rangee de tout rack, selon le type de Rack
					if ( (int)m_rack.RackType == (int)RackType.SerpentineFromLeft && (eachRow%2) == 0)
					{
						x = x + m_itemSize.Width/2;
					}
					else if ( (int)m_rack.RackType == (int)RackType.SerpentineFromRight && (eachRow%2) != 0)
					{
						x = x + m_itemSize.Width/2;
					}


					// Inverser la deuxieme column en partant de la premiere rangee de tout rack.. selon le type de rack
					if ( (int)m_rack.RackType == (int)RackType.SerpentineFromTop && (eachColumn%2) == 0)
					{
						y = y + m_itemSize.Height/2;
					}
					else if ( (int)m_rack.RackType == (int)RackType.SerpentineFromBottom && (eachColumn%2) != 0)
					{
						y = y + m_itemSize.Height/2;
					}

					// Titre des colonnes //
					if ( eachRow == 0 && DrawLegend == true )
					{
						// Column titles are drawn only during the first row's pass, one per
						// column.
						r = new Rectangle(m_itemSize.Width + (m_itemSize.Width*eachColumn) + Convert.ToInt32(Math.Floor((double)(eachColumn/columnSpace)*PIXEL_SPACE) ), 
							0, 
							m_itemSize.Width, m_itemSize.Height);

						DrawLegendText(g, r, eachColumn, false);
					}
					
					// Each group of ColumnSpace columns (or RowSpace rows) pushes later items by
					// another PIXEL_SPACE.
					x = x + (eachColumn*m_itemSize.Width) + Convert.ToInt32(Math.Floor((double)(eachColumn/columnSpace)*PIXEL_SPACE));
					y = y + (eachRow*m_itemSize.Height) + Convert.ToInt32(Math.Floor((double)(eachRow/rowSpace)*PIXEL_SPACE));

					// Items are shifted one item right and down to leave the legend row and column
					// free.
					r = new Rectangle( x + m_itemSize.Width,
						y + m_itemSize.Height,
						m_itemSize.Width, 
						m_itemSize.Height );


					DrawItem(g, r, eachRow, eachColumn);
				}
				#endregion
			}

			#endregion
		}

		/// <summary>
		/// Dessiner le lecture decoratif indiquant le numero de rangee du rack, ou les colonnes.
		/// </summary>
		/// <param name="g">Canvas</param>
		/// <param name="value">Valeur</param>
		/// <param name="r">Espace a dessiner</param>
		/// <param name="y">true si c'est une rangee.</param>
		protected virtual void DrawLegendText( Graphics g, Rectangle r, byte value, bool y )
		{							
			#region Déterminer la valeur à afficher

			string text = "";

			if ( y )
			{
				// Rows are lettered for horizontal naming and numbered for vertical naming. For
				// columns, LeftToRight and TopToBottom are lettered and the other two are
				// numbered. Any other naming type leaves the text empty and nothing is drawn.
				if ( m_rack.NamingType == RackNamingType.LeftToRight || m_rack.NamingType == RackNamingType.RightToLeft )
				{
					// Index 0 gives "A", 1 gives "B", and so on.
					text = Convert.ToChar(65+value).ToString();
				}
				else if ( m_rack.NamingType == RackNamingType.TopToBottom || m_rack.NamingType == RackNamingType.BottomToTop )
				{
					text = Convert.ToString(value+1);
				}
			}
			else
			{
				if ( m_rack.NamingType == RackNamingType.LeftToRight || m_rack.NamingType == RackNamingType.TopToBottom )
				{
					text = Convert.ToChar(65+value).ToString();
				}
				else if ( m_rack.NamingType == RackNamingType.RightToLeft || m_rack.NamingType == RackNamingType.BottomToTop )
				{
					text = Convert.ToString(value+1);
				}
			}

			#endregion

			#region Dessiner le texte

			if ( text != "" )
			{
				// Le texte
				SolidBrush myBrush = m_cache.GetBrush(m_foreColor);
				SizeF sizeText = g.MeasureString(text, m_font);
                
				// The text is centred in its cell.
				g.DrawString( text, m_font, myBrush, r.X + r.Width/2-sizeText.Width/2, r.Y + r.Height/2-sizeText.Height/2);
			}
			#endregion
		}

		/// <summary>
		/// Dessine un item selon le bon rendu
		/// </summary>
		/// <param name="g">BUFFER</param>
		/// <param name="bounds">Limite du dessin</param>
		/// <param name="row">Rangee</param>
		/// <param name="column">Colonne</param>
		protected virtual void DrawItem( Graphics g, Rectangle bounds, byte row, byte column )
		{
			// To be implemented by derived class.
		}

		/// <summary>
		/// Dessine un item ayant une forme carre.
		/// Cette methode peut etre directement utilisee
		/// </summary>
		/// <param name="g">Zone de dessin</param>
		/// <param name="r">Position de l'item</param>
		/// <param name="row">rangee de l'item</param>
		/// <param name="column">colonne de l'item</param>
		protected void DrawSquareItem( Graphics g, Rectangle r, byte row, byte column )
		{
			// Lookup takes the column first. A null item draws nothing and records no hit
			// rectangle.
			RackItem item = m_rack.Get(column, row);
			
			if ( item != null )
			{
				Pen p = null;
				Pen penShadow = m_cache.GetPen( Color.Gray, 1 );
			
				g.DrawRectangle( penShadow, r );
				Rectangle interior = r;
				// In Window mode the interior is inset 3 pixels so the gray outer frame stays
				// visible.
				if ( Mode == RendererMode.Window )
				{
					interior.Inflate(-3,-3);
				}
				bool isActive = false;
				if ( item.IsEmpty == true )
				{
					p = m_cache.GetPen( Color.Gray, 1 );
					AddHistory(r, item);
				}
				else
				{
					DrawInnerSquare(g, interior, item.Wine);
					// The active wine is found by reference. Its slot gets a 2-pixel black frame,
					// drawn twice so it stays distinct.
					if ( item.Wine == m_wine )
					{
						p = m_cache.GetPen( Color.Black, 2 );
						isActive = true;
					}
					else
					{
						p = m_cache.GetPen( Color.Gray, 1 );
					}
					AddHistory(r, item);
				}

				g.DrawRectangle( p, interior );
				if ( isActive == true )
				{
					interior.Inflate(-1,-1);
					g.DrawRectangle( p, interior );
				}
			}
		}

		/// <summary>
		/// Dessine un item en perspective : la face avant suit les règles de l'item carré,
		/// le dessus et le côté donnent la profondeur.
		/// </summary>
		/// <param name="g">Zone de dessin</param>
		/// <param name="r">Position de l'item</param>
		/// <param name="row">rangee de l'item</param>
		/// <param name="column">colonne de l'item</param>
		protected void DrawPerspectiveItem( Graphics g, Rectangle r, byte row, byte column )
		{
			DrawSquareItem( g, DrawPerspectiveDepth( g, r, row, column ), row, column );
		}

		/// <summary>
		/// Illustration du rendu item en perspective pour la selection du vin
		/// </summary>
		protected void DrawPerspectiveSelectionItem( Graphics g, Rectangle r, byte row, byte column )
		{
			DrawSquareSelectionItem( g, DrawPerspectiveDepth( g, r, row, column ), row, column );
		}

		/// <summary>
		/// Dessine le dessus et le côté de l'item et retourne sa face avant
		/// </summary>
		private Rectangle DrawPerspectiveDepth( Graphics g, Rectangle r, byte row, byte column )
		{
			// The depth is a quarter of the width. A 40 × 40 cell gives depth 10 and a 30 × 30
			// front face at y + 10. The top and side fill the rest.
			int depth = r.Width / FACTOR;
			Rectangle front = new Rectangle( r.X, r.Y + depth, r.Width - depth, r.Height - depth );

			// The depth faces appear only where the rack has an item. The front rectangle is
			// returned either way.
			if ( m_rack.Get(column, row) != null )
			{
				Point[] top = { new Point(front.X, front.Y), new Point(front.X + depth, r.Y), new Point(r.Right, r.Y), new Point(front.Right, front.Y) };
				Point[] side = { new Point(front.Right, front.Y), new Point(r.Right, r.Y), new Point(r.Right, front.Bottom - depth), new Point(front.Right, front.Bottom) };
				Pen p = m_cache.GetPen( Color.Gray, 1 );

				g.FillPolygon( m_cache.GetBrush( Color.Gainsboro ), top );
				g.FillPolygon( m_cache.GetBrush( Color.Silver ), side );
				g.DrawPolygon( p, top );
				g.DrawPolygon( p, side );
			}
			return front;
		}

		/// <summary>
		/// Dessiner toutes les bouteilles d'un item, pour un ITEM de style CARRE
		/// </summary>
		/// <param name="g">Canvas</param>
		/// <param name="bounds">Bornes</param>
		/// <param name="wine">Vin a dessiner</param>
		private void DrawInnerSquare(Graphics g, Rectangle bounds, Wine wine )
		{
			// Borrowed wines are outlined but never filled.
			if ( wine != null && wine.State != ObjectState.Borrowed )
			{
				// Index 0 is the theme colour and index 1 the reference colour. When a reference
				// colour exists, the upper-left triangle takes the theme colour and the
				// lower-right triangle the reference colour.
				Color[] legends = m_legends.Matches( wine );

				if ( legends[1] != Color.Empty )
				{
					Point p1 = new Point(bounds.X, bounds.Y);
					Point p2 = new Point(bounds.X, bounds.Y + bounds.Height);
					Point p3 = new Point(bounds.X + bounds.Width, bounds.Y);
				
					Point[] pt1 = { p1, p2, p3 };
					
					SolidBrush brushTheme = m_cache.GetBrush(legends[0]);
					g.FillPolygon(brushTheme, pt1);
					
					SolidBrush brushReference = m_cache.GetBrush(legends[1]);

					p1 = new Point(bounds.X + bounds.Width, bounds.Y);
					p2 = new Point(bounds.X + bounds.Width, bounds.Y + bounds.Height);
					p3 = new Point(bounds.X, bounds.Y +bounds.Height);
					
					Point[] pt2 = { p1, p2, p3 };

					g.FillPolygon(brushReference, pt2);
				}
				else if ( legends[1] == Color.Empty )
				{					
					SolidBrush brushTheme = m_cache.GetBrush( legends[0] );

					g.FillRectangle( brushTheme, bounds );
				}
			}
		}

		/// <summary>
		/// Dessiner toutes les bouteilles d'un item, pour un ITEM de style ROND
		/// </summary>
		/// <param name="g">Canvas</param>
		/// <param name="bounds">Bornes</param>
		/// <param name="wine">Vin a dessiner</param>
		private void DrawInnerRound(Graphics g, Rectangle bounds, Wine wine )
		{
			if ( wine != null && wine.State != ObjectState.Borrowed )
			{						
				Color[] legends = m_legends.Matches( wine );

				if ( legends[1] != Color.Empty )
				{
					SolidBrush brushTheme = m_cache.GetBrush(legends[0]);
					g.FillEllipse(brushTheme, bounds);

					Rectangle sec = bounds;
					// The inner disc is inset a quarter on each side, so it has half the diameter.
					// A 40-pixel disc holds a 20-pixel reference disc.
					sec.Inflate(-(bounds.Width/4),-(bounds.Height/4));

					SolidBrush brushReference = m_cache.GetBrush( legends[1] );
					g.FillEllipse(brushReference, sec );		
				}
				else if ( legends[1] == Color.Empty )
				{
					SolidBrush brushTheme = m_cache.GetBrush( legends[0] );

					g.FillEllipse(brushTheme, bounds );
				}
			}
		}

		/// <summary>
		/// Dessine un item ayant une forme ronde.
		/// Cette methode peut etre directement utilisee
		/// </summary>
		/// <param name="g">Zone de dessin</param>
		/// <param name="r">Position de l'item</param>
		/// <param name="row">rangee de l'item</param>
		/// <param name="column">colonne de l'item</param>
		protected void DrawCircleItem( Graphics g, Rectangle r, byte row, byte column )
		{						
			RackItem item = m_rack.Get(column, row);	
			
			if ( item != null )
			{				
				Pen p = null;
				
				Rectangle interior = r;
				// Circles are inset only 1 pixel in Window mode because no shadow frame is drawn
				// around them.
				if ( Mode == RendererMode.Window )
				{
					interior.Inflate(-1,-1);
				}
				
				bool isActive = false;
				
				if ( item.IsEmpty == true )
				{
					p = m_cache.GetPen( Color.Gray, 1 );
					AddHistory(r, item);
				}
				else
				{
					DrawInnerRound(g, interior, item.Wine);
					if ( item.Wine == m_wine )
					{
						p = m_cache.GetPen( Color.Black, 2 );
						isActive = true;
					}
					else
					{
						p = m_cache.GetPen( Color.Gray, 1 );
					}
					AddHistory(r, item);
				}

				g.DrawEllipse( p, interior );
				if ( isActive == true )
				{
					interior.Inflate(-1,-1);
					g.DrawEllipse( p, interior );
				}
			}
		}

		/// <summary>
		/// Indique a l'utilisateur le lecture decorative est activee ou pas
		/// </summary>
		protected virtual bool DrawLegend
		{
			get
			{
				// Row and column legends appear only in Window and Select modes.
				return (Mode == RendererMode.Window || Mode == RendererMode.Select );
			}
		}

		/// <summary>
		/// Obtient le mode de dessin
		/// </summary>
		protected RendererMode Mode
		{
			get
			{
				return m_mode;
			}
			set
			{
				if ( m_mode != value )
				{
					m_mode = value;
				}
			}
		}
		
		/// <summary>
		/// Obtient la taille courante des items
		/// </summary>
		protected Size ItemSize
		{
			get
			{
				return m_itemSize;
			}
		}

		/// <summary>
		/// Obtient l'objet métier Cave courant
		/// </summary>
		protected Rack Rack
		{
			get
			{
				return m_rack;
			}
		}

		/// <summary>
		/// Obtient le vin actif courant
		/// </summary>
		protected Wine Wine
		{
			get
			{
				return m_wine;
			}
		}

		/// <summary>
		/// Obtient la legende des couleurs
		/// </summary>
		protected LegendCollection Legends
		{
			get
			{
				return m_legends;
			}
		}

		/// <summary>
		/// Ajoute a l'historique interne
		/// L'historique interne permet de connaitre les objets courant dans sa pile.
		/// </summary>
		/// <param name="r">Position de rendu</param>
		/// <param name="item">Objet metier</param>
		protected void AddHistory( Rectangle r, RackItem item )
		{
			// Rectangle compares by value, so a cell drawn twice keeps the item recorded first.
			if ( m_list.ContainsKey( r ) == false )
			{
				m_list.Add( r, item );
			}
		}

		/// <summary>
		/// Accede au gestionnaire de pinceau
		/// </summary>
		protected SpeedGraphics SpeedGraphics
		{
			get
			{
				return m_cache;
			}
		}

		#endregion

		#region Methodes special

		/// <summary>
		/// Déterminer la taille individuelle d'un item pour un rack.
		/// </summary>
		/// <param name="r">Informations sur la taille du rack</param>
		private void DetermineItemSize( Rectangle r )
		{
			// RowSpace and ColumnSpace are clamped to between 1 and the row or column count.
			int rows = Math.Max((int)m_rack.RowSpace, 1);
			int columns = Math.Max((int)m_rack.ColumnSpace, 1);

			if ( rows >= m_rack.Rows )
			{
				rows = m_rack.Rows;
			}

			if ( columns >= m_rack.Columns )
			{
				columns = m_rack.Columns;
			}

			// En fonction du nombre de rangee.. determiner des marges
			double nbSpaRows = Math.Floor((double)(m_rack.Rows/rows))*PIXEL_SPACE;
			// For a 200-pixel height, 4 rows and RowSpace 2: the gaps take 30 pixels, each of 5
			// slots gets 170 / 5 = 34, the margin (34 / 2) / 5 + 1 = 4 in integer arithmetic is
			// removed, and the item size is 30.
			double heightAvailable = r.Height-nbSpaRows;
			int itemHeightBoundSize = Convert.ToInt32(Math.Floor(heightAvailable/(m_rack.Rows+1)));
			
			double marginX = (itemHeightBoundSize/2)/(m_rack.Rows+1)+1;
			
			// Calculer les marges disponibles, arrondi a l'entier superieur.
			itemHeightBoundSize = itemHeightBoundSize-Convert.ToInt32(Math.Ceiling(marginX));			
			
			if ( itemHeightBoundSize > MAX_ITEM_HEIGHT )
			{
				itemHeightBoundSize = MAX_ITEM_HEIGHT;
			}


			
			// en fonction du nombre de colonne.. determiner des marges
			double nbSpaCols = Math.Floor((double)(m_rack.Columns/columns))*PIXEL_SPACE;
			double widthAvailable = r.Width-nbSpaCols;
			int itemWidthBoundSize = Convert.ToInt32(Math.Floor(widthAvailable/(m_rack.Columns+1)));
			
			double marginY = (itemWidthBoundSize/2)/(m_rack.Columns+1)+1;
			
			
			// Calculer les marges disponibles, arrondi a l'entier superieur.
			itemWidthBoundSize = itemWidthBoundSize-Convert.ToInt32(Math.Ceiling(marginY));

			if ( itemWidthBoundSize > MAX_ITEM_WIDTH )
			{
				itemWidthBoundSize = MAX_ITEM_WIDTH;
			}
				
			// Items are square, using the smaller of the two bounds.
			m_itemSize.Width = Math.Min(itemWidthBoundSize, itemHeightBoundSize);
			m_itemSize.Height = m_itemSize.Width;
		}

		/// <summary>
		/// Dessine un "x"
		/// </summary>
		/// <param name="g">Canvas</param>
		/// <param name="r">Bornes</param>
		private void DrawCross( Graphics g, Rectangle r )
		{			
			Pen p = m_cache.GetPen( Color.LightGray, 2 );
			// The cross is inset 6 pixels from the cell edges.
			r.Inflate(-6,-6);
			g.DrawLine( p, r.X, r.Y, r.X+r.Width, r.Y+r.Height);
			g.DrawLine( p, r.X, r.Y+r.Height, r.X+r.Width, r.Y);
		}

		/// <summary>
		/// Dessine un "+"
		/// </summary>
		/// <param name="g">Canvas</param>
		/// <param name="r">Bornes</param>
		private void DrawPlusCross( Graphics g, Rectangle r )
		{			
			Pen p = m_cache.GetPen( Color.LightGray, 2 );
			r.Inflate(-6,-6);
			g.DrawLine( p, r.X+r.Width/2, r.Y, r.X+r.Width/2, r.Y+r.Height);
			g.DrawLine( p, r.X, r.Y+r.Height/2, r.X+r.Width, r.Y+r.Height/2);
		}

		/// <summary>
		/// Illustration du renduitem carre pour la selection du vin
		/// </summary>
		/// <param name="g">Surface de dessin</param>
		/// <param name="r">Position de dessin</param>
		/// <param name="row">Rangee</param>
		/// <param name="column">Colonne</param>
		protected void DrawSquareSelectionItem( Graphics g, Rectangle r, byte row, byte column )
		{
			// Selection rendering for the active wine, which must be set because its workqueue is
			// read. An empty slot queued for Add is light green. The wine's own slot is green, or
			// gets a green cross when queued for Remove. A slot holding another wine gets an
			// orange cross.
			RackItem item = m_rack.Get(column, row);
			
			if ( item != null )
			{
				Brush b = null;
				Pen p = null;
				Pen penShadow = m_cache.GetPen( Color.Gray, 1 );
			
				g.DrawRectangle( penShadow, r );
				
				if ( item.IsEmpty == true )
				{
					// Only a queued Add changes how an empty slot looks.
					WorkqueueItemType workType = m_wine.RackItemWorkqueue.GetAt(item);

					if ( workType == WorkqueueItemType.Add )
					{
						p = m_cache.GetPen( Color.Gray, 1 );
						b = m_cache.GetBrush( Color.FromArgb(107,250,106) );
					}
					else
					{
						p = m_cache.GetPen( Color.Gray, 1 );
					}

				}
				else if ( item.Wine == m_wine )
				{
					WorkqueueItemType workType = m_wine.RackItemWorkqueue.GetAt(item);

					if ( workType == WorkqueueItemType.Add )
					{
						p = m_cache.GetPen( Color.Gray, 1 );
						b = m_cache.GetBrush( Color.FromArgb(1,223,0) );
					}
					else if ( workType == WorkqueueItemType.Remove )
					{
						p = m_cache.GetPen( Color.FromArgb(1,223,0), 1 );
						DrawCross(g, r);
					}
					else
					{
						p = m_cache.GetPen( Color.Gray, 1 );
						b = m_cache.GetBrush( Color.FromArgb(1,223,0) );
					}
				}
				else
				{
					p = m_cache.GetPen( Color.Orange, 1 );
					DrawCross(g, r);
				}

				Rectangle interior = r;
				// The fill is inset 4 pixels, so the gray outer frame and any cross remain
				// visible.
				interior.Inflate(-4,-4);
				if ( b != null )
				{
					g.FillRectangle( b, interior );
				}
				g.DrawRectangle( p, interior );

				// Every existing slot is recorded, so any of them can be hit-tested.
				AddHistory(r, item);
			}
		}

		/// <summary>
		/// Illustration du renduitem rond pour la selection du vin
		/// </summary>
		/// <param name="g">Surface de dessin</param>
		/// <param name="r">Position de dessin</param>
		/// <param name="row">Rangee</param>
		/// <param name="column">Colonne</param>
		protected void DrawCircleSelectionItem( Graphics g, Rectangle r, byte row, byte column )
		{						
			RackItem item = m_rack.Get(column, row);
			
			if ( item != null )
			{
				Brush b = null;
				Pen p = null;

				if ( item.IsEmpty == true )
				{
					WorkqueueItemType workType = m_wine.RackItemWorkqueue.GetAt(item);

					if ( workType == WorkqueueItemType.Add )
					{
						p = m_cache.GetPen( Color.Gray, 1 );
						b = m_cache.GetBrush( Color.FromArgb(107,250,106) );
					}
					else
					{
						p = m_cache.GetPen( Color.Gray, 1 );
					}
				}
				else if ( item.Wine == m_wine )
				{
					WorkqueueItemType workType = m_wine.RackItemWorkqueue.GetAt(item);

					if ( workType == WorkqueueItemType.Add )
					{
						p = m_cache.GetPen( Color.Gray, 1 );
						b = m_cache.GetBrush( Color.FromArgb(1,223,0) );
					}
					else if ( workType == WorkqueueItemType.Remove )
					{
						p = m_cache.GetPen( Color.FromArgb(1,223,0), 1 );
						DrawCross(g, r);
					}
					else
					{
						p = m_cache.GetPen( Color.Gray, 1 );
						b = m_cache.GetBrush( Color.FromArgb(1,223,0) );
					}
				}
				else
				{
					p = m_cache.GetPen( Color.Orange, 1 );
					DrawCross(g, r);
				}

				Rectangle interior = r;
				// The circle variant uses the same colour rules, with a 1-pixel inset and no outer
				// frame.
				interior.Inflate(-1,-1);
				if ( b != null )
				{
					g.FillEllipse( b, interior );
				}
				g.DrawEllipse( p, interior );

				AddHistory(r, item);
			}
		}

		#endregion
	}
}
