/*
 * Lets the user pick Text_Core languages that are not yet in a resource memory and builds a new
 * resource language for each one. The constructor splits the Tc5 languages into two groups: those
 * already in the memory are offered as source languages, and the rest are offered as checkboxes. A
 * static entry point sets the brand and shows the dialog. Checking a language fills a grid with
 * each block text the first checked language lacks in Tc5, with the source text beside one
 * editable column per checked language, and Rebuild validates those cells to enable the Add
 * button. Clicking Add builds each language's text list from app definitions, block texts and grid
 * entries, then registers it in the resource memory.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using telvedor;
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.PF.Mk5_Source;

namespace Modi5.Forms
{
    public partial class FrmResLangAdd : Form
    {

        /// <summary>
        /// Project source whose App texts, brand replacements, TextType and core settings drive
        /// every text lookup below.
        /// </summary>
        private aClsMk5Source           mk5Source;
        /// <summary>
        /// Text_Core used for the app-definition texts and for the language list split in the
        /// constructor.
        /// </summary>
        private ClsTc5                  tc5;
        /// <summary>
        /// Resource memory that receives the new languages; whether its UniqueLanguages contains a
        /// language code decides if that language counts as already present.
        /// </summary>
        private aClsResMem              resMem;
        /// <summary>
        /// Language being built by AddMk5Texts or AddMk5sTexts; each checked language overwrites it
        /// before it is added to resMem.
        /// </summary>
        private aClsResLang             newResLang;

        /// <summary>
        /// Brand key into mk5Source.App.Dc5.Brands for text replacements; the static entry points
        /// assign it after construction and before ShowDialog.
        /// </summary>
        private string                  brand;
        /// <summary>
        /// Chooses AddMk5sTexts (true) or AddMk5Texts (false) in the Add click handler.
        /// </summary>
        private bool                    isMk5s;

        /// <summary>
        /// Private, so a dialog is only created through AddNewMk5Lang or AddNewMk5sLang. A Tc5
        /// language already in the resource memory goes to the source combo as its existing
        /// resource language object, and every other one becomes a checkbox, so the list offers
        /// only languages not yet present.
        /// </summary>
        private FrmResLangAdd(aClsMk5Source _Mk5Source, ClsTc5 _Tc5, aClsResMem _ResMem, bool _IsMk5s)
        {
            InitializeComponent();

            mk5Source   = _Mk5Source;
            tc5         = _Tc5;
            resMem      = _ResMem;
            isMk5s      = _IsMk5s;

            foreach (ClsLanguage lang in _Tc5.Languages)
            {
                if (resMem.UniqueLanguages.ContainsKey(lang.Code))
                {
                    cboSourceLanguage.Items.Add(resMem.UniqueLanguages[lang.Code]);
                }
                else
                {
                    clbLanguage.Items.Add(lang);
                }
            }

            // Column 0 holds the source text of each missing entry; the language columns are sized
            // when their headers are written in cboSourceLanguage_SelectedIndexChanged.
            grid1.Column(0).Width = 250; 
        }


        /// <summary>
        /// Shows the dialog for an Mk5 resource memory. The dialog result is not read here, because
        /// the Add button's click handler builds and adds the languages through AddMk5Texts, which
        /// also registers their character sets.
        /// </summary>
        public static void AddNewMk5Lang(aClsMk5Source _Mk5Source, ClsTc5 _Tc5, string _Brand, ClsMk5ResMem _ResMem)
        {
            using (FrmResLangAdd Frm = new FrmResLangAdd(_Mk5Source, _Tc5, _ResMem, false))
            {
                Frm.brand = _Brand;
                // An empty combo means no Tc5 language is in the resource memory yet, so there is
                // no source language to show beside missing texts and the dialog is not opened.
                if (Frm.cboSourceLanguage.Items.Count == 0)
                {
                    MessageBox.Show("All languages from the Text_Core are already used in the resource memory!");
                    return;
                }
                
                Frm.ShowDialog();
            }
        }

        /// <summary>
        /// Mk5s counterpart of AddNewMk5Lang. The click handler first builds each language with
        /// AddMk5sTexts, and after an OK result this method also calls AddLanguage and
        /// AssembleTexts for each checked language with the same brand.
        /// </summary>
        public static void AddNewMk5sLang(aClsMk5Source _Mk5Source, ClsTc5 _Tc5, string _Brand, ClsMk5sResMem _ResMem)
        {
            using (FrmResLangAdd Frm = new FrmResLangAdd(_Mk5Source, _Tc5, _ResMem, true))
            {
                Frm.brand = _Brand;
                if (Frm.cboSourceLanguage.Items.Count == 0)
                {
                    MessageBox.Show("All languages from the Text_Core are already used in the resource memory!");
                    return;
                }

                // Every checked language is passed to AddLanguage and AssembleTexts.
                if (Frm.ShowDialog() == DialogResult.OK)
                {
                    // When AddMk5sTexts catches an exception it sets the dialog result to Cancel,
                    // so this loop does not run for that dialog.
                    foreach (int Index in Frm.clbLanguage.CheckedIndices)
                    {
                        ClsLanguage Lang = (ClsLanguage)Frm.clbLanguage.GetItemValue(Index);
                        _ResMem.AddLanguage(Lang.Code, false);
                        // Reads the entry stored under the language code and assembles its texts
                        // for the brand.
                        _ResMem.UniqueLanguages[Lang.Code].AssembleTexts(_Brand);
                    }
                }
            }
        }

        
        /// <summary>
        /// Revalidates every editable cell. Row 0 is the header and column 0 the source text, so
        /// both loops start at 1. An empty cell turns light yellow and a cell its language rejects
        /// turns red; either one clears CheckOK and breaks, so the rest of that row keeps its
        /// previous colours until a later pass. The Add button is enabled only when no cell failed.
        /// </summary>
        private void Rebuild()
        {
            bool CheckOK = true;

            for (int Row = 1; Row < grid1.Rows; Row++)
            {
                for (int Col = 1; Col < grid1.Cols; Col++)
                {
                    FlexCell.Cell cell = grid1.Cell(Row, Col);
                    
                    if (cell.Text == "")
                    {
                        CheckOK = false; 
                        cell.BackColor = Color.LightYellow;
                        break;
                    }
                    
                    string TextWithError;
                    // Each column is validated against the checked language it belongs to.
                    ClsLanguage colLang = (ClsLanguage)clbLanguage.GetItemValue(clbLanguage.CheckedIndices.ElementAt(Col - 1));
                    if (!colLang.StringIsValid(cell.Text, out TextWithError))
                    {
                        CheckOK = false; 
                        cell.BackColor = Color.Red;
                        break;
                    }

                    // A passing cell gets the normal background back, clearing an earlier yellow
                    // or red mark.
                    cell.BackColor = SystemColors.ControlLightLight;
                }
            }

            btnAddLanguagues.Enabled = CheckOK;
        }

        /// <summary>
        /// Runs before the dialog closes with OK, the button's DialogResult. The form is disabled
        /// and a busy window is shown while each checked language is built, and the finally block
        /// restores both even when a build throws.
        /// </summary>
        private void btnAddLanguagues_Click(object sender, EventArgs e)
        {
            this.Enabled = false;
            FrmBusy FrmB = new FrmBusy();
            FrmB.Show();

            try
            {
                foreach (int Index in clbLanguage.CheckedIndices)
                {
                    ClsLanguage Lang = (ClsLanguage)clbLanguage.GetItemValue(Index);
                    if (isMk5s)
                    {
                        AddMk5sTexts(Lang);
                    }
                    else
                    {
                        AddMk5Texts(Lang);
                    }
                }

                Rebuild();
            }
            finally
            {
                this.Enabled = true;
                FrmB.Close();
            }
        }

        /// <summary>
        /// ItemCheck handler that rebuilds the grid of missing texts for the current checked set:
        /// one column per checked language plus the source column, with rows reset to the header
        /// only. Rows come from the first checked language alone, so a text missing only in another
        /// checked language gets no row.
        /// </summary>
        private void CheckForCustomTexts(object sender, DevExpress.XtraEditors.Controls.ItemCheckEventArgs e)
        {
            int         RowField = 0;
            grid1.Cols = clbLanguage.CheckedItemsCount + 1;
            grid1.Rows = 1;

            // With nothing checked only the header row remains, and the source controls and the
            // Add button keep their previous state.
            if (clbLanguage.CheckedIndices.Count == 0) return;

            ClsLanguage lang = (ClsLanguage)clbLanguage.GetItemValue(clbLanguage.CheckedIndices.First()); 
            // Blocks starting at position 1 or lower are skipped, and within a block the scan
            // stops at the first null entry.
            foreach (aClsTextResBlock block in resMem.Texts.Values)
            {
                if (block.BlockStartPos > 1)
                {
                    for (int i = 0; i < block.Count; i++)
                    {
                        if (block[i] == null) break;
                        // A row is added only when Tc5 has no text for this type, sequence and
                        // font size in the language.
                        if (mk5Source.AppSettings.Cores.Tc5.Texts(mk5Source.TextType)[lang.Code, block[i].TextType, block[i].Seq, (Int32)block[i].FontSize] == null)
                        {
                            RowField++;
                            grid1.Rows = RowField + 1;
                            // The tag stores the zero-based text index: a block starting at 5 with
                            // i = 2 gives 6. Later code reads it back to find the source text, its
                            // parameters and where to place the user's entry.
                            grid1.Cell(RowField, 0).Tag = (block.BlockStartPos + i - 1).ToString();
                        }

                    }
                }
            }

            // Any missing text keeps Add disabled until Rebuild passes every cell, and it shows
            // the grid and source controls; with none missing, Add is enabled and those controls
            // are hidden.
            bool EmptyFieldExists = (grid1.Rows > 1);
            btnAddLanguagues.Enabled = !EmptyFieldExists;
            lblSourceLang.Visible = cboSourceLanguage.Visible = grid1.Visible = EmptyFieldExists;
            
            // Setting index 0 raises SelectedIndexChanged, which fills headers and source texts;
            // when a source is already selected the index does not change, so the handler is
            // called directly.
            if (cboSourceLanguage.SelectedIndex < 0 && cboSourceLanguage.Items.Count > 0) 
            {
                cboSourceLanguage.SelectedIndex = 0;
            }
            else
            {
                cboSourceLanguage_SelectedIndexChanged(sender, e);
            }
        }

        /// <summary>
        /// Builds an Mk5 resource language for Lang. Texts are first appended in app-definition
        /// order, so index n matches the n-th app text. Block texts found in Tc5 are then written
        /// at their positions, and grid entries override theirs. Finally the language is added to
        /// resMem along with its basic and extended character sets.
        /// </summary>
        private void AddMk5Texts(ClsLanguage Lang)
        {
            newResLang = new ClsMk5ResLang(Lang.Code, false, (ClsMk5ResMem) resMem);

            foreach (ClsAppDefText appDefText in mk5Source.App.Texts)   
            {
                // A brand-specific replacement redirects the lookup to its DestType and DestSeq
                // while keeping the definition's font size.
                ClsTextReplacer textWithID = mk5Source.App.Dc5.Brands[brand].SpecificMk5Texts.GetReplaceText(appDefText.Type, appDefText.Seq);

                if (textWithID == null)
                {
                    newResLang.Texts.Add(tc5.Texts(mk5Source.TextType)[Lang.Code, appDefText.Type, appDefText.Seq, (int)appDefText.FontSize].Text);
                }
                else
                {
                    newResLang.Texts.Add(tc5.Texts(mk5Source.TextType)[Lang.Code, textWithID.DestType, textWithID.DestSeq, (int)appDefText.FontSize].Text);
                }
            }

            foreach (ClsMk5TextResBlock block in ((ClsMk5ResMem) resMem).Texts.Values)
            {
                if (block.BlockStartPos > 1)
                {
                    for (int i = 0; i < block.Count; i++)
                    {
                        if (block[i] == null) break;
                        ClsText text = mk5Source.AppSettings.Cores.Tc5.Texts(mk5Source.TextType)[Lang.Code, block[i].TextType, block[i].Seq, (int)block[i].FontSize];
                        if (text != null)
                        {
                            // BlockStartPos is one-based, so position BlockStartPos + i lands at
                            // index BlockStartPos + i - 1, and the list is padded with empty
                            // strings to reach it. Example: BlockStartPos 10 and i 0 pad the list
                            // to 10 entries and write index 9.
                            while (newResLang.Texts.Count < block.BlockStartPos + i)
                            {
                                newResLang.Texts.Add("");
                            }
                            newResLang.Texts[block.BlockStartPos + i - 1] = text.Text;
                        }
                        
                    }
                }
            }

            // Picks the grid column whose header text contains the language code, with the last
            // match winning; column 1 is used when none matches.
            var customerLang = newResLang.Language.Code;
            int col = 1;
            for (int c = 1; c < grid1.Cols; c++)
            {
                if (grid1.Cell(0, c) != null)
                {
                    if (grid1.Cell(0, c).Text.Contains(customerLang))
                    {
                        col = c;
                    }
                }
            }

            // Each grid row's tag is the zero-based index of a text missing in Tc5; the list is
            // padded up to that index and the user's entry replaces whatever was there.
            for (int r = 1; r < grid1.Rows; r++)
            {
                int RowField = Convert.ToInt32(grid1.Cell(r, 0).Tag);

                while (RowField >= newResLang.Texts.Count)
                {
                    newResLang.Texts.Add("");
                }

                newResLang.Texts[RowField] = grid1.Cell(r, col).Text;
            }

            // The language is registered under its code only after all its texts are filled.
            resMem.UniqueLanguages.Add(newResLang.Language.Code, newResLang);
            ((ClsMk5ResMem)resMem).AddCharSet(newResLang.Language.BasicMapCharSet);
            ((ClsMk5ResMem)resMem).AddCharSet(newResLang.Language.ExtendedCharSet);
        }

        /// <summary>
        /// Mk5s counterpart of AddMk5Texts, using the brand's SpecificMk5sTexts and the Mk5s types,
        /// with no character sets added. An exception is shown in a message box and sets
        /// DialogResult to Cancel, while the click handler goes on with the next checked language;
        /// languages built before the failure stay in resMem.
        /// </summary>
        private void AddMk5sTexts(ClsLanguage Lang)
        {
            try
            {
                newResLang = new ClsMk5sResLang(Lang.Code, false, (ClsMk5sResMem)resMem);

                foreach (ClsAppDefText appDefText in mk5Source.App.Texts)
                {
                    ClsTextReplacer textWithID = mk5Source.App.Dc5.Brands[brand].SpecificMk5sTexts.GetReplaceText(appDefText.Type, appDefText.Seq);
                    if (textWithID == null)
                    {
                        newResLang.Texts.Add(tc5.Texts(mk5Source.TextType)[Lang.Code, appDefText.Type, appDefText.Seq, (int)appDefText.FontSize].Text);
                    }
                    else
                    {
                        newResLang.Texts.Add(tc5.Texts(mk5Source.TextType)[Lang.Code, textWithID.DestType, textWithID.DestSeq, (int)appDefText.FontSize].Text);
                    }
                }

                foreach (ClsMk5sTextResBlock block in ((ClsMk5sResMem)resMem).Texts.Values)
                {
                    if (block.BlockStartPos > 1)
                    {
                        for (int i = 0; i < block.Count; i++)
                        {
                            if (block[i] == null) break;
                            ClsText text = mk5Source.AppSettings.Cores.Tc5.Texts(mk5Source.TextType)[Lang.Code, block[i].TextType, block[i].Seq, (int)block[i].FontSize];
                            if (text != null)
                            {
                                // Same one-based to zero-based placement as in AddMk5Texts.
                                while (newResLang.Texts.Count < block.BlockStartPos + i)
                                {
                                    newResLang.Texts.Add("");
                                }
                                newResLang.Texts[block.BlockStartPos + i - 1] = text.Text;
                            }
                        }
                    }
                }

                var customerLang = newResLang.Language.Code;
                int col = 1;
                for (int c = 1; c < grid1.Cols; c++)
                {
                    if (grid1.Cell(0, c) != null)
                    {
                        if (grid1.Cell(0, c).Text.Contains(customerLang))
                        {
                            col = c;
                        }
                    }
                }

                for (int r = 1; r < grid1.Rows; r++)
                {
                    int RowField = Convert.ToInt32(grid1.Cell(r, 0).Tag);

                    while (RowField >= newResLang.Texts.Count)
                    {
                        newResLang.Texts.Add("");
                    }

                    newResLang.Texts[RowField] = grid1.Cell(r, col).Text;
                }

                // On success the language is registered under its code.
                resMem.UniqueLanguages.Add(newResLang.Language.Code, newResLang);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
                this.DialogResult = DialogResult.Cancel;
            }
        }

        /// <summary>
        /// Writes the grid headers and the source column for the selected source language.
        /// AutoRedraw is off while cells are written, which also makes grid1_CellChange skip
        /// Rebuild for these edits.
        /// </summary>
        private void cboSourceLanguage_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (cboSourceLanguage.SelectedItem == null) return;

            grid1.AutoRedraw = false;
            grid1.Cell(0, 0).Text = cboSourceLanguage.Text;

            int        col = 1;
            foreach (int Index in clbLanguage.CheckedIndices) 
            {
                ClsLanguage lang = (ClsLanguage)clbLanguage.GetItemValue(Index);
                // A column header is the checked language's ToString, which AddMk5Texts and
                // AddMk5sTexts later search for a language code.
                grid1.Cell(0, col).Text = lang.ToString();
                grid1.Column(col).Width = 250;
                col++;
            }

            aClsResLang  src = (aClsResLang)cboSourceLanguage.SelectedItem;
            for (int row = 1; row < grid1.Rows; row++)
            {
                // A tag at or past the end of the source language's texts has no source text, so
                // the row is marked in black with white text instead.
                int rowField = Convert.ToInt32(grid1.Cell(row, 0).Tag);
                if (rowField >= src.Texts.Count)
                {
                    grid1.Cell(row, 0).Text = "### MISSING ###";
                    grid1.Cell(row, 0).BackColor = Color.Black;
                    grid1.Cell(row, 0).ForeColor = Color.White;
                }
                else
                {
                    // GetTextParams takes a one-based position, hence rowField + 1; a null result
                    // leaves only the colon and the text.
                    ClsTextParams TextParams = resMem.GetTextParams(rowField + 1);
                    grid1.Cell(row, 0).Text = (TextParams == null ? "" : TextParams.ToString()) + ": " + src.Texts[rowField];
                }
            }

            grid1.AutoRedraw = true;
            grid1.Refresh();
        }

        /// <summary>
        /// Revalidates after each cell change, except while cboSourceLanguage_SelectedIndexChanged
        /// fills the grid with AutoRedraw off.
        /// </summary>
        private void grid1_CellChange(Object Sender, FlexCell.Grid.CellChangeEventArgs e)
        {
            if (!grid1.AutoRedraw) return;
            Rebuild();
        }
    }
}
