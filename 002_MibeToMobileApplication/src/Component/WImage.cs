/*
 * Shows a wine's picture inside a scrollable panel and lets the user replace it from a file. A
 * clickable label fills the top 20 pixels, and below it a container panel clips a PictureBox, with
 * a vertical bar on the right and a horizontal bar along the bottom. The constructor loads the
 * wine's stored image. SetWineImage swaps in a file the user picks and records its path and a
 * change flag, which the owner reads through Path and HasChange. Each image change and each resize
 * ends by re-placing the children and recomputing the scroll ranges, so the bars match the picture
 * size.
 */
namespace MibeTo.Mobile.Application.Component
{
	public class WImage : System.Windows.Forms.Panel
	{
		/// <summary>
		/// Set to true only after a file loads in SetWineImage. The owner can also clear it through
		/// HasChange.
		/// </summary>
		private bool m_change = false;
		/// <summary>
		/// Path of the last file that loaded. A failed load resets it to null, so a failed pick
		/// also discards an earlier successful one.
		/// </summary>
		private string m_imagePath = null;
		private System.Windows.Forms.Panel m_container = null;
		private MibeTo.Mobile.Framework.Wine m_wine = null;
		private System.Windows.Forms.VScrollBar m_vScroll = null;
		private System.Windows.Forms.HScrollBar m_hScroll = null;
        private System.Windows.Forms.PictureBox m_picture = null;
		private OCLabel m_label = null;

		/// <summary>
		/// Builds the children at once, and SetImage reads the wine during construction, so the
		/// wine must already be non-null here.
		/// </summary>
		internal WImage(MibeTo.Mobile.Framework.Wine wine)
		{
			m_wine = wine;
			this.CreateChildsControls();
		}

		private void CreateChildsControls()
		{
			m_label = new OCLabel();
			m_label.Location = new System.Drawing.Point(3, 0);
			m_label.Size = new System.Drawing.Size(190, 20);
            m_label.Font = Utility.GetThemeFontUnderline();
			m_label.Text = "Cliquez ici pour ajouter une image";
			m_label.Click += new System.EventHandler(m_label_Click);

			m_vScroll = new System.Windows.Forms.VScrollBar();
			m_vScroll.ValueChanged += new System.EventHandler(vScroll_ValueChanged);

            m_hScroll = new System.Windows.Forms.HScrollBar();
            m_hScroll.ValueChanged += new System.EventHandler(hScroll_ValueChanged);

			m_container = new System.Windows.Forms.Panel();
            m_container.Location = new System.Drawing.Point(2, 20);
            // At this point this.Width is still the panel's initial size. OnResize recomputes this
            // width and the other bounds once the real size is set.
            m_container.Width = this.Width - m_vScroll.Width;

            m_picture = new System.Windows.Forms.PictureBox();
            m_picture.Location = new System.Drawing.Point(0, 0);

			this.Controls.Add(m_label);
			this.Controls.Add(m_vScroll);
			this.Controls.Add(m_hScroll);
            this.Controls.Add(m_container);

            m_container.Controls.Add(m_picture);

            // Called last because SetImage touches the label, the picture box and the scroll bars,
            // which must all exist.
            this.SetImage();
		}

		public bool HasChange
		{
			get
			{
				return m_change;
			}
			set
			{
				m_change = value;
			}
		}

		public string Path
		{
			get
			{
				return m_imagePath;
			}
		}

		/// <summary>
		/// Places the bars and the container around the 20-pixel label strip. The vertical bar and
		/// the container both take the height minus the strip and the horizontal bar. The
		/// horizontal bar and the container both take the width minus the vertical bar. The
		/// container's left edge stays at the 2 set at construction.
		/// </summary>
		private void EnsureControlsLocation()
		{
			m_vScroll.Location = new System.Drawing.Point(this.Width - m_vScroll.Width, 20);
			m_vScroll.Height = this.Height - (20 + m_hScroll.Height);

			m_hScroll.Location = new System.Drawing.Point(0, this.Height - m_hScroll.Height);
			m_hScroll.Width = this.Width - m_vScroll.Width;

            m_container.Top = 20;
            m_container.Width = this.Width - m_vScroll.Width;
            m_container.Height = this.Height - (20 + m_hScroll.Height);
		}

		internal void RefreshControl()
		{
			this.EnsureControlsLocation();
			this.EnsureScrollBar();
		}

		internal void EnsureScrollBar()
		{
			// The range is how far the picture overflows the container, plus 20. Example: a
			// 300-high picture in a 200-high container gives Maximum 120. A picture smaller than
			// the container gives 0 instead of a negative value.
			m_vScroll.Maximum = System.Math.Max(0, m_picture.Height - m_container.Height + 20);
            m_hScroll.Maximum = System.Math.Max(0, m_picture.Width - m_container.Width + 20);
		}

