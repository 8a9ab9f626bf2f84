using System;
using System.Drawing;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// Borderless note shown under a control: a text, optionally an OK button and a running
    /// progress bar. It closes itself when it loses focus unless CloseOnDeactivation is off.
    /// </summary>
    public class FrmPopUp : Form
    {
        private readonly Label lblText;

        public bool CloseOnDeactivation { get; set; } = true;

        public FrmPopUp(string text, bool show_buttons, bool courier = false, bool showProgressbar = false)
        {
            lblText = new Label
            {
                AutoSize = true,
                Location = new Point(6, 6),
                MaximumSize = new Size(600, 0),
                Text = text,
                Font = courier ? new Font(FontFamily.GenericMonospace, 9F) : SystemFonts.DefaultFont
            };
            Controls.Add(lblText);
            int bottom = lblText.Bottom + 6;
            if (showProgressbar)
            {
                var progressBar = new ProgressBar { Location = new Point(6, bottom), Size = new Size(Math.Max(lblText.Width, 200), 16), Style = ProgressBarStyle.Marquee };
                Controls.Add(progressBar);
                bottom = progressBar.Bottom + 6;
            }
            if (show_buttons)
            {
                var btnOK = new Button { Location = new Point(6, bottom), Size = new Size(75, 25), Text = "OK", DialogResult = DialogResult.OK };
                btnOK.Click += (s, e) => Close();
                Controls.Add(btnOK);
                AcceptButton = btnOK;
                bottom = btnOK.Bottom + 6;
            }
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;
            BackColor = SystemColors.Info;
            ForeColor = SystemColors.InfoText;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            ControlBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            Left = Cursor.Position.X;
            Top = Cursor.Position.Y;
            Padding = new Padding(0, 0, 6, 6);
            Deactivate += (s, e) => { if (CloseOnDeactivation) Close(); };
        }

        public string GetText()
        {
            return lblText.Text;
        }
    }
}
