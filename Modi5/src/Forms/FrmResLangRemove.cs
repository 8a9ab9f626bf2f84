/*
 * Lets the user remove languages from a resource memory but refuses to remove every listed one.
 * The list is filled on Shown with every language except code "XX", and Delete removes the checked
 * codes from UniqueLanguages after a confirmation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using telvedor.PF.Mk5_Source;


namespace Modi5.Forms
{
    public partial class FrmResLangRemove : Form
    {

        private aClsResMem resourceMemory;

        public FrmResLangRemove(aClsResMem resourceMemory)
        {
            InitializeComponent();
            this.resourceMemory = resourceMemory;
        }

        private void FrmResLangRemove_Shown(object sender, EventArgs e)
        {
            FillList(resourceMemory);
        }

        /// <summary>
        /// With nothing checked the click does nothing and the dialog stays open. Checking every
        /// listed item is refused; the XX language is never listed, so it is not counted here.
        /// </summary>
        private void btnDelete_Click(object sender, EventArgs e)
        {
            if (chlbLanguages.CheckedItems.Count > 0)
            {
                if (chlbLanguages.CheckedItems.Count == chlbLanguages.Items.Count)
                {
                    MessageBox.Show("You need to keep at least one language", "Cannot delete all languages", MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return;
                }
                string strMsg = "Are you sure to delete all texts for the selected language" + (chlbLanguages.CheckedItems.Count > 1 ? "s" : "") + "?\nThis action can not be undone!";
                string strCap = "Delete Language" + (chlbLanguages.CheckedItems.Count > 1 ? "s" : "");
                // Only Yes deletes, and the default button is No; No or Cancel leave the dialog
                // open with the checks intact. Setting DialogResult to OK closes the modal dialog.
                if (MessageBox.Show(strMsg, strCap, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == System.Windows.Forms.DialogResult.Yes)
                {
                    foreach (LanguageListItem listItem in chlbLanguages.CheckedItems)
                    {
                        resourceMemory.UniqueLanguages.Remove(listItem.Code);
                    }
                    DialogResult = System.Windows.Forms.DialogResult.OK;
                }
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        }

        private void FillList(aClsResMem resourceMemory)
        {
            foreach (aClsResLang l in resourceMemory.UniqueLanguages.Values)
            {
                if (l.Language.Code != "XX")
                {
                    chlbLanguages.Items.Add(new LanguageListItem(l.Language.Name, l.Language.Code));
                }
            }
        }

        /// <summary>
        /// List entry that shows Name through ToString and carries the Code used as the removal
        /// key.
        /// </summary>
        private struct LanguageListItem
        {
            public string Name { get; private set; }
            public string Code { get; private set; }

            /// <summary>
            /// Chaining to this() initialises the struct so its auto-property setters can be
            /// assigned in the constructor.
            /// </summary>
            public LanguageListItem(string name, string code)
                : this()
            {
                this.Name = name;
                this.Code = code;
            }

            public override string ToString()
            {
                return this.Name;
            }
        }
    }
}