		protected override void OnResize(System.EventArgs e)
		{
			base.OnResize(e);

			// Layout comes before ranges because EnsureScrollBar reads the container size that
			// EnsureControlsLocation has just set.
			this.EnsureControlsLocation();
			this.EnsureScrollBar();
		}

		/// <summary>
		/// Loads the wine's stored image into the picture box when the wine reports having one.
		/// </summary>
		private void SetImage()
		{
			if(m_wine.HasImage())
			{
				// The caption changes as soon as the wine reports an image. If loading then
				// throws, the catch overwrites it with the error text and the picture box keeps
				// its current image.
				m_label.Text = "Cliquez ici pour modifier l'image";
	
                MibeTo.Mobile.Framework.Image wineImage = m_wine.Image;
                if(wineImage != null)
                {
                    System.Drawing.Image image = null;
                    try
                    {
                        image = wineImage.GetImage();
                    }
                    catch
                    {
                        m_label.Text = "Impossible de charger l'image";
                    }
                    finally
                    {
                        // Only an image that loaded replaces the current one, and the old bitmap
                        // is disposed before the swap.
                        if (image != null)
                        {
                            if(m_picture.Image != null)
                            {
                                m_picture.Image.Dispose();
                            }

                            m_picture.Image = new System.Drawing.Bitmap(image); // copie 32 bits : une image 24 bits ou JPEG n'est pas toujours dessinée
                            m_picture.Size = new System.Drawing.Size(image.Width, image.Height);
                        }
                    }
                }
			}

			// Runs whether or not an image was found, so the layout is also set for a wine without
			// a picture.
			this.RefreshControl();
		}

		private void m_label_Click(object sender, System.EventArgs e)
		{
			// Editing is refused while the cellar is linked. The check lives here, so direct calls
			// to ShowImageDialog or SetWineImage do not pass through it.
			if(m_wine.Cellar.Linked)
			{
				System.Windows.Forms.MessageBox.Show("L'ajout ou la modification ne sont pas autorisés en mode lié.", "MibeTo", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
				return;
			}
			this.ShowImageDialog();
		}

		internal void ShowImageDialog()
		{
            System.Windows.Forms.OpenFileDialog open = new System.Windows.Forms.OpenFileDialog();
            if (open.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                this.SetWineImage(open.FileName);
            }
            // Disposed after the dialog in both the OK and the cancel paths.
            open.Dispose();
		}

		internal void SetWineImage(string fileName)
		{
			System.IO.FileInfo file = new System.IO.FileInfo(fileName);
			// 64512 bytes is 63 × 1024, the 63 ko given in the rejection message. A file of
			// exactly 64512 bytes is still accepted.
			if(file.Length <= 64512)
			{
                System.Drawing.Image image = null;
                try
                {
                    // Decoding the file also checks its format: a file that Bitmap cannot read
                    // goes to the catch, which clears the path and the change flag.
                    image = new System.Drawing.Bitmap(fileName);
                    m_imagePath = fileName;
                    m_change = true;
                }
                catch
                {
                    m_imagePath = null;
                    m_change = false;
                    System.Windows.Forms.MessageBox.Show("Format de l'image non pris en charge.", "MibeTo", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
                }
                finally
                {
                    // The decoded file bitmap is copied into the picture box and then disposed, so
                    // the file-backed bitmap is not kept once its copy exists.
                    if (image != null)
                    {
                        if (m_picture.Image != null)
                        {
                            m_picture.Image.Dispose();
                        }
                        
                        m_picture.Image = new System.Drawing.Bitmap(image); // copie 32 bits : une image 24 bits ou JPEG n'est pas toujours dessinée
                        m_picture.Size = new System.Drawing.Size(image.Width, image.Height);
                        image.Dispose();
                        // Only this success path refreshes. On failure, the previous picture and
                        // layout stay as they were.
                        this.RefreshControl();
                    }
                }
			}
			else
			{
				System.Windows.Forms.MessageBox.Show("MibeTo ne prend pas en charge les images superieures a 63 ko.", "MibeTo", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning, System.Windows.Forms.MessageBoxDefaultButton.Button1);
			}
		}

		private void vScroll_ValueChanged(object sender, System.EventArgs e)
		{
            // The negative offset moves the picture up inside the clipping container. A value of
            // 50 puts its top at -50, which shows the picture from row 50 down.
            m_picture.Top = - m_vScroll.Value;
		}

		private void hScroll_ValueChanged(object sender, System.EventArgs e)
		{
            // Same scheme horizontally: a value of 30 puts the picture's left edge at -30.
            m_picture.Left = - m_hScroll.Value;
		}
	}
}
