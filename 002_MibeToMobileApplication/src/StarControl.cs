using System;
using System.Windows.Forms;
using MibeTo.Mobile.Framework;

namespace MibeTo.Mobile.Application
{
	/// <summary>
	/// Liste déroulante de choix d'une note en étoiles.
	/// </summary>
	public class StarControl : ComboBox
	{
		public StarControl(byte note)
		{
            // Ajoute les items.
			for(int i = 0; i < 6; i++)
			{
                if (i > 1)
                    Items.Add(i.ToString() + " étoiles");
                else
                    Items.Add(i.ToString() + " étoile");
			}
            // Affecte la valeur vers le control.
			if(note > 0 && note < Items.Count)
			{
				// Item index equals star count, so note 0 or above 5 leaves nothing selected.
				SelectedIndex = note;
			}

		}

		public byte Note
		{
			// No selection reads as 0, like a zero-star choice.
			get {if(SelectedIndex > -1) return Convert.ToByte(SelectedIndex); else return 0;}
		}
	}
}
