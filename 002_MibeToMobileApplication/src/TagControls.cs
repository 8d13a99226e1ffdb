/*
 * Combo box, check box and text box controls that each add a public object field named Tag,
 * starting as null, so callers can attach their own data to the control.
 */
using System.Windows.Forms;

namespace MibeTo.Mobile.Application
{
    public class  TagComboBox : ComboBox
    {
        public TagComboBox() : base()
        {
            
        }

        public object Tag= null;
    }

    public class TagCheckBox : CheckBox
     {
        public TagCheckBox() : base()
        {
         
        }
        public object Tag = null;
    }

    public class TagTextBox : TextBox
    {
        public TagTextBox() : base()
        {
           
        }

        public object Tag = null;
    }


}
