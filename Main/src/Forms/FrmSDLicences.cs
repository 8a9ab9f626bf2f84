using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Main.Properties;

namespace Main.Forms
{
    /// <summary>
    /// Puts licence files (.lic, .xlic) of the licence folder on an SD card: the files ticked are
    /// copied to the folder "Licences" of the drive chosen, which a controller reads them from.
    /// Both folders are kept in the settings.
    /// </summary>
    public class FrmSDLicences : Form
    {
        private readonly TextBox txtLicenceFolder = new TextBox { Location = new Point(12, 12), Size = new Size(360, 20) };
        private readonly TextBox txtSDCardDrive = new TextBox { Location = new Point(12, 40), Size = new Size(360, 20) };
        private readonly CheckedListBox lstLicences = new CheckedListBox { Location = new Point(12, 68), Size = new Size(360, 200), CheckOnClick = true };

        public FrmSDLicences()
        {
            Text = "Licences to SD card";
            txtLicenceFolder.Text = Settings.Default.LicenceFolder;
            txtSDCardDrive.Text = Settings.Default.SDCardDrive;
            txtLicenceFolder.TextChanged += (s, e) => ListLicences();
            var btnCopy = new Button { Location = new Point(216, 276), Size = new Size(75, 25), Text = "Copy" };
            var btnClose = new Button { Location = new Point(297, 276), Size = new Size(75, 25), Text = "Close", DialogResult = DialogResult.Cancel };
            btnCopy.Click += (s, e) => CopyLicences();
            Controls.AddRange(new Control[] { txtLicenceFolder, txtSDCardDrive, lstLicences, btnCopy, btnClose });
            CancelButton = btnClose;
            ClientSize = new Size(384, 310);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ListLicences();
        }

        private void ListLicences()
        {
            lstLicences.Items.Clear();
            if (Directory.Exists(txtLicenceFolder.Text))
            {
                lstLicences.Items.AddRange(Directory.GetFiles(txtLicenceFolder.Text).Where(f => f.EndsWith(".lic", StringComparison.OrdinalIgnoreCase) || f.EndsWith(".xlic", StringComparison.OrdinalIgnoreCase)).Select(Path.GetFileName).ToArray());
            }
        }

        private void CopyLicences()
        {
            try
            {
                string target = Path.Combine(txtSDCardDrive.Text, "Licences");
                Directory.CreateDirectory(target);
                foreach (string licence in lstLicences.CheckedItems)
                {
                    File.Copy(Path.Combine(txtLicenceFolder.Text, licence), Path.Combine(target, licence), true);
                }
                Settings.Default.LicenceFolder = txtLicenceFolder.Text;
                Settings.Default.SDCardDrive = txtSDCardDrive.Text;
                Settings.Default.Save();
                MessageBox.Show(lstLicences.CheckedItems.Count + " licence(s) copied to " + target, Text);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
