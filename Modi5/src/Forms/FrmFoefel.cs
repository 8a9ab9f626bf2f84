using System;
using System.Drawing;
using System.Windows.Forms;

namespace Modi5.Forms
{
    /// <summary>
    /// Edits one subindex of a raw object dictionary entry: its four bytes as one unsigned value,
    /// in decimal or hex. Value holds the bytes in the same order as given.
    /// </summary>
    public class FrmFoefel : Form
    {
        private readonly TextBox txtDecimal;
        private readonly TextBox txtHex;
        private bool updating;

        public byte[] Value { get; private set; }

        public FrmFoefel(byte[] value)
        {
            Value = (byte[])value.Clone();
            Text = "Subindex value";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 100);

            txtDecimal = new TextBox { Name = "txtDecimal", Location = new Point(80, 12), Width = 168 };
            txtHex = new TextBox { Name = "txtHex", Location = new Point(80, 40), Width = 168 };
            Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK, Location = new Point(92, 68) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(173, 68) };
            Controls.AddRange(new Control[]
            {
                new Label { Text = "Decimal", Location = new Point(12, 15), AutoSize = true }, txtDecimal,
                new Label { Text = "Hex", Location = new Point(12, 43), AutoSize = true }, txtHex,
                btnOK, btnCancel
            });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            uint number = BitConverter.ToUInt32(Value, 0);
            txtDecimal.Text = number.ToString();
            txtHex.Text = number.ToString("X8");
            txtDecimal.TextChanged += (sender, e) => SetValue(txtDecimal.Text, System.Globalization.NumberStyles.Integer, txtHex, "X8");
            txtHex.TextChanged += (sender, e) => SetValue(txtHex.Text, System.Globalization.NumberStyles.HexNumber, txtDecimal, "D");
        }

        /// <summary>
        /// Text that is no 32-bit number leaves Value and the other box as they are.
        /// </summary>
        private void SetValue(string text, System.Globalization.NumberStyles style, TextBox other, string otherFormat)
        {
            if (updating || !uint.TryParse(text.Trim(), style, null, out uint number)) return;
            Value = BitConverter.GetBytes(number);
            updating = true;
            other.Text = number.ToString(otherFormat);
            updating = false;
        }
    }
}
