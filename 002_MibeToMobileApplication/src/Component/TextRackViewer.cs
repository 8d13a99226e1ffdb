using System;
using System.Drawing;
using Image = System.Drawing.Image;
using System.Windows.Forms;
using System.Collections;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component
{
    public sealed class TextRackViewer : Control
    {
        #region private layout
        private const int ITEM_WIDTH = 30; // width of item
        private const int ITEM_HEIGHT = 20; // height of item

        private const int RACK_HEIGHT = 30; // height of rack
        private const int TITLE_HEIGHT = 40; // height of title

        /// <summary>
        /// Slots per row are derived from width: 240 px / 30 gives 8. A control narrower than 30 px
        /// falls back to 7.
        /// </summary>
        private int GetItemsByRow()
        {
            int itemsByRow = this.Width / ITEM_WIDTH; // how many items by row?
            if (itemsByRow==0)
                itemsByRow = DEFAULT_ITEMS_BY_ROW;

            return itemsByRow;
        }

        private const int DEFAULT_ITEMS_BY_ROW = 7; // how many items by row?
        /// <summary>
        /// Fonts are static and shared by every instance.
        /// </summary>
        private static Font deletedFont = Utility.GetThemeFontStrikeout();
        private static Font titleFont = Utility.GetThemeFontUnderline();
        #endregion
        #region private members (always dispose or nullify)
     
        private Wine m_wine = null;
        private ArrayList m_itemsToDraw = new ArrayList();
               
        private Image m_viewRack = null;
        private Image m_viewAllRack= null;
        private Rack m_activeRack = null;
        private Hashtable m_rackRectangle = new Hashtable();
       
        #endregion
        #region events
        public event EventHandler SelectedRackChange;

        /// <summary>
        /// The rack is stored before raising the event so that handlers read the new SelectedRack.
        /// </summary>
        private void FireRackChange(Rack active)
        {
            m_activeRack = active;
            if (SelectedRackChange != null)
                SelectedRackChange(this, EventArgs.Empty);
        }
        #endregion
        #region ctor
        internal TextRackViewer() :base()
        {
           
            // parce que ResourceManager pose probleme en run Time
           
            m_viewRack = AppHelper.GetImage("viewrack.gif");
            m_viewAllRack = AppHelper.GetImage("viewallrack.gif");
        }
        #endregion
        #region publics methodes

        private string m_showRackWindowString = "Cliquez ici pour gérér vos bouteilles";
        public void SetStringResource(string value)
        {
            m_showRackWindowString = value;
        }

        #region DRAW/PAINT
        /// <summary>
        /// Left empty because OnPaint covers the whole area with its bitmap, which avoids flicker.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent)
        {
           
        }
        protected override void OnPaint(PaintEventArgs e)
        {
           // Everything is drawn off screen and copied in one step.
           Bitmap imgCanvas = new Bitmap(this.Width, this.Height); // let draw all controls in memory
             
            // prepare
           
           m_rackRectangle.Clear(); // clear the list of rectangle association
           
           ArrayList usedRack = new ArrayList(); // list of rack used (and drawed)

            // create graphics object
            Graphics g = Graphics.FromImage(imgCanvas);
           
           // clear the graphics background
           g.Clear(this.BackColor);

            // draw the title
           Rectangle itemRectangle = new Rectangle(0, 0, this.Width, TITLE_HEIGHT);
           // The title maps to a null rack, so clicking it sets SelectedRack to null. Keys stay
           // distinct because every header starts below the previous one.
           m_rackRectangle.Add(itemRectangle,null);
           DrawTitle(g, itemRectangle);
 
            // the position for the items is after the title
           int currentXPosition=0;
           int currentYPosition = TITLE_HEIGHT; // put after title
           // Holds the 1-based position of the next slot in its row; the row wraps once it exceeds
           // GetItemsByRow.
           int itemsByRow = 1; // we draw first item: 1 item by row
         
           itemRectangle = new Rectangle (0,0,0,0);

           // 3 levels
           // 1 Rack
           // 2 items present
           // 3 items missing
                  
           Rack currentRack = null; // current rack printing (null : none)
           // A header is drawn each time Parent changes, so RackItems must be sorted so one rack's
           // slots are contiguous; SetDatasource sorts them.
           for(int ia =0 ; ia < m_wine.RackItems.Count; ia++)
           {
               // first : calculate the items - based on rack grouping
               if (m_wine.RackItems[ia].Parent != currentRack) // new rack
               {
                   // first : draw rest of rack items...
                   if (currentRack != null)
                   {
                       // Before switching racks, the workqueue entries for the rack being left are
                       // drawn after its stored slots.
                       ObjectCollection oc = m_wine.RackItemWorkqueue.GetAt(currentRack);
                       for( int idx = 0; idx < oc.Count; idx++)
                       {
                           itemRectangle = new Rectangle(currentXPosition, currentYPosition, ITEM_WIDTH, ITEM_HEIGHT);
                           DrawItem(g, itemRectangle, (RackItem)oc[idx]);
                           itemsByRow++;
                           currentXPosition += ITEM_WIDTH;
                           if (itemsByRow > GetItemsByRow())
                           {
                               itemsByRow = 1;
                               currentXPosition = 0;
                               currentYPosition += ITEM_HEIGHT;
                           }
                       }
                       oc = null;
                   }

                   // second : change rack
                   if (currentXPosition != 0)
                       currentYPosition += ITEM_HEIGHT; // change row !!!

                    // third : draw rack item
                   itemRectangle = new Rectangle(0, currentYPosition, this.Width, RACK_HEIGHT);
                   DrawRackName(g, itemRectangle, m_wine.RackItems[ia].Parent);
                   m_rackRectangle.Add(itemRectangle, m_wine.RackItems[ia].Parent);
                  
                   currentYPosition += RACK_HEIGHT; // next row is items
                  
                   currentXPosition = 0;
                   itemsByRow = 1;
                  
                   currentRack = m_wine.RackItems[ia].Parent;
                   usedRack.Add(currentRack);
               }
               // forth : items
                 itemRectangle = new Rectangle(currentXPosition, currentYPosition, ITEM_WIDTH, ITEM_HEIGHT);
                 DrawItem(g, itemRectangle, m_wine.RackItems[ia]);
                  
                  itemsByRow++;
                  currentXPosition += ITEM_WIDTH;

                  if (itemsByRow > GetItemsByRow())
                  {
                      itemsByRow = 1;
                      currentXPosition = 0;
                      currentYPosition += ITEM_HEIGHT;
                  }
               
           }

           // draw rest of current rack
           if (currentRack != null)
           {
               ObjectCollection oc = m_wine.RackItemWorkqueue.GetAt(currentRack);
               for (int idx = 0; idx < oc.Count; idx++)
               {
                   itemRectangle = new Rectangle(currentXPosition, currentYPosition, ITEM_WIDTH, ITEM_HEIGHT);
                   DrawItem(g, itemRectangle, (RackItem)oc[idx]);
                   itemsByRow++;
                   currentXPosition += ITEM_WIDTH;
                   if (itemsByRow > GetItemsByRow())
                   {
                       itemsByRow = 1;
                       currentXPosition = 0;
                       currentYPosition += ITEM_HEIGHT;
                   }
               }
               oc = null;
           }


               if (currentXPosition != 0)
                   currentYPosition += ITEM_HEIGHT; // change row !!!
           
         
           // draw other rack items
         
            currentXPosition = 0;
            currentRack = null;
            itemsByRow = 1;
            // m_itemsToDraw is filled by DetermineControlHeight, which must run before painting.
            for (int ia = 0; ia < m_itemsToDraw.Count; ia++)
            {
                // first : calculate the items - based on rack grouping
                if (((RackItem)m_itemsToDraw[ia]).Parent != currentRack) // new rack
                {
                    if (currentXPosition != 0)
                        currentYPosition += ITEM_HEIGHT; // change row !!!
                    // we go directly in next row

                   
                    itemRectangle = new Rectangle(0, currentYPosition, this.Width, RACK_HEIGHT);
                    DrawRackName(g, itemRectangle, ((RackItem)m_itemsToDraw[ia]).Parent);
                    m_rackRectangle.Add(itemRectangle, ((RackItem)m_itemsToDraw[ia]).Parent);
                  
                    currentYPosition += RACK_HEIGHT; // next row is items

                    currentXPosition = 0;
                    itemsByRow = 1;

                    currentRack = ((RackItem)m_itemsToDraw[ia]).Parent;
                    usedRack.Add(currentRack);
                }
                // third : items
                itemRectangle = new Rectangle(currentXPosition, currentYPosition, ITEM_WIDTH, ITEM_HEIGHT);
                DrawItem(g, itemRectangle, (RackItem)m_itemsToDraw[ia]);

                itemsByRow++;
                currentXPosition += ITEM_WIDTH;

                if (itemsByRow > GetItemsByRow())
                {

                    itemsByRow = 1;
                    currentXPosition = 0;
                    currentYPosition += ITEM_HEIGHT;
                }

            }

            // end

            e.Graphics.DrawImage(imgCanvas, 0, 0);
            g.Dispose();
            imgCanvas.Dispose();
        }


        #endregion DRAW/PAINT EVENTS

        #region DRAW (UTILITY)
        /// <summary>
        /// Removed slots are struck out, and added slots not yet stored are drawn in orange.
        /// </summary>
        private void DrawItem(Graphics g, Rectangle r, RackItem item)
        {
            // this draw each item

            // check if the item is destroyed or not
            SolidBrush sb = new SolidBrush(this.ForeColor);
            WorkqueueItemType type;

            type = m_wine.RackItemWorkqueue.GetAt(item);

            if (type == WorkqueueItemType.REMOVED)
            {
                g.DrawString(item.GetLegend(), deletedFont, sb, r.X, r.Y);
            }
            else if (type == WorkqueueItemType.ADDED)
            {
                if (m_wine.RackItems.Contains(item))
                    g.DrawString(item.GetLegend(), Font, sb, r.X, r.Y);
                else 
                {
                    sb.Color  = Color.Orange;
                    g.DrawString(item.GetLegend(), Font, sb, r.X, r.Y);
                }
            }
            else
                g.DrawString(item.GetLegend(), Font, sb, r.X, r.Y);

            


            // clean
            sb.Dispose();
            sb = null;
        }




        #region mouse events
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only rack headers and the title are hit-tested; clicks on slot text do nothing.
            if ((e.Button & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
            {
                IDictionaryEnumerator en = m_rackRectangle.GetEnumerator();
                while (en.MoveNext())
                {
                    if (((Rectangle)en.Key).Contains(e.X, e.Y))
                    {
                        FireRackChange((Rack)en.Value);
                        break;
                    }
                  
                }
            }
        }
        #endregion
        

        private void DrawRackName(Graphics g, Rectangle r, Rack rack)
        {
            // The icon sits at (4, 2), the name at (23, 5), and an orange rule at y + 25, all
            // within the 30 px header.
            g.DrawImage(m_viewRack, r.X + 4, r.Y + 2);

            SolidBrush sb = new SolidBrush(this.ForeColor);
            g.DrawString(rack.Name, this.Font, sb, r.X + 23, r.Y + 5);
            // clean
            sb.Dispose();
            sb = null;
            Pen pen = new Pen(Color.Orange);
            g.DrawLine(pen, r.X, r.Y + 25, r.X + r.Width, r.Y + 25);
            // clean
            pen.Dispose();
            pen = null;
        }

        private void DrawTitle(Graphics g, Rectangle r)
        {
            g.DrawImage(m_viewAllRack, r.X + 4, r.Y + 8);

            SolidBrush sb = new SolidBrush(this.ForeColor);
            g.DrawString(m_showRackWindowString, titleFont, sb, r.X + 22, r.Y + 10);
            // clean
            sb.Dispose();
            sb = null;
        }
        #endregion
        #region DRAW (DATA)
        /// <summary>
        /// The wine's own RackItems collection is sorted in place, and wine must not be null.
        /// </summary>
        public void SetDatasource(Wine wine)
        {
            m_wine = wine;
            wine.RackItems.Sort();
            DetermineControlHeight(false);
        }


        /// <summary>
        /// This layout must match OnPaint row for row, or the drawing gets clipped or leaves blank
        /// space below.
        /// </summary>
        internal void DetermineControlHeight(bool sort)
        {
            if (sort)
                m_wine.RackItems.Sort() ; // consume a bit of processing - I need old rack system! UI QUICKNESS!!!

            // this calculates the height of the control
            int treeHeight = TITLE_HEIGHT; // begin after title

            // current work variables

            Rack currentRack = null;
            ArrayList usedRack = new ArrayList();

            int itemsByRow = 1;
            int itemsByRack = 0;

            // stage 1 : from workqueue
            for (int ia = 0; ia < m_wine.RackItems.Count; ia++)
            {
                
                if (m_wine.RackItems[ia].Parent != currentRack)
                {
                    
                    treeHeight += RACK_HEIGHT; // new rack!
                    currentRack = m_wine.RackItems[ia].Parent; // change current rack
                    usedRack.Add(currentRack);


                    // complete the current rack by checking rest of items
                    int add = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(GetItemsByRack(currentRack) + m_wine.RackItemWorkqueue.GetUnpresents(currentRack)) / GetItemsByRow()) * ITEM_HEIGHT);
                    treeHeight += add; // no need for height convertion
                    
                   
                   
                }
                //i:  don't care about items yet (add/remove)
            }


            // stage 2 : only items
            // LOGIC III :
            // please note: here is our first paint - problem is: that nothing is add in the rack
            // so rack is not drawned - so we need to check if it existe in another place
            // 1) find all current rack (stage 1)
            // 2) count items adds not present in any rack present (find all)
            // 3) regroup
            // 4) loop like stage 1 !!!
            
            m_itemsToDraw.Clear();
           
            
            for (int ia = 0; ia < m_wine.RackItemWorkqueue.Count; ia++)
            {
                if (m_wine.RackItemWorkqueue[ia].ItemType  == WorkqueueItemType.ADDED)
                {
                    // Only added slots are kept whose rack has no stored slot for this wine and
                    // which are not already stored; OnPaint draws these in its second pass.
                    if (!usedRack.Contains(m_wine.RackItemWorkqueue[ia].Item.Parent) && !m_wine.RackItems.Contains(m_wine.RackItemWorkqueue[ia].Item))
                    {
                        m_itemsToDraw.Add(m_wine.RackItemWorkqueue[ia].Item);
                    }
                }
            }

            // Both this loop and OnPaint start a new header whenever Parent changes, so the sort
            // must keep slots of one rack adjacent.
            m_itemsToDraw.Sort(new RackItemComparer());
            currentRack = null;
            for (int ia = 0; ia < m_itemsToDraw.Count; ia++)
            {
                if (((RackItem)m_itemsToDraw[ia]).Parent != currentRack)
                {
                    treeHeight += RACK_HEIGHT; // new rack!
                    currentRack = ((RackItem)m_itemsToDraw[ia]).Parent; // change current rack


                    // complete the current rack by checking rest of items
                    int add = Convert.ToInt32(Math.Ceiling(Convert.ToDouble(GetItemsByRack(currentRack, m_itemsToDraw)) / GetItemsByRow()) * ITEM_HEIGHT);
                    treeHeight += add; // no need for height convert

                }
                //i:  don't care about items yet (add/remove)
            }
            
            // stage done
           
            this.Height = treeHeight;
            
            this.Invalidate();
        }


        private int GetItemsByRack(Rack rack, ArrayList items)
        {
            int count = 0;
            for (int i = 0; i < items.Count; i++)
            {
                
                if (((RackItem)items[i]).Parent == rack) // need one name test first for rack and then bottle
                    count++;
            }

            return count;
        }

        private int GetItemsByRack(Rack rack)
        {
            int count = 0;
            for (int i = 0; i < m_wine.RackItems.Count; i++)
            {
                if (m_wine.RackItems[i].Parent == rack) // need one name test first for rack and then bottle
                    count++;
            }

            return count;
        }

        
        #endregion

        #endregion

        #region public properties
       
        public Rack SelectedRack { get { return m_activeRack; } }
        #endregion
    }
}
