/*
 * Builds an NPOI Excel workbook that lists a controller application's data with its Modbus
 * register numbers or Profibus record numbers. CreateModbusMap and CreateProfibusMap clear any
 * earlier workbook and make a new one with one sheet. They then call the Add* section writers in a
 * fixed order and pass one row cursor through all of them by ref. Each section writer reads IOs,
 * counters, alarms, settings and listings from the source objects, works out numbers per CAN
 * profile and protocol, and writes rows through AddTableEntry. AddTableEntry uses PopulateRow, the
 * style setters, the border helpers and MergeCells, which all edit the per-cell styles that
 * CreateRow creates. A section that ends with no data rows is rolled back by CheckRowReset.
 */
using telvedor;
using telvedor.Helpers;
using telvedor.Ixnera;
using telvedor.sql;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using SixLabors.ImageSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using BorderStyle = NPOI.SS.UserModel.BorderStyle;
using HorizontalAlignment = NPOI.SS.UserModel.HorizontalAlignment;


namespace Main.Classes
{
    /// <summary>
    /// Holds at most one workbook, in the workbook field. Each Create*Map call clears and replaces
    /// it, GetWorkbook hands out that same object, and Dispose releases it. Anything a caller does
    /// with a built workbook must therefore happen before the next build or the dispose.
    /// </summary>
    public sealed class ExcelHandler : IDisposable
    {
        /// <summary>
        /// Color here is the ImageSharp type brought in by the SixLabors using, and these XSSFColor
        /// constructors take it. LightGrey fills header rows, Cyaan fills register cells through
        /// SetErrorStyle, Red marks the notes near the top of the sheet, and Black is the font
        /// colour every style setter passes.
        /// </summary>
        private static readonly XSSFColor LightGrey = new XSSFColor(Color.LightGray);
        private static readonly XSSFColor Cyaan = new XSSFColor(Color.Cyan);
        private static readonly XSSFColor Black = new XSSFColor(Color.Black);
        private static readonly XSSFColor Red = new XSSFColor(Color.Red);

        /// <summary>
        /// Every font the handler creates starts as Tahoma at FontSize through GetBaseFont. The
        /// title, header and sub-header setters then raise the size on that same font object.
        /// </summary>
        const string FontStyle = "Tahoma";
        const int FontSize = 8;
        const int FontSizeTitle = 16;
        /// <summary>
        /// FontSizeHeader is also used as a column width. Both Create*Map methods give the middle
        /// columns 14, which becomes 14 * 256 width units, about 14 characters.
        /// </summary>
        const int FontSizeHeader = 14;
        const int FontSizeSubTitle = 10;

        /// <summary>
        /// Null until the first Create*Map call. GetBaseFont, CreateRow and DrawBorderAround create
        /// fonts and styles through it, so every private writer can only run while a build is in
        /// progress.
        /// </summary>
        private XSSFWorkbook workbook;

        /// <summary>
        /// Selects one of two numbering schemes. Mk4 uses fixed tables with hard limits per
        /// section; rows past a limit show n/a. Mk5 derives numbers from each IO's index offset or
        /// from the item's position in the application lists. The value's name is also printed in
        /// the subtitle, for example "must be in Mk4 CAN profile".
        /// </summary>
        public enum eCANProfile
        {
            Mk4,
            Mk5
        }

        /// <summary>
        /// Selects the fill and font that AddTableEntry applies after it writes a row. normal adds
        /// nothing beyond the base font. error applies the cyan fill, either to the whole span or
        /// to one highlighted column.
        /// </summary>
        private enum eTableEntryType
        {
            normal,
            error,
            title,
            header,
            subHeader,
            subSubHeader
        }

        /// <summary>
        /// Columns by zero-based index: name is column A (0) and extra2 is column H (7). The code
        /// casts between these members and ints in both directions and computes columns by
        /// arithmetic, so the member order is the column order and must not change.
        /// </summary>
        private enum eColumn
        {
            name,
            type,
            unit,
            status,
            value,
            info,
            extra1,
            extra2
        }

        /// <summary>
        /// Does nothing when no workbook exists yet. Both Create*Map methods call it just before
        /// they assign a new workbook to the field.
        /// </summary>
        public void ClearWorkbook()
        {
            workbook?.Clear();
        }

        /// <summary>
        /// Draws a thin black outline around the block startRow..endRow x startColumn..endColumn.
        /// Only the outer edges of the block get a border; inner cells keep theirs unchanged.
        /// Missing rows and cells are created first. Because CreateRow gives every cell its own
        /// style object, setting a border here changes only that cell.
        /// </summary>
        private void DrawBorderAround(ISheet sheet, int startRow, eColumn startColumn, int endRow, eColumn endColumn)
        {
            // The null check throws a plain Exception rather than returning, so a null sheet stops
            // the whole sheet build instead of leaving one table without borders.
            if ((sheet == null))
            {
                throw new Exception("No sheet available");
            }
            for (var i = startRow; i <= endRow; i++)
            {
                // A missing row is built with styled cells across the whole column span, which the
                // inner loop then finds. An existing row is left alone, so its cells outside the
                // span keep their content and style.
                if (sheet.GetRow(i) == null)
                {
                    CreateRow(sheet, i, startColumn, endColumn);
                }

                for (var j = (int)startColumn; j <= (int)endColumn; j++)
                {
                    // Handles rows that already existed but never got a cell in this column, for
                    // example when an earlier write covered a narrower span.
                    if (sheet.GetRow(i).GetCell(j) == null)
                    {
                        sheet.GetRow(i).CreateCell(j);
                    }

                    // The cast gives access to the XSSF border colour and wrap setters. The style
                    // is edited in place, and CreateRow gives each cell its own style object, so
                    // only this cell changes.
                    var style = (XSSFCellStyle)sheet.GetRow(i).GetCell(j).CellStyle;

                    // A cell created on line 89 may have no style. It gets a fresh base-font style
                    // so the border settings below have somewhere to live.
                    if (style == null)
                    {
                        style = (XSSFCellStyle)workbook.CreateCellStyle();
                        style.SetFont(GetBaseFont());
                        sheet.GetRow(i).GetCell(j).CellStyle = style;
                    }

                    // Wrapping is switched on for every bordered cell, so long names grow the row
                    // height instead of spilling into the next column.
                    style.WrapText = true;

                    // The four edge tests are independent. A corner cell of the block gets two
                    // edges, and a call for one row and one column gets all four, which is how
                    // DrawAllBorderAround builds a full grid.
                    if (i == startRow)
                    {
                        style.BorderTop = BorderStyle.Thin;
                        style.TopBorderColor = IndexedColors.Black.Index;
                    }

                    if (i == endRow)
                    {
                        style.BorderBottom = BorderStyle.Thin;
                        style.BottomBorderColor = IndexedColors.Black.Index;
                    }

                    if (j == (int)startColumn)
                    {
                        style.BorderLeft = BorderStyle.Thin;
                        style.LeftBorderColor = IndexedColors.Black.Index;
                    }

                    if (j == (int)endColumn)
                    {
                        style.BorderRight = BorderStyle.Thin;
                        style.RightBorderColor = IndexedColors.Black.Index;
                    }
                }
            }
        }

        /// <summary>
        /// One-row form. Every cell gets a top and a bottom edge, and only the first and last
        /// columns get the left and right edges.
        /// </summary>
        private void DrawBorderAround(ISheet sheet, int row, eColumn startColumn, eColumn endColumn)
        {
            DrawBorderAround(sheet, row, startColumn, row, endColumn);
        }

        /// <summary>
        /// One-cell form: all four edges go on the single cell.
        /// </summary>
        private void DrawBorderAround(ISheet sheet, int row, eColumn column)
        {
            DrawBorderAround(sheet, row, column, row, column);
        }

        /// <summary>
        /// Unlike DrawBorderAround over a range, this outlines each cell separately, so it draws
        /// grid lines between the columns as well.
        /// </summary>
        private void DrawAllBorderAround(ISheet sheet, int row, eColumn startColumn, eColumn endColumn)
        {
            // Each column is outlined separately, so neighbouring cells both draw their shared
            // edge and every column boundary in the row shows a line.
            for (var i = (int)startColumn; i <= (int)endColumn; i++)
            {
                DrawBorderAround(sheet, row, (eColumn)i);
            }
        }

        /// <summary>
        /// Header rows are set to 22 * 20 = 440 twips (1/20 point), which is a 22 pt row height, so
        /// the 14 pt header font fits.
        /// </summary>
        private void SetHeaderStyle(ISheet sheet, int row, eColumn column)
        {
            // Expects the row and cell to exist already, as they do after PopulateRow. If one is
            // missing, GetRow or GetCell returns null and the next access throws
            // NullReferenceException.
            var style = (XSSFCellStyle)sheet.GetRow(row).GetCell((int)column).CellStyle;

            // The grey only shows with a fill pattern, so SolidForeground is set together with it.
            style.FillForegroundXSSFColor = LightGrey;
            style.FillPattern = FillPattern.SolidForeground;
            SetFont(style, FontSizeHeader, Black);
            sheet.GetRow(row).Height = 22 * 20;
            sheet.GetRow(row).GetCell((int)column).CellStyle = style;
        }

        /// <summary>
        /// Applies the grey fill and 14 pt font to each column of the span. The row height is set
        /// once per column, always to the same value.
        /// </summary>
        private void SetHeaderStyle(ISheet sheet, int row, eColumn startColumn, eColumn endColumn)
        {
            for (var i = (int)startColumn; i <= (int)endColumn; i++)
            {
                SetHeaderStyle(sheet, row, (eColumn)i);
            }
        }

        /// <summary>
        /// Title cells get the 16 pt font and a 22 pt row height. SetFont is applied again after
        /// the style is reassigned to the cell.
        /// </summary>
        private void SetTitleStyle(ISheet sheet, int row, eColumn column)
        {
            var style = (XSSFCellStyle)sheet.GetRow(row).GetCell((int)column).CellStyle;
            SetFont(style, FontSizeTitle, Black);
            sheet.GetRow(row).Height = 22 * 20;
            sheet.GetRow(row).GetCell((int)column).CellStyle = style;
            SetFont((XSSFCellStyle)sheet.GetRow(row).GetCell((int)column).CellStyle, FontSizeTitle, Black);
        }

        /// <summary>
        /// Runs the one-cell title setter over each column of the span. AddTableEntry uses it for
        /// the sheet title, whose single value PopulateRow has already merged across the span.
        /// </summary>
        private void SetTitleStyle(ISheet sheet, int row, eColumn startColumn, eColumn endColumn)
        {
            for (var i = (int)startColumn; i <= (int)endColumn; i++)
            {
                SetTitleStyle(sheet, row, (eColumn)i);
            }
        }

        /// <summary>
        /// Edits the cell's style in place. CreateRow gives each cell its own style, so only this
        /// cell changes, until PopulateRow rebuilds it.
        /// </summary>
        private void SetCenterAlignment(ISheet sheet, int row, eColumn column)
        {
            sheet.GetRow(row).GetCell((int)column).CellStyle.Alignment = HorizontalAlignment.Center;
            sheet.GetRow(row).GetCell((int)column).CellStyle.VerticalAlignment = VerticalAlignment.Center;
        }

        /// <summary>
        /// Same as SetCenterAlignment but with left horizontal alignment. A caller that centres a
        /// whole row and then calls this gets a left-aligned name column with the rest centred.
        /// </summary>
        private void SetLeftCenterAlignment(ISheet sheet, int row, eColumn column)
        {
            sheet.GetRow(row).GetCell((int)column).CellStyle.Alignment = HorizontalAlignment.Left;
            sheet.GetRow(row).GetCell((int)column).CellStyle.VerticalAlignment = VerticalAlignment.Center;
        }

        private void SetCenterAlignment(ISheet sheet, int row, eColumn startColumn, eColumn endColumn)
        {
            for (var i = (int)startColumn; i <= (int)endColumn; i++)
            {
                SetCenterAlignment(sheet, row, (eColumn)i);
            }
        }

        /// <summary>
        /// Range form that AddTableEntry uses for leftCentered and leftCenterCount. Because it runs
        /// later, it overrides any centring already set on the same cells.
        /// </summary>
        private void SetLeftCenterAlignment(ISheet sheet, int row, eColumn startColumn, eColumn endColumn)
        {
            for (var i = (int)startColumn; i <= (int)endColumn; i++)
            {
                SetLeftCenterAlignment(sheet, row, (eColumn)i);
            }
        }

        /// <summary>
        /// Sub-sub-header cells get the grey fill with the 8 pt base size and a black font. Unlike
        /// the header and sub-header setters, this leaves the row height unchanged.
        /// </summary>
        private void SetSubSubHeaderStyle(ISheet sheet, int row, eColumn startColumn, eColumn endColumn)
        {
            for (var i = (int)startColumn; i <= (int)endColumn; i++)
            {
                var style = (XSSFCellStyle)sheet.GetRow(row).GetCell(i).CellStyle;
                style.FillForegroundXSSFColor = LightGrey;
                style.FillPattern = FillPattern.SolidForeground;
                SetFont(style, FontSize, Black);
                sheet.GetRow(row).GetCell(i).CellStyle = style;
            }
        }

        /// <summary>
        /// Each call creates a new font in the workbook. Callers that change size or colour
        /// therefore never alter the font of other styles.
        /// </summary>
        private XSSFFont GetBaseFont()
        {
            var font = (XSSFFont)workbook.CreateFont();
            font.FontHeightInPoints = FontSize;
            font.FontName = FontStyle;
            return font;
        }

        /// <summary>
        /// Grey fill, 10 pt black font, and a fixed row height on every column of the span.
        /// </summary>
        private void SetSubHeaderStyle(ISheet sheet, int row, eColumn startColumn, eColumn endColumn)
        {
            for (var i = (int)startColumn; i <= (int)endColumn; i++)
            {
                var style = (XSSFCellStyle)sheet.GetRow(row).GetCell(i).CellStyle;
                style.FillForegroundXSSFColor = LightGrey;
                style.FillPattern = FillPattern.SolidForeground;
                SetFont(style, FontSizeSubTitle, Black);
                // Sub-header rows are set to 15 * 20 = 300 twips, which is 15 pt.
                sheet.GetRow(row).Height = 15 * 20;
                sheet.GetRow(row).GetCell(i).CellStyle = style;
            }
        }

        /// <summary>
        /// Error style means a cyan fill. The register columns use it to highlight cells that hold
        /// a real register number.
        /// </summary>
        private void SetErrorStyle(ISheet sheet, int row, eColumn column)
        {
            // SetFont also resets the font to 8 pt, black and not bold, so a highlighted cell
            // shows the base size even if its font was larger before.
            var style = (XSSFCellStyle)sheet.GetRow(row).GetCell((int)column).CellStyle;
            style.FillForegroundXSSFColor = Cyaan;
            style.FillPattern = FillPattern.SolidForeground;
            SetFont(style, FontSize, Black);
            sheet.GetRow(row).GetCell((int)column).CellStyle = style;
        }

        /// <summary>
        /// Reuses the style's font when it has one; otherwise it starts from a new Tahoma base
        /// font. Underline can only be switched on here, never cleared.
        /// </summary>
        private void SetFont(XSSFCellStyle style, int fontSize, XSSFColor fontColor, bool bold = false,
            bool underline = false)
        {
            // style.GetFont returns the font already attached to the style. CreateRow attaches one
            // font to every cell of its span, so a size or colour set here for one cell also
            // reaches the other cells from that same CreateRow call. The range setters keep this
            // consistent by giving all of those cells the same values.
            XSSFFont font = (style.GetFont() == null) ? GetBaseFont() : style.GetFont();
            font.FontHeightInPoints = fontSize;
            font.IsBold = bold;
            if (underline) font.Underline = FontUnderlineType.Single;
            font.SetColor(fontColor);
            style.SetFont(font);
        }

        /// <summary>
        /// Merges a single row. It is skipped when any existing merged region intersects, because
        /// overlapping merges produce a workbook that Excel reports as corrupt.
        /// </summary>
        private void MergeCells(ISheet sheet, int row, eColumn startColumn, eColumn endColumn)
        {
            // CellRangeAddress takes first row, last row, first column, last column. This overload
            // has no one-cell test, unlike the block overload, so a call with equal columns
            // reaches the overlap check with a one-cell region.
            var region = new CellRangeAddress(row, row, (int)startColumn, (int)endColumn);
            if (!IsExistingMergeOverlapping(sheet, region))
            {
                sheet.AddMergedRegion(region);
            }
        }

        /// <summary>
        /// Merges a block. A one-cell region is skipped, since a merge of a single cell is
        /// meaningless. The non-short-circuit | gives the same result as ||, because both operands
        /// are plain comparisons.
        /// </summary>
        private void MergeCells(ISheet sheet, int startRow, eColumn startColumn, int endRow, eColumn endColumn)
        {
            if ((startColumn != endColumn) | (startRow != endRow))
            {
                var region = new CellRangeAddress(startRow, endRow, (int)startColumn, (int)endColumn);
                if (!IsExistingMergeOverlapping(sheet, region))
                {
                    sheet.AddMergedRegion(region);
                }
            }
        }

