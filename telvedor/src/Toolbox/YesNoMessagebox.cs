/*
 * A modal dialog with custom button captions, reachable only through the static Show overloads
 * because the constructor is private. Each call builds a new form, sets description, title and
 * button texts, and runs ShowDialog, which the DialogResult on each designer button ends. The
 * two-button overload turns anything but Yes into No, so closing the window counts as No.
 */
using System.Windows.Forms;

namespace telvedor.Toolbox
{
    public partial class YesNoMessagebox : Form
    {
        //Usage: YesNoMessagebox.Show("Do you think this will work?", "Confirm", "Yes it will", "No it won't")
        private YesNoMessagebox()
        {
            InitializeComponent();
        }

        public static DialogResult Show(string Description, string Title, string YesButtonText, string NoButtonText)
        {
            var y = new YesNoMessagebox();
            y.lblDescription.Text = Description;
            y.Text = Title;
            y.btYes.Text = YesButtonText;
            y.btNo.Text = NoButtonText;
            if (y.ShowDialog() == DialogResult.Yes)
            {
                return DialogResult.Yes;
            }
            else
            {
                return DialogResult.No;
            }
        }

        public static DialogResult Show(string Description, string Title, string YesButtonText, string NoButtonText, string CancelButtonText)
        {
            var y = new YesNoMessagebox();
            y.lblDescription.Text = Description;
            y.Text = Title;
            y.btYes.Text = YesButtonText;
            y.btNo.Text = NoButtonText;
            y.btCancel.Text = CancelButtonText;
            // The Cancel button is hidden in the designer, so only this overload shows it, and any
            // result other than Yes or No becomes Cancel.
            y.btCancel.Visible = true;
            return y.ShowDialog() switch
            {
                DialogResult.Yes => DialogResult.Yes,
                DialogResult.No => DialogResult.No,
                _ => DialogResult.Cancel,
            };
        }
    }
}
