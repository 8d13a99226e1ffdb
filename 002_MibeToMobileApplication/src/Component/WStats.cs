/*
 * Shows purchase and stock figures for one wine in a panel. The panel has a 20-pixel header row
 * with a title and a refresh button, a vertical scrollbar on the right, and an inner container of
 * six caption/value label rows. The constructor builds the controls, then fills the values with
 * BindStat; the refresh button recomputes them from the wine's current data. Resizing lays out the
 * scrollbar, container and value labels and recomputes the scroll range. Moving the scrollbar
 * slides the container up under the header.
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
	/// Description résumée de WStats.
	/// </summary>
	public class WStats : System.Windows.Forms.Panel
	{

		/// <summary>
		/// The wine whose rack items, purchases and prices feed BindStat.
		/// </summary>
		private Wine m_wine = null;
		private VScrollBar m_scroll = null;
		private OCLabel m_label = null;
		/// <summary>
		/// Holds every statistic row and is moved vertically to scroll them.
		/// </summary>
		private Panel m_container = null;
		/// <summary>
		/// Value labels of the second column, filled by BindStat.
		/// </summary>
		private Label lblBottlesBuy2 = null;
		private Label lblBottlesDrink2 = null;
		private Label lblBottlesCount2 = null;
		private Label lblAvgBuy2 = null;
		private Label lblSumBuy2 = null;
		private Label lblSumEstimate2 = null;
		private Button refreshButton = null;

		internal WStats(Wine wine)
		{
			m_wine = wine;

			CreateChildsControls();

			BindStat();
		}

		private void CreateChildsControls()
		{
			this.m_label = new OCLabel();
			this.m_label.Location = new System.Drawing.Point(3,0);
			this.m_label.Size = new Size(200,20);
			this.m_label.Font = Utility.GetThemeFontUnderline();
			this.m_label.Text = "Statistiques";

			this.refreshButton = new System.Windows.Forms.Button();
			this.refreshButton.Text = "Actualiser";
			this.refreshButton.Font = Utility.GetThemeFontRegular();
			// This uses the panel width at construction time; OnResize places the button again
			// with a 15-pixel margin.
			this.refreshButton.Location = new Point(this.Width-(this.refreshButton.Width+10), 0);			
			this.refreshButton.Click += new EventHandler(refreshButton_Click);
				
			this.m_scroll = new System.Windows.Forms.VScrollBar();
			this.m_scroll.ValueChanged += new EventHandler(m_scroll_ValueChanged);
				
			this.m_container = new Panel();
			this.m_container.Location = new System.Drawing.Point(2,20);
			// A provisional width taken from Utility.AvailableSize; EnsureControlsLocation later
			// sizes the container from the panel instead.
			this.m_container.Width = Utility.AvailableSize.Width - this.m_scroll.Width;

			// Controls added first sit higher in the z-order, so the scrollbar and title draw over
			// the container when it scrolls up into the header. BringToFront then puts the button
			// above everything.
			this.Controls.Add(this.m_scroll);
			this.Controls.Add(this.m_label);
			this.Controls.Add(refreshButton);
			this.Controls.Add(m_container);
			this.refreshButton.BringToFront();

			// Each row is 25 pixels high. Values start at x 170, right after the 170-wide caption,
			// and are 50 wide.
			int currentTop = 0;
			int col1Width = 170;
			int col2Left = 170;
			int col2Width = 50;

			#region Controles sur le container
			#region Nb bouteille achetés

			Label l1 = new Label();
			l1.Font = Utility.GetThemeFontRegular();
			l1.Location = new System.Drawing.Point(0,currentTop);
			l1.Width = col1Width;
			l1.Text = "Nombre de bouteilles achetées";
			this.m_container.Controls.Add(l1);

			this.lblBottlesBuy2 = new Label();
			this.lblBottlesBuy2.Font = Utility.GetThemeFontRegular();
			this.lblBottlesBuy2.Location = new System.Drawing.Point(col2Left,currentTop);
			this.lblBottlesBuy2.Width = col2Width;
			this.lblBottlesBuy2.Text = "";
			this.lblBottlesBuy2.TextAlign = ContentAlignment.TopRight;
			this.m_container.Controls.Add(lblBottlesBuy2);
			
			currentTop += 25;
			#endregion

			#region Nb bouteille bues

			Label l2 = new Label();
			l2.Font = Utility.GetThemeFontRegular();
			l2.Location = new System.Drawing.Point(0,currentTop);
			l2.Width = col1Width;
			l2.Text = "Nombre de bouteilles consommées";
			this.m_container.Controls.Add(l2);

			this.lblBottlesDrink2 = new Label();
			this.lblBottlesDrink2.Font = Utility.GetThemeFontRegular();
			this.lblBottlesDrink2.Location = new System.Drawing.Point(col2Left,currentTop);
			this.lblBottlesDrink2.Width = col2Width;
			this.lblBottlesDrink2.Text = "";
			this.lblBottlesDrink2.TextAlign = ContentAlignment.TopRight;
			this.m_container.Controls.Add(lblBottlesDrink2);
			
			currentTop += 25;
			#endregion

			#region Nb bouteille présent

			Label l3 = new Label();
			l3.Font = Utility.GetThemeFontRegular();
			l3.Location = new System.Drawing.Point(0,currentTop);
			l3.Width = col1Width;
			l3.Text = "Nombre de bouteilles en cave";
			this.m_container.Controls.Add(l3);

			this.lblBottlesCount2 = new Label();
			this.lblBottlesCount2.Font = Utility.GetThemeFontRegular();
			this.lblBottlesCount2.Location = new System.Drawing.Point(col2Left,currentTop);
			this.lblBottlesCount2.Width = col2Width;
			this.lblBottlesCount2.Text = "";
			this.lblBottlesCount2.TextAlign = ContentAlignment.TopRight;
			this.m_container.Controls.Add(lblBottlesCount2);
			
			currentTop += 25;
			#endregion

			#region Moyenne des achats

			Label l4 = new Label();
			l4.Font = Utility.GetThemeFontRegular();
			l4.Location = new System.Drawing.Point(0,currentTop);
			l4.Width = col1Width;
			l4.Text = "Moyenne des achats";
			this.m_container.Controls.Add(l4);

			this.lblAvgBuy2 = new Label();
			this.lblAvgBuy2.Font = Utility.GetThemeFontRegular();
			this.lblAvgBuy2.Location = new System.Drawing.Point(col2Left,currentTop);
			this.lblAvgBuy2.Width = col2Width;
			this.lblAvgBuy2.Text = "";
			this.lblAvgBuy2.TextAlign = ContentAlignment.TopRight;
			this.m_container.Controls.Add(lblAvgBuy2);
			
			currentTop += 25;
			#endregion

			#region Total des achats

			Label l5 = new Label();
			l5.Font = Utility.GetThemeFontRegular();
			l5.Location = new System.Drawing.Point(0,currentTop);
			l5.Width = col1Width;
			l5.Text = "Total des achats";
			this.m_container.Controls.Add(l5);

			this.lblSumBuy2 = new Label();
			this.lblSumBuy2.Font = Utility.GetThemeFontRegular();
			this.lblSumBuy2.Location = new System.Drawing.Point(col2Left,currentTop);
			this.lblSumBuy2.Width = col2Width;
			this.lblSumBuy2.Text = "";
			this.lblSumBuy2.TextAlign = ContentAlignment.TopRight;
			this.m_container.Controls.Add(lblSumBuy2);
			
			currentTop += 25;
			#endregion

			#region Estimation

			Label l6 = new Label();
			l6.Font = Utility.GetThemeFontRegular();
			l6.Location = new System.Drawing.Point(0,currentTop);
			l6.Width = col1Width;
			l6.Text = "Estimation";
			this.m_container.Controls.Add(l6);

			this.lblSumEstimate2 = new Label();
			this.lblSumEstimate2.Font = Utility.GetThemeFontRegular();
			this.lblSumEstimate2.Location = new System.Drawing.Point(col2Left,currentTop);
			this.lblSumEstimate2.Width = col2Width;
			this.lblSumEstimate2.Text = "";
			this.lblSumEstimate2.TextAlign = ContentAlignment.TopRight;
			this.m_container.Controls.Add(lblSumEstimate2);
			
			currentTop += 25;
			#endregion

			#endregion
			
			//Ajustement de la hauteur du container en fonction du nombre de controle ajouter
			this.m_container.Height = currentTop;
			// Six rows give a container 150 high, which sets the first scroll range.
			this.EnsureScrollBar();
		}

		private void EnsureControlsLocation()
		{
			// The container width follows the panel, and the scrollbar fills the height below the
			// 20-pixel header. Resetting Top puts the rows back at their unscrolled position.
			this.m_container.Width = Width - m_scroll.Width;
			this.m_scroll.Location = new Point(Width-m_scroll.Width, 20);
			this.m_scroll.Height = Height-20;	
			this.m_container.Top = 20;

			// Value labels are 50 wide, right-aligned, and placed at container width minus 60,
			// which leaves 10 pixels before the edge. With a container 227 wide they start at 167.
			this.refreshButton.Location = new Point(this.Width-(this.refreshButton.Width+15), 0);			
		
			//Repositionnement des label dans le scroll
			this.lblBottlesBuy2.Location = new Point(this.m_container.Width-60, this.lblBottlesBuy2.Top);
			this.lblBottlesCount2.Location = new Point(this.m_container.Width-60, this.lblBottlesCount2.Top);
			this.lblBottlesDrink2.Location = new Point(this.m_container.Width-60, this.lblBottlesDrink2.Top);
			this.lblAvgBuy2.Location = new Point(this.m_container.Width-60, this.lblAvgBuy2.Top);
			this.lblSumBuy2.Location = new Point(this.m_container.Width-60, this.lblSumBuy2.Top);
			this.lblSumEstimate2.Location = new Point(this.m_container.Width-60, this.lblSumEstimate2.Top);
		
		}

		private void BindStat()
		{
			// Bottles in stock are the rack places in use, unless the wine is managed manually, in
			// which case its stored bottle count is used.
			int bottleCount = m_wine.RackItems.Count;
			if(m_wine.ManualManagement)
			{
				bottleCount = m_wine.Bottles;
			}
			

			float sumPrice = 0;
			int consume = 0;
			int buyed = 0;
			// Each purchase entry must be a PurchaseSales, or the cast throws. The price is
			// weighted by bottles bought, so 6 bottles at 10 and 4 at 15 sum to 120.
			for(int i=0; i<m_wine.Purchases.Count; i++)
			{
				PurchaseSales sale = (PurchaseSales)m_wine.Purchases[i];
				
				consume += sale.ConsumeBottles;
				buyed += sale.PurchaseBottles;
				sumPrice += Convert.ToSingle(sale.PurchaseBottles)*sale.Price;
			}

			lblBottlesCount2.Text = bottleCount.ToString();
			lblBottlesDrink2.Text = consume.ToString();
			lblBottlesBuy2.Text = buyed.ToString();
			lblSumBuy2.Text = sumPrice.ToString("N") + " €";


			// Average price per bought bottle: in the example, 120 over 10 gives 12. With no
			// purchases a dash is shown instead of dividing by zero.
			if(buyed>0)
			{
				lblAvgBuy2.Text = Convert.ToDouble(sumPrice/buyed).ToString("N") + " €";
			}
			else
			{
				lblAvgBuy2.Text = "-";
			}

			// The estimate values every bottle in stock at the wine's evaluated price; the "N"
			// format follows the current culture.
			lblSumEstimate2.Text = Convert.ToDouble(bottleCount*m_wine.EvaluatePrice).ToString("N") + " €";

		}

		internal void RefreshControl()
		{
			// This only recomputes the scroll range; the displayed values change only through
			// BindStat.
			EnsureScrollBar();
		}

		internal void EnsureScrollBar()
		{
			// The range is the part of container plus header that does not fit. A 150-high
			// container in a 120-high panel gives 50; a panel 170 or more high gives 0.
			m_scroll.Maximum = Math.Max(0, m_container.Height + 20 - Height);
		}

		protected override void OnResize(EventArgs e)
		{
			base.OnResize (e);
			
			EnsureControlsLocation();
			// The layout and the range both depend on the new size.
			EnsureScrollBar();
		}


		private void m_scroll_ValueChanged(object sender, EventArgs e)
		{
			// The 20 keeps the rows below the header: a value of 30 puts the container at -10.
			m_container.Top = -m_scroll.Value+20;
		}

		private void refreshButton_Click(object sender, EventArgs e)
		{
			// Rereads the wine, so edits made elsewhere show up after a click.
			this.BindStat();
		}


	}
}