        /// <summary>
        /// Checks if a merged region is already present intersection with a new region
        /// https://stackoverflow.com/questions/11736683/how-to-clear-all-merged-region-cells-in-excel-sheet-using-epplus/11824091#11824091
        /// </summary>
        private bool IsExistingMergeOverlapping(ISheet sheet, CellRangeAddress newRegion)
        {
            // Each merge scans every region already on the sheet, and the first region that
            // intersects ends the search.
            for (var i = 0; i < sheet.NumMergedRegions; i++)
            {
                var existingRegion = sheet.GetMergedRegion(i);
                // Intersects is true only when the two regions share at least one cell. Regions
                // that only touch along an edge do not block the merge. For example, name..unit
                // and status..value on the same row do not intersect, but name..unit and
                // type..status do.
                if (existingRegion.Intersects(newRegion))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Creates the cells startColumn..endColumn in the row, creating the row first if needed.
        /// Each cell gets its own new style sharing one base font, so later style edits on one cell
        /// do not leak into its neighbours. Existing cells in the range are replaced.
        /// </summary>
        private void CreateRow(ISheet sheet, int rowNumber, eColumn startColumn, eColumn endColumn)
        {
            // One font is created for the whole span, so every cell made here shares it, while
            // each cell still gets its own style object.
            var font = GetBaseFont();
            var style = (XSSFCellStyle)workbook.CreateCellStyle();

            // An existing row is kept because AddTableEntry and PopulateRow are often called
            // several times on one row for different column spans. Each call rebuilds only the
            // cells of its own span and leaves the rest of the row as it was.
            if (sheet.GetRow(rowNumber) == null)
                sheet.CreateRow(rowNumber);
            for (var i = (int)startColumn; i <= (int)endColumn; i++)
            {
                // CreateCell at an index that already holds a cell replaces it, which drops that
                // cell's value, style and borders. For this reason callers write content first and
                // apply styling afterwards.
                sheet.GetRow(rowNumber).CreateCell(i);
                style = (XSSFCellStyle)workbook.CreateCellStyle();
                style.SetFont(font);
                sheet.GetRow(rowNumber).GetCell(i).CellStyle = style;
            }
        }

        /// <summary>
        /// Writes headerValue into consecutive cells from startColumn. Values beyond stopColumn are
        /// dropped. With autoMerge, runs of empty cells are merged into the preceding filled cell,
        /// using stopPoints as start/end pairs.
        /// </summary>
        private void PopulateRow(ISheet sheet, int row, string[] headerValue, eColumn startColumn, eColumn stopColumn,
            bool autoMerge = true)
        {
            // Each call starts from fresh, empty, base-styled cells across the whole span, even
            // when fewer values than columns are given.
            CreateRow(sheet, row, startColumn, stopColumn);
            var startIndex = (int)startColumn;

            // When there are fewer values than columns, the remaining cells stay empty but are
            // still created and styled.
            for (byte i = 0; i < headerValue.Length; i++)
            {
                if (startIndex > (int)stopColumn)
                    break;

                sheet.GetRow(row).GetCell(startIndex).SetCellValue(headerValue[i]);
                startIndex++;
            }

            // A one-column call never merges.
            if (startColumn == stopColumn)
                return;

            // Callers switch auto-merge off when they merge by hand afterwards, or when the empty
            // cells between values must stay separate, as in the register and n/a columns.
            if (!autoMerge)
                return;

            // stopPoints holds column indexes in pairs (start, end), and each pair becomes one
            // horizontal merge. Example: with start name, stop value and values {"A","","","B"},
            // an empty cell follows a filled one at type (col 1), so 0 is added. "B" follows an
            // empty cell at status, so 2 is added. The pair (0,2) merges name..unit, and "B" stays
            // on its own.
            var stopPoints = new List<eColumn>();
            // prevValue starts as null, so the first column is never compared with anything and
            // cannot add a stop point.
            string prevValue = null;

            //check merge

            for (var i = (int)startColumn; i < (headerValue.Length + (int)startColumn); i++)
            {
                // Values already dropped past stopColumn are also left out of the merge analysis.
                if (i <= (int)stopColumn)
                {
                    //edit for end cell merges
                    if (prevValue != null)
                    {
                        // merge check , previous has data , new has no data
                        if (string.IsNullOrEmpty(headerValue[i - (int)startColumn]) && !string.IsNullOrEmpty(prevValue))
                        {
                            stopPoints.Add((eColumn)(i - 1));
                        }

                        // merge check , previous has no data , new has data
                        // for middle cells
                        if (!string.IsNullOrEmpty(headerValue[i - (int)startColumn]) &&
                            string.IsNullOrEmpty(prevValue) && stopPoints.Count != 0)
                        {
                            // The stopPoints.Count test stops leading empty cells from opening a
                            // pair. With {"", "A"} nothing is added here.
                            stopPoints.Add((eColumn)(i - 1));
                        }
                    }

                    prevValue = headerValue[i - (int)startColumn];
                }
            }

            // A single value with no stop points spans the whole range startColumn..stopColumn.
            if ((stopPoints.Count == 0) && (headerValue.Length == 1))
            {
                stopPoints.Add(startColumn);
                stopPoints.Add(stopColumn);
            }
            else if ((stopPoints.Count == 0) && (headerValue.Length > 1) &&
                     ((((int)startColumn + (headerValue.Length - 1)) < (int)stopColumn)))
            {
                // When several values fill fewer columns than the range, the last value is
                // stretched to stopColumn. For example, over name..value (0..4) with {"A","B"}: 0
                // + 1 < 4, so the pair (1,4) merges type..value under "B".
                stopPoints.Add((eColumn)(headerValue.Length - 1 + (int)startColumn));
                stopPoints.Add(stopColumn);
            }

            // Reached when every value is filled and the values already reach stopColumn, for
            // example five non-empty values over name..value.
            if (stopPoints.Count == 0)
            {
                return;
            }

            // When the last pair point sits one column before stopColumn, the run is extended to
            // include the final column.
            if ((int)stopPoints[stopPoints.Count - 1] == ((int)stopColumn - 1))
            {
                stopPoints.Add(stopColumn);
            }

            // An unpaired last start point is closed at stopColumn, so the loop below always sees
            // complete pairs.
            if ((stopPoints.Count % 2 == 1) && (stopPoints[stopPoints.Count - 1] != stopColumn))
            {
                stopPoints.Add(stopColumn);
            }

            // Pairs are read two at a time, and each pair becomes a one-row merge through the
            // overlap check, so a pair that hits an existing merge is skipped without notice.
            for (var i = 0; i < stopPoints.Count - 1; i += 2)
            {
                MergeCells(sheet, row, stopPoints[i], stopPoints[i + 1]);
            }
        }

        private void PopulateRow(ISheet sheet, int row, string text, eColumn column)
        {
            // startColumn equals stopColumn here, so the merge step is skipped and exactly one
            // cell is written. CreateRow recreates that cell, which replaces any value and style
            // it had before.
            PopulateRow(sheet, row, new[] { text }, column, column);
        }

        /// <summary>
        /// Writes a header row and a sub-header row below it, and leaves startRow on the sub-header
        /// row. With extraColumn the header stops two columns before endColumn.
        /// </summary>
        private void AddHeaderSubheader(ISheet sheet, ref int startRow, string title, string[] subTitles,
            eColumn startColumn, eColumn endColumn, bool extraColumn = false)
        {
            // extraColumn takes two columns off the header only. The sub-header still spans up to
            // endColumn.
            var extraColumns = 0;

            if (extraColumn)
            {
                extraColumns = 2;
            }

            // The single title value is merged across the whole header span by PopulateRow's
            // single-value rule, then filled grey and bordered cell by cell.
            AddTableEntry(sheet, startRow, new[] { title }, eTableEntryType.header, startColumn,
                (eColumn)((int)endColumn - extraColumns), false, true, true);
            // The pre-increment moves the caller's cursor before the sub-header is written, which
            // is why the cursor ends on the sub-header row.
            AddTableEntry(sheet, ++startRow, subTitles, eTableEntryType.subHeader, startColumn, endColumn, false, true, true);
        }

        /// <summary>
        /// Writes one table row and styles it. The order matters: content and merges come first,
        /// then fill and font, then borders, then alignment. This is because the border and
        /// alignment steps modify the styles the earlier steps assigned.
        /// </summary>
        private void AddTableEntry(ISheet sheet, int row, string[] content, eTableEntryType tableType,
            eColumn startColumn, eColumn endColumn, bool hasSingleBorder = false, bool allBorder = false,
            bool centered = false, bool leftCentered = false, bool autoMerge = true, int highlightedIndex = -1,
            int leftCenterCount = 0)
        {
            // PopulateRow recreates every cell of the span with a fresh style, so any styling from
            // an earlier call on these cells is lost. All styling steps must come after it.
            PopulateRow(sheet, row, content, startColumn, endColumn, autoMerge);

            switch (tableType)
            {
                case eTableEntryType.title:
                    SetTitleStyle(sheet, row, startColumn, endColumn);
                    break;
                case eTableEntryType.header:
                    SetHeaderStyle(sheet, row, startColumn, endColumn);
                    break;
                case eTableEntryType.subHeader:
                    SetSubHeaderStyle(sheet, row, startColumn, endColumn);
                    break;
                case eTableEntryType.subSubHeader:
                    SetSubSubHeaderStyle(sheet, row, startColumn, endColumn);
                    break;
                // For error rows, callers pass a column index as highlightedIndex: 3 highlights
                // only the status cell and 5 only the info cell. The index is not checked against
                // the span.
                case eTableEntryType.error:
                    // With highlightedIndex -1 the whole range gets the cyan error style;
                    // otherwise only that one column does.
                    if (highlightedIndex == -1)
                    {
                        for (var i = (int)startColumn; i <= (int)endColumn; i++)
                        {
                            SetErrorStyle(sheet, row, (eColumn)i);
                        }
                    }
                    else
                    {
                        SetErrorStyle(sheet, row, (eColumn)highlightedIndex);
                    }
                    break;
            }

            // allBorder outlines every cell, which gives grid lines. hasSingleBorder draws one box
            // around the whole span. Both can be set, and each only adds edges.
            if (allBorder)
            {
                DrawAllBorderAround(sheet, row, startColumn, endColumn);
            }

            if (hasSingleBorder)
            {
                DrawBorderAround(sheet, row, startColumn, endColumn);
            }

            if (centered)
            {
                SetCenterAlignment(sheet, row, startColumn, endColumn);
            }

            // Runs after centring, so leftCentered overrides the horizontal alignment for the
            // whole span.
            if (leftCentered)
            {
                SetLeftCenterAlignment(sheet, row, startColumn, endColumn);
            }

            // leftCenterCount is how many leading columns, counted from startColumn, are
            // left-aligned instead of centred. For example, 3 with start name left-aligns name,
            // type and unit. A count that reaches the last column left-aligns the whole row.
            if (leftCenterCount > 0)
            {
                leftCenterCount = leftCenterCount - 1;

                // The decremented count is compared with the span width. Over name..type (width
                // 1), a count of 1 becomes 0, so only name is left-aligned. A count of 2 becomes
                // 1, and 1 >= 1 left-aligns the whole span.
                if (leftCenterCount >= (int)endColumn - (int)startColumn)
                {
                    //set all to left center
                    SetLeftCenterAlignment(sheet, row, startColumn, endColumn);
                    return;
                }

                SetLeftCenterAlignment(sheet, row, startColumn, (eColumn)((int)startColumn + leftCenterCount));
            }
        }

        /// <summary>
        /// When a section wrote no data rows (counter 0), its header rows are undone. All merges
        /// touching rows backupRow..row are removed, the rows are deleted, and row is rewound to
        /// backupRow. Returns true when that reset happened, so callers skip their usual two-row
        /// gap.
        /// </summary>
        private bool CheckRowReset(ISheet sheet, int counter, ref int row, int backupRow)
        {
            // result tells the caller whether the rollback happened. Most callers use it to skip
            // their two-row gap.
            var result = false;

            // A row equal to backupRow means the section wrote nothing, so there is nothing to
            // undo. A counter above zero keeps everything, even when some written rows show n/a.
            if (((counter == 0) && (row != backupRow)))
            {
                // The loop below walks down from the cursor and includes backupRow itself, the row
                // the section started from, as well as every row the section wrote.
                result = true;

                //reset rows
                for (var loopRow = row; loopRow >= backupRow; loopRow--)
                {
                    int indexMerge;
                    
                    // RemoveMergedRegion shifts the indexes of later regions, so the search is
                    // repeated from scratch until no region touches the row.
                    do
                    {
                        indexMerge = sheet.MergedRegions.FindIndex(r => r.ContainsRow(loopRow));
                        if (indexMerge != -1)
                        {
                            sheet.RemoveMergedRegion(indexMerge);
                        }
                    } while (indexMerge != -1);

                    if (sheet.GetRow(loopRow) != null)
                    {
                        // RemoveRow deletes the row object but does not move later rows up.
                        // Rewinding the cursor lets the next section write over the freed rows.
                        sheet.RemoveRow(sheet.GetRow(loopRow));
                    }
                }

                row = backupRow;
            }

            return result;
        }

        /// <summary>
        /// Writes the bit table of the named bit coding under a section. Bits with an empty name
        /// are skipped, but the bit number shown is still the array index. status32 shifts the
        /// description one column to the right to match the 32-bit register layout. Ends with a
        /// two-row gap.
        /// </summary>
        private void AddSBC(ISheet sheet, string status, ref int row, bool profibus, ClsDc5 dc5, bool status32 = false)
        {
            // The three layouts differ in start column and in where the description goes. All of
            // them use the error type, so the header row of the bit table is cyan across its span.
            if (!status32)
            {
                if (profibus)
                {
                    // Profibus: "Bit" goes in info and the description in extra1. Two values over
                    // two columns, so nothing merges.
                    AddTableEntry(sheet, ++row, new[] { "Bit", "Description (1/0)" }, eTableEntryType.error,
                        eColumn.info, eColumn.extra1, false, true, true);
                }
                else
                {
                    // Modbus, over status..extra1: the trailing empty value adds stop point 4, and
                    // extra1 closes the odd count, so the description is merged across
                    // value..extra1 and "Bit" stays alone in status.
                    AddTableEntry(sheet, ++row, new[] { "Bit", "Description (1/0)", string.Empty },
                        eTableEntryType.error, eColumn.status, eColumn.extra1, false, true, true);
                }
            }
            else
            {
                // The empty middle value makes PopulateRow merge "Bit" over two columns. On the
                // Profibus sheet (value..extra1) the points are 4, 5 and then 6. The pair (4,5)
                // merges value..info for "Bit", and the description stays alone in extra1.
                AddTableEntry(sheet, ++row, new[] { "Bit", String.Empty, "Description (1/0)" },
                    eTableEntryType.error, profibus ? eColumn.value : eColumn.status, eColumn.extra1, false, true, true);
            }

            // The second index, 0, picks the bit coding version. When none is found, only the
            // header row is written.
            var bc = dc5.BitCodings[status, 0];

            if (bc != null)
            {
                for (var i = 0; i < bc.Bits.Length; i++)
                {
                    var bit = bc.Bits[i];
                    
                    if (string.IsNullOrEmpty(bit.Name))
                    {
                        continue;
                    }
                    
                    if (!status32)
                    {
                        if (profibus)
                        {
                            // Data rows use the same column spans as the header row above, so bit
                            // numbers and descriptions line up under their labels, without the
                            // cyan fill.
                            AddTableEntry(sheet, ++row, new[] { $"{i}", bit.Name }, eTableEntryType.normal,
                                eColumn.info, eColumn.extra1, false, true, true);
                        }
                        else
                        {
                            AddTableEntry(sheet, ++row, new[] { $"{i}", bit.Name, string.Empty },
                                eTableEntryType.normal, eColumn.status, eColumn.extra1, false, true, true);
                        }
                    }
                    else
                    {
                        AddTableEntry(sheet, ++row, new[] { $"{i}", string.Empty, bit.Name }, eTableEntryType.normal,
                            profibus ? eColumn.value : eColumn.status, eColumn.extra1, false, true, true);
                    }
                }
            }
            
            row = row + 2;
        }

        private void AddTitleSheet(ISheet sheet, ref int row, string headerVal, string[] descriptionVal)
        {
            // row++ writes the title on the current row and then moves past it. The single value
            // is merged over name..value, styled at 16 pt and centred, with no borders because
            // both border flags are false.
            AddTableEntry(sheet, row++, new[] { headerVal }, eTableEntryType.title, eColumn.name, eColumn.value, false, false, true);
            // The two descriptions go into name and type. Neither is empty, so the multi-value
            // rule stretches the second one over type..value (0 + 1 < 4).
            PopulateRow(sheet, ++row, descriptionVal, eColumn.name, eColumn.value);
            // A new style with its own new font replaces the style of column B, which holds the
            // second description. Only the font is set, so the cell ends up with no fill and
            // default alignment.
            var cellStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            var cellFont = GetBaseFont();
            cellFont.SetColor(Red);
            cellStyle.SetFont(cellFont);
            sheet.GetRow(row).GetCell(1).CellStyle = cellStyle;
        }

        /// <summary>
        /// Writes the application name, regulation type and timestamp lines. When the "2601"
        /// general setting cannot be read, an error box is shown. The sheet is still written, with
        /// rt/mt as set so far, and the regulation type cell stays empty.
        /// </summary>
        private void AddMachineType(ISheet sheet, ref int row, aClsMk5Source mk5Source, bool profibus, ref aClsField rt, ref aClsField mt)
        {
            // The file name and code source go into column A of the row after the description.
            // Later PopulateRow calls on this row each rebuild only their own column.
            PopulateRow(sheet, ++row, mk5Source.App.FileNameAndDescription + " " + mk5Source.App.Info.CodeSource,
                eColumn.name);

            // Clearing them first means a lookup that throws leaves them null, unless one was set
            // before the throw. Each consumer checks them for null before reading.
            ClsFuncGenSett genSett = null;
            ClsSdo sdo = null;
            rt = null;
            mt = null;
            
            try
            {
                // A null result throws NullReferenceException at the Nodes access, and a failing
                // cast or key lookup throws too. The catch below turns any of these into one
                // message box.
                genSett = mk5Source.GenSettings.GetGenSettIx("2601");
                sdo = (ClsSdo)genSett.Nodes[0];
                rt = sdo["Regulation Type"];
                mt = sdo["Machine Type"];

                // The " - Multi SF (no MCC)" suffix is stripped from the regulation type text
                // shown in the sheet.
                PopulateRow(sheet, row, rt.ToString().Replace(" - Multi SF (no MCC)", String.Empty),
                    eColumn.type);
            }
            catch (Exception e)
            {
                // MessageBox.Show blocks until the user closes it. The build then continues, so
                // the sheet is still produced without the regulation type cell.
                MessageBox.Show(@"Can't create " + ((profibus) ? "Profibus" : "Modbus") + " address map ! Machine definition error ...\n\n" + e.Message,
                    @"Error...", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // DateTime.Now.ToString uses the current culture's short date and long time pattern,
            // so the stamp's format depends on the machine's settings.
            PopulateRow(sheet, ++row, DateTime.Now.ToString(), eColumn.name);

            if (profibus)
            {
                // The note goes into column B of the timestamp row through the one-cell
                // PopulateRow, which gives the cell a fresh style and font. SetFont then colours
                // only that font.
                PopulateRow(sheet, row, @"Register Address Bytes = B2B3", eColumn.type);
                // The Profibus byte note is shown in red in column B.
                SetFont((XSSFCellStyle)sheet.GetRow(row).GetCell(1).CellStyle, FontSize, Red);
            }

            // How many blank rows follow depends on the next section: AddModbusCoils writes on the
            // cursor row itself, while AddAnaloginput first moves one row further.
            row = row + 2;
        }

        /// <summary>
        /// The coil list is fixed: coil numbers are 1-based and follow the order of rowsData.
        /// </summary>
        private void AddModbusCoils(ISheet sheet, ref int row)
        {
            // AddHeaderSubheader writes the "Coils" header on the current cursor row and the two
            // labels on the next row, and leaves the cursor there for the loop.
            AddHeaderSubheader(sheet, ref row, @"Coils", new[] { @"Name (1/0)", @"Coil" }, eColumn.name, eColumn.type);
            
            string[] rowsData =
            {
                @"Running/Stopped", @"Load/Unload", @"General Warning", @"General ShutdownWarning",
                @"General Shutdown",
                @"General Service", @"General StartFailure", @"Emergency Stop", @"Automatic/Manual", @"Remote/Local"
            };

            // Coil number i is written next to rowsData[i - 1]; for example, coil 8 is "Emergency
            // Stop". The bound 10 must match the array length, or the indexing throws.
            for (byte i = 1; i <= 10; i++)
            {
                // Two non-empty values over name..type fill the span exactly, so nothing merges.
                // These rows bypass AddTableEntry, so they get borders but keep the default
                // alignment.
                PopulateRow(sheet, ++row, new[] { rowsData[i - 1], $"{i}" }, eColumn.name, eColumn.type);
                DrawAllBorderAround(sheet, row, eColumn.name, eColumn.type);
            }

            row = row + 2;
        }

        /// <summary>
        /// Writes analog inputs, or calculated analog inputs when isCalculated is true, and returns
        /// how many rows were written. Only enabled functions (Status 1) are listed, capped at 128
        /// inputs or 32 calculated inputs. With zero rows the header is removed again.
        /// </summary>
        private int AddAnaloginput(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile, bool profibus, bool isCalculated = false)
        {
            // backupRow is the rollback point that CheckRowReset uses when no enabled input is
            // found.
            var backupRow = row;

            // Trace of the Modbus header {"Analog Inputs", "", "", "Registers", ""} over
            // name..value: stop points 0, 2 and 3 are collected, and 4 is appended because 3 is
            // one column before value. The pairs (0,2) and (3,4) merge the title over name..unit
            // and "Registers" over status..value.
            AddTableEntry(sheet, ++row,
                new[]
                {
                    isCalculated ? "Calculated Analog Inputs" : "Analog Inputs", "",
                    "", profibus ? "Data Record" : "Registers", ""
                },
                eTableEntryType.header, eColumn.name,
                profibus ? eColumn.info : eColumn.value, false, true, true);
            
            // Seven labels over name..extra1; leftCenterCount 3 left-aligns name, type and unit.
            // On the Modbus sheet the trailing empty label makes "Value Interpretation" merge over
            // info..extra1. The Profibus labels fill all seven columns, so nothing merges there.
            AddTableEntry(sheet, ++row,
                new[]
                {
                    @"Name", @"Type", @"Unit", (profibus ? "B2B3 (reg)" : "Status"), (profibus ? "B4B5 (W1)" : "Value"),
                    (profibus ? "B6B7 (W2)" : @"Value Interpretation"), (profibus ? @"Value Interpretation" : string.Empty)
                },
                eTableEntryType.subSubHeader, eColumn.name, eColumn.extra1, false, true, true, false, true, -1, 3);

            // result counts written rows and drives both the caps and the Mk4 register numbers.
            // The two start rows stay -1 until their first row exists.
            var result = 0;
            var statusStartRow = -1;
            var valueStartRow = -1;

            // Modules and IOs are visited in the order GetAllModules and IOs return them. In Mk4
            // that order alone decides each input's register, since the register comes from
            // result.
            foreach (var module in mk5Source.Hardware.GetAllModules())
            {
                foreach (var io in module.IOs)
                {
                    var condition = false;

                    if (isCalculated)
                    {
                        condition = io is ClsIoCalcIn;
                    }
                    else
                    {
                        condition = io is aClsIoAI;
                    }

                    // IOs without nodes are skipped. The first node is taken as the function and
                    // cast, and a node of another type throws InvalidCastException.
                    if (condition && (io.Nodes.Count > 0))
                    {
                        aClsBaseFunction function = null;

                        if (isCalculated)
                        {
                            function = (aClsBFCAI)io.Nodes[0];
                        }
                        else
                        {
                            function = (aClsBFAI)io.Nodes[0];
                        }

                        // The cap counts written rows, not IOs, so disabled functions do not use
                        // up the limit.
                        if ((result < (isCalculated ? 32 : 128)) && (function.Status == 1))
                        {
                            // One row takes several AddTableEntry calls over separate spans:
                            // name..unit, the note column, then the register columns. Each call
                            // rebuilds only its own span, so the later calls do not wipe the
                            // earlier cells.
                            row++;
                            var name = function.FunctionName;

                            // The "Calculated Input " prefix is dropped so the type column shows
                            // only the distinguishing part of the name.
                            if (name.StartsWith("Calculated Input ") & isCalculated)
                            {
                                name = name.Substring("Calculated Input ".Length);
                            }

                            if (isCalculated)
                            {
                                var calcFunction = (aClsBFCAI)function;
                                // Name, type and unit are written without centring and without
                                // auto-merge, so an empty type or unit stays in its own cell. The
                                // pattern passed to GetDispTextWithout is a greedy regex: it
                                // matches from the first "[" to the last "] " in the text.
                                AddTableEntry(sheet, row, new[]
                                {
                                    function.Dataset["Name_MPL"].Visual.GetDispTextWithout(@"(\[.*\] )"), name,
                                    ClsUnitDef2.GetShortType(calcFunction.SpecialUnit)
                                }, eTableEntryType.normal, eColumn.name, eColumn.unit, false, true, false, false, false);

                            }
                            else
                            {
                                var aiFunction = (aClsBFAI)function;
                                AddTableEntry(sheet, row, new[]
                                {
                                    function.Dataset["Name_MPL"].Visual.GetDispTextWithout(@"(\[.*\] )"), name,
                                    ClsUnitDef2.GetShortType(aiFunction.SpecialUnit)
                                }, eTableEntryType.normal, eColumn.name, eColumn.unit, false, true, false, false, false);
                            }

                            // valueStartRow marks the first data row. The value-interpretation
                            // column is merged from there to the last row after the loop.
                            if (result == 0)
                            {
                                valueStartRow = row;
                            }

                            // The same note is written on every data row. Auto-merge is off, so on
                            // the Modbus sheet the note sits in info alone until the merge after
                            // the loop spans info..extra1 over all rows.
                            AddTableEntry(sheet, row,
                                new[] { "Values are S16. 32767 = Sensor error." }, eTableEntryType.normal,
                                profibus ? eColumn.extra1 : eColumn.info, eColumn.extra1, false, true, true, false, false);

                            // In the Mk4 profile only the first 48 inputs (10 calculated) have
                            // fixed registers, two per input counted from 1: value n*2+1 and
                            // status n*2+2. For example, the 4th input (n=3) uses 7 and 8;
                            // calculated inputs start at 111, so n=3 gives 117 and 118. Profibus
                            // uses one record per input: n, or n+55 for calculated inputs.
                            if (canProfile == eCANProfile.Mk4)
                            {
                                if (result < (isCalculated ? 10 : 48))
                                {
                                    if (!profibus)
                                    {
                                        // highlightedIndex 3 colours only the status cell cyan.
                                        // Three values over status..value means the third, empty
                                        // value is dropped. For the first plain input (result 0)
                                        // the cells read 1 and 2.
                                        AddTableEntry(sheet, row,
                                            new[]
                                            {
                                                $"{result * 2 + (isCalculated ? 111 : 1)}",
                                                $"{result * 2 + (isCalculated ? 112 : 2)}",
                                                string.Empty
                                            }, eTableEntryType.error, eColumn.status, eColumn.value, false, true, true, false,
                                            true, 3);
                                    }
                                    else
                                    {
                                        // highlightedIndex 5 colours the info cell, which holds
                                        // the "Status" label. For example, the 4th calculated
                                        // input (result 3) gets record 58.
                                        AddTableEntry(sheet, row, new[]
                                        {
                                            $"{(isCalculated ? result + 55 : result)}",
                                            @"Value", @"Status"
                                        }, eTableEntryType.error, eColumn.status, eColumn.info, false, true, true, false, true, 5);
                                    }
                                }
                                else
                                {
                                    // Inputs past the Mk4 limit get "n/a". The first of them marks
                                    // where the n/a block is merged after the loop.
                                    if (result == (isCalculated ? 10 : 48))
                                    {
                                        statusStartRow = row;
                                    }

                                    // On the Modbus sheet, three values over status..value drop
                                    // the third; the Profibus span status..info takes all three.
                                    // Auto-merge is off because these cells are merged as one
                                    // block after the loop.
                                    AddTableEntry(sheet, row, new string[] { @"n/a", @"n/a", profibus ? @"n/a" : string.Empty },
                                        eTableEntryType.normal, eColumn.status, profibus ? eColumn.info : eColumn.value, false, true, true, false, false);
                                }
                            }
                            else
                            {
                                // In the Mk5 profile the register follows the IO's own index
                                // offset, not the list position. Modbus uses offset*2+1 and +2
                                // (calculated +401 and +402); Profibus uses offset (calculated
                                // +400). For example, offset 5 gives 11/12, or Profibus 5.
                                if (!profibus)
                                {
                                    // highlightedIndex 3 colours only the status cell. For
                                    // example, a plain input at offset 5 reads 11 and 12, and a
                                    // calculated input at offset 5 reads 411 and 412.
                                    AddTableEntry(sheet, row,
                                        new[]
                                        {
                                            $"{(io.IOIndexOffset * 2 + (isCalculated ? 401 : 1))}",
                                            $"{(io.IOIndexOffset * 2 + (isCalculated ? 402 : 2))}",
                                            profibus ? @"Status" : string.Empty, profibus ? @"Value" : string.Empty
                                        },
                                        eTableEntryType.error, eColumn.status, profibus ? eColumn.info : eColumn.value, false, true,
                                        true, false, true, profibus ? 5 : 3);
                                }
                                else
                                {
                                    // One record per input, with the "Value" and "Status" labels
                                    // in value and info. A calculated input at offset 5 gets 405.
                                    AddTableEntry(sheet, row, new[]
                                    {
                                        $"{(isCalculated ? io.IOIndexOffset + 400 : io.IOIndexOffset)}",
                                        @"Value", @"Status"
                                    }, eTableEntryType.error, eColumn.status, eColumn.info, false, true, true, false, true, 5);
                                }
                            }

                            // Incremented only for written rows and after the register
                            // calculation, so the first written input uses result 0.
                            result++;
                        }
                    }
                }
            }

            if (valueStartRow != -1)
            {
                // One merged note cell covers all data rows. For Profibus, the "Value" and
                // "Status" columns are also merged down.
                MergeCells(sheet, valueStartRow, profibus ? eColumn.extra1 : eColumn.info, row, eColumn.extra1);

                if (profibus)
                {
                    MergeCells(sheet, valueStartRow, eColumn.value, row, eColumn.value);
                    MergeCells(sheet, valueStartRow, eColumn.info, row, eColumn.info);
                }
            }

            // On the Modbus sheet the n/a block spans status..value as one merged cell, from the
            // first n/a row down to the last input row.
            if (statusStartRow != -1 && !profibus)
            {
                MergeCells(sheet, statusStartRow, profibus ? eColumn.value : eColumn.status, row, profibus ? eColumn.info : eColumn.value);
            }

            // The rollback runs before the gap is added, so an empty section leaves the cursor
            // exactly where it was when the method started.
            if (!CheckRowReset(sheet, result, ref row, backupRow))
            {
                row = row + 2;
            }

            // The count goes back to the Create*Map caller, which writes the "IO Status" table
            // only when at least one of the three input counts is above zero.
            return result;
        }

        /// <summary>
        /// Writes digital inputs: enabled functions only, capped at 80. It returns a count used for
        /// the Mk4 cut-off at 33 and for deciding whether the "IO Status" table follows. Mk4 Modbus
        /// uses n*2+201 and n*2+202, for example n=2 gives 205 and 206; Profibus uses n+200. Mk5
        /// uses offset*2+501/502, or offset+500 for Profibus.
        /// </summary>
        private int AddDigitalInput(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile, bool profibus)
        {
            // Same structure as AddAnaloginput, but with one name cell per row instead of name,
            // type and unit.
            var backupRow = row;
            // On the Modbus sheet the header traces like the analog one: the title merges over
            // name..unit and "Registers" over status..value.
            AddTableEntry(sheet, ++row, new[]{"Digital Inputs", "", "", (profibus)? "Data Record":"Registers",""}, eTableEntryType.header, eColumn.name,
                (profibus? eColumn.info:eColumn.value), false, true, true); 
            // leftCenterCount 2 left-aligns name and type. On the Modbus sheet the stop points 0,
            // 2 and 5, closed by 6, merge "Name" over name..unit and the interpretation label over
            // info..extra1.
            AddTableEntry(sheet, ++row, new[]
            {
                @"Name", string.Empty, string.Empty, (profibus ? "B2B3 (reg)" : "Status"), (profibus ? "B4B5(w1)" : "Value"),
                (profibus ? "B6B7 (W2)" : "Functional Interpretation 0/1"),
                (profibus ? "Functional Interpretation 0/1" : string.Empty)
            }, eTableEntryType.subSubHeader, eColumn.name, eColumn.extra1, false, true, true, false, true, -1, 2);

            var result = 0;
            var statusStartRow = -1;
            var valueStartRow = -1;

            foreach (var module in mk5Source.Hardware.GetAllModules())
            {
                foreach (var io in module.IOs)
                {
                    if (io is ClsIoDI && (io.Nodes.Count > 0))
                    {
                        // The cast expects the first node to be a digital-input function; any
                        // other type throws InvalidCastException.
                        var function = (ClsBFDigIn)io.Nodes[0];

                        if ((result < 80) && (function.Status == 1))
                        {
                            row++;

                            if (result == 0)
                            {
                                valueStartRow = row;
                            }

                            // A single value over name..unit is merged across the whole span by
                            // PopulateRow.
                            AddTableEntry(sheet, row, new[]
                            {
                                function.Dataset["Name_MPL"].Visual.GetDispTextWithout(@"(\[.*\] )")
                            }, eTableEntryType.normal, eColumn.name, eColumn.unit, false, true, true, false, true, -1, 1);

                            if (canProfile == eCANProfile.Mk4)
                            {
                                // Mk4 gives registers to the first 33 inputs (result 0 to 32). For
                                // the first input the Modbus cells read 201 and 202, or record 200
                                // on the Profibus sheet.
                                if (result < 33)
                                {
                                    AddTableEntry(sheet, row, new[]
                                    {
                                        profibus ? $"{result + 200}" : $"{result * 2 + 201}",
                                        profibus ? @"Value" : $"{result * 2 + 202}",
                                        profibus ? @"Status" : string.Empty
                                    }, eTableEntryType.error, eColumn.status,
                                         profibus ? eColumn.info : eColumn.value, false, true, true, false, false, profibus ? 5 : 3);
                                }
                                else
                                {
                                    // The 34th input (result 33) starts the n/a block that is
                                    // merged after the loop.
                                    if (result == 33)
                                    {
                                        statusStartRow = row;
                                    }

                                    AddTableEntry(sheet, row, new[] { @"n/a", @"n/a", profibus ? @"n/a" : string.Empty },
                                        eTableEntryType.normal, eColumn.status, profibus ? eColumn.info : eColumn.value, false, true, true, false, false);
                                }
                            }
                            else
                            {
                                if (!profibus)
                                {
                                    // Offset 4 gives 509 and 510. Both values are non-empty and
                                    // fill status..value, so auto-merge changes nothing.
                                    AddTableEntry(sheet, row,
                                        new[]
                                        {
                                            $"{(io.IOIndexOffset * 2 + 501)}",
                                            $"{(io.IOIndexOffset * 2 + 502)}"
                                        }, eTableEntryType.error, eColumn.status, eColumn.value, false, true, true, false, true, 3);
                                }
                                else
                                {
                                    // Offset 4 gives record 504, with the labels in value and
                                    // info.
                                    AddTableEntry(sheet, row, new[]
                                    {
                                        $"{(io.IOIndexOffset + 500)}",
                                        @"Value", @"Status"
                                    }, eTableEntryType.error, eColumn.status, eColumn.info, false, true, true, false, false, 5);
                                }
                            }
                            
                            // The functional interpretation shows the open and closed texts as
                            // "open / closed".
                            AddTableEntry(sheet, row, new[]
                            {
                                Convert2.ToCoreFD((string)function.Dataset["DIGSN_Seq_Open"].Value) + @" / " + Convert2.ToCoreFD((string)function.Dataset["DIGSN_Seq_Closed"].Value)
                            }, eTableEntryType.normal, profibus ? eColumn.extra1 : eColumn.info, eColumn.extra1, false, true, true);

                            result++;
                        }
                    }
                }
            }

            // Unlike the analog inputs, this n/a merge runs on both sheets: status..info on
            // Profibus and status..value on Modbus.
            if (statusStartRow != -1)
            {
                MergeCells(sheet, statusStartRow, eColumn.status,
                    row, profibus ? eColumn.info : eColumn.value);
            }
            
            // The Profibus Value and Status columns are merged only over rows with real registers.
            // When an n/a block exists, the merge stops just above it.
            if (((valueStartRow != -1) && (statusStartRow == -1)) & profibus)
            {
                MergeCells(sheet, valueStartRow, eColumn.value, row, eColumn.value);
                MergeCells(sheet, valueStartRow, eColumn.info, row, eColumn.info);
            }else if (((valueStartRow != -1) && (statusStartRow != -1)) & profibus)
            {
                MergeCells(sheet, valueStartRow, eColumn.value, statusStartRow-1, eColumn.value);
                MergeCells(sheet, valueStartRow, eColumn.info, statusStartRow-1, eColumn.info);
            }
            
            // Unlike AddAnaloginput, no gap is added when rows were written, so the next section
            // starts on the following row.
            CheckRowReset(sheet, result, ref row, backupRow);
            return result;
        }

        /// <summary>
        /// Writes the SPM inputs. The section is only written when the application has real-time
        /// data "3015". It looks only at modules with type code 20 and caps the list at 32 enabled
        /// SPM functions.
        /// </summary>
        private int AddSPM(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile, bool profibus)
        {
            // Both values stay as they are when real-time data "3015" is missing, so CheckRowReset
            // sees row equal to backupRow and does nothing.
            var backupRow = row;
            var result = 0;

            //SPM exits ?
            if (mk5Source.App.RealTimeDatas.Exists(r => r.SdoIndexWithOffset == "3015"))
            {
                // On the Modbus sheet the seven labels over name..extra1 give stop points 0, 2 and
                // 3, and extra1 closes the odd count, so the title spans name..unit and
                // "Registers" spans status..extra1. On the Profibus sheet the span ends at info,
                // so the seventh label is dropped.
                AddTableEntry(sheet, ++row, new[] { @"SPM Inputs", string.Empty, string.Empty, (profibus ? "Data Record" : "Registers"), string.Empty, string.Empty, string.Empty},
                    eTableEntryType.header, eColumn.name,
                    (profibus ? eColumn.info : eColumn.extra1), false, true, true);
                
                // Auto-merge is on only for Profibus; on Modbus the labels are merged by hand
                // together with the second header row. The Modbus array has eight labels ending in
                // extra2, and on Profibus the eighth is dropped.
                AddTableEntry(sheet, ++row, new[]
                {
                    @"Name", string.Empty, @"Unit", (profibus ? "B2B3 (reg)" : "Status"), (profibus ? "B4B5 (W1)" : "Value"),
                    (profibus
                        ? "B6B7 (W2)"
                        : "Unix Timestamp = (65536 x W2) + W1"), (profibus ? @"Value Interpretation" : string.Empty), (profibus ? string.Empty: "Value Interpretation"),
                }, eTableEntryType.subSubHeader, eColumn.name, profibus? eColumn.extra1:eColumn.extra2, false, true, true, false, profibus);
                // AddTableEntry centred the whole row, so the name cell is set back to left
                // alignment afterwards.
                SetLeftCenterAlignment(sheet, row, eColumn.name); 
                
                if (!profibus)
                {
                    // Every cell is created so the merges and borders below have styled cells to
                    // work on. Only info and extra1 carry the timestamp word labels.
                    AddTableEntry(sheet, ++row, new[]
                    {
                        String.Empty,
                        String.Empty,
                        String.Empty,
                        String.Empty,
                        String.Empty,
                        @"Timestamp W2", @"Timestamp W1"
                    }, eTableEntryType.subSubHeader, eColumn.name, eColumn.extra2, false, true, true, false, false);
                    
                    SetLeftCenterAlignment(sheet, row, eColumn.name);
                    // The Modbus layout uses a two-row sub-header. The labels of the first row are
                    // merged down over the "Timestamp W2/W1" row, except the interpretation pair,
                    // which stays split.
                    MergeCells(sheet, row-1, eColumn.name, row, eColumn.type);
                    MergeCells(sheet, row-1, eColumn.unit, row, eColumn.unit);
                    MergeCells(sheet, row-1, eColumn.status, row, eColumn.status);
                    MergeCells(sheet, row-1, eColumn.value, row, eColumn.value);
                    MergeCells(sheet, row-1, eColumn.info, eColumn.extra1);
                    MergeCells(sheet, row-1, eColumn.extra2, row, eColumn.extra2);
                }

                var statusStartRow = -1;
                var valueStartRow = -1;
                var valueEndRow = -1;
                // mpl1StartRow and valueStartRow get the same first data row. mpl1StartRow drives
                // the Modbus byte-order merge, and valueStartRow drives the Mk4 register merges.
                var mpl1StartRow = -1;

                foreach (var module in mk5Source.Hardware.GetAllModules())
                {
                    // Only modules whose ModuleTypeCode equals 20 are searched; SPM IOs on other
                    // modules are not listed.
                    if (module.ModuleTypeCode == 20)
                    {
                        foreach (var io in module.IOs)
                        {
                            if ((io is ClsIoSPM) && (io.Nodes.Count > 0))
                            {
                                var function = (ClsBFSpm)io.Nodes[0];

                                // The cap of 32 counts written rows, so a disabled function is
                                // skipped without using up a place.
                                if ((result < 32) && (function.Status == 1))
                                {
                                    row++;
                                    // PopulateRow is used directly here, without AddTableEntry.
                                    // {name, "", "dB"} gives stop points 0 and 1, then 2 for the
                                    // last column. The odd count already ends at stopColumn, so
                                    // only (0,1) merges: the name spans name..type and "dB" stays
                                    // alone in unit.
                                    PopulateRow(sheet, row, new[]
                                    {
                                        function.Dataset["Name_MPL"].Visual.GetDispTextWithout(@"(\[.*\] )"),
                                        string.Empty, @"dB"
                                    }, eColumn.name, eColumn.unit);
                                    DrawAllBorderAround(sheet, row, eColumn.name, eColumn.unit);

                                    if (result == 0)
                                    {
                                        mpl1StartRow = valueStartRow = row;
                                    }

                                    // The byte order of the packed SPM value differs by profile:
                                    // Mk4 puts carpet in the high byte, Mk5 puts peak there.
                                    PopulateRow(sheet, row,
                                        canProfile == eCANProfile.Mk4
                                            ? @"HI byte = Carpet , LO byte = Peak"
                                            : @"HI byte = Peak , LO byte = Carpet", eColumn.extra2);
                                    // The byte-order note goes in extra2, which only the Modbus
                                    // sub-header labels. On the Profibus sheet it is written too
                                    // but not merged afterwards.
                                    DrawAllBorderAround(sheet, row, eColumn.extra2, eColumn.extra2);
                                    SetCenterAlignment(sheet, row, eColumn.extra2);

                                    if (canProfile == eCANProfile.Mk4)
                                    {
                                        // In Mk4 only the first 15 SPM inputs have registers:
                                        // Modbus n*2+97 and +98 (for example, n=1 gives 99 and
                                        // 100), Profibus n+48. Later ones are n/a.
                                        if (result < 15)
                                        {
                                            if (profibus)
                                            {
                                                // For example, the first SPM input (result 0) gets
                                                // record 48 and the 15th (result 14) gets 62.
                                                AddTableEntry(sheet, row, new[]
                                                {
                                                    $"{result + 48}",
                                                    @"Value", @"Status"
                                                }, eTableEntryType.error, eColumn.status, eColumn.info, false, true, true, false, false, 5);
                                            }
                                            else
                                            {
                                                // Three values over status..extra1 leave one column
                                                // spare, so PopulateRow stretches "n/a" across
                                                // info..extra1. For result 0 the cells read 97 and
                                                // 98.
                                                AddTableEntry(sheet, row, new[]
                                                {
                                                    $"{result * 2 + 97}",
                                                    $"{result * 2 + 98}",
                                                    @"n/a"
                                                }, eTableEntryType.error, eColumn.status, eColumn.extra1, false, true, true, false, false, 3);
                                            }

                                            // valueEndRow keeps the last row with real registers,
                                            // so the register merges after the loop stop above the
                                            // n/a block.
                                            valueEndRow = row;
                                        }
                                        else
                                        {
                                            if (result == 15)
                                            {
                                                statusStartRow = row;
                                            }

                                            // A single "n/a" over the rest of the row, without
                                            // auto-merge; the n/a rows are merged into one block
                                            // after the loop.
                                            PopulateRow(sheet, row,
                                                new[]
                                                {
                                                    @"n/a"
                                                }, eColumn.status, (profibus?eColumn.info:eColumn.extra1), false);
                                        }

                                        // The grid is drawn through extra1 on both sheets, even
                                        // where the Profibus entries end at info.
                                        DrawAllBorderAround(sheet, row, eColumn.status, eColumn.extra1);
                                        SetCenterAlignment(sheet, row, eColumn.status, eColumn.extra1);
                                    }
                                    else
                                    {
                                        // In Mk5 each SPM has a value register and a timestamp
                                        // register 50 records further on. Profibus uses offset+300
                                        // and offset+350 on two rows. Modbus puts all four words
                                        // on one row: offset*2+301/302 and offset*2+351/352.
                                        if (profibus)
                                        {
                                            AddTableEntry(sheet, row, new[]
                                            {
                                                $"{io.IOIndexOffset + 300}",
                                                @"Value", @"Status"
                                            }, eTableEntryType.error, eColumn.status, eColumn.info, false, true, true, false, false, 5);
                                            // ++row puts the timestamp record on its own row, so
                                            // each Mk5 Profibus SPM takes two rows while result
                                            // counts it once. Offset 2 gives records 302 and 352.
                                            // On the second row, the trailing empty value merges
                                            // "Unix Timestamp" over value..info.
                                            AddTableEntry(sheet, ++row, new[]
                                            {
                                                $"{io.IOIndexOffset + 350}",
                                                @"Unix Timestamp",String.Empty
                                            }, eTableEntryType.error, eColumn.status, eColumn.info, false, true, true, false, true, 5);
                                        }
                                        else
                                        {
                                            // Four non-empty values fill status..extra1 exactly.
                                            // For offset 1 the cells read 303, 304, 353 and 354.
                                            AddTableEntry(sheet, row, new[]
                                            {
                                                $"{io.IOIndexOffset * 2 + 301}",
                                                $"{io.IOIndexOffset * 2 + 302}",
                                                $"{io.IOIndexOffset * 2 + 351}",
                                                $"{io.IOIndexOffset * 2 + 352}",
                                            }, eTableEntryType.error, eColumn.status, eColumn.extra1, false, true, true, false, false, 3);
                                        }
                                    }

                                    result++;
                                }
                            }
                        }
                    }
                }

                // One merged byte-order note covers every SPM row on the Modbus sheet.
                if (mpl1StartRow != -1 && !profibus) 
                {
                    MergeCells(sheet, mpl1StartRow, eColumn.extra2, row, eColumn.extra2);
                }

                if (canProfile == eCANProfile.Mk4)
                {
                    // The n/a block runs from the first n/a row to the last SPM row, across
                    // status..info or status..extra1.
                    if (statusStartRow != -1)
                    {
                        MergeCells(sheet, statusStartRow, eColumn.status,
                            row, (profibus?eColumn.info:eColumn.extra1));
                    }

                    // The register merges cover rows up to valueEndRow only. On Modbus the
                    // info..extra1 cells, which hold "n/a" on register rows, become one block.
                    if ((valueStartRow != -1) && (valueEndRow != -1))
                    {
                        if (profibus)
                        {
                            MergeCells(sheet, valueStartRow, eColumn.value, valueEndRow, eColumn.value);
                            MergeCells(sheet, valueStartRow, eColumn.info, valueEndRow, eColumn.info);
                        }
                        else
                        {
                            MergeCells(sheet, valueStartRow, eColumn.info, valueEndRow, eColumn.extra1);
                        }
                    }
                }
            }

            // As in AddDigitalInput, no gap is added, so the "SPM Status" table that the caller
            // writes follows directly.
            CheckRowReset(sheet, result, ref row, backupRow);
            return result;
        }

        /// <summary>
        /// Writes analog outputs. In Mk5 up to 32 enabled outputs are listed, using register
        /// offset+2501 (Profibus +2500). In Mk4 at most two are listed, and only when rt is 1 and
        /// mt is 3 or 4; they use offset+701 (Profibus +700).
        /// </summary>
        private void AddAnalogOutput(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile, bool profibus, aClsField rt, aClsField mt)
        {
            // result counts listed outputs; the section is removed again if it stays zero.
            var backupRow = row;
            var result = 0;

            AddTableEntry(sheet, ++row, new[]{"Analog Outputs", "", "", profibus? "Data Record":"Registers","",""},
                eTableEntryType.header, eColumn.name,
                profibus ? eColumn.info : eColumn.value, false, true, true);
            // Trace of the Modbus labels {Name, Type, Unit, "Value", "", "Value Interpretation",
            // ""}: stop points 3, 4 and 5, plus 6, give the pairs (3,4) and (5,6). So "Value"
            // spans status..value and the interpretation label spans info..extra1.
            AddTableEntry(sheet, ++row, new[]
            {
                @"Name", @"Type", @"Unit", (profibus ? @"B2B3 (reg)" : "Value"), (profibus ? "B6B7 (W2)" : string.Empty),
                (profibus ? string.Empty : @"Value Interpretation"),
                (profibus ? @"Value Interpretation" : string.Empty),
            }, eTableEntryType.subSubHeader, eColumn.name, eColumn.extra1, false, true, true);
            SetLeftCenterAlignment(sheet, row, eColumn.name);

            var statusStartRow = -1;
            var valueStartRow = -1;
            var profibusMpl1StartRow = -1;

            // valueStartRow is the sub-header row, not the first data row, so the merged note
            // column also covers the header cell.
            valueStartRow = row;

            foreach (var module in mk5Source.Hardware.GetAllModules())
            {
                foreach (var io in module.IOs)
                {
                    if ((io is aClsIoAO) && (io.Nodes.Count > 0))
                    {
                        var function = (aClsBFAO)io.Nodes[0];

                        if (function.Status == 1)
                        {
                            // Mk5 lists up to 32 enabled outputs. Mk4 lists at most two, and only
                            // when the regulation type field is 1 and the machine type is 3 or 4.
                            // Any other combination lists none, and the section is rolled back.
                            if ((canProfile == eCANProfile.Mk5 && result < 32) ||
                                (canProfile == eCANProfile.Mk4 && result < 2 && rt != null && mt != null && rt.Int64Value == 1 &&
                                 (mt.Int64Value == 3 || mt.Int64Value == 4)))
                            {
                                // Seven slots for name..extra1. Unused slots stay empty, and
                                // auto-merge is off, so the empty cells stay separate.
                                var registers = new[] { string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty };
                                registers[0] = function.Dataset["Name_MPL"].Visual.GetDispTextWithout(@"(\[.*\] )");
                                registers[1] = function.FunctionName;
                                registers[2] = ClsUnitDef2.GetShortType(function.SpecialUnit);
                                // The note goes in info for Modbus and extra1 for Profibus,
                                // matching the interpretation header on line 1144.
                                registers[profibus ? 6 : 5] = "Values are S16.";
                                // For example, offset 3 gives 2504 on the Mk5 Modbus sheet and
                                // 2503 on Profibus, and 704 or 703 in Mk4.
                                registers[3] = $"{io.IOIndexOffset + (canProfile == eCANProfile.Mk5 ? (profibus ? 2500 : 2501) : (profibus ? 700 : 701))}";

                                if (profibus)
                                {
                                    registers[4] = @"Value";
                                    // Set before the ++row below, so after the loop it holds the
                                    // row above the last output. The value column is then merged
                                    // from the sub-header row down to that row.
                                    profibusMpl1StartRow = row;
                                }

                                AddTableEntry(sheet, ++row, registers, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false);
                                SetLeftCenterAlignment(sheet, row, eColumn.name, eColumn.unit);
                                result++;
                                // statusStartRow ends on the last output row and closes the note
                                // merge.
                                statusStartRow = row;
                            }
                        }
                    }
                }
            }

            // The non-short-circuit & gives the same result as && here.
            if ((valueStartRow != -1) && (profibusMpl1StartRow != -1) & profibus)
            {
                MergeCells(sheet, valueStartRow, eColumn.value, profibusMpl1StartRow, eColumn.value);
            }

            if (valueStartRow != -1 && statusStartRow != -1)
            {
                // The note column is merged from the sub-header row down to the last output, so
                // the interpretation label and all the notes become one merged cell.
                MergeCells(sheet, valueStartRow, profibus ? eColumn.extra1 : eColumn.info, statusStartRow, eColumn.extra1);
            }
            
            if (!CheckRowReset(sheet, result, ref row, backupRow))
            {
                row = row + 2;
            }
        }

        /// <summary>
        /// Digital outputs exist only in the Mk5 profile. Up to 80 enabled outputs are listed,
        /// using register offset+2551 (Profibus +2550). For Mk4 nothing is written and the row
        /// cursor does not move.
        /// </summary>
        private void AddDigitalOutput(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile, bool profibus)
        {
            if (canProfile == eCANProfile.Mk5)
            {
                // Same rollback and counting pattern as the other sections.
                var backupRow = row;
                var result = 0;

               
                var statusStartRow = -1;
                var profibusMpl1StartRow = -1;

                AddTableEntry(sheet, ++row, new[]{"Digital Outputs", "", "", (profibus?"Data Record":"Registers"),"",""},
                    eTableEntryType.header, eColumn.name,
                    (profibus?eColumn.info:eColumn.value), false, true, true);
                
                // leftCenterCount 2 left-aligns name and type. On Modbus the stop points merge
                // "name" over name..unit, "Value" over status..value and the interpretation label
                // over info..extra1.
                AddTableEntry(sheet, ++row, new[]
                {
                    @"name", string.Empty, string.Empty, (profibus ? @"B2B3 (reg)" : "Value"), (profibus ? "B6B7 (W2)" : string.Empty),
                    (profibus ? string.Empty : @"Functional Interpretation 0/1"),
                    (profibus ? @"Functional Interpretation 0/1" : string.Empty),
                }, eTableEntryType.subSubHeader, eColumn.name, eColumn.extra1, false, true, true, false, true, -1, 2);

                // The first data row, where the Profibus value..info merge begins after the loop.
                profibusMpl1StartRow = row + 1;

                foreach (var module in mk5Source.Hardware.GetAllModules())
                {
                    foreach (var io in module.IOs)
                    {
                        if ((io is aClsIoDO) && (io.Nodes.Count > 0))
                        {
                            var function = (ClsBFDigOut)io.Nodes[0];

                            if ((result < 80) && ((function.Status == 1)))
                            {
                                // On the Modbus sheet, auto-merge turns {name, "", "", register,
                                // "", text, ""} into stop points 0, 2, 3, 4 and 5, closed by 6. So
                                // the name spans name..unit, the register spans status..value and
                                // the open/closed text spans info..extra1. Offset 0 gives 2551, or
                                // 2550 on Profibus.
                                AddTableEntry(sheet, ++row,new[]
                                {
                                    function.Dataset["Name_MPL"].Visual.GetDispTextWithout(@"(\[.*\] )"), string.Empty,
                                    string.Empty,
                                    $"{io.IOIndexOffset + (profibus ? 2550 : 2551)}",
                                    (profibus ? @"Value" : string.Empty),
                                    (profibus ? string.Empty : Convert2.ToCoreFD((string)function.Dataset["DIGSN_Seq_Open"].Value)
                                                              + @" / " + Convert2.ToCoreFD((string)function.Dataset["DIGSN_Seq_Closed"].Value)),
                                    (profibus ? Convert2.ToCoreFD((string)function.Dataset["DIGSN_Seq_Open"].Value)
                                                              + @" / " + Convert2.ToCoreFD((string)function.Dataset["DIGSN_Seq_Closed"].Value) : string.Empty)
                                }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, !profibus, -1, 1);

                                if (profibus)
                                {
                                    // Auto-merge is off on Profibus, so the name span is merged by
                                    // hand.
                                    MergeCells(sheet, row, eColumn.name, eColumn.unit);
                                }
                                
                                result++;
                                statusStartRow = row;
                            }
                        }
                    }
                }

                if ((profibusMpl1StartRow != -1) && (statusStartRow != -1) && profibus)
                {
                    // All the "Value" cells and the empty info cells of the listed outputs become
                    // one block.
                    MergeCells(sheet, profibusMpl1StartRow, eColumn.value, statusStartRow, eColumn.info);
                }
                
                if (!CheckRowReset(sheet, result, ref row, backupRow))
                {
                    row = row + 2;
                }
            }
        }

        /// <summary>
        /// Writes counters. A counter is listed when its FieldU8sl entry is non-zero, up to 255 of
        /// them. The field's visual name is parsed as the counter MPL number, which selects the
        /// text and the register. Each counter is a 32-bit value across two words: value = 65536 x
        /// W2 + W1.
        /// </summary>
        private void AddCounters(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile,
            bool profibus, ClsAppSettings appSettings, ClsTc5 tc5)
        {
            var backupRow = row;
            // registerResult counts only Mk4 counters outside the fixed range and sets their place
            // in the sequence; result counts every listed counter.
            var registerResult = 0;
            var result = 0;
            AddTableEntry(sheet, ++row, new[]{"Counters", "", "", profibus?"Data Record":"Registers",""},eTableEntryType.header, eColumn.name,
                profibus?eColumn.info:eColumn.value, false, true, true); 
            // Auto-merge is on only for Profibus; on Modbus the labels are merged by hand together
            // with the second header row. leftCenterCount 3 left-aligns name, type and unit.
            AddTableEntry(sheet, ++row, new[]
            {
                @"Name", String.Empty, @"Unit", profibus ? "B2B3 (reg)" : "Value = (65536 x W2) + W1", profibus ? @"B4B5B6B7 (W1W2)" : string.Empty,
                profibus ? string.Empty : @"Reference counters for % calculation",
                profibus ? @"Reference counters for % calculation" : string.Empty
            }, eTableEntryType.subSubHeader, eColumn.name, eColumn.extra1, false, true, true, false, profibus, -1, 3);

            if (!profibus)
            {
                // Modbus: the formula label spans status..value on the first header row. The row
                // below labels status as "Value W2" and value as "Value W1".
                MergeCells(sheet, row, eColumn.status, eColumn.value);
                AddTableEntry(sheet, ++row, new[]
                {
                    string.Empty, string.Empty, string.Empty, "Value W2", "Value W1"
                }, eTableEntryType.subSubHeader, eColumn.name, eColumn.extra1, false, true, true, false, false);
                // The name, unit and reference-counter labels are merged down over both header
                // rows.
                MergeCells(sheet, row-1, eColumn.name, row, eColumn.type);
                MergeCells(sheet, row-1, eColumn.unit, row, eColumn.unit);
                MergeCells(sheet, row-1, eColumn.info, row, eColumn.extra1);
            }

            // The first data row, where the Profibus value..info merge begins.
            var profibusMpl1StartRow = row + 1;
            var profibusValueStatusStartRow = -1;
            var mpl3001StartRow = -1;

            foreach (var counter in mk5Source.Counters.OfType<ClsSdoCounter>())
            {
                foreach (var field in counter.GetFields().Values)
                {
                    // Fields that are not FieldU8sl or have no visual are skipped without being
                    // counted, so the 255 cap counts listed counters only.
                    if ((result < 255 )&& (field.Visual != null) && (field is FieldU8sl))
                    {
                        if ((field.Int64Value != 0))
                        {
                            // Convert.ToUInt16 throws when the parsed value does not fit 0..65535,
                            // and nothing here catches it.
                            var mpl = Convert.ToUInt16(Convert2.ToCoreF(field.Visual.Name));
                            row++;
                            ClsText text = null;

                            var registers = new[]
                            {
                                string.Empty, string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                string.Empty
                            };

                            // Text sources 0..3 are tried in order, and the first text found in
                            // the edit language wins.
                            for (var srcId = 0; srcId < 4; srcId++)
                            {
                                // The text is looked up by edit language, the "COUNT" category,
                                // the MPL and the text source number.
                                text = tc5.Texts(mk5Source.TextType)[appSettings.EditLanguage, "COUNT", mpl, srcId];

                                if (text != null)
                                {
                                    break;
                                }
                            }

                            if (text == null)
                            {
                                // When no source has a text, a placeholder with the field's visual
                                // name keeps the row visible.
                                registers[0] = @" ### Counter not in Text_Core: " + field.Visual.Name + @" ###";
                            }
                            else
                            {
                                registers[0] = text.Text;
                            }
                            
                            // cnt is used straight away, so every listed MPL needs a matching
                            // entry in App.Counters.
                            var cnt = mk5Source.App.Counters.GetCounter(mpl);
                            registers[2] = cnt.Counter.InternalUnit.ToString();
                            if (canProfile == eCANProfile.Mk4)
                            {
                                // In Mk4, MPLs 2700..2713 have fixed registers: Modbus
                                // (mpl-2700)*2+301/302, for example MPL 2705 gives 311 and 312;
                                // Profibus (mpl-2700)+300. All other counters share 19 sequential
                                // slots from 329/330 (Profibus 314). For example, the third one
                                // (registerResult 2) gets 333 and 334. The 20th and later get n/a.
                                if ((mpl >= 2700) && (mpl <= 2713))
                                {
                                    registers[3] = $"{(profibus ? (mpl-2700) + 300 : (mpl-2700) * 2 + 301)}";
                                    registers[4] = ((profibus ? @"Value" : $"{(mpl-2700) * 2 + 302}")) + "";
                                }
                                else
                                {
                                    if (registerResult < 19)
                                    {
                                        registers[3] = profibus ? $"{registerResult + 314}" : $"{registerResult * 2 + 329}";
                                        registers[4] = profibus ? @"Value" : $"{registerResult * 2 + 330}";
                                        // Later this is only compared with -1. It signals that at
                                        // least one register row exists; the Profibus merge itself
                                        // starts at profibusMpl1StartRow.
                                        profibusValueStatusStartRow = row;
                                    }
                                    else
                                    {
                                        // The 20th counter outside the fixed range (registerResult
                                        // 19) starts the n/a block that is merged after the loop.
                                        if (registerResult == 19)
                                        {
                                            mpl3001StartRow = row;
                                        }

                                        // The status cell stays empty and "n/a" goes into value.
                                        // On Modbus the later merge covers both columns of the n/a
                                        // rows.
                                        registers[4] = @"n/a";
                                    }
                                    
                                    registerResult++;
                                }
                            }
                            else
                            {
                                // In Mk5 the register follows the counter's position in
                                // App.Counters: Modbus idx*2+1001/1002, Profibus idx+1000. For
                                // example, idx 4 gives 1009 and 1010.
                                var counterRegIndex = mk5Source.App.Counters.FindIndex(Cnt => Cnt.Mpl == mpl);
                                registers[3] = profibus ? $"{counterRegIndex + 1000}" : $"{counterRegIndex * 2 + 1001}";
                                registers[4] = profibus ? @"Value" : $"{counterRegIndex * 2 + 1002}";
                                profibusValueStatusStartRow = row;
                            }

                            if (cnt.PercentageGroup != null)
                            {
                                var PercentageCounterNames = "";

                                // Each reference MPL is looked up in App.Counters and its counter
                                // name is appended, so the list shows names, not MPLs.
                                foreach (var PercentageCounterMpl in cnt.PercentageGroup.ReferenceMPLs)
                                {
                                    var referenceCnt = mk5Source.App.Counters.GetCounter(PercentageCounterMpl);
                                    PercentageCounterNames += ", " + referenceCnt.Counter.Name;
                                }

                                // Remove(0, 2) strips the leading ", " of the joined reference
                                // counter names. It is only reached when the group has at least
                                // one reference MPL; otherwise Remove would throw on the empty
                                // string.
                                registers[5] = (PercentageCounterNames.Remove(0, 2));
                            }
                            
                            // Auto-merge is off, so the name, unit and register cells stay
                            // separate. leftCenterCount 3 left-aligns name, type and unit.
                            AddTableEntry(sheet, row, registers, eTableEntryType.normal,eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 3);
                            // The name is merged over name..type on every row. On Modbus the
                            // reference names also span info..extra1.
                            MergeCells(sheet, row, eColumn.name, eColumn.type);
                            
                            if (!profibus)
                            {
                                MergeCells(sheet, row, eColumn.info, eColumn.extra1);
                            }

                            result++;
                        }
                    }
                }
            }

            // On Profibus, one block spans value..info from the first data row to the last row,
            // covering the "Value" cells and the empty info cells. The & here behaves like &&.
            if (((profibusValueStatusStartRow != -1)) & (profibus))
            {
                MergeCells(sheet, profibusMpl1StartRow,
                    eColumn.value, row, eColumn.info);
            }

            // The n/a block is merged across status..value from the first n/a row to the last
            // counter row.
            if (canProfile == eCANProfile.Mk4 && (mpl3001StartRow != -1) && !profibus)
            {
                MergeCells(sheet, mpl3001StartRow, eColumn.status, row, (profibus?eColumn.info:eColumn.value));
            }

            // As in the other sections, an empty list removes the header rows and the gap is
            // skipped.
            if (!CheckRowReset(sheet, result, ref row, backupRow))
            {
                row = row + 2;
            }
        }

        /// <summary>
        /// Internal data exists only in Mk5, and only for the regulation and machine type
        /// combinations tested below. Each item uses two words from 3101: idx*2+3101/3102, for
        /// example idx 2 gives 3105 and 3106. Profibus uses idx+3100.
        /// </summary>
        private void AddIData(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile, bool profibus, ClsAppSettings appSettings, ClsTc5 tc5, ClsDc5 dc5, aClsField rt, aClsField mt)
        {
            if (canProfile == eCANProfile.Mk5 && rt != null && mt != null)
            {
                // Only regulation type 75 with machine type 28 or 29, or regulation type 78 with
                // machine type 22, gets this section.
                if (((rt.Int64Value == 75) && ((mt.Int64Value == 28) || (mt.Int64Value == 29))) || ((rt.Int64Value == 78) && (mt.Int64Value == 22)))
                {
                    var backupRow = row;
                    var result = 0;
                    AddTableEntry(sheet, ++row, new[]{"Internal Datas", "", "",profibus?"Data Record":"Registers",""}, eTableEntryType.header, eColumn.name,
                        profibus?eColumn.info:eColumn.value, false, true, true);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Name", String.Empty, @"Unit", profibus ? @"B2B3 (reg)" : "Value = (65536 x W2) + W1", profibus ? @"B4B5B6B7 (W1W2)" : string.Empty,
                        profibus ? string.Empty : @"Value Interpretation",
                        profibus ? @"Value Interpretation" : string.Empty
                    }, eTableEntryType.subSubHeader, eColumn.name, eColumn.extra1, false, true, true, false, profibus);
                    
                    if (!profibus)
                    {
                        MergeCells(sheet, row, eColumn.status, eColumn.value);
                        // Here the second header row stops at value. The merges pull the name,
                        // unit and interpretation labels down over both header rows.
                        AddTableEntry(sheet, ++row, new[]
                        {
                            string.Empty, string.Empty, string.Empty, "Value W2", "Value W1"
                        }, eTableEntryType.subSubHeader, eColumn.name, eColumn.value, false, true, true, false, false);
                        MergeCells(sheet, row-1, eColumn.name, row, eColumn.type);
                        MergeCells(sheet, row-1, eColumn.unit, row, eColumn.unit);
                        MergeCells(sheet, row-1, eColumn.info, row, eColumn.extra1);
                    }

                    // OfType skips entries that are not ClsSdoIData. Each remaining item's fields
                    // are read through its ClsSdo base.
                    foreach (var counter in mk5Source.IDatas.OfType<ClsSdoIData>())
                    {
                        foreach (var field in ((ClsSdo)counter).GetFields().Values)
                        {

                            if ((result < 255) && (field.Visual != null) && (field is FieldU8sl))
                            {
                                if ((field.Int64Value != 0))
                                {
                                    // As with counters, the field's visual name is parsed as the
                                    // MPL, and Convert.ToUInt16 throws for values outside
                                    // 0..65535.
                                    var mpl = Convert.ToUInt16(Convert2.ToCoreF(field.Visual.Name));
                                    ClsText text = null;

                                    var registers = new[]
                                    {
                                        string.Empty, string.Empty, string.Empty, string.Empty, string.Empty,
                                        string.Empty, string.Empty
                                    };

                                    for (var srcId = 0; srcId < 4; srcId++)
                                    {
                                        // Texts are looked up under the "IDATA" category, trying
                                        // sources 0 to 3 and using the first one found.
                                        text = tc5.Texts(mk5Source.TextType)[appSettings.EditLanguage, "IDATA", mpl, srcId];

                                        if (text != null)
                                        {
                                            break;
                                        }
                                    }

                                    if (text == null)
                                    {
                                        registers[0] =
                                            $@" ### IData not in Text_Core: {field.Visual.Name} ###";
                                    }
                                    else
                                    {
                                        registers[0] = text.Text;
                                    }

                                    // I_Data is used straight away, so every listed MPL needs an
                                    // entry in App.IDatas.
                                    var I_Data = mk5Source.App.IDatas.GetIData(mpl);
                                    var def = I_Data.IData;
                                    registers[2] = (def.Discrete
                                        ? "discrete"
                                        : def.GetInternalUnitString());

                                    var idataRegIndex = mk5Source.App.IDatas.FindIndex(idat => idat.Mpl == mpl);
                                    registers[3] = profibus ? $"{idataRegIndex + 3100}" : $"{idataRegIndex * 2 + 3101}";
                                    // On Profibus a non-discrete item leaves the second register
                                    // cell empty; the discrete branch puts "Value" there instead.
                                    registers[4] = profibus ? String.Empty : $"{idataRegIndex * 2 + 3102}";

                                    // A discrete item writes one row per listing entry, repeating
                                    // its register. Name, unit and the Profibus value column are
                                    // then merged vertically over those rows.
                                    if (def.Discrete)
                                    {
                                        // The listing is read from dc5 by the definition's key,
                                        // and each of its items becomes one row.
                                        var listing = dc5.Listings[def.ListingKey];
                                        var start = row + 1;

                                        // The same registers array is reused for every item. Only
                                        // the interpretation column and the Profibus label change,
                                        // so name, unit and registers repeat on each row until the
                                        // merges below. For example, items 0 "A" and 1 "B" give
                                        // rows "0 - A" and "1 - B".
                                        foreach (var listItem in listing)
                                        {
                                            registers[profibus ? 6 : 5] = $@"{listItem.Nr}" + @" - " + $"{listItem.Text}";

                                            if (profibus)
                                            {
                                                registers[4] = @"Value";
                                            }

                                            AddTableEntry(sheet, ++row, registers, eTableEntryType.normal,
                                                eColumn.name, eColumn.extra1, false, true, true, false, false);
                                        }

                                        // The repeated cells are merged down from the first item
                                        // row to the last. With a single item, the name merge
                                        // still happens because it spans two columns, while the
                                        // unit merge is skipped as a single cell.
                                        MergeCells(sheet, start, eColumn.name, row, eColumn.type);
                                        MergeCells(sheet, start, eColumn.unit, row, eColumn.unit);

                                        if (profibus)
                                        {
                                            MergeCells(sheet, start, eColumn.value, row, eColumn.value);
                                        }
                                    }
                                    else
                                    {
                                        // Modbus trace: {name, "", unit, W2, W1, "Values are
                                        // S32.", ""} gives stop points 0, 1 and 5, closed by 6. So
                                        // the name spans name..type and the note spans
                                        // info..extra1.
                                        registers[5] = @"Values are S32.";
                                        AddTableEntry(sheet, ++row, registers, eTableEntryType.normal,
                                            eColumn.name, eColumn.extra1, false, true, true);
                                    }

                                    result++;
                                }
                            }
                        }
                    }

                    if (!CheckRowReset(sheet, result, ref row, backupRow))
                    {
                        row = row + 2;
                    }
                }
            }
        }

        /// <summary>
        /// Writes the enabled special alarms, up to 255, sorted by their SDO index read as
        /// hexadecimal, and returns the count. A zero count removes the section again, and the
        /// caller then skips the status bit table.
        /// </summary>
        private int AddSpecialAlarms(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile,
            bool profibus, ClsAppSettings appSettings, ClsTc5 tc5)
        {
            var backupRow = row;
            var registerResult = 0;
            var result = 0;
            // The Modbus header spans name..status, so its fifth label is dropped. Auto-merge
            // gives the title name..unit and leaves "Registers" alone in status.
            AddTableEntry(sheet, ++row, new[]{"Special Alarms", "", "",profibus?"Data Record":"Registers",""}, eTableEntryType.header, eColumn.name,
                profibus?eColumn.info:eColumn.status, false, true, true);
            // leftCenterCount 2 left-aligns name and type, and the empty labels after "name" merge
            // it over name..unit.
            AddTableEntry(sheet, ++row, new[] { @"name", string.Empty, string.Empty, (profibus ? @"B2B3 (reg)" : "Status"), (profibus ? @"B6B7 (W2)" : string.Empty), string.Empty },
                eTableEntryType.subSubHeader, eColumn.name, profibus?eColumn.info:eColumn.status, false, true, true, false, true, -1, 2);
            var saList = new List<ClsFuncSpecAlarm>();

            // The foreach casts each node to ClsFuncSpecAlarm, so a node of any other type throws
            // InvalidCastException.
            foreach (ClsFuncSpecAlarm alrm in mk5Source.SpecialAlarms.Nodes)
            {
                saList.Add(alrm);
            }

            // The SDO index text is parsed as hexadecimal, for example "2801" as 10241, so the
            // sheet order follows the numeric index. List.Sort is not stable, so alarms with equal
            // indexes can appear in either order.
            saList.Sort((SA1, SA2) =>
                Convert.ToInt32(SA1.SADef.SdoIndexWithOffset, 16)
                    .CompareTo(Convert.ToInt32(SA2.SADef.SdoIndexWithOffset, 16)));

            var profibusValueStatusStartRow = -1;
            var mpl2936StartRow = -1;
            // The first data row, where the Profibus value..info merge starts.
            var alrmStartRow = row + 1;

            foreach (var function in saList)
            {
                // Any non-zero status counts as enabled here, while most other sections test for
                // exactly 1.
                if ((function.Status != 0) && (result < 255))
                {
                    // Seven empty values first create styled, bordered cells. The texts are then
                    // written with SetCellValue, which keeps those styles because the cells are
                    // not recreated. Auto-merge is off, and name..unit is merged by hand.
                    AddTableEntry(sheet, ++row, new[] { string.Empty, string.Empty, string.Empty , string.Empty, string.Empty, string.Empty, string.Empty}, eTableEntryType.normal,
                        eColumn.name, profibus?eColumn.info:eColumn.status, false, true, true, false, false, -1, 1);
                    MergeCells(sheet, row, eColumn.name, eColumn.unit);

                    ClsText text = null;

                    for (var srcId = 0; srcId < 4; srcId++)
                    {
                        text = tc5.Texts(mk5Source.TextType)[appSettings.EditLanguage, "ALARM", function.CSINumber, srcId];
                        if (text != null)
                        {
                            break;
                        }
                    }

                    if (text == null)
                    {
                        // The placeholder shows the alarm's CSI number and its own text.
                        sheet.GetRow(row).GetCell(0).SetCellValue(
                            $@"### Special Alarm not in Text_Core: {function.CSINumber} - {function.Text} ###");
                    }
                    else
                    {
                        // Line breaks in the text are replaced by spaces, so the name stays on one
                        // line of the cell.
                        sheet.GetRow(row).GetCell(0).SetCellValue($@"{text.Text.Replace('\n', ' ')}");
                    }

                    if (canProfile == eCANProfile.Mk4)
                    {
                        // In Mk4, alarm 2936 always has register 603. The others take 28
                        // sequential registers from 605 (Profibus 604), and later ones are n/a.
                        if (function.CSINumber == 2936)
                        {
                            // The cyan highlight goes on status for Modbus and on value for
                            // Profibus. On Profibus, value gets the "Status" label and status
                            // holds the register.
                            SetErrorStyle(sheet, row, profibus ? eColumn.value : eColumn.status);
                            sheet.GetRow(row).GetCell(3).SetCellValue(@"603");
                            
                            if (profibus)
                            {
                                sheet.GetRow(row).GetCell(4).SetCellValue(@"Status");
                                profibusValueStatusStartRow = row;
                            }
                        }
                        else
                        {
                            // Numbers run in sequence: the first other alarm (registerResult 0)
                            // gets 605 and the 28th (registerResult 27) gets 632; on Profibus 604
                            // to 631.
                            if (registerResult < 28)
                            {
                                SetErrorStyle(sheet, row, profibus ? eColumn.value : eColumn.status);
                                sheet.GetRow(row).GetCell(3).SetCellValue($"{registerResult + (profibus ? 604 : 605)}");
                                
                                if (profibus)
                                {
                                    sheet.GetRow(row).GetCell(4).SetCellValue(@"Status");
                                    profibusValueStatusStartRow = row;
                                }
                            }
                            else
                            {
                                if (registerResult == 28)
                                {
                                    // The 29th other alarm starts the n/a block that is merged
                                    // after the loop.
                                    mpl2936StartRow = row;
                                }   

                                sheet.GetRow(row).GetCell(3).SetCellValue(@"n/a");
                            }

                            // Alarm 2936 does not take a place in the sequence, so it never shifts
                            // the numbers of the others.
                            registerResult++;
                        }
                    }
                    else
                    {
                        SetErrorStyle(sheet, row, profibus ? eColumn.value : eColumn.status);
                        // In Mk5 the register is derived from the hex SDO index. Alarms from
                        // 0x2300 (8960) map from 2701 on; for example index "2305" = 8965 gives
                        // 2706. Numbers above 2955 switch to the second block from 0x2800 (10240),
                        // starting at 2956. For example, "2801" gives 2957. Profibus uses the same
                        // scheme, one lower.
                        var registerNumber = (profibus ? 2700 : 2701) +
                                     Convert.ToInt32(function.SADef.SdoIndexWithOffset,16) - 8960;

                        if (registerNumber > (profibus ? 2954 : 2955))
                            registerNumber = (profibus ? 2955 : 2956) +
                                             Convert.ToInt32(function.SADef.SdoIndexWithOffset, 16) - 10240;

                        sheet.GetRow(row).GetCell(3).SetCellValue(registerNumber.ToString());
                        // Marks the last register row, where the Profibus merge ends.
                        profibusValueStatusStartRow = row;
                        if (profibus)
                        {
                            sheet.GetRow(row).GetCell(4).SetCellValue(@"Status");
                        }
                    }

                    result++;
                }
            }

            if ((profibusValueStatusStartRow != -1) & profibus)
            {
                // One block over value..info, from the first alarm row to the last register row,
                // covering the "Status" cells and the empty info cells.
                MergeCells(sheet, alrmStartRow, 
                    eColumn.value, profibusValueStatusStartRow, eColumn.info);
            }

            if (canProfile == eCANProfile.Mk4 && (mpl2936StartRow != -1))
            {
                // The n/a block merges the status column from the first n/a row to the last alarm
                // row.
                MergeCells(sheet, mpl2936StartRow, eColumn.status, row, eColumn.status);
            }

            // No gap is added here either; when alarms were listed, the caller's "SA Status" table
            // follows directly.
            CheckRowReset(sheet, result, ref row, backupRow);
            return result;
        }

        /// <summary>
        /// Writes one block per main motor, up to five. Motor i uses real-time data 0x3021+i and
        /// general setting 0x2681+i, formatted as four hex digits; for example, i=1 gives "2682".
        /// Motors lacking either one, or whose setting has no datasets, are skipped. Mk5 only shows
        /// this section for rt 11 or 12.
        /// </summary>
        private void AddMainMotorSpeed(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile, bool profibus, aClsField rt)
        {
            // In Mk4 this section is written for every motor found. In Mk5 the regulation type
            // field must be 11 or 12.
            if ((canProfile == eCANProfile.Mk4) || (canProfile == eCANProfile.Mk5 && rt != null && (rt.Int64Value == 11 || rt.Int64Value == 12)))
            {
                var backupRow = row;
                var result = 0;

                // At most five motors, i = 0 to 4, each checked on its own; a missing motor does
                // not stop the loop.
                for (var i = 0; i < 5; i++)
                {
                    // This lookup compares the numeric index value, unlike the string comparisons
                    // used for the other real-time data.
                    var motor = mk5Source.App.RealTimeDatas.FirstOrDefault(rtd => 
                        (rtd.SdoIndexWithOffsetValue == 0x3021 + i));

                    var genSett = mk5Source.GenSettings.GetGenSettIx($"{0x2681 + i:X4}");
                    
                    if ((motor == null) || (genSett == null) || (genSett.GetAllDatasets().Length == 0))
                    {
                        continue;
                    }

                    // The motor header goes on the row after the cursor, and AddHeaderSubheader
                    // then leaves the cursor on the sub-header row.
                    row++;
                    List<string[]> lst;

                    if (!profibus)
                    {
                        // The title is the motor's display name, or an empty string when it has
                        // none. It spans name..status, with the four labels on the row below.
                        AddHeaderSubheader(sheet, ref row, motor.DisplayName ?? "", new[]
                        {
                            @"Name", (profibus ? @"B2B3 (reg)" : @"Register"),
                            (profibus ? @"B4B5B6B7 (W1W2)" : @"Value Read"),
                            @"Info"
                        }, eColumn.name, eColumn.status, false);
                        // Modbus registers per motor interleave speeds: required 801+2i, actual
                        // 802+2i; for example, motor i=2 gives 805 and 806. Temperature and
                        // current use 811+2i and 812+2i.
                        lst = new List<string[]>
                        {
                            new[]
                            {
                                @"Required Speed", (profibus ? $"{800 + i * 2}" : $"{801 + i * 2}"), @"rpm",string.Empty
                            },
                            new[]
                            {
                                @"Actual Speed", (profibus ? $"{801 + i * 2}" : $"{802 + i * 2}"), @"rpm",string.Empty
                            },
                            new[]
                            {
                                @"Temperature", $"{811 + i * 2}", @"°C",
                                @"these are only available when these measurement are correctly seen on the display of the Mk5/Mk5s unit controller"
                            },
                            new[]
                            {
                                @"Current", $"{812 + i * 2}", @"A",
                                @"these are only available when these measurement are correctly seen on the display of the Mk5/Mk5s unit controller"
                            }
                        };

                        // Each entry spans from name to column msg.Length - 1, so the four-value
                        // rows end at status. Auto-merge is off, and only the name is
                        // left-aligned.
                        foreach (var msg in lst)
                        {
                            AddTableEntry(sheet, ++row, msg, eTableEntryType.normal, eColumn.name,
                                (eColumn)(msg.Length - 1), false, true, true, false, false,  -1, 1);
                        }

                        // Only the first motor of a non-turbo application adds the Flow row, at
                        // register 826.
                        if (i == 0 && !mk5Source.App.IsTurbo)
                        {
                            AddTableEntry(sheet, ++row, new[] { @"Flow", @"826", @"%" },
                                eTableEntryType.normal, eColumn.name, eColumn.status, false, true, true, false, false, -1, 1);
                        }
                    }
                    else if (canProfile == eCANProfile.Mk4)
                    {
                        // Mk4 Profibus has three columns and only the two speed records. For
                        // example, motor i = 1 gets 802 and 803.
                        AddHeaderSubheader(sheet, ref row, motor.DisplayName ?? "", new[]
                        {
                            @"Name", @"B2B3 (reg)", @"B4B5B6B7 (W1W2)"
                        }, eColumn.name, eColumn.unit, false);
                        lst = new List<string[]>
                        {
                            new []{ @"Required Speed", $"{800 + i * 2}", @"rpm"},
                            new []{ @"Actual Speed", $"{801 + i * 2}", @"rpm"}
                        };

                        foreach (var msg in lst)
                        {
                            AddTableEntry(sheet, ++row, msg, eTableEntryType.normal, eColumn.name,
                                (eColumn)(msg.Length - 1), false, true, true, false, false, -1, 1);
                        }
                    }
                    else
                    {
                        // For example, motor i = 2 gets record 802 for the speeds and 807 for
                        // temperature and current.
                        AddHeaderSubheader(sheet, ref row, motor.DisplayName ?? "", new[]
                        {
                            @"Name", @"B2B3 (reg)", @"B4B5 (W1)", @"B6B7 (W2)"
                        }, eColumn.name, eColumn.status, false);
                        // The Mk5 Profibus layout packs each motor into two records, 800+i for
                        // speeds and 805+i for temperature/current, with one value per word.
                        lst = new List<string[]>
                        {
                            new []{@"Speed (rpm)", $"{800 + i}", @"Actual Speed", @"Required Speed"},
                            new []{@"Temperature / Current (°C / mA)", $"{805 + i}", @"Temperature", @"Current"}
                        };

                        foreach (var msg in lst)
                        {
                            // Auto-merge is on, but all four values are non-empty and fill
                            // name..status, so nothing merges.
                            AddTableEntry(sheet, ++row, msg, eTableEntryType.normal, eColumn.name,
                                (eColumn)(msg.Length - 1), false, true, true, false, true, -1, 1);
                        }

                        if (i == 0 && !mk5Source.App.IsTurbo)
                        {
                            // The Profibus Flow record is 815. Three values over name..status let
                            // PopulateRow stretch "%" across unit..status.
                            AddTableEntry(sheet, ++row, new[] { @"Flow", @"815", @"%" },
                                eTableEntryType.normal, eColumn.name, eColumn.status, false, true, true, false, true, -1, 1);
                        }
                    }
                    
                    // The two-row gap is only added between motors. After the last possible motor,
                    // the caller's gap applies.
                    if (i < 4)
                    {
                        row = row + 2;
                    }

                    // result counts motors written, not rows, and decides the rollback.
                    result++;
                }

                CheckRowReset(sheet, result, ref row, backupRow);
            }
        }

        /// <summary>
        /// Writes a Name/Value listing. With xUseComment the value column shows each item's comment
        /// instead of its number. A null listing writes a placeholder row.
        /// </summary>
        private void AddListing(ISheet sheet, ClsListing listingItems, ref int row, bool xUseComment, string byteValues = "")
        {
            // The byte note is appended to the label, so "B4" gives "Value  - B4" with two spaces,
            // since "Value " already ends with one.
            AddTableEntry(sheet, ++row, new[] { @"Name", @"Value " + (byteValues.Length != 0 ? " - " + byteValues : string.Empty) }, eTableEntryType.subSubHeader,
                eColumn.name, eColumn.type, false, true, true, false, true, -1, 1);

            if (listingItems == null)
            {
                // leftCenterCount 0 leaves the placeholder centred, and its single value is merged
                // over name..type.
                AddTableEntry(sheet, ++row, new[] { @"Value listing missing !" }, eTableEntryType.normal,
                    eColumn.name, eColumn.type, false, true, true, false, true, -1, 0);
                return;
            }

            foreach (var item in listingItems)
            {
                // xUseComment switches the value column from the item number to the item's
                // comment; the Mk4 ES status table uses the comments.
                AddTableEntry(sheet, ++row, new[] { item.Text, xUseComment ? item.Comment : item.Nr.ToString() }, eTableEntryType.normal,
                    eColumn.name, eColumn.type, false, true, true, false, true, -1, 1);
            }
        }

        /// <summary>
        /// Writes one row per named bit. Unnamed bits are skipped, but the numbering keeps the
        /// array index.
        /// </summary>
        private void AddBitCoding(ISheet sheet, ClsBitCoding bitCoding, ref int row, string bitValue = "")
        {
            // Same header form as AddListing, with "Bit" and an optional byte note.
            AddTableEntry(sheet, ++row, new[] { @"Name", @"Bit" + (bitValue.Length != 0 ? " - " + bitValue : string.Empty) }, eTableEntryType.subSubHeader,
                eColumn.name, eColumn.type, false, true, true, false, true, -1, 1);
            if (bitCoding == null)
            {
                AddTableEntry(sheet, ++row, new[] { @"Value bitcoding missing !" }, eTableEntryType.normal,
                    eColumn.name, eColumn.type, false, true, true, false, true, -1, 0);
                return;
            }

            for (var i = 0; i < bitCoding.Bits.Length; i++)
            {
                var bit = bitCoding.Bits[i];

                if (!string.IsNullOrEmpty(bit.Name))
                {
                    // The bit's array index is written as its bit number, so the numbering has
                    // gaps where unnamed bits were skipped.
                    AddTableEntry(sheet, ++row, new[] { bit.Name, $"{i}" }, eTableEntryType.normal,
                        eColumn.name, eColumn.type, false, true, true, false, true, -1, 1);
                }
            }
        }

        /// <summary>
        /// Writes the status tables decoded from real-time data "3001": control mode, ES control
        /// mode, mechanical state, general status and the ES(i) status. It then writes the ES/ESi
        /// counters from "300F". ES parts only appear when general setting "2720" has Status 1. The
        /// participant count defaults to 6 when that setting is absent.
        /// </summary>
        private void AddMachineStatusReadout(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile,
            bool profibus, ClsDc5 dc5)
        {
            var backupRow = row;
            var result = 0;
            var isESSystem = false;
            // Defaults used when setting "2720" is missing: no ES tables, and six participants for
            // the counter block.
            var compresorParticipants = 6;
            ClsRTD rtdES = null;
            ClsRTD rtdESESi = null;

            if (mk5Source != null)
            {
                var genSett = mk5Source.GenSettings.GetGenSettIx("2720");
                if (genSett != null && genSett.Nodes.Count > 0)
                {
                    var genSettSdo = (ClsSdo)genSett.Nodes[0];
                    // Status 1 marks an ES system. Participants sets how many compressor rows the
                    // ES counter block gets.
                    isESSystem = (byte)genSettSdo["Status"].Value == 1;
                    compresorParticipants = (byte)genSettSdo["Participants"].Value;
                }

                // ES / ES(i) rtds 
                rtdES = mk5Source.App.RealTimeDatas.Find(rtd => rtd.SdoIndexWithOffset == "3001");
                rtdESESi = mk5Source.App.RealTimeDatas.Find(rtd => rtd.SdoIndexWithOffset == "300F");
            }

            //machine mode
            ClsListing xCMList = null;
            string esLabel = string.Empty;

            if (rtdES != null)
            {
                // A blank row before the first status table.
                row++;
                // GetSdoDef's result is used without a null check, so a "3001" entry needs a
                // matching definition in dc5.
                var sdoDef = rtdES.GetSdoDef(dc5.SdoDefs);

                var parameterXCM = sdoDef.ParamInfos["xCM"];
                if (parameterXCM != null)
                {
                    // The listing is cloned before its texts are rewritten, so the shared
                    // definition in dc5 keeps "ES".
                    xCMList = parameterXCM.Listing.Clone();

                    foreach (var item in xCMList)
                    {
                        item.Text = item.Text.Replace("ES", GlobalVar.txtES);
                    }

                    // The base passed is 401 in Mk4 and 701 in Mk5 for Modbus, and 400 and 700 for
                    // Profibus. The parameter's own methods turn it into the register text shown
                    // in the sub-header.
                    AddHeaderSubheader(sheet, ref row, @"Machine Control Mode", new[]
                    {
                        profibus
                            ? parameterXCM.GetProfibusReg(canProfile == eCANProfile.Mk4 ? 400 : 700)
                            : @"Register " + parameterXCM.GetModbusReg(canProfile == eCANProfile.Mk4 ? 401 : 701)
                    }, eColumn.name, eColumn.type, false);
                    // On Profibus the byte note goes into the listing header. On Modbus it is
                    // empty, so the label stays "Value ".
                    AddListing(sheet, xCMList, ref row, false,
                        profibus
                            ? parameterXCM.GetProfibusByte(canProfile == eCANProfile.Mk4 ? 400 : 700)
                            : string.Empty);
                    // result counts tables written, so any single table keeps the section from
                    // being rolled back.
                    result++;
                }

                var paramterESCM = sdoDef.ParamInfos["ESCM"];
                if (paramterESCM != null)
                {
                    // Each further table is preceded by a three-row gap.
                    row = row + 3;
                    AddHeaderSubheader(sheet, ref row, GlobalVar.txtES + @" Control Mode", new[]
                    {
                        profibus
                            ? paramterESCM.GetProfibusReg(canProfile == eCANProfile.Mk4 ? 400 : 700)
                            : @"Register " + paramterESCM.GetModbusReg(canProfile == eCANProfile.Mk4 ? 401 : 701)
                    }, eColumn.name, eColumn.type, false);
                    AddListing(sheet, paramterESCM.Listing, ref row, false,
                        profibus
                            ? paramterESCM.GetProfibusByte(canProfile == eCANProfile.Mk4 ? 400 : 700)
                            : string.Empty);
                    result++;
                }

                var parameterXMS = sdoDef.ParamInfos["xMS"];
                if (parameterXMS != null)
                {
                    row = row + 3;
                    AddHeaderSubheader(sheet, ref row, @"Machine Mechanical State", new[]
                    {
                        profibus
                            ? parameterXMS.GetProfibusReg(canProfile == eCANProfile.Mk4 ? 400 : 700)
                            : @"Register " + parameterXMS.GetModbusReg(canProfile == eCANProfile.Mk4 ? 401 : 701)
                    }, eColumn.name, eColumn.type, false);
                    AddListing(sheet, parameterXMS.Listing, ref row, false,
                        profibus
                            ? parameterXMS.GetProfibusByte(canProfile == eCANProfile.Mk4 ? 400 : 700)
                            : string.Empty);
                    result++;
                }

                var parameterGS = sdoDef.ParamInfos["GS"];
                if (parameterGS != null)
                {
                    row = row + 3;
                    AddHeaderSubheader(sheet, ref row, @"General Status", new[]
                    {
                        profibus
                            ? parameterGS.GetProfibusReg(canProfile == eCANProfile.Mk4 ? 400 : 700)
                            : @"Register " + parameterGS.GetModbusReg(canProfile == eCANProfile.Mk4 ? 401 : 701)
                    }, eColumn.name, eColumn.type, false);
                    // General Status is a bit field, so bit numbers are listed instead of values.
                    AddBitCoding(sheet, parameterGS.BitCoding, ref row,
                        profibus
                            ? parameterGS.GetProfibusByte(canProfile == eCANProfile.Mk4 ? 400 : 700)
                            : string.Empty);
                    result++;
                }

                var parameterESS = sdoDef.ParamInfos["ESS"];
                if (parameterESS != null)
                {
                    esLabel = GlobalVar.txtES;
                }
                else
                {
                    var parameterESi = sdoDef.ParamInfos["ESi"];
                    if (parameterESi != null)
                    {
                        // For the ESi variant the label gets an "i" after each part. For example,
                        // "A/B" becomes "Ai/Bi".
                        esLabel = GlobalVar.txtES.Replace("/", "i/") + "i";
                    }
                }
                
                // ESi is read again here because esLabel may come from ESS while the ES(i) status
                // table still needs the ESi listing. The table is written only for an ES system.
                var parameterESi2 = sdoDef.ParamInfos["ESi"];
                if (parameterESi2 != null && isESSystem)
                {
                    // The listing is cloned again before "ES" is rewritten, for the same reason as
                    // the control mode list.
                    xCMList = parameterESi2.Listing.Clone();

                    foreach (var item in xCMList)
                    {
                        item.Text = item.Text.Replace("ES", GlobalVar.txtES);
                    }

                    row = row + 3;
                    // Mk4 uses fixed register texts. The ?? turns a null from GetProfibusReg into
                    // an empty string for the sub-header.
                    AddHeaderSubheader(sheet, ref row, esLabel + @" Status", new[]
                    {
                        profibus
                            ? ((canProfile == eCANProfile.Mk4 ? "B2B3 : reg 401 ==> B4" : parameterESi2.GetProfibusReg(700)) ?? string.Empty)
                            : @"Register " + (canProfile == eCANProfile.Mk4 ? @"404 , HI byte" : parameterESi2.GetModbusReg(701))
                    }, eColumn.name, eColumn.type, false);
                    // Mk4 passes xUseComment true, so the Mk4 table shows item comments instead of
                    // numbers.
                    AddListing(sheet, xCMList, ref row, (canProfile == eCANProfile.Mk4), profibus ? ((canProfile == eCANProfile.Mk4) ? "B4" : parameterESi2.GetProfibusByte(700)) : string.Empty);
                    result++;
                }
            }

            //ES / ESi counters
            if ((rtdESESi != null) && isESSystem)
            {
                row = row + 3;

                // Five labels over name..value: the title merges over name..unit and "Registers"
                // over status..value, as in the input sections.
                AddTableEntry(sheet, ++row, new[]{esLabel + @" Counters", string.Empty, string.Empty,(profibus?"Data Record":"Registers"),""}, eTableEntryType.header, eColumn.name,
                    eColumn.value, false, true, true);
                // Auto-merge is on only for Profibus. Modbus merges by hand after adding the W2/W1
                // row.
                AddTableEntry(sheet, ++row, new[]
                {
                    @"Name", String.Empty, @"Unit", profibus ? "B2B3 (reg)" : "Value = (65536 x W2) + W1", profibus ? @"B4B5B6B7 (W1W2)" : string.Empty
                }, eTableEntryType.subSubHeader, eColumn.name, eColumn.value, false, true, true, false, profibus);

                if (!profibus)
                {
                    MergeCells(sheet, row, eColumn.status, eColumn.value);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        string.Empty, string.Empty, string.Empty, "Value W2", "Value W1"
                    }, eTableEntryType.subSubHeader, eColumn.name, eColumn.value, false, true, true, false, false);
                    MergeCells(sheet, row-1, eColumn.name, row, eColumn.type);
                    MergeCells(sheet, row-1, eColumn.unit, row, eColumn.unit);
                }

                // Despite the name, this is the first register of the participant running-hour
                // block: Mk4 501, Mk5 751 (Profibus one lower). Modbus uses two words per
                // compressor; for example, compressor 3 (i=2) uses 505 and 506.
                var profibusMpl1StartRow = (canProfile == eCANProfile.Mk4) ? (profibus ? 500 : 501) : (profibus ? 750 : 751);
                var profibusValueStatusStartRow = row + 1;
                var statusStartRow = -1;

                // Example on the Mk5 Modbus sheet with six participants: compressor 1 uses 751 and
                // 752, and compressor 6 (i = 5) uses 761 and 762. With zero participants no rows
                // are written, and result is still incremented below.
                for (var i = 0; i < compresorParticipants; i++)
                {
                    if (!profibus)
                    {
                        // {text, "", "s", W2, W1} with auto-merge gives stop points 0 and 1, so
                        // the text spans name..type.
                        AddTableEntry(sheet, ++row, new[]
                        {
                            $"Compressor {i + 1}: Running Hours", String.Empty, "s", $"{profibusMpl1StartRow + i * 2}",
                            $"{profibusMpl1StartRow + i * 2 + 1}"
                        }, eTableEntryType.normal, eColumn.name, eColumn.value, false, true, true, false, true);
                    }
                    else
                    {
                        // Profibus uses one record per compressor, for example 751 for compressor
                        // 2 in Mk5 (750 + 1). Auto-merge is off, and name..type is merged by hand.
                        AddTableEntry(sheet, ++row, new[]
                        {
                            $"Compressor {i + 1}: Running Hours", String.Empty, "s", $"{profibusMpl1StartRow + i}",
                            @"Value"
                        }, eTableEntryType.normal, eColumn.name, eColumn.value, false, true, true, false, false);
                        MergeCells(sheet, row, eColumn.name, eColumn.type);
                        statusStartRow = row;
                    }

                    SetLeftCenterAlignment(sheet, row, eColumn.name);
                }

                // result is only used to decide on the row reset, so the ES counter block counts
                // once regardless of the number of participants.
                result++;

                if ((profibus) && (statusStartRow != -1))
                {
                    // The "Value" cells of all compressor rows become one merged block.
                    MergeCells(sheet, profibusValueStatusStartRow, eColumn.value, statusStartRow, eColumn.value);
                }
            }

            if (!CheckRowReset(sheet, result, ref row, backupRow))
            {
                row = row + 2;
            }
        }

