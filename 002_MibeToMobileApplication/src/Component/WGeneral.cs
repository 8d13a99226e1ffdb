/*
 * Builds and runs a scrollable form panel for editing one wine's general details, with a fixed top
 * section, a row of lookup combos, and two sections that are built only when their headers are
 * clicked. The constructor lays out the fixed text boxes and row labels and subscribes one spy per
 * lookup kind to the application's active cellar. LoadHeaders must run next, once the panel has
 * its width; it adds the combos beside the labels and fills them from the cellar given to
 * SetCellar. Edits set the Changed flag; BindToWine copies the fields back into the wine and
 * clears the flag. Every section lives in one inner panel, which the vertical scroll bar slides up
 * and down.
 */
using System;

using System.Drawing;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application.Component
{
    /// <summary>
    /// An editor panel for one wine that holds no copy of its own: every value is read from the
    /// wine when a control is built and written back to it only by BindToWine.
    /// </summary>
    public class WGeneral : Panel
    {
        /// <summary>
        /// Left edge of the input column. Labels sit at x 0 with a width of 60, so inputs start 10
        /// pixels to their right. The same constant enters every ctlWidth sum.
        /// </summary>
        private const Int32 START_X = 70;

        /// <summary>
        /// Inner panel that holds every row. Scrolling moves this panel's Top rather than scrolling
        /// each child, so its Height must cover all sections that are currently built.
        /// </summary>
        private Panel m_container = null;
        private VScrollBar m_scroll = null;
        private Wine m_wine = null;
        private IApplication m_application = null;
        /// <summary>
        /// One spy per lookup kind. All of them are registered with the active cellar at
        /// construction, and each Change event refills the matching combo through ReloadComboItems.
        /// </summary>
        private DefaultSpy m_countrySpy = new DefaultSpy(ObjectType.Country);
        private DefaultSpy m_areaSpy = new DefaultSpy(ObjectType.Area);
        private DefaultSpy m_cepageSpy = new DefaultSpy(ObjectType.Cepage);
        private DefaultSpy m_appellationSpy = new DefaultSpy(ObjectType.Appellation);
        private DefaultSpy m_ownerSpy = new DefaultSpy(ObjectType.Owner);
        private DefaultSpy m_catSpy = new DefaultSpy(ObjectType.Category);
        private DefaultSpy m_bottleSpy = new DefaultSpy(ObjectType.Bottle);
        private DefaultSpy m_cltSpy = new DefaultSpy(ObjectType.Classement);
        private TextBox m_ref = null;
        private TextBox m_year = null;
        private TextBox m_name = null;
        private ComboBox m_owner = null;
        private ComboBox m_ap = null;
        private ComboBox m_cep = null;
        private ComboBox m_country = null;
        private ComboBox m_area = null;
        private ComboBox m_category = null;
        private ComboBox m_classification = null;
        private ComboBox m_color = null;
        private ComboBox m_bottle = null;
        private TextBox m_bestMin = null;
        private TextBox m_bestMax = null;
        private TextBox m_consumeMin = null;
        private TextBox m_consumeMax = null;
        private TextBox m_temp = null;
        private TextBox m_degree = null;
        private TextBox m_comment = null;
        private TextBox m_cuvee = null;
        private ComboBox m_note = null;
        private TextBox m_price = null;
        private TextBox m_evaluatePrice = null;
        /// <summary>
        /// Y position of the first lookup row, stored by CreateChildsControls. LoadHeaders then
        /// advances it by 25 for each combo it places, so each combo lands on the row of the label
        /// already drawn there.
        /// </summary>
        private Int32 m_headersTop = 0;
        private OCLabelTitle lblCla = null;
        private OCLabelTitle lblCons = null;
        /// <summary>
        /// Dirty flag. It is set by any edit handler once the initial values are loaded, and
        /// cleared only by BindToWine.
        /// </summary>
        private Boolean m_changed = false;
        private CommandButton m_cmdFind = null;
        private Line geoLine = null;
        private CommandButton m_assemblies = null;
        /// <summary>
        /// Cellar whose lists fill the combos. It stays null until SetCellar is called, and it is
        /// separate from the application's ActiveCellar that the spies are registered with.
        /// </summary>
        private Cellar m_cellar = null;

        /// <summary>
        /// The wine and application are stored before any controls are built, because
        /// CreateChildsControls reads the wine's fields and RegisterSpy reads the application's
        /// active cellar.
        /// </summary>
        public WGeneral(Wine wine, IApplication application)
        {
            this.m_wine = wine;
            this.m_application = application;

            this.CreateChildsControls();
            this.RegisterSpy();
        }

        /// <summary>
        /// Lays out the always-visible rows on 25-pixel steps, starting at y 0. Traced through:
        /// reference and year sit at 0, name at 25, the section title at 50, five label-only lookup
        /// rows at 75 to 175, cuvée at 200, and the two section headers at 225 and 250. That gives
        /// a container height of 275. The lookup rows get only labels here; LoadHeaders adds their
        /// combos later at the stored m_headersTop of 75.
        /// </summary>
        private void CreateChildsControls()
        {
            Single y = 0;

            this.m_scroll = new VScrollBar();
            // The scroll bar is sized from Utility.AvailableSize rather than from this panel,
            // because the panel's own size is not yet known at construction.
            this.m_scroll.Height = Utility.AvailableSize.Height;
            this.m_scroll.ValueChanged += new EventHandler(this.scroll_ValueChanged);
            this.m_scroll.Location = new Point(Utility.AvailableSize.Width - this.m_scroll.Width, 0);
            this.Controls.Add(this.m_scroll);

            this.m_container = new Panel();
            this.m_container.Size = new Size(Utility.AvailableSize.Width - this.m_scroll.Width - 3, Utility.AvailableSize.Height);
            this.m_container.Location = new Point(3, 0);
            this.Controls.Add(this.m_container);

            Label lbl = this.CreateLabel("Référence");
            lbl.Location = new Point(0, ((int) y + 2));
            lbl.Size = new Size(60, 16);
            this.m_container.Controls.Add(lbl);

            this.m_ref = new TextBox();
            this.m_ref.Font = Utility.GetThemeFontRegular();
            this.m_ref.Size = new Size(50, 20);
            this.m_ref.Location = new Point(START_X, ((int) y));
            this.m_container.Controls.Add(this.m_ref);

            this.m_cmdFind = new CommandButton();
            this.m_cmdFind.Image = AppHelper.GetImage("findinfo.gif");
            this.m_cmdFind.Size = new Size(16, 16);
            // The find button sits 6 pixels right of the 50-wide reference box. With START_X at 70
            // that is x 126, and 2 pixels lower so it centres on the 20-high text box.
            this.m_cmdFind.Location = new Point(this.m_ref.Left + this.m_ref.Width + 6,
                ((int) y + 2));
            this.m_container.Controls.Add(this.m_cmdFind);
            this.m_cmdFind.Click += new EventHandler(this.m_cmdFind_Click);

            lbl = this.CreateLabel("Année");
            lbl.Location = new Point(150, ((int) y + 2));
            lbl.Size = new Size(40, 16);
            this.m_container.Controls.Add(lbl);

            this.m_year = new TextBox();
            this.m_year.Font = Utility.GetThemeFontRegular();
            this.m_year.Size = new Size(30, 20);
            this.m_year.Location = new Point(190, ((int) y));
            this.m_container.Controls.Add(this.m_year);
            y += 25;

            lbl = this.CreateLabel("Nom");
            lbl.Location = new Point(0, ((int) y + 2));
            lbl.Size = new Size(60, 16);
            this.m_container.Controls.Add(lbl);

            this.m_name = new TextBox();
            this.m_name.Font = Utility.GetThemeFontRegular();
            this.m_name.Size = new Size(150, 20);
            this.m_name.Location = new Point(START_X, ((int) y));
            this.m_container.Controls.Add(this.m_name);
            y += 25;

            //Autres information
            Label l2 = new Label();
            l2.Text = "Autres informations";
            l2.Font = Utility.GetThemeFont();
            l2.ForeColor = Utility.GetForeColor();
            l2.Location = new Point(0, ((int) y));
            l2.Size = new Size(this.m_container.Width, 16);
            this.m_container.Controls.Add(l2);
            // AddTitleTheme returns a Line that is kept in geoLine, so EnsureControlLocation can
            // stretch it when the width changes.
            this.geoLine = Utility.AddTitleTheme(this.m_container, l2);
            y += 25;

            // Marks where the lookup combos will go. Only labels are added for these five rows
            // now, and the y steps below reserve their space.
            this.m_headersTop = ((int) y);

            lbl = this.CreateLabel("Proprietaire");
            lbl.Location = new Point(0, ((int) y + 2));
            lbl.Size = new Size(60, 16);
            this.m_container.Controls.Add(lbl);
            y += 25;

            lbl = this.CreateLabel("Pays");
            lbl.Location = new Point(0, ((int) y + 2));
            lbl.Size = new Size(60, 16);
            this.m_container.Controls.Add(lbl);
            y += 25;

            lbl = this.CreateLabel("Région");
            lbl.Location = new Point(0, ((int) y + 2));
            lbl.Size = new Size(60, 16);
            this.m_container.Controls.Add(lbl);
            y += 25;

            lbl = this.CreateLabel("Appellation");
            lbl.Location = new Point(0, ((int) y + 2));
            lbl.Size = new Size(60, 16);
            this.m_container.Controls.Add(lbl);
            y += 25;

            lbl = this.CreateLabel("Cépage");
            lbl.Location = new Point(0, ((int) y + 2));
            lbl.Size = new Size(60, 16);
            this.m_container.Controls.Add(lbl);
            y += 25;

            lbl = this.CreateLabel("Cuvée");
            lbl.Location = new Point(0, ((int) y + 2));
            lbl.Size = new Size(60, 16);
            this.m_container.Controls.Add(lbl);

            this.m_cuvee = new TextBox();
            this.m_cuvee.Font = Utility.GetThemeFontRegular();
            this.m_cuvee.Size = new Size(150, 20);
            this.m_cuvee.Location = new Point(START_X, ((int) y));
            this.m_container.Controls.Add(this.m_cuvee);
            y += 25;

            this.lblCla = new OCLabelTitle();
            this.lblCla.Click += new EventHandler(this.lblCla_Click);
            // The leading two characters of this text are removed when the section is first
            // expanded. Any change to this prefix must keep its length at 2, or the Substring in
            // EnsureClassificationControlCreated will cut into the title.
            this.lblCla.Text = "+ Classification et prix";
            this.lblCla.Font = Utility.GetThemeFont();
            this.lblCla.ForeColor = Utility.GetForeColor();
            this.lblCla.Location = new Point(0, ((int) y));
            this.lblCla.Size = new Size(this.m_container.Width, 20);
            this.m_container.Controls.Add(this.lblCla);
            y += 25;

            this.lblCons = new OCLabelTitle();
            this.lblCons.Text = "+ Conservation";
            this.lblCons.Font = Utility.GetThemeFont();
            this.lblCons.ForeColor = Utility.GetForeColor();
            this.lblCons.Location = new Point(0, ((int) y));
            this.lblCons.Size = new Size(this.m_container.Width, 20);
            this.m_container.Controls.Add(this.lblCons);
            this.lblCons.Click += new EventHandler(this.lblCons_Click);
            y += 25;

            // A year of 0 is treated as unknown and leaves the box empty instead of showing "0".
            // BindToWine turns an empty or unparsable box back into 0.
            if(this.m_wine.Year != 0)
            {
                this.m_year.Text = this.m_wine.Year.ToString();
            }
            this.m_name.Text = this.m_wine.Name;
            this.m_ref.Text = this.m_wine.Reference;
            this.m_cuvee.Text = this.m_wine.Cuvee;

            // Change handlers are attached only after the initial text is loaded, so filling the
            // form does not mark it as changed. The other builders use the same order.
            this.m_ref.TextChanged += new EventHandler(this._TextChanged);
            this.m_name.TextChanged += new EventHandler(this._TextChanged);
            this.m_year.TextChanged += new EventHandler(this._TextChanged);
            this.m_cuvee.TextChanged += new EventHandler(this._TextChanged);

            this.m_container.Height = ((int) y);
            // The scroll range is the amount by which the content overhangs the visible area, plus
            // 5 pixels of slack. For example, with the traced height of 275 and an available
            // height of 240, Maximum is 40. It is recomputed by EnsureScrollBar each time a
            // section grows the container.
            this.m_scroll.Maximum = this.m_container.Height - Utility.AvailableSize.Height + 5;
            this.m_scroll.Minimum = 0;
            this.m_scroll.SmallChange = 25;
        }

        /// <summary>
        /// Unregisters from the cellar that is ActiveCellar at the time of this call. It should
        /// therefore be called while the cellar that was active at construction is still the active
        /// one.
        /// </summary>
        internal void UnRegisterSpy()
        {
            this.m_application.ActiveCellar.UnRegisterSpy(this.m_countrySpy);
            this.m_application.ActiveCellar.UnRegisterSpy(this.m_areaSpy);
            this.m_application.ActiveCellar.UnRegisterSpy(this.m_cepageSpy);
            this.m_application.ActiveCellar.UnRegisterSpy(this.m_appellationSpy);
            this.m_application.ActiveCellar.UnRegisterSpy(this.m_ownerSpy);
            this.m_application.ActiveCellar.UnRegisterSpy(this.m_catSpy);
            this.m_application.ActiveCellar.UnRegisterSpy(this.m_bottleSpy);
            this.m_application.ActiveCellar.UnRegisterSpy(this.m_cltSpy);
        }

        /// <summary>
        /// Subscribes the eight spies to the active cellar, then wires their Change events. Each
        /// event reloads only the combo of its own kind.
        /// </summary>
        private void RegisterSpy()
        {
            this.m_application.ActiveCellar.RegisterSpy(this.m_countrySpy);
            this.m_application.ActiveCellar.RegisterSpy(this.m_appellationSpy);
            this.m_application.ActiveCellar.RegisterSpy(this.m_areaSpy);
            this.m_application.ActiveCellar.RegisterSpy(this.m_cepageSpy);
            this.m_application.ActiveCellar.RegisterSpy(this.m_ownerSpy);
            this.m_application.ActiveCellar.RegisterSpy(this.m_catSpy);
            this.m_application.ActiveCellar.RegisterSpy(this.m_bottleSpy);
            this.m_application.ActiveCellar.RegisterSpy(this.m_cltSpy);

            this.m_cltSpy.Change += new EventHandler(this.m_cltSpy_Change);
            this.m_bottleSpy.Change += new EventHandler(this.m_bottleSpy_Change);
            this.m_catSpy.Change += new EventHandler(this.m_catSpy_Change);
            this.m_countrySpy.Change += new EventHandler(this.m_countrySpy_Change);
            this.m_areaSpy.Change += new EventHandler(this.m_areaSpy_Change);
            this.m_cepageSpy.Change += new EventHandler(this.m_cepageSpy_Change);
            this.m_ownerSpy.Change += new EventHandler(this.m_ownerSpy_Change);
            this.m_appellationSpy.Change += new EventHandler(this.m_appellationSpy_Change);
        }

        /// <summary>
        /// Raised when the button beside the grape combo is clicked. The panel does not handle it
        /// further; listeners decide what to show.
        /// </summary>
        public event EventHandler RequestAssemblies;

        private void FireRequestAssemblies()
        {
            // The null check lets the button be clicked when nobody has subscribed.
            if(this.RequestAssemblies != null)
            {
                this.RequestAssemblies(this, EventArgs.Empty);
            }
        }

        private void m_cltSpy_Change(Object sender, EventArgs e)
        {
            this.ReloadComboItems(this.m_classification, ObjectType.Classement);
        }

        private void m_bottleSpy_Change(Object sender, EventArgs e)
        {
            this.ReloadComboItems(this.m_bottle, ObjectType.Bottle);
        }

        private void m_catSpy_Change(Object sender, EventArgs e)
        {
            this.ReloadComboItems(this.m_category, ObjectType.Category);
        }

        private void m_ownerSpy_Change(Object sender, EventArgs e)
        {
            this.ReloadComboItems(this.m_owner, ObjectType.Owner);
        }

        private void m_appellationSpy_Change(Object sender, EventArgs e)
        {
            this.ReloadComboItems(this.m_ap, ObjectType.Appellation);
        }

        private void m_cepageSpy_Change(Object sender, EventArgs e)
        {
            this.ReloadComboItems(this.m_cep, ObjectType.Cepage);
        }

        private void m_countrySpy_Change(Object sender, EventArgs e)
        {
            this.ReloadComboItems(this.m_country, ObjectType.Country);
        }

        private void m_areaSpy_Change(Object sender, EventArgs e)
        {
            this.ReloadComboItems(this.m_area, ObjectType.Area);
        }

        /// <summary>
        /// Refills a combo after its lookup list has changed in the cellar. The target can be null
        /// because the category, classification and bottle combos exist only after the
        /// classification section is expanded. Spy events before then are ignored. When an item
        /// past index 0 is selected, that object is passed along with the refill, in the same
        /// argument slot LoadHeaders uses for the wine's stored value. Otherwise null is passed.
        /// </summary>
        private void ReloadComboItems(ComboBox target, ObjectType type)
        {
            if(target == null)
            {
                return;
            }

            // Index 0 is handled like no selection, matching BindToWine, where an index below 1
            // stores null.
            if(target.SelectedIndex > 0)
            {
                BaseObject bobj = (BaseObject) target.Items[target.SelectedIndex];
                if(bobj != null)
                {
                    Utility.PushBaseItems(this.m_cellar, target, type, bobj, true);
                }
                else
                {
                    Utility.PushBaseItems(this.m_cellar, target, type, null, true);
                }
            }
            else
            {
                Utility.PushBaseItems(this.m_cellar, target, type, null, true);
            }
        }

        private Label CreateLabel(string text)
        {
            Label result = new Label();
            result.Text = text;
            result.Font = Utility.GetThemeFontRegular();
            return result;
        }

        /// <summary>
        /// Writes the form back into the wine. It reads the header combos, so LoadHeaders must have
        /// run first. Numbers are parsed with Utility.TryParse and a default of 0, so an empty or
        /// bad box yields 0. A combo on index 0 or with no selection (-1) stores null. Fields of a
        /// section that was never expanded are not touched, so the wine keeps its previous values
        /// for them. The dirty flag is cleared at the end.
        /// </summary>
        internal void BindToWine()
        {
            this.m_wine.Reference = this.m_ref.Text;
            this.m_wine.Name = this.m_name.Text;
            this.m_wine.Year = Utility.TryParse(this.m_year.Text,((UInt16)0));
            this.m_wine.Cuvee = this.m_cuvee.Text;

            if(this.m_owner.SelectedIndex < 1)
            {
                this.m_wine.Owner = null;
            }
            else
            {
                this.m_wine.Owner = (Owner)this.m_owner.Items[this.m_owner.SelectedIndex];
            }

            if(this.m_country.SelectedIndex < 1)
            {
                this.m_wine.Country = null;
            }
            else
            {
                this.m_wine.Country = (Country)this.m_country.Items[this.m_country.SelectedIndex];
            }

            if(this.m_area.SelectedIndex < 1)
            {
                this.m_wine.Area = null;
            }
            else
            {
                this.m_wine.Area = (Area)this.m_area.Items[this.m_area.SelectedIndex];
            }

            if(this.m_ap.SelectedIndex < 1)
            {
                this.m_wine.Appellation = null;
            }
            else
            {
                this.m_wine.Appellation = (Name)this.m_ap.Items[this.m_ap.SelectedIndex];
            }

            if(this.m_cep.SelectedIndex < 1)
            {
                this.m_wine.Cepage = null;
            }
            else
            {
                this.m_wine.Cepage = (TypeOfWine)this.m_cep.Items[this.m_cep.SelectedIndex];
            }

            // Only the sections that were built are written back. Their controls are null
            // otherwise.
            if(this.m_classificationCtlCreated == true)
            {
                if(this.m_category.SelectedIndex < 1)
                {
                    this.m_wine.Category = null;
                }
                else
                {
                    this.m_wine.Category = (Category)this.m_category.Items[this.m_category.SelectedIndex];
                }

                if(this.m_classification.SelectedIndex < 1)
                {
                    this.m_wine.Classification = null;
                }
                else
                {
                    this.m_wine.Classification = (Classification)this.m_classification.Items[this.m_classification.SelectedIndex];
                }

                if(this.m_bottle.SelectedIndex < 1)
                {
                    this.m_wine.BottleType = null;
                }
                else
                {
                    this.m_wine.BottleType = (BottleType)this.m_bottle.Items[this.m_bottle.SelectedIndex];
                }

                this.m_wine.WineColor = Utility.GetColorType(this.m_color);
                this.m_wine.BuyPrice = Utility.TryParse(this.m_price.Text, 0f);
                this.m_wine.EvaluatePrice = Utility.TryParse(this.m_evaluatePrice.Text, 0f);
            }

            if(this.m_conservationCtlCreated == true)
            {
                this.m_wine.ConsumeMin = Utility.TryParse(this.m_consumeMin.Text, ((UInt16)0));
                this.m_wine.ConsumeMax = Utility.TryParse(this.m_consumeMax.Text, ((UInt16)0));
                this.m_wine.BestMin = Utility.TryParse(this.m_bestMin.Text, ((UInt16)0));
                this.m_wine.BestMax = Utility.TryParse(this.m_bestMax.Text, ((UInt16)0));
                // The note combo's index is the star count itself, because its items run from 0 to
                // 5 stars in order.
                this.m_wine.GeneralNote = Convert.ToByte(this.m_note.SelectedIndex);
                this.m_wine.Degree = Utility.TryParse(this.m_degree.Text, 0f);
                this.m_wine.Temperature = Utility.TryParse(this.m_temp.Text, ((Byte)0));
                this.m_wine.Comment = this.m_comment.Text;
                // When manual management is off, the bottle box holds the rack item count, and
                // that count is still saved into Bottles here.
                this.m_wine.ManualManagement = this.m_manualManagement.Checked;
                this.m_wine.Bottles = Utility.TryParse(this.m_bottles.Text, ((UInt16)0));
            }

            this.Changed = false;
        }

        /// <summary>
        /// Shows the wine's stored Bottles count even when manual management is off. RefreshBottles
        /// shows the rack count in that case.
        /// </summary>
        internal void BindBottles()
        {
            if(this.m_conservationCtlCreated == true)
            {
                this.m_bottles.Text = this.m_wine.Bottles.ToString();
            }
        }

        internal Boolean Changed
        {
            get{return this.m_changed;}
            // Only stores the value. Nothing else is notified when the flag flips.
            set
            {
                if(this.m_changed != value)
                {
                    this.m_changed = value;
                }
            }
        }

        private void BindList()
        {

        }

        /// <summary>
        /// Adds the five lookup combos on the rows labelled in CreateChildsControls and fills them
        /// from m_cellar, passing the wine's current value for each. The combo width is this
        /// panel's width minus the label column, the scroll bar and a 10-pixel margin. For example,
        /// a width of 240 and a scroll width of 13 give 240 - 93 = 147. It uses this.Width, so the
        /// panel must be sized before the call.
        /// </summary>
        internal void LoadHeaders()
        {
            Int32 ctlWidth = this.Width - (START_X + this.m_scroll.Width + 10);
            this.m_owner = new ComboBox();
            this.m_owner.Font = Utility.GetThemeFontRegular();
            this.m_owner.Size = new Size(ctlWidth, 20);
            this.m_owner.Location = new Point(START_X, this.m_headersTop);
            this.m_container.Controls.Add(this.m_owner);
            this.m_headersTop += 25;

            this.m_country = new ComboBox();
            this.m_country.Font = Utility.GetThemeFontRegular();
            this.m_country.Size = new Size(ctlWidth, 20);
            this.m_country.Location = new Point(START_X, this.m_headersTop);
            this.m_container.Controls.Add(this.m_country);
            this.m_headersTop += 25;

            this.m_area = new ComboBox();
            this.m_area.Font = Utility.GetThemeFontRegular();
            this.m_area.Size = new Size(ctlWidth, 20);
            this.m_area.Location = new Point(START_X, this.m_headersTop);
            this.m_container.Controls.Add(this.m_area);
            this.m_headersTop += 25;

            this.m_ap = new ComboBox();
            this.m_ap.Font = Utility.GetThemeFontRegular();
            this.m_ap.Size = new Size(ctlWidth, 20);
            this.m_ap.Location = new Point(START_X, this.m_headersTop);
            this.m_container.Controls.Add(this.m_ap);
            this.m_headersTop += 25;

            this.m_cep = new ComboBox();
            this.m_cep.Font = Utility.GetThemeFontRegular();
            // The grape combo is narrowed twice, by 20 here and by 16 below, to leave room for the
            // assemblies button. With ctlWidth 147 it ends at 111 wide, and the button goes at 70
            // + 111 + 2 = 183.
            this.m_cep.Size = new Size(ctlWidth - 20, 20);
            this.m_cep.Location = new Point(START_X, this.m_headersTop);

            this.m_container.Controls.Add(this.m_cep);
            this.m_cep.Width -= 16;
            this.m_assemblies = new CommandButton();
            this.m_assemblies.Image = AppHelper.GetImage("asm.gif");
            this.m_assemblies.Size = new Size(16, 16);
            this.m_assemblies.Location = new Point(this.m_cep.Left + this.m_cep.Width + 2, this.m_headersTop + 2);
            this.m_container.Controls.Add(this.m_assemblies);
            this.m_assemblies.Click += new EventHandler(this.AssembliesClick);
            this.m_headersTop += 25;

            //Chargement des items
            Utility.PushBaseItems(this.m_cellar, this.m_owner, ObjectType.Owner, this.m_wine.Owner, true);
            Utility.PushBaseItems(this.m_cellar, this.m_country, ObjectType.Country, this.m_wine.Country, true);
            Utility.PushBaseItems(this.m_cellar, this.m_area, ObjectType.Area, this.m_wine.Area, true);
            Utility.PushBaseItems(this.m_cellar, this.m_ap, ObjectType.Appellation, this.m_wine.Appellation, true);
            Utility.PushBaseItems(this.m_cellar, this.m_cep, ObjectType.Cepage, this.m_wine.Cepage, true);

            // Selection handlers are attached after the combos are filled, so loading the wine's
            // values does not set Changed.
            this.m_cep.SelectedIndexChanged += new EventHandler(this._TextChanged);
            this.m_ap.SelectedIndexChanged += new EventHandler(this._TextChanged);
            this.m_country.SelectedIndexChanged += new EventHandler(this._TextChanged);
            this.m_area.SelectedIndexChanged += new EventHandler(this._TextChanged);
            this.m_owner.SelectedIndexChanged += new EventHandler(this._TextChanged);
        }

        /// <summary>
        /// Replacing the cellar does not refill combos that already exist. Only later fills and
        /// reloads read the new m_cellar.
        /// </summary>
        public void SetCellar(Cellar cellar)
        {
            if(cellar != this.m_cellar)
            {
                this.m_cellar = cellar;
                this.BindList();
            }
        }

        /// <summary>
        /// Slides the inner panel up by the scroll value. A value of 40 puts its Top at -40, hiding
        /// the first 40 pixels.
        /// </summary>
        private void scroll_ValueChanged(Object sender, EventArgs e)
        {
            this.m_container.Top = -this.m_scroll.Value;
        }

        private void lblCla_Click(Object sender, EventArgs e)
        {
            this.EnsureClassificationControlCreated((OCLabelTitle)sender);
        }

        private Boolean m_classificationCtlCreated = false;
        private Panel m_classPanel = null;

        /// <summary>
        /// Builds the classification and price section the first time its header is clicked; later
        /// clicks do nothing because of the flag. Rows step by 25: category, colour,
        /// classification, bottle, then price and estimate together. That makes the panel 125 high,
        /// although it is first created 300 high. The container grows by the same 125, the
        /// conservation header and any conservation panel are pushed below it, and the view scrolls
        /// to just above the new rows.
        /// </summary>
        private void EnsureClassificationControlCreated(OCLabelTitle label)
        {
            if(this.m_classificationCtlCreated == false)
            {
                this.m_classificationCtlCreated = true;
                this.SetCursor(true);
                Int32 ctlWidth = this.Width - (WGeneral.START_X + this.m_scroll.Width + 10);
                // Drops the two-character prefix from the header text, so the expanded header no
                // longer shows it.
                label.Text = label.Text.Substring(2);
                label.Invalidate();

                Double y = 0;

                this.m_classPanel = new Panel();
                this.m_classPanel.Location = new Point(0, this.GetClassificationTop());
                this.m_classPanel.Size = this.GetClassificationSize();
                this.m_container.Controls.Add(this.m_classPanel);

                Label lbl = this.CreateLabel("Catégorie");
                lbl.Location = new Point(0, ((int) y + 2));
                lbl.Size = new Size(60, 16);
                this.m_classPanel.Controls.Add(lbl);

                this.m_category = new ComboBox();
                this.m_category.Font = Utility.GetThemeFontRegular();
                this.m_category.Size = new Size(ctlWidth, 20);
                this.m_category.Location = new Point(START_X, ((int) y));
                this.m_classPanel.Controls.Add(this.m_category);
                y += 25;

                lbl = this.CreateLabel("Couleur");
                lbl.Location = new Point(0, ((int) y + 2));
                lbl.Size = new Size(60, 16);
                this.m_classPanel.Controls.Add(lbl);

                this.m_color = new ComboBox();
                this.m_color.Font = Utility.GetThemeFontRegular();
                this.m_color.Size = new Size(ctlWidth, 20);
                this.m_color.Location = new Point(START_X, ((int) y));
                this.m_classPanel.Controls.Add(this.m_color);
                y += 25;

                lbl = this.CreateLabel("Classement");
                lbl.Location = new Point(0, ((int) y + 2));
                lbl.Size = new Size(60, 16);
                this.m_classPanel.Controls.Add(lbl);

                this.m_classification = new ComboBox();
                this.m_classification.Font = Utility.GetThemeFontRegular();
                this.m_classification.Size = new Size(ctlWidth, 20);
                this.m_classification.Location = new Point(START_X, ((int) y));
                this.m_classPanel.Controls.Add(this.m_classification);
                y += 25;

                lbl = this.CreateLabel("Bouteille");
                lbl.Location = new Point(0, ((int) y + 2));
                lbl.Size = new Size(60, 16);
                this.m_classPanel.Controls.Add(lbl);

                this.m_bottle = new ComboBox();
                this.m_bottle.Font = Utility.GetThemeFontRegular();
                this.m_bottle.Size = new Size(ctlWidth, 20);
                this.m_bottle.Location = new Point(START_X, ((int) y));
                this.m_classPanel.Controls.Add(this.m_bottle);
                y += 25;

                lbl = this.CreateLabel("Prix");
                lbl.Location = new Point(0, ((int) y + 2));
                lbl.Size = new Size(60, 16);
                this.m_classPanel.Controls.Add(lbl);

                this.m_price = new TextBox();
                this.m_price.Font = Utility.GetThemeFontRegular();
                this.m_price.Size = new Size(40, 20);
                this.m_price.Location = new Point(START_X, ((int) y));
                this.m_classPanel.Controls.Add(this.m_price);

                lbl = this.CreateLabel("Estimation");
                lbl.Location = new Point(120, ((int) y + 2));
                lbl.Size = new Size(60, 16);
                this.m_classPanel.Controls.Add(lbl);

                this.m_evaluatePrice = new TextBox();
                this.m_evaluatePrice.Font = Utility.GetThemeFontRegular();
                this.m_evaluatePrice.Size = new Size(40, 20);
                this.m_evaluatePrice.Location = new Point(180, ((int) y));
                this.m_classPanel.Controls.Add(this.m_evaluatePrice);
                y += 25;

                //Chargement des items
                Utility.PushBaseItems(this.m_cellar, this.m_category, ObjectType.Category, this.m_wine.Category, true);
                Utility.PushBaseItems(this.m_cellar, this.m_bottle, ObjectType.Bottle, this.m_wine.BottleType, true);
                Utility.PushBaseItems(this.m_cellar, this.m_classification,
                    ObjectType.Classement, this.m_wine.Classification, true);
                Utility.PushColorType(this.m_color, this.m_wine.WineColor);

                // A zero price is shown as an empty box. BindToWine parses an empty box back to 0.
                if(this.m_wine.BuyPrice != 0)
                {
                    this.m_price.Text = this.m_wine.BuyPrice.ToString();
                }

                if(this.m_wine.EvaluatePrice != 0)
                {
                    this.m_evaluatePrice.Text = this.m_wine.EvaluatePrice.ToString();
                }

                this.m_price.TextChanged += new EventHandler(this._TextChanged);
                this.m_evaluatePrice.TextChanged += new EventHandler(this._TextChanged);
                this.m_category.SelectedIndexChanged += new EventHandler(this._TextChanged);
                this.m_bottle.SelectedIndexChanged += new EventHandler(this._TextChanged);
                this.m_classification.SelectedIndexChanged += new EventHandler(this._TextChanged);
                this.m_color.SelectedIndexChanged += new EventHandler(this._TextChanged);

                this.m_classPanel.Height = ((Int32) y);
                this.m_container.Height += ((Int32) y);
                // Moves the conservation header below the new panel. If the conservation section
                // was expanded first, its panel is moved along, 5 pixels under the header, so the
                // sections do not overlap.
                this.lblCons.Top = this.m_classPanel.Bottom;
                if(this.m_consPanel != null)
                {
                    this.m_consPanel.Top = this.lblCons.Bottom + 5;
                }

                this.EnsureScrollBar();
                // Scrolls to 30 pixels above the new panel. Math.Min keeps the value within
                // Maximum, because a ScrollBar throws ArgumentOutOfRangeException for a value
                // above it. For example, a panel top of 250 and a Maximum of 165 give 165.
                this.m_scroll.Value = Math.Min(this.m_scroll.Maximum, this.m_classPanel.Top - 30);
                this.SetCursor(false);
            }
        }

        private Size GetClassificationSize()
        {
            return new Size(this.m_container.Width, 300);
        }

        private Int32 GetClassificationTop()
        {
            return this.lblCla.Top + this.lblCla.Height + 5;
        }

        /// <summary>
        /// DoEvents lets the cursor change be processed right away, before the section build that
        /// follows, rather than after it.
        /// </summary>
        private void SetCursor(Boolean wait)
        {
            if(wait)
            {
                Cursor.Current = Cursors.WaitCursor;
            }
            else
            {
                Cursor.Current = Cursors.Default;
            }
            System.Windows.Forms.Application.DoEvents();
        }

        private void lblCons_Click(Object sender, EventArgs e)
        {
            this.EnsureConservationControlCreated((OCLabelTitle)sender);
        }

        private Size GetConservationSize()
        {
            return new Size(this.m_container.Width, 300);
        }

        private Int32 GetConservationTop()
        {
            return this.lblCons.Top + this.lblCons.Height + 5;
        }

        private Boolean m_conservationCtlCreated = false;
        private Panel m_consPanel = null;
        private CheckBox m_manualManagement = null;
        private TextBox m_bottles = null;

        /// <summary>
        /// Builds the conservation section the first time its header is clicked. It is placed 5
        /// pixels under the conservation header's current Top, so it follows the classification
        /// panel when that one exists. Rows: drink from and to (0), peak from and to (25),
        /// temperature, degree and note (50), manual flag and bottle count (75), and a 40-high
        /// comment (100). The comment row steps by 45, so the panel height and the container growth
        /// are 145.
        /// </summary>
        private void EnsureConservationControlCreated(OCLabelTitle label)
        {
            if(this.m_conservationCtlCreated == false)
            {
                this.m_conservationCtlCreated = true;
                this.SetCursor(true);
                label.Text = label.Text.Substring(2);
                label.Invalidate();

                Double y = 0;

                this.m_consPanel = new Panel();
                this.m_consPanel.Location = new Point(0, this.GetConservationTop());
                this.m_consPanel.Size = this.GetConservationSize();
                this.m_container.Controls.Add(this.m_consPanel);

                Label lbl = this.CreateLabel("Boire de ");
                lbl.Location = new Point(0, ((int) y + 2));
                lbl.Size = new Size(60, 16);
                this.m_consPanel.Controls.Add(lbl);

                this.m_consumeMin = new TextBox();
                this.m_consumeMin.Font = Utility.GetThemeFontRegular();
                this.m_consumeMin.Size = new Size(40, 20);
                this.m_consumeMin.Location = new Point(START_X, ((int) y));
                this.m_consPanel.Controls.Add(this.m_consumeMin);

                lbl = this.CreateLabel("à");
                lbl.Location = new Point(120, ((int) y + 2));
                lbl.Size = new Size(15, 16);
                this.m_consPanel.Controls.Add(lbl);

                this.m_consumeMax = new TextBox();
                this.m_consumeMax.Font = Utility.GetThemeFontRegular();
                this.m_consumeMax.Size = new Size(40, 20);
                this.m_consumeMax.Location = new Point(150, ((int) y));
                this.m_consPanel.Controls.Add(this.m_consumeMax);
                y += 25;

                lbl = this.CreateLabel("Apogée de ");
                lbl.Location = new Point(0, ((int) y + 2));
                lbl.Size = new Size(60, 16);
                this.m_consPanel.Controls.Add(lbl);

                this.m_bestMin = new TextBox();
                this.m_bestMin.Font = Utility.GetThemeFontRegular();
                this.m_bestMin.Size = new Size(40, 20);
                this.m_bestMin.Location = new Point(START_X, ((int) y));
                this.m_consPanel.Controls.Add(this.m_bestMin);

                lbl = this.CreateLabel("à");
                lbl.Location = new Point(120, ((int) y + 2));
                lbl.Size = new Size(15, 16);
                this.m_consPanel.Controls.Add(lbl);

                this.m_bestMax = new TextBox();
                this.m_bestMax.Font = Utility.GetThemeFontRegular();
                this.m_bestMax.Size = new Size(40, 20);
                this.m_bestMax.Location = new Point(150, ((int) y));
                this.m_consPanel.Controls.Add(this.m_bestMax);
                y += 25;

                lbl = this.CreateLabel("T°");
                lbl.Location = new Point(0, ((int) y + 2));
                lbl.Size = new Size(20, 16);
                this.m_consPanel.Controls.Add(lbl);

                this.m_temp = new TextBox();
                this.m_temp.Font = Utility.GetThemeFontRegular();
                this.m_temp.Size = new Size(20, 20);
                this.m_temp.Location = new Point(20, ((int) y));
                this.m_consPanel.Controls.Add(this.m_temp);

                lbl = this.CreateLabel("Degré");
                lbl.Location = new Point(45, ((int) y + 2));
                lbl.Size = new Size(30, 16);
                this.m_consPanel.Controls.Add(lbl);

                this.m_degree = new TextBox();
                this.m_degree.Font = Utility.GetThemeFontRegular();
                this.m_degree.Size = new Size(30, 20);
                this.m_degree.Location = new Point(80, ((int) y));
                this.m_consPanel.Controls.Add(this.m_degree);

                lbl = this.CreateLabel("Note");
                lbl.Location = new Point(120, ((int) y + 2));
                lbl.Size = new Size(30, 16);
                this.m_consPanel.Controls.Add(lbl);

                this.m_note = new ComboBox();
                this.m_note.Font = Utility.GetThemeFontRegular();
                this.m_note.Size = new Size(WGeneral.START_X, 20);
                this.m_note.Location = new Point(150, ((int) y));
                this.m_consPanel.Controls.Add(this.m_note);

                // Adds six items, "0 etoile" to "5 etoiles", with a plural only above 1. Each
                // item's index therefore equals its star count.
                for(Int32 i = 0; i < 6; i++)
                {
                    this.m_note.Items.Add(i.ToString() + " etoile" + ((i > 1)?"s":""));
                }

                y += 25;

                this.m_manualManagement = new CheckBox();
                this.m_manualManagement.Location = new Point(0, ((int) y + 2));
                this.m_manualManagement.Size = new Size(120, 16);
                this.m_manualManagement.Text = "Gestion manuelle";
                this.m_manualManagement.Font = Utility.GetThemeFontRegular();
                this.m_consPanel.Controls.Add(this.m_manualManagement);

                lbl = this.CreateLabel("Bouteilles");
                lbl.Location = new Point(125, ((int) y + 2));
                lbl.Size = new Size(60, 16);
                this.m_consPanel.Controls.Add(lbl);

                this.m_bottles = new TextBox();
                this.m_bottles.Font = Utility.GetThemeFontRegular();
                this.m_bottles.Size = new Size(30, 16);
                this.m_bottles.TextAlign = HorizontalAlignment.Center;
                this.m_bottles.Location = new Point(190, ((int) y));
                this.m_consPanel.Controls.Add(this.m_bottles);

                y += 25;

                lbl = this.CreateLabel("Comment.");
                lbl.Location = new Point(0, ((int) y + 2));
                lbl.Size = new Size(60, 16);
                this.m_consPanel.Controls.Add(lbl);

                this.m_comment = new TextBox();
                this.m_comment.Font = Utility.GetThemeFontRegular();
                this.m_comment.Multiline = true;
                this.m_comment.Size = new Size(
                    this.Width - (WGeneral.START_X + this.m_scroll.Width + 10),
                    40);
                this.m_comment.Location = new Point(START_X, ((int) y));
                this.m_consPanel.Controls.Add(this.m_comment);
                y += 45;

                if(this.m_wine.ConsumeMin != 0)
                {
                    this.m_consumeMin.Text = this.m_wine.ConsumeMin.ToString();
                }

                if(this.m_wine.ConsumeMax != 0)
                {
                    this.m_consumeMax.Text = this.m_wine.ConsumeMax.ToString();
                }

                if(this.m_wine.BestMin != 0)
                {
                    this.m_bestMin.Text = this.m_wine.BestMin.ToString();
                }

                if(this.m_wine.BestMax != 0)
                {
                    this.m_bestMax.Text = this.m_wine.BestMax.ToString();
                }

                if(this.m_wine.Temperature != 0)
                {
                    this.m_temp.Text = this.m_wine.Temperature.ToString();
                }

                if(this.m_wine.Degree != 0f)
                {
                    this.m_degree.Text = this.m_wine.Degree.ToString();
                }

                this.m_comment.Text = this.m_wine.Comment;

                // Values of 6 or more would be out of range for the six note items, so they leave
                // the combo unselected.
                if(this.m_wine.GeneralNote < 6)
                {
                    this.m_note.SelectedIndex = this.m_wine.GeneralNote;
                }

                this.m_manualManagement.Checked = this.m_wine.ManualManagement;
                // The bottle count can be edited only under manual management. Otherwise it shows
                // how many rack items the wine has.
                this.m_bottles.Enabled = this.m_wine.ManualManagement;
                this.m_bottles.Text = (this.m_wine.ManualManagement == true)?
                    this.m_wine.Bottles.ToString():
                    this.m_wine.RackItems.Count.ToString();

                this.m_bottles.TextChanged += new EventHandler(this._TextChanged);
                this.m_comment.TextChanged += new EventHandler(this._TextChanged);
                this.m_temp.TextChanged += new EventHandler(this._TextChanged);
                this.m_degree.TextChanged += new EventHandler(this._TextChanged);
                this.m_bestMax.TextChanged += new EventHandler(this._TextChanged);
                this.m_bestMin.TextChanged += new EventHandler(this._TextChanged);
                this.m_consumeMin.TextChanged += new EventHandler(this._TextChanged);
                this.m_consumeMax.TextChanged += new EventHandler(this._TextChanged);
                this.m_note.SelectedIndexChanged += new EventHandler(this._TextChanged);
                // The checkbox uses its own handler, which also rewrites the bottle count. It
                // still ends by setting Changed.
                this.m_manualManagement.CheckStateChanged += new EventHandler(this.CheckStateChanged);

                this.m_consPanel.Height = ((Int32) y);
                this.m_container.Height += ((Int32) y);
                this.EnsureScrollBar();
                // Scrolls toward the panel's bottom edge. The Math.Min cap keeps the value within
                // the scroll bar's range.
                this.m_scroll.Value = Math.Min(this.m_scroll.Maximum, this.m_consPanel.Bottom);
                this.SetCursor(false);
            }
        }

        /// <summary>
        /// Updates the displayed count with the same rule used at construction: stored Bottles
        /// under manual management, otherwise the rack item count. It does nothing before the
        /// section is built.
        /// </summary>
        internal void RefreshBottles()
        {
            if(this.m_conservationCtlCreated == true)
            {
                this.m_bottles.Text = (this.m_wine.ManualManagement == true)?
                    this.m_wine.Bottles.ToString():
                    this.m_wine.RackItems.Count.ToString();
            }
        }

        /// <summary>
        /// Resizing changes how much of the container fits, so the scroll range is recomputed from
        /// the new height.
        /// </summary>
        internal void SetNewHeight(Int32 value)
        {
            this.m_scroll.Height = value;
            this.Height = value;
            this.EnsureScrollBar();
        }

        /// <summary>
        /// The container fills the width left of the scroll bar, and the bar is moved to the new
        /// right edge. The inputs are then resized by EnsureControlLocation.
        /// </summary>
        internal void SetNewWidth(Int32 value)
        {
            this.Width = value;
            Utility.SetControlWidth(this.m_container, this.Width - this.m_scroll.Width);
            this.m_scroll.Location = new Point(this.Width - this.m_scroll.Width, this.m_scroll.Top);
            this.EnsureControlLocation();

        }

        /// <summary>
        /// Reapplies the width rules of the builders: ctlWidth for most inputs, 20 less for the
        /// grape combo, and the full container width for the title line and the two section
        /// headers. The combos of the unbuilt sections are still null here, and they are passed to
        /// Utility.SetControlWidth as they are.
        /// </summary>
        private void EnsureControlLocation()
        {
            Int32 ctlWidth = this.Width - (WGeneral.START_X + this.m_scroll.Width + 10);
            Int32 newWidth = this.Width - this.m_scroll.Width;
            Utility.SetControlWidth(this.m_name, ctlWidth);
            Utility.SetControlWidth(this.m_cuvee, ctlWidth);
            Utility.SetControlWidth(this.m_owner, ctlWidth);
            Utility.SetControlWidth(this.m_country, ctlWidth);
            Utility.SetControlWidth(this.m_area, ctlWidth);
            Utility.SetControlWidth(this.m_ap, ctlWidth);
            Utility.SetControlWidth(this.m_cep, ctlWidth - 20);
            Utility.SetControlWidth(this.geoLine, newWidth);
            Utility.SetControlWidth(this.lblCla, newWidth);
            Utility.SetControlWidth(this.lblCons, newWidth);

            // The assemblies button exists only after LoadHeaders, so it is repositioned after the
            // grape combo only when it exists.
            if(this.m_assemblies != null)
            {
                this.m_assemblies.Location = new Point(this.m_cep.Left + this.m_cep.Width + 2, this.m_cep.Top + 2);
            }

            Utility.SetControlWidth(this.m_category, ctlWidth);
            Utility.SetControlWidth(this.m_color, ctlWidth);
            Utility.SetControlWidth(this.m_classification, ctlWidth);
            Utility.SetControlWidth(this.m_bottle, ctlWidth);

            Utility.SetControlWidth(this.m_comment, ctlWidth);
        }

        /// <summary>
        /// Called with the visible screen area. It looks for the focused control among the
        /// container's direct children first, then in the conservation panel, then in the
        /// classification panel. It stops at the first one that has a focused child, whether or not
        /// it scrolled.
        /// </summary>
        internal  void EnsureFocusedControlVisible(Rectangle bounds)
        {
            Boolean b = this.EnsureVisible(this.m_container, bounds);
            if(b == false && this.m_conservationCtlCreated == true)
            {
                b = this.EnsureVisible(this.m_consPanel, bounds);
            }

            if(b == false && this.m_classificationCtlCreated == true)
            {
                b = this.EnsureVisible(this.m_classPanel, bounds);
            }
        }

        /// <summary>
        /// Converts the focused control's top-left corner to screen coordinates. If that point
        /// falls outside the given bounds, it scrolls down 80 pixels, capped at Maximum. It returns
        /// true whenever a focused child was found, so a control above the view causes a downward
        /// scroll as well.
        /// </summary>
        private Boolean EnsureVisible(Control parent, Rectangle bounds)
        {
            Control ctl = this.GetActiveControl(parent);
            if(ctl != null)
            {
                Point topLeft = parent.PointToScreen(ctl.Location);
                if(!bounds.Contains(topLeft.X, topLeft.Y))
                {
                    this.m_scroll.Value = Math.Min(this.m_scroll.Maximum, this.m_scroll.Value + 80);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// Checks only the direct children of the parent, not nested controls. The two section
        /// panels are therefore searched by separate calls.
        /// </summary>
        private Control GetActiveControl(Control parent)
        {
            for(Int32 i = 0; i < parent.Controls.Count; i++)
            {
                if(parent.Controls[i].Focused == true)
                {
                    return parent.Controls[i];
                }
            }
            return null;

        }

        /// <summary>
        /// Uses the panel's current Height rather than the available size used at construction. For
        /// example, a 420-high container in a 240-high panel gives a Maximum of 185.
        /// </summary>
        private void EnsureScrollBar()
        {
            this.m_scroll.Maximum = this.m_container.Height - this.Height + 5;
        }

        /// <summary>
        /// Shared handler for every text and selection change after loading. It only sets the dirty
        /// flag.
        /// </summary>
        private void _TextChanged(Object sender, EventArgs e)
        {
            this.Changed = true;
        }

        private void m_cmdFind_Click(Object sender, EventArgs e)
        {
            // Trimmed and lower-cased so the search ignores case and surrounding spaces. A blank
            // entry shows a warning instead of searching.
            String reference = this.m_ref.Text.Trim().ToLower();
            if(reference == String.Empty)
            {
                Utility.ShowWarningMessage("Veuillez entrer une référence");
            }
            else
            {
                this.SearchAndFillFields(reference);
            }
        }

        /// <summary>
        /// Scans the active cellar's wine collection in order and fills the form from the first
        /// wine whose trimmed, lower-cased reference matches. The header combos are used, so
        /// LoadHeaders must have run. Zero numbers, and notes outside 1 to 5, leave the current box
        /// content as it is. Fields of unbuilt sections are skipped. The handlers are already
        /// attached, so a match marks the form Changed. The cursor and animation are reset before
        /// either result message is shown.
        /// </summary>
        private void SearchAndFillFields(String reference)
        {
            this.m_application.SetCursor(true);
            this.m_application.Animate(AnimationType.Search);
            ObjectCollection wines = this.m_application.ActiveCellar.GetCollection((UInt16)ObjectType.Wine);
            Boolean foundSomething = false;
            if(wines != null)
            {
                for(Int32 i = 0; i < wines.Count; i++)
                {
                    Wine w = (Wine)wines[i];
                    if(w.Reference.Trim().ToLower() == reference)
                    {
                        this.m_name.Text = w.Name;
                        if(w.Year != 0)
                        {
                            this.m_year.Text = w.Year.ToString();
                        }
                        Utility.SelectBaseObject(this.m_owner, w.Owner);
                        Utility.SelectBaseObject(this.m_country, w.Country);
                        Utility.SelectBaseObject(this.m_area, w.Area);
                        Utility.SelectBaseObject(this.m_ap, w.Appellation);
                        Utility.SelectBaseObject(this.m_cep, w.Cepage);

                        if(this.m_classificationCtlCreated == true)
                        {
                            Utility.SelectBaseObject(this.m_category, w.Category);
                            Utility.SelectBaseObject(this.m_bottle, w.BottleType);
                            Utility.SelectBaseObject(this.m_classification, w.Classification);
                            Utility.Select(this.m_color, w.WineColor);
                            if(w.BuyPrice != 0)
                            {
                                this.m_price.Text = w.BuyPrice.ToString();
                            }

                            if(w.EvaluatePrice != 0)
                            {
                                this.m_evaluatePrice.Text = w.EvaluatePrice.ToString();
                            }
                        }

                        if(this.m_conservationCtlCreated == true)
                        {
                            if(w.ConsumeMin != 0)
                            {
                                this.m_consumeMin.Text = w.ConsumeMin.ToString();
                            }

                            if(w.ConsumeMax != 0)
                            {
                                this.m_consumeMax.Text = w.ConsumeMax.ToString();
                            }

                            if(w.BestMin != 0)
                            {
                                this.m_bestMin.Text = w.BestMin.ToString();
                            }

                            if(w.BestMax != 0)
                            {
                                this.m_bestMax.Text = w.BestMax.ToString();
                            }

                            if(w.Temperature != 0)
                            {
                                this.m_temp.Text = w.Temperature.ToString();
                            }

                            if(w.Degree != 0f)
                            {
                                this.m_degree.Text = w.Degree.ToString();
                            }

                            this.m_comment.Text = w.Comment;

                            if(w.GeneralNote > 0 && w.GeneralNote < 6)
                            {
                                this.m_note.SelectedIndex = w.GeneralNote;
                            }
                        }
                        foundSomething = true;
                        // Only the first match is used; later wines with the same reference are
                        // ignored.
                        break;
                    }
                }
                wines = null;
            }
            this.m_application.StopAnimate();
            this.m_application.SetCursor(false);
            if(foundSomething == false)
            {
                MessageBox.Show("Aucun vin correspondant à la référence n'a été trouvé.",
                    "Auto-complétion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
            else
            {
                MessageBox.Show("Champs correctement alimentés.",
                    "Auto-complétion", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, MessageBoxDefaultButton.Button1);
            }
        }

        private void AssembliesClick(Object sender, EventArgs e)
        {
            this.FireRequestAssemblies();
        }

        /// <summary>
        /// Enables the bottle box under manual management. When switching to manual, it shows the
        /// larger of the stored count and the rack item count: stored 2 with 5 rack items shows 5,
        /// stored 8 with 5 shows 8. Switching off shows the rack count. The form is marked changed
        /// either way.
        /// </summary>
        private void CheckStateChanged(Object sender, EventArgs e)
        {
            this.m_bottles.Enabled = this.m_manualManagement.Checked;
            if(this.m_manualManagement.Checked == true)
            {
                if(this.m_wine.Bottles < this.m_wine.RackItems.Count)
                {
                    this.m_bottles.Text = this.m_wine.RackItems.Count.ToString();
                }
                else
                {
                    this.m_bottles.Text = this.m_wine.Bottles.ToString();
                }
            }
            else
            {
                this.m_bottles.Text = this.m_wine.RackItems.Count.ToString();
            }

            this.Changed = true;
        }
    }
}
