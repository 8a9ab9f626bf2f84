using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Main.Classes;

namespace Main.Forms
{
    /// <summary>Chooses the fieldbus interface (Modbus or Profibus, of a Combox or a gateway) whose address map is made.</summary>
    public class FrmInterface : Form
    {
        private readonly ComboBox cbInterface = new ComboBox { Location = new Point(12, 12), Size = new Size(279, 21), DropDownStyle = ComboBoxStyle.DropDownList };

        public eInterfaceType IntType => (eInterfaceType)cbInterface.SelectedItem;

        public FrmInterface()
        {
            Text = "Interface";
            cbInterface.Items.AddRange(Enum.GetValues(typeof(eInterfaceType)).Cast<object>().ToArray());
            cbInterface.SelectedIndex = 0;
            var btnOk = new Button { Location = new Point(297, 10), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
            Controls.AddRange(new Control[] { cbInterface, btnOk });
            AcceptButton = btnOk;
            ClientSize = new Size(384, 45);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
        }
    }
}