        /// <summary>
        /// Writes the regulation parameters of each regulation type present. For each type, a
        /// DataCore "Registers ..." listing is used in Mk5 when one exists. Otherwise fixed Mk4/Mk5
        /// register tables are written, with band numbers read from the SDO definition.
        /// </summary>
        private void AddRegulationParameters(ISheet sheet, ref int row, aClsMk5Source mk5Source, eCANProfile canProfile,
            bool profibus, ClsDc5 dc5)
        {
            // Modbus trace: {title, "", "", ""} over name..extra1 finds only stop point 0, and
            // extra1 closes it, so the title spans the whole row. On Profibus the byte note gives
            // the pairs (0,1) and (2,3), so the title spans name..type and the note spans
            // unit..status.
            AddTableEntry(sheet, ++row, new[]{"Regulation Parameters", "", (profibus?"B4B5B6B7-W1W2-":""),""}, eTableEntryType.header, eColumn.name,
                (profibus? eColumn.status:eColumn.extra1), false, true, true);
            // Column roles for all regulation tables: name, Register in type, Value Read in unit,
            // Value Write in status, Info in value. The trailing empty label merges Info over
            // value..extra1.
            AddTableEntry(sheet, ++row, new[] { @"Name",profibus? "B2B3 (reg)":"Register" , "Value Read", "Value Write", "Info",String.Empty  }, eTableEntryType.subSubHeader, eColumn.name,
                eColumn.extra1, false, true, true);
            var rtdRegulationParams = mk5Source.App.RealTimeDatas
                .Find(rtd => rtd.SdoIndexWithOffset == "3010");

            var isExistingFS = false;
            if (rtdRegulationParams != null)
            {
                // isExistingFS only records that "3010" exists, whichever table is written. Later
                // it suppresses the external set point row.
                isExistingFS = true;
                var listingFS = FindHighestVersion(@"Registers FS", dc5);

                if (listingFS != null && canProfile == eCANProfile.Mk5)
                {
                    FillInListData(sheet, listingFS, ref row, profibus ? FrmApp.eInterfaceProtocol.Profibus : FrmApp.eInterfaceProtocol.Modbus);
                }
                else
                {
                    // The band numbers come from the "Pressure Band 1/2" listing items. The read
                    // value is the first character of the item comment. If the definition does not
                    // have them, "?" is written and a message is shown.
                    string useBand1, useBand2, readUseBand1, readUseBand2;
                    try
                    {
                        // The band selection listing comes from the definition of "3010" at the
                        // version of the application's real-time data. A missing definition,
                        // parameter or item throws and ends in the catch.
                        var listingBandSelection = dc5.SdoDefs["3010",
                            rtdRegulationParams.SdoVersion].ParamInfos["Pressure Band Selection"].Listing;
                        ClsListingItem regBandOne =
                            listingBandSelection.Find((li => li.Text == @"Pressure Band 1"));
                        ClsListingItem regBandTwo =
                            listingBandSelection.Find((li => li.Text == @"Pressure Band 2"));

                        useBand1 = regBandOne.Nr.ToString();
                        useBand2 = regBandTwo.Nr.ToString();

                        // The read value is the first character of the comment. An empty comment
                        // throws here and also ends in the catch.
                        readUseBand1 = regBandOne.Comment.Substring(0, 1);
                        readUseBand2 = regBandTwo.Comment.Substring(0, 1);
                    }
                    catch
                    {
                        MessageBox.Show(@"Unsupported Ix3010 definition in DataCore ! Version = " +
                                         rtdRegulationParams.SdoVersion);
                        readUseBand2 = useBand2 = readUseBand1 = useBand1 = @"?";
                    }

                    // Mk4 uses the fixed values 1 and 2, while Mk5 takes the selection number and
                    // read value from the listing. Both rows share one register, 861 on Mk5
                    // Modbus.
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Use Pressure Band 1", (canProfile == eCANProfile.Mk4)? (profibus ? "1060" : "1061") : (profibus ? "860" : "861"), (canProfile == eCANProfile.Mk4) ? @"1" : useBand1,
                        (canProfile == eCANProfile.Mk4) ? "1" : readUseBand1,
                        @"used in local pressure sensing mode",string.Empty
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Use Pressure Band 2", (canProfile == eCANProfile.Mk4)? (profibus ? "1060" : "1061") : (profibus ? "860" : "861"), (canProfile == eCANProfile.Mk4) ? @"2" : useBand2,
                        (canProfile == eCANProfile.Mk4) ? "2" : readUseBand2,
                        @"used in local pressure sensing mode",string.Empty
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    // The Info cells of the two selection rows, value through extra1, become one
                    // block.
                    MergeCells(sheet, row-1, eColumn.value, row, eColumn.extra1);
                    // The four band rows use the registers after the selection register, 862 to
                    // 865 on Mk5 Modbus, with "mBar" and "n/a" in the read and write columns.
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Pressure Band 1 - Load", (canProfile == eCANProfile.Mk4) ? (profibus ? "1061" : "1062") : (profibus ? "861" : "862"), @"mBar", @"n/a"
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Pressure Band 1 - Unload", (canProfile == eCANProfile.Mk4) ? (profibus ? "1062" : "1063") : (profibus ? "862" : "863"), @"mBar", @"n/a"
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Pressure Band 2 - Load", (canProfile == eCANProfile.Mk4) ? (profibus ? "1063" : "1064") : (profibus ? "863" : "864"), @"mBar", @"n/a"
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Pressure Band 2 - Unload", (canProfile == eCANProfile.Mk4) ? (profibus ? "1064" : "1065") : (profibus ? "864" : "865"), @"mBar", @"n/a"
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    // The Info cells of the four band rows become one block.
                    MergeCells(sheet, row-3, eColumn.value, row, eColumn.extra1);
                }
            }

            var rtdRegulationParams2 = mk5Source.App.RealTimeDatas.Find(rtd => rtd.SdoIndexWithOffset == "3012");
            var isExistingVSD = false;
            if (rtdRegulationParams2 != null)
            {
                // Records that the VSD regulation exists. Together with isExistingFS it decides
                // whether the external set point row is written.
                isExistingVSD = true;
                var listingVsd = FindHighestVersion(@"Registers VSD", dc5);
                if (listingVsd != null && canProfile == eCANProfile.Mk5)
                {
                    FillInListData(sheet, listingVsd, ref row, profibus ? FrmApp.eInterfaceProtocol.Profibus : FrmApp.eInterfaceProtocol.Modbus);
                }
                else
                {
                    string useBand1, useBand2, readUseBand1, readUseBand2;
                    try
                    {
                        var listingBandSelection = dc5.SdoDefs["3012",
                            rtdRegulationParams2.SdoVersion].ParamInfos["Setpoint Selection"].Listing;
                        ClsListingItem regBandOne =
                            listingBandSelection.Find((li => li.Text == @"Setpoint 1"));
                        ClsListingItem regBandTwo =
                            listingBandSelection.Find((li => li.Text == @"Setpoint 2"));

                        useBand1 = regBandOne.Nr.ToString();
                        useBand2 = regBandTwo.Nr.ToString();

                        readUseBand1 = regBandOne.Comment.Substring(0, 1);
                        readUseBand2 = regBandTwo.Comment.Substring(0, 1);
                    }
                    catch
                    {
                        MessageBox.Show(@"Unsupported Ix3012 definition in DataCore ! Version = " +
                                         rtdRegulationParams2.SdoVersion);
                        readUseBand2 = useBand2 = readUseBand1 = useBand1 = @"?";
                    }

                    // The VSD rows follow the same layout as the pressure band rows, with
                    // registers 851 to 853 on Mk5 Modbus. Only the first row carries an info text,
                    // and only on the Profibus sheet.
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Use VSD Setpoint 1", (canProfile == eCANProfile.Mk4)? (profibus ? "1050" : "1051") : (profibus ? "850" : "851"), (canProfile == eCANProfile.Mk4) ? @"1" : useBand1,
                        (canProfile == eCANProfile.Mk4) ? "1" : readUseBand1,
                        profibus ? @"used in local pressure sensing mode" : string.Empty
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Use VSD Setpoint 2", (canProfile == eCANProfile.Mk4)? (profibus ? "1050" : "1051") : (profibus ? "850" : "851"), (canProfile == eCANProfile.Mk4) ? @"1" : useBand1,
                        (canProfile == eCANProfile.Mk4) ?  @"2" : useBand2,
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    MergeCells(sheet, row-1, eColumn.value, row, eColumn.extra1);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"VSD Setpoint 1", (canProfile == eCANProfile.Mk4)? (profibus ? "1051" : "1052") : (profibus ? "851" : "852"), @"mBar", @"n/a"
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"VSD Setpoint 2", (canProfile == eCANProfile.Mk4)? (profibus ? "1052" : "1053") : (profibus ? "852" : "853"), @"mBar", @"n/a"
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    // The Value Write and Info columns of the two setpoint rows are merged, status
                    // through extra1.
                    MergeCells(sheet, row-1, eColumn.status, row, eColumn.extra1);
                }
            }

            var rtdRegulationParams3 = mk5Source.App.RealTimeDatas.Find(rtd => rtd.SdoIndexWithOffset == "3050");
            if (rtdRegulationParams3 != null)
            {
                // A blank row separates this table from the one before it.
                row++;

                if (canProfile == eCANProfile.Mk5)
                {
                    var listingPet = FindHighestVersion(@"Registers PET", dc5);

                    if (listingPet != null)
                    {
                        FillInListData(sheet, listingPet, ref row,
                            profibus ? FrmApp.eInterfaceProtocol.Profibus : FrmApp.eInterfaceProtocol.Modbus);
                    }
                }
                else
                {
                    // Mk4 rows use fixed numbers: register 1091 for the band selection, with value
                    // i for band i.
                    for (ushort i = 1; i <= 2; i++)
                    {
                        AddTableEntry(sheet, ++row, new[]
                        {
                            $@"Use Pressure Band {i}", profibus ? @"1090" : @"1091",
                            $@"{i}", $@"{i}"
                        }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    }

                    // The "50-" variant selects 0-50-100% regulation, with value 1.
                    for (ushort i = 0; i <= 1; i++)
                    {
                        AddTableEntry(sheet, ++row, new[]
                        {
                            @"Use Regulation 0-" + ((i == 0) ? string.Empty : "50-") + @" 100%",
                            profibus ? @"1091" : @"1092",
                            $@"{i}", $@"{i}"
                        }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    }

                    // Only the last two rows, the regulation mode rows, get their Info cells
                    // merged.
                    MergeCells(sheet, row-1, eColumn.value, row, eColumn.extra1);

                    for (ushort i = 0; i <= 3; i++)
                    {
                        // The registers are built as text: "10" followed by 93+i. For example,
                        // i=0..3 gives 1093..1096 for Modbus.
                        AddTableEntry(sheet, ++row, new[]
                        {
                            $@"Pressure Band 1 -{(((i == 0) || (i == 2)) ? string.Empty : @" 50%")} " +
                            (i <= 1 ? @"Load" : @"Unload")
                            , $@"10{(profibus ? 92 : 93) + i}", @"mBar", @"n/a"
                        }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    }
                    
                    // The register text is built from "1", a "0" when needed, and the number.
                    // Modbus 97 + i gives 1097, 1098 and 1099, then 1100 for i = 3, where no zero
                    // is inserted. Profibus gives 1096 to 1099.
                    for (ushort i = 0; i <= 3; i++)
                    {
                        AddTableEntry(sheet, ++row, new[]
                        {
                            $@"Pressure Band 2 -{(((i == 0) || (i == 2)) ? string.Empty : @" 50%")} " +
                            (i <= 1 ? @"Load" : @"Unload"),
                            $@"1{(((profibus ? 96 : 97) + i) < 100 ? "0" : string.Empty)}{(profibus ? 96 : 97) + i}", @"mBar", @"n/a"
                        }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    }
                    
                    // row - 5 to row covers the last six rows, the last two of band 1 and all four
                    // of band 2, merged over status..extra1.
                    MergeCells(sheet, row-5, eColumn.status, row, eColumn.extra1);
                }
            }

            var rtdRegulationParams4 = mk5Source.App.RealTimeDatas.Find(rtd => rtd.SdoIndexWithOffset == "3065");

            if (mk5Source.App.IsTurbo)
            {
                // A blank row before the turbo table; it is undone below when no table follows.
                row++;
                if (canProfile == eCANProfile.Mk5)
                {
                    // Setting "2783" and its first node are used without checks, so a turbo Mk5
                    // application needs them.
                    ClsSdo sdo = ((ClsSdo)mk5Source.GenSettings.GetGenSettIx("2783").Nodes[0]);
                    aClsFieldBc activeRegultionDisplay = null;

                    // GetFields(1, true) is called twice, once for the key test and once for the
                    // value. The "as" cast gives null when the field has another type, and the
                    // test below handles that like a missing field.
                    if (sdo.GetFields(1, true).ContainsKey("ActiveRegulationDisplays"))
                    {
                        activeRegultionDisplay = sdo.GetFields(1, true)["ActiveRegulationDisplays"] as aClsFieldBc;
                    }

                    // No turbo table is written when the active regulation display bit coding is
                    // missing, or when its value is 0 or 8. The row++ above is undone in that
                    // case.
                    if (activeRegultionDisplay == null || activeRegultionDisplay.Int64Value == 8 ||
                        activeRegultionDisplay.Int64Value == 0)
                    {
                        row--;
                    }
                    else
                    {
                        var listingTurboReg = FindHighestVersion("Registers Turbo " + (profibus ? "[Profibus]" : "[Modbus]"), dc5);
                        // A null or empty listing writes nothing, but the blank row above stays.
                        if (listingTurboReg != null && listingTurboReg.Count > 0)
                        {
                            // The listing is cloned because the filter rewrites item comments.
                            // Value is cast to the bit array that the filter indexes by GR number.
                            var listingTurboRegFiltered = FilterTurboRegulationParameters((ClsBitCodingBitObj[])activeRegultionDisplay.Value, listingTurboReg.Clone());

                            FillInListData(sheet, listingTurboRegFiltered, ref row,
                                profibus ? FrmApp.eInterfaceProtocol.Profibus : FrmApp.eInterfaceProtocol.Modbus);
                        }
                    }
                }
                else
                {
                    for (ushort i = 0; i <= 1; i++)
                    {
                        // Mk4 turbo rows: register 1111 (Profibus 1110) with values 0 and 1. Four
                        // non-empty values with auto-merge on stretch the last value over
                        // status..extra1.
                        AddTableEntry(sheet, ++row, new[]
                        {
                            $@"Use Pressure Setpoint {i + 1}", profibus ? @"1110" : @"1111",
                            $@"{i}", $@"{i}"
                        }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, true, -1, 1);
                    }

                    string[] bandConditions = new[] { "Setpoint", "Load Offset", "Unload Offset" };
                    for (ushort i = 0; i <= 5; i++)
                    {
                        // bandConditions[i % 3] cycles through setpoint, load offset and unload
                        // offset, with band 1 for i up to 2. The register text is "111" followed
                        // by i + 2, so i = 4 gives "Pressure Load Offset 2" at 1116, or 1115 on
                        // Profibus.
                        AddTableEntry(sheet, ++row, new[]
                        {
                            $@"Pressure {bandConditions[i % 3]} {((i <= 2) ? 1 : 2)}", $@"111{i + (profibus ? 1 : 2)}" , @"mBar", @"n/a"
                        }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    }

                    // The Value Write and Info columns of the six pressure rows are merged into
                    // one block.
                    MergeCells(sheet, row-5, eColumn.status, row, eColumn.extra1);
                }
            }

            // Setting "2720" is read again here, with the same defaults as in
            // AddMachineStatusReadout.
            var compresorParticipants = 6;
            var isESSystem = false;
            if (mk5Source != null)
            {
                var genSett = mk5Source.GenSettings.GetGenSettIx("2720");
                if (genSett != null && genSett.Nodes.Count > 0)
                {
                    var genSettSdo = (ClsSdo)genSett.Nodes[0];
                    isESSystem = (byte)genSettSdo["Status"].Value == 1;
                    compresorParticipants = (byte)genSettSdo["Participants"].Value;
                }
            }

            var rtdRegulationParams5 = mk5Source.App.RealTimeDatas.Find(rtd => rtd.SdoIndexWithOffset == "3011");
            // The ES(i) registers need both "3011" and an ES system.
            if ((rtdRegulationParams5 != null) && isESSystem)
            {
                row++;
                var listingIEsSystem = FindHighestVersion(@"Registers ES(i)", dc5);
                if (listingIEsSystem != null && canProfile == eCANProfile.Mk5)
                {
                    FillInListData(sheet, listingIEsSystem, ref row, profibus ? FrmApp.eInterfaceProtocol.Profibus : FrmApp.eInterfaceProtocol.Modbus);
                }
                else
                {
                    string useBand1, useBand2, readUseBand1, readUseBand2;
                    try
                    {
                        var listingBandSelection = dc5.SdoDefs["3011",
                            rtdRegulationParams5.SdoVersion].ParamInfos["Pressure Band Selection"].Listing;
                        ClsListingItem regBandOne =
                            listingBandSelection.Find((li => li.Text == @"Pressure Band 1"));
                        ClsListingItem regBandTwo =
                            listingBandSelection.Find((li => li.Text == @"Pressure Band 2"));

                        useBand1 = regBandOne.Nr.ToString();
                        useBand2 = regBandTwo.Nr.ToString();

                        readUseBand1 = regBandOne.Comment.Substring(0, 1);
                        readUseBand2 = regBandTwo.Comment.Substring(0, 1);
                    }
                    catch
                    {
                        MessageBox.Show(@"Unsupported Ix3011 definition in DataCore ! Version = " +
                                        rtdRegulationParams5.SdoVersion);
                        readUseBand2 = useBand2 = readUseBand1 = useBand1 = @"?";
                    }

                    // Mk4 uses the values 0 and 1 here, unlike the 1 and 2 of the plain pressure
                    // bands. Mk5 reads them from the "3011" listing.
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Use " + GlobalVar.txtES + @"(i) Pressure Band 1",(canProfile == eCANProfile.Mk4) ? (profibus ? @"1080" : @"1081") : (profibus ? "880" : "881") , (canProfile == eCANProfile.Mk4) ? @"0" : useBand1,
                        (canProfile == eCANProfile.Mk4) ? @"0" : readUseBand1
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    
                    AddTableEntry(sheet, ++row, new[]
                    {
                        @"Use " + GlobalVar.txtES + @"(i) Pressure Band 2",(canProfile == eCANProfile.Mk4) ? (profibus ? @"1080" : @"1081") : (profibus ? "880" : "881") , (canProfile == eCANProfile.Mk4) ? @"1" : useBand2,
                        (canProfile == eCANProfile.Mk4) ? @"1" : readUseBand2
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    
                    // The Info cells of the two ES(i) selection rows become one block.
                    MergeCells(sheet, row-1, eColumn.value, row, eColumn.extra1);

                    AddTableEntry(sheet, ++row, new[]
                    {
                        GlobalVar.txtES + @"(i) Pressure Band 1 - Load",(canProfile == eCANProfile.Mk4) ? (profibus ? @"1081" : @"1082") : (profibus ? "881" : "882") , @"mBar", @"n/a"
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    AddTableEntry(sheet, ++row, new[]
                    {
                       GlobalVar.txtES + @"(i) Pressure Band 1 - Unload",(canProfile == eCANProfile.Mk4) ? (profibus ? @"1082" : @"1083") : (profibus ? "882" : "883") , @"mBar", @"n/a"
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        GlobalVar.txtES + @"(i) Pressure Band 2 - Load",(canProfile == eCANProfile.Mk4) ? (profibus ? @"1083" : @"1084") : (profibus ? "883" : "884") , @"mBar", @"n/a"
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    AddTableEntry(sheet, ++row, new[]
                    {
                        GlobalVar.txtES + @"(i) Pressure Band 2 - Unload",(canProfile == eCANProfile.Mk4) ? (profibus ? @"1084" : @"1085") : (profibus ? "884" : "885") , @"mBar", @"n/a"
                    }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    
                    // Merges status..extra1 over the four ES(i) band rows.
                    MergeCells(sheet, row-3, eColumn.status, row, eColumn.extra1);
                }
            }
            
            var rtdRegulationParams6 = mk5Source.App.RealTimeDatas.Find(rtd => rtd.SdoIndexWithOffset == "3040");
            // The external set point entry is only written when none of the 3040, VSD (3012) or FS
            // (3010) regulations is present.
            if (((rtdRegulationParams6 == null) && !isExistingVSD) && !isExistingFS)
            {
                // A blank row, then the row itself. Its four non-empty values let PopulateRow
                // stretch the last text over status..extra1.
                row++;
                AddTableEntry(sheet, ++row, new[]
                {
                    @"External Set Point control", profibus ? @"870" : @"871",
                    @"not applicable",@"MIN value =< value in 0.1°C =< MAX value"
                }, eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, true, -1, 1);
            }
        }

        /// <summary>
        /// Returns the highest-version listing with this name, or null after showing the error
        /// message. Callers treat null as "use the fixed table".
        /// </summary>
        private ClsListing FindHighestVersion(string name, ClsDc5 dc5)
        {
            try
            {
                // Any exception from the helper is shown to the user and then swallowed.
                return ListingsHelper.FindHighestVersion(dc5, name);
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message);
            }

            return null;
        }

        /// <summary>
        /// Writes one row per listing item. The Modbus register is the item number plus one;
        /// Profibus uses the number as is. The comment is split into "RD:", "WR:" and "Info:"
        /// parts, which go into the read, write and info columns. A part ends where the next label
        /// starts. For example, "RD: 1 WR: 2" fills read "1" and write "2".
        /// </summary>
        private void FillInListData(ISheet sheet, List<ClsListingItem> listing, ref int row, FrmApp.eInterfaceProtocol interfaceProt)
        {
            // A null listing writes nothing.
            if (listing != null)
            {
                foreach (var item in listing)
                {
                    // Modbus adds one to the number, so item Nr 10 becomes register 11, while
                    // Profibus shows 10. "n/a" fills the read and write columns until the comment
                    // parse below overwrites them.
                    AddTableEntry(sheet, ++row,
                        new[]
                        {
                            item.Text, interfaceProt == FrmApp.eInterfaceProtocol.Modbus ? (item.Nr + 1).ToString() : item.Nr.ToString(), "n/a", "n/a",
                            string.Empty
                        },
                        eTableEntryType.normal, eColumn.name, eColumn.extra1, false, true, true, false, false, -1, 1);
                    
                    // Info spans value..extra1 on each row.
                    MergeCells(sheet, row, eColumn.value, (eColumn.extra1));
                    
                    // The lazy captures end at the next label or at the end of the comment, and
                    // Info must be the last part because it runs to the end. Each label needs a
                    // space after its colon. Example: "RD: 0-100 WR: 5 Info: x" gives "0-100", "5"
                    // and "x", with trailing spaces trimmed.
                    var comments = Regex.Matches(item.Comment,
                        @"RD: (?<RD>.+?)(?=WR:|Info:|$)|WR: (?<WR>.+?)(?=Info:|$)|Info: (?<Info>.+?)(?=$)");

                    foreach (Match result in comments)
                    {
                        // Each match fills one group. Cells 2, 3 and 4 are the read, write and
                        // info columns, and a comment without labels leaves "n/a" in place.
                        if (result.Groups[@"RD"].Success)
                        {
                            sheet.GetRow(row).GetCell(2).SetCellValue(result.Groups[@"RD"].Value.Trim());
                        }
                        
                        if (result.Groups[@"WR"].Success)
                        {
                            sheet.GetRow(row).GetCell(3).SetCellValue(result.Groups[@"WR"].Value.Trim());
                        }
                        
                        if (result.Groups[@"Info"].Success)
                        {
                            sheet.GetRow(row).GetCell(4).SetCellValue(result.Groups[@"Info"].Value.Trim());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Keeps listing items whose comment has no "GR" part, or whose "GR:n" bit n is set in the
        /// active display bits; the "GR" part is cut off the kept comment. Items with an unset bit
        /// are dropped. The loop runs backwards so that RemoveAt on the copy keeps matching indexes
        /// in the original.
        /// </summary>
        private List<ClsListingItem> FilterTurboRegulationParameters(ClsBitCodingBitObj[] bits, List<ClsListingItem> listings)
        {
            // ToList copies the list of references, not the items. Removing from regList keeps the
            // indexes in listings valid, while comment edits change the shared items.
            var regList = listings.ToList();

            for (int i = listings.Count - 1; i >= 0; i--)
            {
                // The comment is split on "GR" with empty entries removed: "x GR:3" gives {"x ",
                // ":3"}, and Trim(':') leaves "3", so bit 3 is tested. A comment that starts with
                // "GR:3" splits into a single part, and the item is kept unchanged.
                var comments = listings[i].Comment.Split(new[] { "GR" } , StringSplitOptions.RemoveEmptyEntries);
                
                // byte.TryParse accepts surrounding spaces, so ": 3 " also gives 3. A non-numeric
                // tail keeps the item as it is.
                if ((comments.Length > 1) && byte.TryParse(comments[1].Trim(':'), out var graphId))
                {
                    // graphId indexes the bits array directly, so it must be below the array
                    // length.
                    if (bits[graphId].Value)
                    {
                        // This changes the comment on the listing item itself, so the caller passes a
                        // copy of the listing.
                        listings[i].Comment = comments[0];
                    }
                    else
                    {
                        regList.RemoveAt(i);
                    }
                }
            }

            return regList;
        }
        
        /// <summary>
        /// Writes the LAN command list, taken from real-time data "3000" or from version 0 of the
        /// "Commands" listing, at register 2001 (Profibus 2000). It then writes items 2 and 3 of
        /// the CCM commands at 2002 (Profibus 2001), except for blowers, dryers and turbos.
        /// </summary>
        private void AddCommands(ISheet sheet, ref int row, aClsMk5Source mk5Source, bool profibus, eCANProfile canProfile, ClsDc5 dc5)
        {
            // When "3000" is present, both command listings come from its definition; otherwise
            // they come from the dc5 listings by name.
            var rtdCommands = mk5Source.App.RealTimeDatas.Find(rtd => rtd.SdoIndexWithOffset == "3000");

            ClsListing listingCommandsLAN;
            if (rtdCommands != null)
            {
                var sdoDef = rtdCommands.GetSdoDef(dc5.SdoDefs);
                var parameterCommands = sdoDef.ParamInfos["Commands"];
                // The "Commands" parameter is used without a null check, so the definition must
                // contain it.
                listingCommandsLAN = parameterCommands.Listing;
            }
            else
            {
                // Fallback: the first listing named "Commands" with version 0.
                listingCommandsLAN = dc5.Listings.Items.Find(lst => lst.Name == @"Commands" && lst.Version == 0);
            }

            var isDryer = mk5Source.App.AppType == eAppType.Dryer;

            if ((listingCommandsLAN != null))
            {
                // On Modbus the title merges over the whole row. On Profibus it spans name..type
                // and the byte note spans unit..status, as in the regulation header.
                AddTableEntry(sheet, ++row,
                    new[] { @"Commands  - LAN mode", String.Empty, (profibus ? "B4B5B6B7-W1W2-" : string.Empty), "" }, eTableEntryType.header,
                    eColumn.name, profibus ? eColumn.status : eColumn.extra1, false, true, true);
                
                // Five non-empty labels over name..extra1, so the last one, "Info", is stretched
                // over value..extra1.
                AddTableEntry(sheet, ++row, new[]
                    {
                        @"Name", @"Register", @"Value Read", @"Value Write", @"Info"
                    }, eTableEntryType.subSubHeader, eColumn.name,
                    eColumn.extra1, false, true, true);

                foreach (var item in listingCommandsLAN)
                {
                    // Dryers and turbos get a reduced set of commands, chosen by
                    // IsRequiredCommand.
                    if (IsRequiredCommand(item, isDryer, mk5Source.App.IsTurbo))
                    {
                        // Every command uses the same register, 2001 (Profibus 2000), and the item
                        // number is shown as the value to write.
                        AddTableEntry(sheet, ++row, new[] { item.Text,
                                profibus ? "2000" : "2001", @"n/a", $"{item.Nr}", item.Comment, ""}, eTableEntryType.normal, eColumn.name,
                            eColumn.extra1, false, true, true, false, false, -1, 1);
                        MergeCells(sheet, row, eColumn.value, (eColumn.extra1));
                    }
                }
            }

            ClsListing listingCommands;
            if (rtdCommands != null)
            {
                var sdoDef = rtdCommands.GetSdoDef(dc5.SdoDefs);
                var parameterCommands = sdoDef.ParamInfos["Commands CCM"];
                listingCommands = parameterCommands.Listing;
            }
            else
            {
                listingCommands = FindHighestVersion("Commands CCM", dc5);
            }

            // Communication applications get no CCM commands, and dryers and turbos are excluded
            // below.
            if ((listingCommands != null) && mk5Source.App.AppType != eAppType.Communication)
            {
                // One blank row before the CCM commands.
                row = row + 1;

                if (!isDryer && !mk5Source.App.IsTurbo)
                {
                    // Items keep their listing order, so number 3 can come before 2. Both use
                    // register 2002 (Profibus 2001).
                    foreach (var item in listingCommands.Where(item =>  item.Nr == 3 || item.Nr == 2))
                    {
                        AddTableEntry(sheet, ++row, new[] { item.Text,
                                profibus ? "2001" : "2002", @"n/a", $"{item.Nr}", item.Comment, ""}, eTableEntryType.normal, eColumn.name,
                            eColumn.extra1, false, true, true, false, false, -1, 1);
                        MergeCells(sheet, row, eColumn.value, (eColumn.extra1));
                    }
                }
            }
        }

        /// <summary>
        /// Dryers only get Start and Stop. Turbos get Start, Stop, Load and Unload. Other machines
        /// get every command.
        /// </summary>
        private bool IsRequiredCommand(ClsListingItem item, bool isDryer, bool isTurbo)
        {
            // The comparisons are exact and case-sensitive. For a machine that is both a dryer and
            // a turbo, only Start and Stop pass.
            if (isDryer && (item.Text != @"Start") && (item.Text != @"Stop"))
            {
                return false;
            }

            if (isTurbo && (item.Text != @"Start") && (item.Text != @"Stop") && (item.Text != @"Load") && (item.Text != @"Unload"))
            {
                return false;
            }

            return true;
        }

        
        /// <summary>
        /// Builds the Modbus sheet from scratch. The workbook is rebuilt on every call, so earlier
        /// content never carries over. The section order sets the layout: each Add* method starts
        /// one row below the shared row cursor and leaves the cursor on its last used row.
        /// </summary>
        public void CreateModbusMap(aClsMk5Source mk5Source, ClsAppSettings appSettings, eCANProfile canProfile, string model, string generation, string serial, ClsDc5 dc5, ClsTc5 tc5)
        {
            // Clear runs on the previous workbook object, the same one an earlier GetWorkbook
            // caller holds, before the field points to the new workbook.
            ClearWorkbook();
            workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet();
            // entryResult is the shared row cursor, starting at row 0, and every Add* method takes
            // it by ref.
            var entryResult = 0;
            // There are eight columns, name through extra2. The Modbus layout uses extra2 for the
            // SPM timestamp and value-interpretation columns, which is why it has one more column
            // than the Profibus sheet.
            var columnWidths = new[] { 43, FontSizeHeader, FontSizeHeader, FontSizeHeader, FontSizeHeader, FontSizeHeader, FontSizeHeader, 31 };
            for (var i = 0; i <= 7; i++)
            {
                // NPOI column widths are in 1/256 of a character width. For example, 43 * 256 =
                // 11008 makes column A about 43 characters wide.
                sheet.SetColumnWidth(i, columnWidths[i] * 256);
            }

            // The title depends on the CAN profile, and the subtitle prints the profile's name,
            // for example "Mk5".
            AddTitleSheet(sheet, ref entryResult, canProfile == eCANProfile.Mk4 ? @"Combox - S Modbus address mapping for Mk5 controller" : @"Gateway Modbus address mapping for Mk5 controller",
                new[]
                {
                    model + @" gen. " + generation + @" , " + serial,
                    $@"Mk5 controller must be in {canProfile} CAN profile !"
                });
            aClsField rt = null, mt = null;
            // rt and mt come back as the "Regulation Type" and "Machine Type" fields. The output-,
            // internal-data- and motor-section filters below read them.
            AddMachineType(sheet, ref entryResult, mk5Source, false, ref rt, ref mt);
            // Coils appear only on the Modbus sheet. AddModbusCoils writes its header on the
            // cursor row itself.
            AddModbusCoils(sheet, ref entryResult);
            // The three input counts decide whether the shared "IO Status" table follows.
            var statusValueBlock = AddAnaloginput(sheet, ref entryResult, mk5Source, canProfile, false);
            var calculatedStatusValueBlock = AddAnaloginput(sheet, ref entryResult, mk5Source, canProfile, false, true);
            var digitalInput = AddDigitalInput(sheet, ref entryResult, mk5Source, canProfile, false);

            // The shared "IO Status" bit table only appears when at least one analog, calculated
            // or digital input row was written.
            if ((statusValueBlock > 0) || (calculatedStatusValueBlock > 0) || (digitalInput > 0))
            {
                AddSBC(sheet, "IO Status", ref entryResult, false, dc5);
            }

            // The SPM count decides whether the "SPM Status" table follows.
            var spmResult = AddSPM(sheet, ref entryResult, mk5Source, canProfile, false);
            
            if (spmResult > 0)
            {
                AddSBC(sheet, @"SPM Status", ref entryResult, false, dc5);
            }
            
            // rt and mt from AddMachineType filter the output, internal data and motor sections.
            AddAnalogOutput(sheet, ref entryResult, mk5Source, canProfile, false, rt, mt);
            AddDigitalOutput(sheet, ref entryResult, mk5Source, canProfile, false);
            AddCounters(sheet, ref entryResult, mk5Source, canProfile, false, appSettings, tc5);
            AddIData(sheet, ref entryResult, mk5Source, canProfile, false, appSettings, tc5, dc5, rt, mt);
            var specialAlarmResult = AddSpecialAlarms(sheet, ref entryResult, mk5Source, canProfile, false, appSettings, tc5);
            if (specialAlarmResult > 0)
            {
                // The Mk4 profile uses its own special-alarm status bit coding.
                AddSBC(sheet,  canProfile == eCANProfile.Mk4 ? @"SA Status Mk4" : @"SA Status", ref entryResult, false, dc5);
            }
            AddMainMotorSpeed(sheet, ref entryResult, mk5Source, canProfile, false, rt);
            AddMachineStatusReadout(sheet, ref entryResult, mk5Source, canProfile, false, dc5);
            // The regulation parameters header is written on every sheet, even when no regulation
            // table follows it.
            AddRegulationParameters(sheet, ref entryResult, mk5Source, canProfile, false, dc5);

            // Leaves two blank rows before the commands block.
            entryResult = entryResult + 2;
            // AddCommands writes its header only when a command listing is found.
            AddCommands(sheet, ref entryResult, mk5Source, false, canProfile, dc5);
        }

        /// <summary>
        /// Builds the Profibus sheet. It follows the same section order as CreateModbusMap, but has
        /// no coils section and uses seven columns: the Profibus layouts end at extra1.
        /// </summary>
        public void CreateProfibusMap(aClsMk5Source mk5Source, ClsAppSettings appSettings, eCANProfile canProfile, string model, string generation, string serial, ClsDc5 dc5, ClsTc5 tc5)
        {
            ClearWorkbook();
            workbook = new XSSFWorkbook();
            var sheet = workbook.CreateSheet();
            var entryResult = 0;
            // Seven widths for columns A to G. The Profibus layouts end at extra1, which gets
            // width 31.
            var columnWidths = new[] { 43, FontSizeHeader, FontSizeHeader, FontSizeHeader, FontSizeHeader, FontSizeHeader, 31 };

            // The loop bound follows the array length, so exactly the seven widths are set.
            for (var i = 0; i < columnWidths.Length; i++)
            {
                sheet.SetColumnWidth(i, columnWidths[i] * 256);
            }

            // The title row spans name..value. The subtitle ends up two rows lower because
            // AddTitleSheet post-increments and then pre-increments the row.
            AddTitleSheet(sheet, ref entryResult, canProfile == eCANProfile.Mk4 ? @"Combox-P Profibus address mapping for Mk5 controller" : @"Gateway Profibus address mapping for Mk5 controller",
                new[]
                {
                    model + @" gen. " + generation + @" , " + serial,
                    $@"Mk5 controller must be in {canProfile} CAN profile !"
                });
            aClsField rt = null, mt = null;
            // true selects the Profibus wording of the error box and adds the red byte note below
            // the timestamp.
            AddMachineType(sheet, ref entryResult, mk5Source, true, ref rt, ref mt);
            // With profibus true, the input sections write record numbers instead of register
            // pairs.
            var statusValueBlock = AddAnaloginput(sheet, ref entryResult, mk5Source, canProfile, true);
            var calculatedBlock = AddAnaloginput(sheet, ref entryResult, mk5Source, canProfile, true, true);
            var digitalInput = AddDigitalInput(sheet, ref entryResult, mk5Source, canProfile, true);

            if ((statusValueBlock > 0) || (calculatedBlock > 0) || (digitalInput > 0))
            {
                AddSBC(sheet, "IO Status", ref entryResult, true, dc5);
            }

            // As on the Modbus sheet, the status bits follow the SPM table only when SPMs were
            // listed.
            var spmResult = AddSPM(sheet, ref entryResult, mk5Source, canProfile, true);

            if (spmResult > 0)
            {
                AddSBC(sheet, @"SPM Status", ref entryResult, true, dc5);
            }

            AddAnalogOutput(sheet, ref entryResult, mk5Source, canProfile, true, rt, mt);
            AddDigitalOutput(sheet, ref entryResult, mk5Source, canProfile, true);
            AddCounters(sheet, ref entryResult, mk5Source, canProfile, true, appSettings, tc5);
            AddIData(sheet, ref entryResult, mk5Source, canProfile, true, appSettings, tc5, dc5, rt, mt);
            var specialAlarmResult = AddSpecialAlarms(sheet, ref entryResult, mk5Source, canProfile, true, appSettings, tc5);

            if (specialAlarmResult > 0)
            {
                // In the Profibus sheet the special-alarm status table uses the three-column
                // layout (status32), so the description lands in extra1.
                AddSBC(sheet,  canProfile == eCANProfile.Mk4 ? @"SA Status Mk4" : @"SA Status", ref entryResult, true, dc5, true);
            }

            AddMainMotorSpeed(sheet, ref entryResult, mk5Source, canProfile, true, rt);
            AddMachineStatusReadout(sheet, ref entryResult, mk5Source, canProfile, true, dc5);
            AddRegulationParameters(sheet, ref entryResult, mk5Source, canProfile, true, dc5);

            // Two blank rows before the commands block, as on the Modbus sheet.
            entryResult = entryResult + 2;
            AddCommands(sheet, ref entryResult, mk5Source, true, canProfile, dc5);
        }

        /// <summary>
        /// Returns the field itself, which is null before the first build. A later build clears
        /// this same object, and Dispose disposes it.
        /// </summary>
        public XSSFWorkbook GetWorkbook()
        {
            return workbook;
        }

        /// <summary>
        /// Disposing the handler disposes the workbook that GetWorkbook handed out.
        /// </summary>
        public void Dispose()
        {
            // The field is not reset, so GetWorkbook still returns the disposed workbook
            // afterwards.
            workbook?.Dispose();
        }
    }
}
