/*
 * A grid control lists text resources as one row per type and sequence pair, with a column of text
 * for each language except the one coded "XX". The blocks of text parameters assigned through
 * TextResourceBlocks rebuild the rows. A user can enter, import or export a tag per row in the
 * only editable column. ApplyTags prepends tags to every language's text, ExtractTagsFromTexts
 * strips a shared prefix back out by comparing against texts reloaded from SQL, and ResetTexts
 * restores those reloaded texts. Most methods move two shared cursor fields across rows and
 * language columns, and each text edit updates both the grid cell and ResMem.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using FlexCell;
using System.IO;
using System.Collections.Generic;

using telvedor.PF.Mk5_Source;
using telvedor.sql;
using telvedor.Ixnera;
using NPOI.XSSF.UserModel;
using telvedor;
using NPOI.SS.UserModel;

namespace Modi5.UserControls
{
    /// <summary>
    /// Cells are addressed as (row, column): row 0 is the header, and columns from
    /// Enum.GetValues(typeof(ColumnType)).Length (4) onward hold one language each.
    /// </summary>
    public class UcTextResourcesTags : Core5Grid
    {
        /// <summary>
        /// The numeric values double as fixed column indexes. Adding a member would shift every
        /// language column, because language columns start at the member count.
        /// </summary>
        private enum ColumnType
        {
            Invisible = 0,
            Type,
            Sequence,
            Tag
        }

        /// <summary>
        /// Shared row and column cursors. ApplyTextToGridAndResMem writes to the cell at these
        /// positions, so callers must set both before calling it. Every public method overwrites
        /// them.
        /// </summary>
        private int currentColumnNumber;
        private int currentRowNumber;

        private System.ComponentModel.IContainer components;

        public aClsMk5Source Mk5Source { get; set; }
        public aClsResMem ResMem { get; set; }

        private IEnumerable<aClsTextResBlock> textResourceBlocks;
        public IEnumerable<aClsTextResBlock> TextResourceBlocks
        {
            get
            {
                return textResourceBlocks;
            }
            set
            {
                // Every assignment rebuilds the grid at once, including assigning null, which
                // leaves only the header row.
                textResourceBlocks = value;
                Rebuild();
            }
        }

        /// <summary>
        /// Keyed collection of languages from ResMem. Its Values order sets the left-to-right order
        /// of language columns, and every method assumes that order stays the same between calls.
        /// </summary>
        private Dictionary<string, aClsResLang> UniqueLanguages
        {
            get
            {
                return ResMem.UniqueLanguages;
            }
        }

        /// <summary>
        /// Holds texts reloaded from SQL by ExtractTagsFromTexts and ResetTexts. Both use it as the
        /// untagged reference text.
        /// </summary>
        public ClsTc5 TextCore { get; set; }

        public UcTextResourcesTags()
        {
            InitializeComponent();

            // Column 0 is hidden. Widths are set for the Type, Seq and Tag columns; language
            // columns get their width later in InitializeBuild.
            this.Column(0).Visible = false;
            this.Column(1).Width = 100;
            this.Column(2).Width = 50;
            this.Column(3).Width = 100;

            this.Cell(0, (int)ColumnType.Type).Text = "Type";
            this.Cell(0, (int)ColumnType.Sequence).Text = "Seq";
            this.Cell(0, (int)ColumnType.Tag).Text = "Tag";

            // Any exception from setting the header fore colours is swallowed, so construction
            // still completes.
            try
            {
                this.Cell(0, (int)ColumnType.Type).ForeColor = Color.LightYellow;
                this.Cell(0, (int)ColumnType.Sequence).ForeColor = Color.LightYellow;
                this.Cell(0, (int)ColumnType.Tag).ForeColor = Color.LightYellow;
            }
            catch
            {
            }
        }

        #region Preparation

        /// <summary>
        /// Fills the grid from TextResourceBlocks: one row per non-null text parameter, and for
        /// each language either its text or a "# MISSING #" marker on black. Afterwards every data
        /// cell except the Tag column is locked. Errors are shown in a message box rather than
        /// rethrown.
        /// </summary>
        public void Rebuild()
        {
            try
            {
                // When redraw is already off, the rebuild is skipped. The finally block still runs
                // on this return, so it turns redraw back on and refreshes.
                if (!this.AutoRedraw) return;

                if (TextResourceBlocks == null) 
                {
                    this.Rows = 1;
                    return;
                }

                // Redraw stays off during the fill so the grid repaints once, in the finally
                // block.
                this.AutoRedraw = false;
                this.InitializeBuild();

                currentRowNumber = 0;
                foreach (aClsTextResBlock textResBlock in TextResourceBlocks)
                {
                    foreach (ClsTextParams textParams in textResBlock)
                    {
                        // A null entry ends the walk through the current block only; later blocks
                        // are still read.
                        if (textParams == null) break;

                        currentRowNumber++;

                        this.Cell(currentRowNumber, (int)ColumnType.Type).Text = textParams.TextType;
                        this.Cell(currentRowNumber, (int)ColumnType.Sequence).Text = textParams.Seq.ToString();

                        this.Cell(currentRowNumber, (int)ColumnType.Type).BackColor = Color.LightYellow;
                        this.Cell(currentRowNumber, (int)ColumnType.Sequence).BackColor = Color.LightYellow;

                        // Language columns restart at index 4 for every row, in the same order
                        // InitializeBuild used for the headers.
                        currentColumnNumber = Enum.GetValues(typeof(ColumnType)).Length;

                        foreach (aClsResLang resLang in UniqueLanguages.Values)
                        {
                            // The "XX" language has no column, so skipping it here keeps the cell
                            // index in step with the header.
                            if (resLang.Language.Code == "XX") continue;

                            string text = resLang.GetText(textParams.TextType, textParams.Seq, false, false);

                            // Empty or whitespace-only text is treated as missing. The "# MISSING
                            // #" marker text is also recognised by ApplyTags, which turns it back
                            // into an empty string.
                            if (!string.IsNullOrWhiteSpace(text))
                            {
                                this.Cell(currentRowNumber, currentColumnNumber).Text = text;
                                this.Cell(currentRowNumber, currentColumnNumber).BackColor = Color.LightYellow;
                            }
                            else
                            {
                                this.Cell(currentRowNumber, currentColumnNumber).BackColor = Color.Black;
                                this.Cell(currentRowNumber, currentColumnNumber).FontBold = true;
                                this.Cell(currentRowNumber, currentColumnNumber).ForeColor = Color.White;
                                this.Cell(currentRowNumber, currentColumnNumber).Text = "# MISSING #";
                            }

                            currentColumnNumber++;
                        }
                    }
                }

                // With only the header row there is no data range to lock.
                if (this.Rows > 1)
                {
                    // Locks all visible data columns, then unlocks Tag alone, so only the tag can
                    // be typed into.
                    this.Range(1, 1, this.Rows - 1, this.Cols - 1).Locked = true;
                    this.Range(1, (int)ColumnType.Tag, this.Rows - 1, (int)ColumnType.Tag).Locked = false;
                }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Stop);
            }
            finally
            {
                // Redraw is restored on every path, including after an exception or an early
                // return.
                this.AutoRedraw = true;
                this.Refresh();
            }
        }

        /// <summary>
        /// Sizes the grid before filling. The column count is the 4 fixed columns plus the
        /// languages, and the row count is the header plus the sum of CountUsed over all blocks.
        /// </summary>
        private void InitializeBuild()
        {
            this.Cols = Enum.GetValues(typeof(ColumnType)).Length + UniqueLanguages.Count;
            // For example, three languages including "XX" give 4 + 3 − 1 = 6 columns: indexes 0–3
            // fixed, 4 and 5 for languages.
            this.Cols -= UniqueLanguages.ContainsKey("XX") ? 1 : 0;

            currentColumnNumber = Enum.GetValues(typeof(ColumnType)).Length;

            foreach (aClsResLang resLang in UniqueLanguages.Values)
            {
                if (resLang.Language.Code == "XX") continue;

                this.Cell(0, currentColumnNumber).Text = resLang.Language.Name;
                this.Cell(0, currentColumnNumber).ForeColor = Color.White;
                this.Column(currentColumnNumber).Width = 250;

                currentColumnNumber++;
            }

            // Rows beyond those filled by Rebuild stay blank if a block yields a null entry before
            // reaching its CountUsed.
            this.Rows = TextResourceBlocks.Sum(textResBlock => textResBlock.CountUsed) + 1;

            // Unlocks, clears and unmerges the whole data area, so nothing from an earlier build
            // carries over before Rebuild refills and relocks it.
            if (this.Rows > 1)
            {
                this.Range(1, 1, this.Rows - 1, this.Cols - 1).Locked = false;
                this.Range(1, 1, this.Rows - 1, this.Cols - 1).ClearAll();
                this.Range(1, 1, this.Rows - 1, this.Cols - 1).MergeCells = false;
            }
        }

        /// <summary>
        /// Custom-draws only header cells. Data rows use the grid's default drawing.
        /// </summary>
        private void UcTextResourcesTags_OwnerDrawCell(object sender, OwnerDrawCellEventArgs e)
        {
            if (e.Row == 0)
            {
                telvedor.Core5Grid.DrawCellHeader(e, 1);
            }
        }

        /// <summary>
        /// Maps a grid row to a text index within a block. For example, row 1 with BlockStartPos 10
        /// gives 10 for a ClsMk5sTextResBlock and 9 for any other block type.
        /// </summary>
        private int GetTextIndex(int rownumber, aClsTextResBlock textResBlock)
        {
            if (textResBlock is ClsMk5sTextResBlock)
                return rownumber - 1 + textResBlock.BlockStartPos;
            else
                return rownumber - 1 + (textResBlock.BlockStartPos - 1);
        }

        #endregion

        #region TAGS

        /// <summary>
        /// For each row whose Tag cell has text, prepends the tag and a space to every language's
        /// text. The result is written to the grid and ResMem, and the Tag cell is then cleared.
        /// Text lengths are checked afterwards.
        /// </summary>
        public void ApplyTags()
        {
            currentRowNumber = 1;
            while (currentRowNumber < this.Rows)
            {
                if (!string.IsNullOrWhiteSpace(this.Cell(currentRowNumber, (int)ColumnType.Tag).Text))
                {
                    string tempTagValue = this.Cell(currentRowNumber, (int)ColumnType.Tag).Text;
                    string texttype = this.Cell(currentRowNumber, (int)ColumnType.Type).Text;
                    // Grid Seq cells come from int.ToString in Rebuild, so this parse succeeds for
                    // rows Rebuild filled.
                    int sequence = int.Parse(this.Cell(currentRowNumber, (int)ColumnType.Sequence).Text);

                    currentColumnNumber = Enum.GetValues(typeof(ColumnType)).Length;

                    foreach (aClsResLang resLang in UniqueLanguages.Values.Where(resLang => resLang.Language.Code != "XX"))
                    {
                        // On Mk5s the source text comes from ResMem; otherwise it comes from the
                        // grid cell.
                        if (Mk5Source.ControllerType == eControllerType.Mk5s)
                        {
                            // A null result means the text does not exist for this language, so
                            // nothing is written. AssembleTexts is still called.
                            string origText = ResMem.Tc5.Mk5sTexts.SoftGetText(texttype, sequence, resLang.Language.Code);

                            if (origText != null)
                            {
                                string newText = tempTagValue + " " + origText;

                                ApplyTextToGridAndResMem(texttype, sequence, resLang, newText);
                            }

                            // Runs once per language for every tagged row, after that row's text
                            // was replaced.
                            resLang.AssembleTexts(string.Empty);
                        }
                        else
                        {
                            string cellText = this.Cell(currentRowNumber, currentColumnNumber).Text;
                            // For example, tag "[A]" on a "# MISSING #" cell becomes "[A] " and is
                            // then trimmed to "[A]". Without this, the marker itself would be
                            // tagged.
                            if (cellText == "# MISSING #") cellText = string.Empty;
                            string newText = (tempTagValue + " " + cellText).Trim();

                            ApplyTextToGridAndResMem(texttype, sequence, resLang, newText);
                            ((ClsMk5ResLang)resLang).UpdateText(texttype, sequence, newText);
                        }

                        currentColumnNumber++;
                    }

                    // Clearing the tag means a second ApplyTags does not prepend it again.
                    this.Cell(currentRowNumber, (int)ColumnType.Tag).Text = string.Empty;
                }

                currentRowNumber++;
            }

            ValidateTextLengths();
        }

        /// <summary>
        /// Reverses ApplyTags. For each row it removes the untagged SQL text from the current text,
        /// and if every language leaves the same remainder, that remainder becomes the row's tag
        /// and the untagged texts are restored.
        /// </summary>
        public void ExtractTagsFromTexts()
        {
            // Reloads the texts stored under the original file name. These serve as the untagged
            // reference for every comparison below.
            TextCore = ClsTc5.FromSql(ResMem.Tc5.OrigFileName);

            // Materialised as an array so that uniqueLanguages[0] can identify the first language
            // in the loop.
            aClsResLang[] uniqueLanguages = UniqueLanguages.Values.Where(resLang => resLang.Language.Code != "XX").ToArray();

            currentRowNumber = 1;
            while (currentRowNumber < this.Rows)
            {
                string tempTagValue = string.Empty;
                string texttype = this.Cell(currentRowNumber, (int)ColumnType.Type).Text;
                int sequence = int.Parse(this.Cell(currentRowNumber, (int)ColumnType.Sequence).Text);

                currentColumnNumber = Enum.GetValues(typeof(ColumnType)).Length;

                foreach (aClsResLang resLang in uniqueLanguages)
                {
                    string blockCellValue = string.Empty;
                    string textCellValue = string.Empty;

                    // On Mk5s the current text is read from ResMem; otherwise it is read from the
                    // grid cell. The reference text always comes from TextCore.
                    if (Mk5Source.ControllerType == eControllerType.Mk5s)
                    {
                        blockCellValue = TextCore.Mk5sTexts.SoftGetText(texttype, sequence, resLang.Language.Code);
                        textCellValue = ResMem.Tc5.Mk5sTexts.SoftGetText(texttype, sequence, resLang.Language.Code);
                    }
                    else
                    {
                        textCellValue = this.Cell(currentRowNumber, currentColumnNumber).Text;
                        blockCellValue = TextCore.Mk5Texts.SoftGetText(texttype, sequence, resLang.Language.Code);
                    }

                    // A row missing either text in any language gets no tag and keeps its texts
                    // unchanged.
                    if (string.IsNullOrEmpty(blockCellValue) || string.IsNullOrEmpty(textCellValue)) { tempTagValue = string.Empty; break; }

                    if (resLang == uniqueLanguages[0]) // extract the tag from the first language in the block
                        tempTagValue = textCellValue.Replace(blockCellValue, string.Empty);

                    // Replace removes every occurrence of the reference text, not only a trailing
                    // one. For example, current "[A] Start" and reference "Start" leave "[A] ",
                    // stored trimmed as "[A]".
                    string cellTag = textCellValue.Replace(blockCellValue, string.Empty);
                    // For the first language this comparison always matches, since tempTagValue
                    // was set from the same expression just above.
                    if (tempTagValue != cellTag) { tempTagValue = string.Empty; break; } // the tags mismatch -> thats not allowed

                    currentColumnNumber++;
                }

                // Only rows whose tag matched across all languages are restored to the reference
                // texts.
                if (!string.IsNullOrEmpty(tempTagValue))
                {
                    this.Cell(currentRowNumber, (int)ColumnType.Tag).Text = tempTagValue.Trim();

                    currentColumnNumber = Enum.GetValues(typeof(ColumnType)).Length;

                    foreach (aClsResLang resLang in uniqueLanguages)
                    {
                        if (Mk5Source.ControllerType == eControllerType.Mk5s)
                        {
                            string newText = TextCore.Mk5sTexts.SoftGetText(texttype, sequence, resLang.Language.Code);

                            ApplyTextToGridAndResMem(texttype, sequence, resLang, newText);
                        }
                        else
                        {
                            string newText = TextCore.Mk5Texts.SoftGetText(texttype, sequence, resLang.Language.Code);

                            ApplyTextToGridAndResMem(texttype, sequence, resLang, newText);
                            ((ClsMk5ResLang)resLang).UpdateText(texttype, sequence, newText);
                        }

                        currentColumnNumber++;
                    }
                }

                currentRowNumber++;
            }

            // Mk5s texts are reassembled once per language after all rows, unlike ApplyTags, which
            // does it per row.
            if (Mk5Source.ControllerType == eControllerType.Mk5s)
            {
                foreach (aClsResLang resLang in uniqueLanguages)
                {
                    resLang.AssembleTexts(string.Empty);
                }
            }

            ValidateTextLengths();
        }

        /// <summary>
        /// Only the Tag column is emptied; language texts in the grid and ResMem are untouched.
        /// </summary>
        public void ClearTags()
        {
            currentRowNumber = 1;
            while (currentRowNumber < this.Rows)
            {
                this.Cell(currentRowNumber, (int)ColumnType.Tag).Text = string.Empty;
                currentRowNumber++;
            }
        }

        /// <summary>
        /// Replaces every language text of every row with the text reloaded from SQL, in both the
        /// grid and ResMem, and then rechecks lengths.
        /// </summary>
        public void ResetTexts()
        {
            TextCore = ClsTc5.FromSql(ResMem.Tc5.OrigFileName);

            IEnumerable<aClsResLang> uniqueLanguages = UniqueLanguages.Values.Where(resLang => resLang.Language.Code != "XX");

            currentRowNumber = 1;
            while (currentRowNumber < this.Rows)
            {
                string texttype = this.Cell(currentRowNumber, (int)ColumnType.Type).Text;
                int sequence = int.Parse(this.Cell(currentRowNumber, (int)ColumnType.Sequence).Text);

                currentColumnNumber = Enum.GetValues(typeof(ColumnType)).Length;

                foreach (aClsResLang resLang in uniqueLanguages)
                {
                    if (Mk5Source.ControllerType == eControllerType.Mk5s)
                    {
                        // On Mk5s, only texts that already exist in ResMem are overwritten.
                        if (ResMem.Tc5.Mk5sTexts.SoftGetText(texttype, sequence, resLang.Language.Code) != null)
                        {
                            string newText = TextCore.Mk5sTexts.SoftGetText(texttype, sequence, resLang.Language.Code);

                            ApplyTextToGridAndResMem(texttype, sequence, resLang, newText);
                        }
                    }
                    else
                    {
                        string newText = TextCore.Mk5Texts.SoftGetText(texttype, sequence, resLang.Language.Code);

                        ApplyTextToGridAndResMem(texttype, sequence, resLang, newText);
                        ((ClsMk5ResLang)resLang).UpdateText(texttype, sequence, newText);
                    }

                    currentColumnNumber++;
                }

                currentRowNumber++;
            }

            if (Mk5Source.ControllerType == eControllerType.Mk5s)
            {
                foreach (aClsResLang resLang in uniqueLanguages)
                {
                    resLang.AssembleTexts(string.Empty);
                }
            }

            ValidateTextLengths();
        }

        /// <summary>
        /// Reads tags from an .xlsx sheet named "Text Resources Tags" whose first three headers are
        /// Type, Seq and Tag (case-insensitive). Each tag is placed in the grid row with the same
        /// type and sequence. Sheet rows that match no grid row are ignored. Tags are only placed
        /// in the grid; ApplyTags must be called to change any text.
        /// </summary>
        public void ImportTags(string filepath)
        {
            try
            {
                using (XSSFWorkbook wb = new XSSFWorkbook(new FileInfo(filepath), false))
                {
                    ISheet sheet = wb.GetSheet("Text Resources Tags");
                    if (sheet == null)
                    {
                        MessageBox.Show("Excel file is missing a worksheet with the name 'Text Resources Tags'");
                        return;
                    }

                    // Only the first three header cells are checked. Any further columns, such as
                    // the language texts written by ExportTags, are ignored.
                    if (!string.Equals(sheet.GetRow(0).GetCell(0).StringCellValue, "Type", StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show("First column in the sheet should have a header with the name 'Type'");
                        return;
                    }

                    if (!string.Equals(sheet.GetRow(0).GetCell(1).StringCellValue, "Seq", StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show("Second column in the sheet should have a header with the name 'Seq'");
                        return;
                    }

                    if (!string.Equals(sheet.GetRow(0).GetCell(2).StringCellValue, "Tag", StringComparison.OrdinalIgnoreCase))
                    {
                        MessageBox.Show("Third column in the sheet should have a header with the name 'Tag'");
                        return;
                    }

                    currentRowNumber = 1;
                    // LastRowNum is zero-based and inclusive, so this reads every row after the
                    // header.
                    while (currentRowNumber <= sheet.LastRowNum)
                    {
                        string texttype = sheet.GetRow(currentRowNumber).GetCell(0).StringCellValue;

                        int sequence = 0;
                        // Seq may be stored as text or as a number. A numeric value is truncated
                        // by the cast, so 3.7 becomes 3.
                        if (sheet.GetRow(currentRowNumber).GetCell(1).CellType == CellType.String)
                        {
                            sequence = int.Parse(sheet.GetRow(currentRowNumber).GetCell(1).StringCellValue);
                        }
                        else if (sheet.GetRow(currentRowNumber).GetCell(1).CellType == CellType.Numeric)
                        {
                            sequence = (int)sheet.GetRow(currentRowNumber).GetCell(1).NumericCellValue;
                        }
                        else
                        {
                            // The row and column are shown one-based, as in a spreadsheet program.
                            MessageBox.Show(string.Format("Cell with row {0} and column {1} has an invalid cell type.", currentRowNumber + 1, 1 + 1));
                            return;
                        }

                        string tagvalue = string.Empty;
                        if (sheet.GetRow(currentRowNumber).GetCell(2).CellType == CellType.String)
                        {
                            tagvalue = sheet.GetRow(currentRowNumber).GetCell(2).StringCellValue;
                        }
                        else if (sheet.GetRow(currentRowNumber).GetCell(2).CellType == CellType.Numeric)
                        {
                            // A numeric tag is converted to text, so 5 becomes "5".
                            tagvalue = sheet.GetRow(currentRowNumber).GetCell(2).NumericCellValue.ToString();
                        }
                        else
                        {
                            MessageBox.Show(string.Format("Cell with row {0} and column {1} has an invalid cell type.", currentRowNumber + 1, 2 + 1));
                            return;
                        }

                        // Rows processed before a validation failure keep the tags already placed
                        // in the grid.
                        int rownumber = GetRowNumber(texttype, sequence);
                        if (rownumber >= 0)
                        {
                            this.Cell(rownumber, (int)ColumnType.Tag).Text = tagvalue;
                        }

                        currentRowNumber++;
                    }
                }
            }
            catch
            {
                // Any exception inside the block lands here, for example int.Parse on a
                // non-numeric Seq string, and gets this same message.
                MessageBox.Show("Excel file is unaccessible.");
            }
        }

        /// <summary>
        /// Linear search for the first row whose Type and Seq text equal the arguments, ignoring
        /// case. Returns -1 when none matches. The header row is included, but its "Seq" text never
        /// equals an int's string form.
        /// </summary>
        private int GetRowNumber(string texttype, int sequence)
        {
            for (int rowIdx = 0; rowIdx < this.Rows; rowIdx++)
            {
                if (string.Equals(this.Cell(rowIdx, (int)ColumnType.Type).Text, texttype, StringComparison.OrdinalIgnoreCase) &&
                    string.Equals(this.Cell(rowIdx, (int)ColumnType.Sequence).Text, sequence.ToString(), StringComparison.OrdinalIgnoreCase))
                {
                    return rowIdx;
                }
            }

            return -1;
        }

        /// <summary>
        /// Writes the grid to a new workbook with Type, Seq, Tag and one column per language, then
        /// asks the user where to save it. Sheet columns are grid columns shifted left by one,
        /// because the hidden grid column 0 is not exported. The output has the sheet name and
        /// headers that ImportTags expects.
        /// </summary>
        public void ExportTags()
        {
            using (XSSFWorkbook wb = new XSSFWorkbook())
            {
                ISheet sheet = wb.GetSheet("Text Resources Tags");
                // A new workbook has no sheets, so the sheet is always created here.
                if (sheet == null) sheet = wb.CreateSheet("Text Resources Tags");

                XSSFCellStyle headerstyle = (XSSFCellStyle)wb.CreateCellStyle();
                headerstyle.Alignment = NPOI.SS.UserModel.HorizontalAlignment.Center;
                headerstyle.VerticalAlignment = NPOI.SS.UserModel.VerticalAlignment.Center;

                headerstyle.SetFillForegroundColor(new XSSFColor(SixLabors.ImageSharp.Color.FromRgb(255, 255, 255)));
                headerstyle.FillPattern = FillPattern.SolidForeground;
                // The solid fill is set first so that the style owns an entry in the fill table.
                // Its index is then used to replace that entry with a gradient.
                int styleId = (int)headerstyle.GetCoreXf().fillId;

                NPOI.OpenXmlFormats.Spreadsheet.CT_Fill ctfill = wb.GetStylesSource().GetFillAt(styleId).GetCTFill();
                ctfill.UnsetPatternFill();

                byte[] color1 = new byte[3] { 90, 136, 164 };
                byte[] color2 = new byte[3] { 90, 102, 113 };

                // A two-stop gradient at 90 degrees, running from the first RGB colour at position
                // 0 to the second at position 1.
                ctfill.gradientFill = new NPOI.OpenXmlFormats.Spreadsheet.CT_GradientFill();

                NPOI.OpenXmlFormats.Spreadsheet.CT_GradientFill ctgradientfill = ctfill.gradientFill;

                ctgradientfill.degree = 90;
                ctgradientfill.AddNewStop();
                ctgradientfill.GetStopArray(0).position = 0;
                ctgradientfill.GetStopArray(0).AddNewColor().SetRgb(color1);
                ctgradientfill.AddNewStop();
                ctgradientfill.GetStopArray(1).position = 1;
                ctgradientfill.GetStopArray(1).AddNewColor().SetRgb(color2);

                sheet.CreateRow(0);

                sheet.GetRow(0).CreateCell(0).SetCellValue("Type");
                sheet.GetRow(0).CreateCell(1).SetCellValue("Seq");
                sheet.GetRow(0).CreateCell(2).SetCellValue("Tag");

                // Language headers start at sheet column 3, matching grid column 4.
                currentColumnNumber = Enum.GetValues(typeof(ColumnType)).Length - 1;
                foreach (aClsResLang resLang in UniqueLanguages.Values.Where(resLang => resLang.Language.Code != "XX"))
                {
                    sheet.GetRow(0).CreateCell(currentColumnNumber).SetCellValue(resLang.Language.Name);
                    currentColumnNumber++;
                }

                // After the header loop, currentColumnNumber equals 3 plus the language count,
                // which is the total number of sheet columns. For example, two languages give 5
                // columns (indexes 0–4).
                for (int columnIdx = 0; columnIdx < currentColumnNumber; columnIdx++)
                {
                    sheet.GetRow(0).GetCell(columnIdx).CellStyle = headerstyle;
                }

                XSSFColor cellcolor = new XSSFColor(SixLabors.ImageSharp.Color.LightYellow);

                XSSFCellStyle cellstyle = (XSSFCellStyle)wb.CreateCellStyle();
                cellstyle.FillForegroundXSSFColor = cellcolor;
                cellstyle.FillPattern = FillPattern.SolidForeground;

                currentRowNumber = 1;

                while (currentRowNumber < this.Rows)
                {
                    sheet.CreateRow(currentRowNumber).CreateCell(0).SetCellValue(this.Cell(currentRowNumber, (int)ColumnType.Type).Text);
                    // Seq is written as a number rather than text. ImportTags accepts both.
                    sheet.GetRow(currentRowNumber).CreateCell(1).SetCellValue(int.Parse(this.Cell(currentRowNumber, (int)ColumnType.Sequence).Text));
                    sheet.GetRow(currentRowNumber).CreateCell(2).SetCellValue(this.Cell(currentRowNumber, (int)ColumnType.Tag).Text);

                    currentColumnNumber = Enum.GetValues(typeof(ColumnType)).Length - 1;
                    foreach (aClsResLang resLang in UniqueLanguages.Values.Where(resLang => resLang.Language.Code != "XX"))
                    {
                        // The sheet column plus one gives the matching grid column.
                        sheet.GetRow(currentRowNumber).CreateCell(currentColumnNumber).SetCellValue(this.Cell(currentRowNumber, currentColumnNumber + 1).Text);
                        currentColumnNumber++;
                    }

                    currentRowNumber++;
                }

                // After the row loop, currentRowNumber equals this.Rows, so this covers every data
                // row written above.
                for (int rowIdx = 1; rowIdx < currentRowNumber; rowIdx++)
                {
                    for (int columnIdx = 0; columnIdx < currentColumnNumber; columnIdx++)
                    {
                        // The Tag column keeps the default style; every other data cell gets the
                        // light yellow fill.
                        if (columnIdx == 2) continue;

                        sheet.GetRow(rowIdx).GetCell(columnIdx).CellStyle = cellstyle;
                    }
                }

                for (int columnIdx = 0; columnIdx < currentColumnNumber; columnIdx++)
                {
                    sheet.AutoSizeColumn(columnIdx);
                }

                // Cancelling the dialog discards the workbook without writing. A failed save is
                // reported but not rethrown.
                using (System.Windows.Forms.SaveFileDialog dialog = new System.Windows.Forms.SaveFileDialog())
                {
                    dialog.Filter = "Excel document (*.xlsx)|*.xlsx";
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    {
                        try
                        {
                            using (FileStream f = System.IO.File.Create(dialog.FileName))
                            {
                                wb.Write(f);
                            }
                            return;
                        }
                        catch (Exception error)
                        {
                            System.Windows.Forms.MessageBox.Show("Unable to save the report due to the following exception :\n" + error.Message, "Error", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                        }

                        return;
                    }
                    else return;
                }
            }
        }

        /// <summary>
        /// Colours each language cell light pink when its measured text size exceeds the PixelSize
        /// of its text definition, and light yellow otherwise. This recolouring covers the black "#
        /// MISSING #" cells too.
        /// </summary>
        public void ValidateTextLengths()
        {
            currentRowNumber = 1;

            while (currentRowNumber < this.Rows)
            {
                string texttype = this.Cell(currentRowNumber, (int)ColumnType.Type).Text;
                int sequence = int.Parse(this.Cell(currentRowNumber, (int)ColumnType.Sequence).Text);

                currentColumnNumber = Enum.GetValues(typeof(ColumnType)).Length;

                foreach (aClsResLang resLang in UniqueLanguages.Values.Where(resLang => resLang.Language.Code != "XX"))
                {
                    // Resetting to yellow first removes pink left by an earlier check once a text
                    // fits again.
                    this.Cell(currentRowNumber, currentColumnNumber).BackColor = Color.LightYellow;

                    int textLength = 0;
                    int maxLength = 0;

                    // The measuring function and the definition table depend on the controller
                    // type. Both use the text currently shown in the grid cell.
                    if (Mk5Source.ControllerType == eControllerType.Mk5s)
                    {
                        textLength = ClsMk5sUnicode.GetTextSize(this.Cell(currentRowNumber, currentColumnNumber).Text, 0);
                        maxLength = ((ClsTextDef)ResMem.Dc5.Mk5sTexts[texttype, sequence, 0]).PixelSize;
                    }
                    else
                    {
                        textLength = ClsMk5Unicode.GetTextSize(this.Cell(currentRowNumber, currentColumnNumber).Text, null, null, 1, null);
                        maxLength = ((ClsTextDef)ResMem.Dc5.Mk5Texts[texttype, sequence, 1]).PixelSize;
                    }

                    if (textLength > maxLength)
                    {
                        this.Cell(currentRowNumber, currentColumnNumber).BackColor = Color.LightPink;
                    }

                    currentColumnNumber++;
                }

                currentRowNumber++;
            }
        }

        /// <summary>
        /// Writes one language's text for a row into ResMem's Mk5s text table, keyed by language
        /// code, type and sequence, whatever the controller type. It then writes the same text into
        /// the grid cell at the shared cursor position.
        /// </summary>
        private void ApplyTextToGridAndResMem(string texttype, int sequence, aClsResLang resLang, string newText)
        {
            ((ClsText)ResMem.Tc5.Mk5sTexts[resLang.Language.Code, texttype, sequence]).Text = newText;
            // Relies on the caller's currentRowNumber and currentColumnNumber to match this type,
            // sequence and language.
            this.Cell(currentRowNumber, currentColumnNumber).Text = newText;
        }

        #endregion

        /// <summary>
        /// Disposes the designer component container, if any, before the base grid.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The grid starts with 4 columns and only the header row. The custom header drawing is
        /// attached to OwnerDrawCell here.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(7F, 15F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Cols = 4;
            this.DefaultFont = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Font = new Font("Microsoft Sans Serif", 9F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.Name = "UcTextResourcesTags";
            this.Rows = 1;
            this.Size = new Size(548, 320);
            this.OwnerDrawCell += new FlexCell.Grid.OwnerDrawCellEventHandler(this.UcTextResourcesTags_OwnerDrawCell);
            this.ResumeLayout(false);
        }
    }
}
