/*
 * Builds and styles .xlsx workbooks through NPOI. A constructor either starts an empty workbook or
 * loads an existing file and registers its sheets by name, then builds a fixed grid of cell
 * styles. Callers write rows through AddTableEntry, which fills cell text and merges runs of empty
 * cells in PopulateRow, picks a style by entry type, alignment, bold and underline through
 * SetCellsStyle and the Set*Style helpers, and can then draw medium black borders. Sheets are
 * found by name in the sheets dictionary, so every name-based public method needs that name
 * registered first. Grid styles are shared by many cells, while colour, small, error and border
 * changes clone a cell's style into a new one; SaveExcel writes the workbook and Dispose releases
 * it.
 */
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using SixLabors.ImageSharp;
using System;
using System.IO;
using System.Collections.Generic;

namespace telvedor.Common
{
    public partial class ExcelWriter : IDisposable
    {
        /// <summary>
        /// The NPOI workbook every method reads and writes; it must exist before InitCellStyles
        /// runs, because each style and font is created from it.
        /// </summary>
        private XSSFWorkbook workbook;
        /// <summary>
        /// Sheets registered by name; GetSheet only finds sheets in this map, so a sheet added to
        /// the workbook directly stays invisible to the name-based methods until it is entered
        /// here.
        /// </summary>
        private Dictionary<string, ISheet> sheets = new Dictionary<string, ISheet>();
        /// <summary>
        /// Colours shared by all instances, built once from ImageSharp named colours and used as
        /// font colours, fills and the choices behind eTextColor.
        /// </summary>
        private static readonly XSSFColor Black = new XSSFColor(Color.Black);
        private static readonly XSSFColor Cyan = new XSSFColor(Color.Cyan);
        private static readonly XSSFColor DarkGray = new XSSFColor(Color.DarkGray);
        private static readonly XSSFColor DarkGreen = new XSSFColor(Color.DarkGreen);
        private static readonly XSSFColor LightGreen = new XSSFColor(Color.LightGreen);
        private static readonly XSSFColor LightGrey = new XSSFColor(Color.LightGray);
        private static readonly XSSFColor LightPink = new XSSFColor(Color.LightPink);
        private static readonly XSSFColor Orange = new XSSFColor(Color.Orange);
        private static readonly XSSFColor OrangeRed = new XSSFColor(Color.OrangeRed);
        private static readonly XSSFColor Red = new XSSFColor(Color.Red);
        private static readonly XSSFColor SteelBlueColor = new XSSFColor(Color.SteelBlue);
        private static readonly XSSFColor Wheat = new XSSFColor(Color.Wheat);
        private static readonly XSSFColor White = new XSSFColor(Color.White);
        /// <summary>
        /// Font family given to every font made by BaseFont, and so to every style this class
        /// creates or changes the font of.
        /// </summary>
        private const string FontStyle = "Aptos Narrow";
        /// <summary>
        /// Point sizes: small for the small entry type, normal for body, accented and inactive
        /// cells, and the larger two for titles and headers.
        /// </summary>
        private const int FontSizeSmall = 8;
        private const int FontSize = 11;
        private const int FontSizeTitle = 16;
        private const int FontSizeHeader = 12;
        /// <summary>
        /// One style per combination of look, alignment, bold and underline, filled by
        /// InitCellStyles. Suffix letters: B bold, U underlined, L left and R right aligned, with
        /// no L or R meaning centred. These objects are shared by every cell that uses them, so
        /// changing a property on one changes all those cells.
        /// </summary>
        private XSSFCellStyle baseStyle = null;
        private XSSFCellStyle baseStyleB = null;
        private XSSFCellStyle baseStyleBU = null;
        private XSSFCellStyle baseStyleU = null;
        private XSSFCellStyle baseStyleL = null;
        private XSSFCellStyle baseStyleBL = null;
        private XSSFCellStyle baseStyleBUL = null;
        private XSSFCellStyle baseStyleUL = null;
        private XSSFCellStyle baseStyleR = null;
        private XSSFCellStyle baseStyleBR = null;
        private XSSFCellStyle baseStyleBUR = null;
        private XSSFCellStyle baseStyleUR = null;
        private XSSFCellStyle titleStyle = null;
        private XSSFCellStyle titleStyleB = null;
        private XSSFCellStyle titleStyleBU = null;
        private XSSFCellStyle titleStyleU = null;
        private XSSFCellStyle titleStyleL = null;
        private XSSFCellStyle titleStyleBL = null;
        private XSSFCellStyle titleStyleBUL = null;
        private XSSFCellStyle titleStyleUL = null;
        private XSSFCellStyle titleStyleR = null;
        private XSSFCellStyle titleStyleBR = null;
        private XSSFCellStyle titleStyleBUR = null;
        private XSSFCellStyle titleStyleUR = null;
        private XSSFCellStyle headerStyle = null;
        private XSSFCellStyle headerStyleB = null;
        private XSSFCellStyle headerStyleBU = null;
        private XSSFCellStyle headerStyleU = null;
        private XSSFCellStyle headerStyleL = null;
        private XSSFCellStyle headerStyleBL = null;
        private XSSFCellStyle headerStyleBUL = null;
        private XSSFCellStyle headerStyleUL = null;
        private XSSFCellStyle headerStyleR = null;
        private XSSFCellStyle headerStyleBR = null;
        private XSSFCellStyle headerStyleBUR = null;
        private XSSFCellStyle headerStyleUR = null;
        private XSSFCellStyle specialHeaderStyle = null;
        private XSSFCellStyle specialHeaderStyleB = null;
        private XSSFCellStyle specialHeaderStyleBU = null;
        private XSSFCellStyle specialHeaderStyleU = null;
        private XSSFCellStyle specialHeaderStyleL = null;
        private XSSFCellStyle specialHeaderStyleBL = null;
        private XSSFCellStyle specialHeaderStyleBUL = null;
        private XSSFCellStyle specialHeaderStyleUL = null;
        private XSSFCellStyle specialHeaderStyleR = null;
        private XSSFCellStyle specialHeaderStyleBR = null;
        private XSSFCellStyle specialHeaderStyleBUR = null;
        private XSSFCellStyle specialHeaderStyleUR = null;
        private XSSFCellStyle accentedStyle = null;
        private XSSFCellStyle accentedStyleBU = null;
        private XSSFCellStyle accentedStyleU = null;
        private XSSFCellStyle accentedStyleL = null;
        private XSSFCellStyle accentedStyleBL = null;
        private XSSFCellStyle accentedStyleBUL = null;
        private XSSFCellStyle accentedStyleUL = null;
        private XSSFCellStyle accentedStyleR = null;
        private XSSFCellStyle accentedStyleBR = null;
        private XSSFCellStyle accentedStyleBUR = null;
        private XSSFCellStyle accentedStyleUR = null;
        private XSSFCellStyle inactiveStyle = null;
        private XSSFCellStyle inactiveStyleB = null;
        private XSSFCellStyle inactiveStyleBU = null;
        private XSSFCellStyle inactiveStyleU = null;
        private XSSFCellStyle inactiveStyleL = null;
        private XSSFCellStyle inactiveStyleBL = null;
        private XSSFCellStyle inactiveStyleBUL = null;
        private XSSFCellStyle inactiveStyleUL = null;
        private XSSFCellStyle inactiveStyleR = null;
        private XSSFCellStyle inactiveStyleBR = null;
        private XSSFCellStyle inactiveStyleBUR = null;
        private XSSFCellStyle inactiveStyleUR = null;
        /// <summary>
        /// Maps a text key of font size, font colour, bold, underline, alignment, fill colour and
        /// fill flag to the style made for it, so SetFontAndAlignStyle returns the same object for
        /// repeated requests instead of adding another style to the workbook.
        /// </summary>
        private Dictionary<string, XSSFCellStyle> styleCache = new Dictionary<string, XSSFCellStyle>();
        /// <summary>
        /// Border variants made by DrawBorderAround, keyed by the source style's hash code and the
        /// four edge flags, so cells that share a source style and edge position share one bordered
        /// style.
        /// </summary>
        private Dictionary<string, XSSFCellStyle> styleBorderCache = new Dictionary<string, XSSFCellStyle>();
        /// <summary>
        /// Look of a table entry, chosen per entry in SetCellsStyle.
        /// </summary>
        public enum eTableEntryType
        {
            small,
            normal,
            error,
            inactive,
            accented,
            title,
            header,
            specialHeader,
            subHeader,
            subSubHeader
        }
        /// <summary>
        /// Horizontal alignment, mapped onto NPOI's HorizontalAlignment in SetFontAndAlignStyle and
        /// used to pick the L, R or centred variant of a grid style.
        /// </summary>
        public enum eCellAlignmentType
        {
            left,
            center,
            right
        }
        /// <summary>
        /// Named colours for SetForegroundColor and SetBackgroundColor; members a given switch does
        /// not list fall through to black.
        /// </summary>
        public enum eTextColor
        {
            black,
            cyan,
            darkGreen,
            darkGrey,
            lightGreen,
            lightGrey,
            lightPink,
            normal,
            orange,
            orangeRed,
            red,
            steelBlue,
            wheat,
            white
        }

        /// <summary>
        /// Starts an empty workbook with no registered sheets; InitCellStyles must come after the
        /// workbook is created because it creates styles in it.
        /// </summary>
        public ExcelWriter()
        {
            ClearWorkbook();
            workbook = new XSSFWorkbook();
            InitCellStyles();
        }

        /// <summary>
        /// Loads the workbook from the file when the path exists; a null FileInfo or a missing file
        /// gives an empty workbook instead, with no sheets registered and no error.
        /// </summary>
        public ExcelWriter(FileInfo fileInfo)
        {
            if (fileInfo == null || (!File.Exists(fileInfo.FullName)))
            {
                ClearWorkbook();
                workbook = new XSSFWorkbook();
            }
            else
            {
                // The file stream is closed as soon as the workbook has been read, so later output
                // goes through SaveExcel rather than this stream.
                using (System.IO.FileStream file = new System.IO.FileStream(fileInfo.FullName, System.IO.FileMode.Open))
                {
                    workbook = new XSSFWorkbook(file, false);
                }
                // Each existing sheet is passed to AddExistingSheet with its name, in workbook
                // order, so that GetSheet can later find it by that name.
                if (workbook.NumberOfSheets > 0)
                {
                    for (int i = 0; i < workbook.NumberOfSheets; i++)
                    {
                        AddExistingSheet(workbook.GetSheetName(i), workbook.GetSheetAt(i));
                    }
                }
            }
            // Styles are built after loading, so they are added to the loaded workbook next to the
            // styles the file already had.
            InitCellStyles();
        }

        /// <summary>
        /// Fills the style grid for each look with its bold, underline and alignment variants.
        /// Every call goes through SetFontAndAlignStyle, so identical parameter sets share one
        /// cached style object.
        /// </summary>
        private void InitCellStyles()
        {
            // Base: black 11-point text with no fill; vertical centring is added to every style
            // made here.
            baseStyle = SetFontAndAlignStyle(FontSize, Black, false, false, eCellAlignmentType.center);
            baseStyleB = SetFontAndAlignStyle(FontSize, Black, true, false, eCellAlignmentType.center);
            baseStyleBU = SetFontAndAlignStyle(FontSize, Black, true, true, eCellAlignmentType.center);
            baseStyleU = SetFontAndAlignStyle(FontSize, Black, false, true, eCellAlignmentType.center);
            baseStyleL = SetFontAndAlignStyle(FontSize, Black, false, false, eCellAlignmentType.left);
            baseStyleBL = SetFontAndAlignStyle(FontSize, Black, true, false, eCellAlignmentType.left);
            baseStyleBUL = SetFontAndAlignStyle(FontSize, Black, true, true, eCellAlignmentType.left);
            baseStyleUL = SetFontAndAlignStyle(FontSize, Black, false, true, eCellAlignmentType.left);
            baseStyleR = SetFontAndAlignStyle(FontSize, Black, false, false, eCellAlignmentType.right);
            baseStyleBR = SetFontAndAlignStyle(FontSize, Black, true, false, eCellAlignmentType.right);
            baseStyleBUR = SetFontAndAlignStyle(FontSize, Black, true, true, eCellAlignmentType.right);
            baseStyleUR = SetFontAndAlignStyle(FontSize, Black, false, true, eCellAlignmentType.right);

            // Title: black 16-point text with no fill.
            titleStyle = SetFontAndAlignStyle(FontSizeTitle, Black, false, false, eCellAlignmentType.center);
            titleStyleB = SetFontAndAlignStyle(FontSizeTitle, Black, true, false, eCellAlignmentType.center);
            titleStyleBU = SetFontAndAlignStyle(FontSizeTitle, Black, true, true, eCellAlignmentType.center);
            titleStyleU = SetFontAndAlignStyle(FontSizeTitle, Black, false, true, eCellAlignmentType.center);
            titleStyleL = SetFontAndAlignStyle(FontSizeTitle, Black, false, false, eCellAlignmentType.left);
            titleStyleBL = SetFontAndAlignStyle(FontSizeTitle, Black, true, false, eCellAlignmentType.left);
            titleStyleBUL = SetFontAndAlignStyle(FontSizeTitle, Black, true, true, eCellAlignmentType.left);
            titleStyleUL = SetFontAndAlignStyle(FontSizeTitle, Black, false, true, eCellAlignmentType.left);
            titleStyleR = SetFontAndAlignStyle(FontSizeTitle, Black, false, false, eCellAlignmentType.right);
            titleStyleBR = SetFontAndAlignStyle(FontSizeTitle, Black, true, false, eCellAlignmentType.right);
            titleStyleBUR = SetFontAndAlignStyle(FontSizeTitle, Black, true, true, eCellAlignmentType.right);
            titleStyleUR = SetFontAndAlignStyle(FontSizeTitle, Black, false, true, eCellAlignmentType.right);

            // Header: white 12-point text on a solid steel blue fill; the special headers below
            // use dark green instead.
            headerStyle = SetFontAndAlignStyle(FontSizeHeader, White, false, false, eCellAlignmentType.center, SteelBlueColor, true);
            headerStyleB = SetFontAndAlignStyle(FontSizeHeader, White, true, false, eCellAlignmentType.center, SteelBlueColor, true);
            headerStyleBU = SetFontAndAlignStyle(FontSizeHeader, White, true, true, eCellAlignmentType.center, SteelBlueColor, true);
            headerStyleU = SetFontAndAlignStyle(FontSizeHeader, White, false, true, eCellAlignmentType.center, SteelBlueColor, true);
            headerStyleL = SetFontAndAlignStyle(FontSizeHeader, White, false, false, eCellAlignmentType.left, SteelBlueColor, true);
            headerStyleBL = SetFontAndAlignStyle(FontSizeHeader, White, true, false, eCellAlignmentType.left, SteelBlueColor, true);
            headerStyleBUL = SetFontAndAlignStyle(FontSizeHeader, White, true, true, eCellAlignmentType.left, SteelBlueColor, true);
            headerStyleUL = SetFontAndAlignStyle(FontSizeHeader, White, false, true, eCellAlignmentType.left, SteelBlueColor, true);
            headerStyleR = SetFontAndAlignStyle(FontSizeHeader, White, false, false, eCellAlignmentType.right, SteelBlueColor, true);
            headerStyleBR = SetFontAndAlignStyle(FontSizeHeader, White, true, false, eCellAlignmentType.right, SteelBlueColor, true);
            headerStyleBUR = SetFontAndAlignStyle(FontSizeHeader, White, true, true, eCellAlignmentType.right, SteelBlueColor, true);
            headerStyleUR = SetFontAndAlignStyle(FontSizeHeader, White, false, true, eCellAlignmentType.right, SteelBlueColor, true);

            specialHeaderStyle = SetFontAndAlignStyle(FontSizeHeader, White, false, false, eCellAlignmentType.center, DarkGreen, true);
            specialHeaderStyleB = SetFontAndAlignStyle(FontSizeHeader, White, true, false, eCellAlignmentType.center, DarkGreen, true);
            specialHeaderStyleBU = SetFontAndAlignStyle(FontSizeHeader, White, true, true, eCellAlignmentType.center, DarkGreen, true);
            specialHeaderStyleU = SetFontAndAlignStyle(FontSizeHeader, White, false, true, eCellAlignmentType.center, DarkGreen, true);
            specialHeaderStyleL = SetFontAndAlignStyle(FontSizeHeader, White, false, false, eCellAlignmentType.left, DarkGreen, true);
            specialHeaderStyleBL = SetFontAndAlignStyle(FontSizeHeader, White, true, false, eCellAlignmentType.left, DarkGreen, true);
            specialHeaderStyleBUL = SetFontAndAlignStyle(FontSizeHeader, White, true, true, eCellAlignmentType.left, DarkGreen, true);
            specialHeaderStyleUL = SetFontAndAlignStyle(FontSizeHeader, White, false, true, eCellAlignmentType.left, DarkGreen, true);
            specialHeaderStyleR = SetFontAndAlignStyle(FontSizeHeader, White, false, false, eCellAlignmentType.right, DarkGreen, true);
            specialHeaderStyleBR = SetFontAndAlignStyle(FontSizeHeader, White, true, false, eCellAlignmentType.right, DarkGreen, true);
            specialHeaderStyleBUR = SetFontAndAlignStyle(FontSizeHeader, White, true, true, eCellAlignmentType.right, DarkGreen, true);
            specialHeaderStyleUR = SetFontAndAlignStyle(FontSizeHeader, White, false, true, eCellAlignmentType.right, DarkGreen, true);
            
            // Accented: black 11-point text on a solid light grey fill.
            accentedStyle = SetFontAndAlignStyle(FontSize, Black, false, false, eCellAlignmentType.center, LightGrey, true);
            accentedStyleBU = SetFontAndAlignStyle(FontSize, Black, true, true, eCellAlignmentType.center, LightGrey, true);
            accentedStyleU = SetFontAndAlignStyle(FontSize, Black, false, true, eCellAlignmentType.center, LightGrey, true);
            accentedStyleL = SetFontAndAlignStyle(FontSize, Black, false, false, eCellAlignmentType.left, LightGrey, true);
            accentedStyleBL = SetFontAndAlignStyle(FontSize, Black, true, false, eCellAlignmentType.left, LightGrey, true);
            accentedStyleBUL = SetFontAndAlignStyle(FontSize, Black, true, true, eCellAlignmentType.left, LightGrey, true);
            accentedStyleUL = SetFontAndAlignStyle(FontSize, Black, false, true, eCellAlignmentType.left, LightGrey, true);
            accentedStyleR = SetFontAndAlignStyle(FontSize, Black, false, false, eCellAlignmentType.right, LightGrey, true);
            accentedStyleBR = SetFontAndAlignStyle(FontSize, Black, true, false, eCellAlignmentType.right, LightGrey, true);
            accentedStyleBUR = SetFontAndAlignStyle(FontSize, Black, true, true, eCellAlignmentType.right, LightGrey, true);
            accentedStyleUR = SetFontAndAlignStyle(FontSize, Black, false, true, eCellAlignmentType.right, LightGrey, true);

            // Inactive: dark grey 11-point text on the same light grey fill, so it differs from
            // accented only by font colour.
            inactiveStyle = SetFontAndAlignStyle(FontSize, DarkGray, false, false, eCellAlignmentType.center, LightGrey, true);
            inactiveStyleB = SetFontAndAlignStyle(FontSize, DarkGray, true, false, eCellAlignmentType.center, LightGrey, true);
            inactiveStyleBU = SetFontAndAlignStyle(FontSize, DarkGray, true, true, eCellAlignmentType.center, LightGrey, true);
            inactiveStyleU = SetFontAndAlignStyle(FontSize, DarkGray, false, true, eCellAlignmentType.center, LightGrey, true);
            inactiveStyleL = SetFontAndAlignStyle(FontSize, DarkGray, false, false, eCellAlignmentType.left, LightGrey, true);
            inactiveStyleBL = SetFontAndAlignStyle(FontSize, DarkGray, true, false, eCellAlignmentType.left, LightGrey, true);
            inactiveStyleBUL = SetFontAndAlignStyle(FontSize, DarkGray, true, true, eCellAlignmentType.left, LightGrey, true);
            inactiveStyleUL = SetFontAndAlignStyle(FontSize, DarkGray, false, true, eCellAlignmentType.left, LightGrey, true);
            inactiveStyleR = SetFontAndAlignStyle(FontSize, DarkGray, false, false, eCellAlignmentType.right, LightGrey, true);
            inactiveStyleBR = SetFontAndAlignStyle(FontSize, DarkGray, true, false, eCellAlignmentType.right, LightGrey, true);
            inactiveStyleBUR = SetFontAndAlignStyle(FontSize, DarkGray, true, true, eCellAlignmentType.right, LightGrey, true);
            inactiveStyleUR = SetFontAndAlignStyle(FontSize, DarkGray, false, true, eCellAlignmentType.right, LightGrey, true);
        }

        /// <summary>
        /// Dispatches on the entry type to the range helper for that look and returns the style it
        /// last applied, which AddTableEntry then passes to the border code. The cells from
        /// startColumn to endColumn must already exist in the row, as PopulateRow ensures; a type
        /// with no case leaves cellStyle null.
        /// </summary>
        private XSSFCellStyle SetCellsStyle(int row, eTableEntryType tableType, int startColumn, int endColumn, 
            eCellAlignmentType alignment, int highlightedIndex, bool isBold, bool isUnderlined, ISheet sheet)
        {
            XSSFCellStyle cellStyle = null;
            switch (tableType)
            {
                case eTableEntryType.title:
                    cellStyle = SetTitleStyle(sheet, row, startColumn, endColumn, isBold, isUnderlined, alignment);
                    break;
                case eTableEntryType.small:
                    cellStyle = SetSmallStyle(sheet, row, startColumn, endColumn, isBold, isUnderlined, alignment);
                    break;
                case eTableEntryType.header:
                    cellStyle = SetHeaderStyle(sheet, row, startColumn, endColumn, isBold, isUnderlined, alignment);
                    break;
                case eTableEntryType.specialHeader:
                    cellStyle = SetSpecialHeaderStyle(sheet, row, startColumn, endColumn, isBold, isUnderlined, alignment);
                    break;
                case eTableEntryType.normal:
                    cellStyle = SetNormalStyle(sheet, row, startColumn, endColumn, isBold, isUnderlined, alignment);
                    break;
                case eTableEntryType.error:
                    // With no highlighted index (-1) every column from start to end gets the cyan
                    // error look; otherwise only the highlighted column does, so columns 2 to 5
                    // with highlightedIndex 4 colour only column 4.
                    if (highlightedIndex == -1) {
                        for (int i = startColumn; i <= endColumn; i++) {
			                cellStyle = SetErrorStyle(sheet, row, i, isBold, isUnderlined);
                        }
                    } else {
			            // The highlighted column may lie outside the range PopulateRow created, so
			            // its row and cell are made here first.
			            CreateRow(sheet, row, highlightedIndex, highlightedIndex);
			            cellStyle = SetErrorStyle(sheet, row, highlightedIndex, isBold, isUnderlined);
                    }
                    break;
                case eTableEntryType.accented:
                    cellStyle = SetAccentedStyle(sheet, row, startColumn, endColumn, isBold, isUnderlined, alignment);
                    break;
                case eTableEntryType.inactive:
                    cellStyle = SetInactiveStyle(sheet, row, startColumn, endColumn, isBold, isUnderlined, alignment);
                    break;
            }
            return cellStyle;
        }

        /// <summary>
        /// Picks the base style matching alignment, bold and underline and assigns it to the cell;
        /// the row and cell must already exist, since GetRow and GetCell are dereferenced directly.
        /// </summary>
        private XSSFCellStyle SetNormalStyle(ISheet sheet, int row, int column, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.left)
        {
            XSSFCellStyle cellStyle = null;
            switch (alignment)
            {
                case eCellAlignmentType.center:
                    if (isBold && (!isUnderlined)) cellStyle = baseStyleB;
                    if (isBold && isUnderlined) cellStyle = baseStyleBU;
                    if ((!isBold) && isUnderlined) cellStyle = baseStyleU;
                    if ((!isBold) && (!isUnderlined)) cellStyle = baseStyle;
                    break;
                case eCellAlignmentType.left:
                    if (isBold && (!isUnderlined)) cellStyle = baseStyleBL;
                    if (isBold && isUnderlined) cellStyle = baseStyleBUL;
                    if ((!isBold) && isUnderlined) cellStyle = baseStyleUL;
                    if ((!isBold) && (!isUnderlined)) cellStyle = baseStyleL;
                    break;
                case eCellAlignmentType.right:
                    if (isBold && (!isUnderlined)) cellStyle = baseStyleBR;
                    if (isBold && isUnderlined) cellStyle = baseStyleBUR;
                    if ((!isBold) && isUnderlined) cellStyle = baseStyleUR;
                    if ((!isBold) && (!isUnderlined)) cellStyle = baseStyleR;
                    break;
            }
            // Every combination of the two flags sets cellStyle, so the null check only matters
            // for an alignment value outside the three enum members.
            if (cellStyle != null)
                sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            // WrapText is set on the style object itself, which is shared with every other cell
            // using that cached style, and with all cells CreateRow made when it is baseStyle, so
            // those cells wrap as well.
            sheet.GetRow(row).GetCell(column).CellStyle.WrapText = true;
            return cellStyle;
        }

        /// <summary>
        /// Range form: applies the single-cell overload to each column from startColumn to
        /// endColumn inclusive and returns the style of the last one, or null when startColumn
        /// exceeds endColumn.
        /// </summary>
        private XSSFCellStyle SetNormalStyle(ISheet sheet, int row, int startColumn, int endColumn, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.left)
        {
            XSSFCellStyle cellStyle = null;
            for (int i = startColumn; i <= endColumn; i++) {
                cellStyle = SetNormalStyle(sheet, row, i, isBold, isUnderlined, alignment);
			}
            return cellStyle;
        }

        /// <summary>
        /// Same selection as SetNormalStyle, drawn from the accented group with its light grey
        /// fill.
        /// </summary>
        private XSSFCellStyle SetAccentedStyle(ISheet sheet, int row, int column, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.left)
        {
            XSSFCellStyle cellStyle = null;
            switch (alignment)
            {
                case eCellAlignmentType.center:
                    if (isBold && (!isUnderlined)) cellStyle = accentedStyle;
                    if (isBold && isUnderlined) cellStyle = accentedStyleBU;
                    if ((!isBold) && isUnderlined) cellStyle = accentedStyleU;
                    if ((!isBold) && (!isUnderlined)) cellStyle = accentedStyle;
                    break;
                case eCellAlignmentType.left:
                    if (isBold && (!isUnderlined)) cellStyle = accentedStyleBL;
                    if (isBold && isUnderlined) cellStyle = accentedStyleBUL;
                    if ((!isBold) && isUnderlined) cellStyle = accentedStyleUL;
                    if ((!isBold) && (!isUnderlined)) cellStyle = accentedStyleL;
                    break;
                case eCellAlignmentType.right:
                    if (isBold && (!isUnderlined)) cellStyle = accentedStyleBR;
                    if (isBold && isUnderlined) cellStyle = accentedStyleBUR;
                    if ((!isBold) && isUnderlined) cellStyle = accentedStyleUR;
                    if ((!isBold) && (!isUnderlined)) cellStyle = accentedStyleR;
                    break;
            }
            if (cellStyle != null)
                sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            sheet.GetRow(row).GetCell(column).CellStyle.WrapText = true;
            return cellStyle;
        }

        /// <summary>
        /// Inclusive column loop over the single-cell overload; the last column's style is
        /// returned.
        /// </summary>
        private XSSFCellStyle SetAccentedStyle(ISheet sheet, int row, int startColumn, int endColumn, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.left)
        {
            XSSFCellStyle cellStyle = null;
            for (int i = startColumn; i <= endColumn; i++) {
                cellStyle = SetAccentedStyle(sheet, row, i, isBold, isUnderlined, alignment);
			}
            return cellStyle;
        }

        /// <summary>
        /// Same selection over the inactive group, dark grey text on light grey.
        /// </summary>
        private XSSFCellStyle SetInactiveStyle(ISheet sheet, int row, int column, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.left)
        {
            XSSFCellStyle cellStyle = null;
            switch (alignment)
            {
                case eCellAlignmentType.center:
                    if (isBold && (!isUnderlined)) cellStyle = inactiveStyleB;
                    if (isBold && isUnderlined) cellStyle = inactiveStyleBU;
                    if ((!isBold) && isUnderlined) cellStyle = inactiveStyleU;
                    if ((!isBold) && (!isUnderlined)) cellStyle = inactiveStyle;
                    break;
                case eCellAlignmentType.left:
                    if (isBold && (!isUnderlined)) cellStyle = inactiveStyleBL;
                    if (isBold && isUnderlined) cellStyle = inactiveStyleBUL;
                    if ((!isBold) && isUnderlined) cellStyle = inactiveStyleUL;
                    if ((!isBold) && (!isUnderlined)) cellStyle = inactiveStyleL;
                    break;
                case eCellAlignmentType.right:
                    if (isBold && (!isUnderlined)) cellStyle = inactiveStyleBR;
                    if (isBold && isUnderlined) cellStyle = inactiveStyleBUR;
                    if ((!isBold) && isUnderlined) cellStyle = inactiveStyleUR;
                    if ((!isBold) && (!isUnderlined)) cellStyle = inactiveStyleR;
                    break;
            }
            if (cellStyle != null)
                sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            sheet.GetRow(row).GetCell(column).CellStyle.WrapText = true;
            return cellStyle;
        }

        private XSSFCellStyle SetInactiveStyle(ISheet sheet, int row, int startColumn, int endColumn, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.left)
        {
            XSSFCellStyle cellStyle = null;
            for (int i = startColumn; i <= endColumn; i++) {
                cellStyle = SetInactiveStyle(sheet, row, i, isBold, isUnderlined, alignment);
			}
            return cellStyle;
        }

        /// <summary>
        /// Header variant of the selection; besides the cell style it also sets the whole row's
        /// height.
        /// </summary>
        private XSSFCellStyle SetHeaderStyle(ISheet sheet, int row, int column, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.left)
        {
            XSSFCellStyle cellStyle = null;
            // Row height is in twentieths of a point, so 360 gives an 18-point row; it is set
            // again on every column call, always to the same value.
            sheet.GetRow(row).Height = 360;
            switch (alignment)
            {
                case eCellAlignmentType.center:
                    if (isBold && (!isUnderlined)) cellStyle = headerStyleB;
                    if (isBold && isUnderlined) cellStyle = headerStyleBU;
                    if ((!isBold) && isUnderlined) cellStyle = headerStyleU;
                    if ((!isBold) && (!isUnderlined)) cellStyle = headerStyle;
                    break;
                case eCellAlignmentType.left:
                    if (isBold && (!isUnderlined)) cellStyle = headerStyleBL;
                    if (isBold && isUnderlined) cellStyle = headerStyleBUL;
                    if ((!isBold) && isUnderlined) cellStyle = headerStyleUL;
                    if ((!isBold) && (!isUnderlined)) cellStyle = headerStyleL;
                    break;
                case eCellAlignmentType.right:
                    if (isBold && (!isUnderlined)) cellStyle = headerStyleBR;
                    if (isBold && isUnderlined) cellStyle = headerStyleBUR;
                    if ((!isBold) && isUnderlined) cellStyle = headerStyleUR;
                    if ((!isBold) && (!isUnderlined)) cellStyle = headerStyleR;
                    break;
            }
            if (cellStyle != null)
                sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            sheet.GetRow(row).GetCell(column).CellStyle.WrapText = true;
            return cellStyle;
        }

        private XSSFCellStyle SetHeaderStyle(ISheet sheet, int row, int startColumn, int endColumn, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.left)
        {
            XSSFCellStyle cellStyle = null;
            for (int i = startColumn; i <= endColumn; i++) {
                cellStyle = SetHeaderStyle(sheet, row, i, isBold, isUnderlined, alignment);
			}
            return cellStyle;
        }

        /// <summary>
        /// As SetHeaderStyle, with a dark green fill instead of steel blue and the same 18-point
        /// row height.
        /// </summary>
        private XSSFCellStyle SetSpecialHeaderStyle(ISheet sheet, int row, int column, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.left)
        {
            XSSFCellStyle cellStyle = null;
            sheet.GetRow(row).Height = 360;
            switch (alignment)
            {
                case eCellAlignmentType.center:
                    if (isBold && (!isUnderlined)) cellStyle = specialHeaderStyleB;
                    if (isBold && isUnderlined) cellStyle = specialHeaderStyleBU;
                    if ((!isBold) && isUnderlined) cellStyle = specialHeaderStyleU;
                    if ((!isBold) && (!isUnderlined)) cellStyle = specialHeaderStyle;
                    break;
                case eCellAlignmentType.left:
                    if (isBold && (!isUnderlined)) cellStyle = specialHeaderStyleBL;
                    if (isBold && isUnderlined) cellStyle = specialHeaderStyleBUL;
                    if ((!isBold) && isUnderlined) cellStyle = specialHeaderStyleUL;
                    if ((!isBold) && (!isUnderlined)) cellStyle = specialHeaderStyleL;
                    break;
                case eCellAlignmentType.right:
                    if (isBold && (!isUnderlined)) cellStyle = specialHeaderStyleBR;
                    if (isBold && isUnderlined) cellStyle = specialHeaderStyleBUR;
                    if ((!isBold) && isUnderlined) cellStyle = specialHeaderStyleUR;
                    if ((!isBold) && (!isUnderlined)) cellStyle = specialHeaderStyleR;
                    break;
            }
            if (cellStyle != null)
                sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            sheet.GetRow(row).GetCell(column).CellStyle.WrapText = true;
            return cellStyle;
        }

        /// <summary>
        /// Unlike the other range helpers the default alignment here is centre; SetCellsStyle
        /// always passes alignment, so the default only matters for direct calls.
        /// </summary>
        private XSSFCellStyle SetSpecialHeaderStyle(ISheet sheet, int row, int startColumn, int endColumn, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.center)
        {
            XSSFCellStyle cellStyle = null;
            for (int i = startColumn; i <= endColumn; i++) {
                cellStyle = SetSpecialHeaderStyle(sheet, row, i, isBold, isUnderlined, alignment);
			}
            return cellStyle;
        }

        /// <summary>
        /// Unlike the cached looks, builds a new style per cell: it copies the cell's current
        /// style, then sets an 8-point black font with the given bold and underline and a solid
        /// light grey fill. Borders and alignment carry over from the copy, and each call adds a
        /// style to the workbook.
        /// </summary>
        private XSSFCellStyle SetSmallStyle(ISheet sheet, int row, int column, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.center)
        {
            XSSFCellStyle cellStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle.CloneStyleFrom((XSSFCellStyle)sheet.GetRow(row).GetCell(column).CellStyle);
            SetFont(cellStyle, FontSizeSmall, Black, isBold, isUnderlined);
            cellStyle.FillForegroundXSSFColor = LightGrey;
            cellStyle.FillPattern = FillPattern.SolidForeground;
            sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            return cellStyle;
        }

        private XSSFCellStyle SetSmallStyle(ISheet sheet, int row, int startColumn, int endColumn, bool isBold = false,
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.center)
        {
            XSSFCellStyle cellStyle = null;
            for (int i = startColumn; i <= endColumn; i++)
            {
                cellStyle = SetSmallStyle(sheet, row, i, isBold, isUnderlined, alignment);
            }
            return cellStyle;
        }

        /// <summary>
        /// Title selection from the title group, black 16-point text without fill.
        /// </summary>
        private XSSFCellStyle SetTitleStyle(ISheet sheet, int row, int column, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.center)
        {
            XSSFCellStyle cellStyle = null;
            // 440 twentieths of a point make a 22-point row, tall enough for the 16-point title
            // font.
            sheet.GetRow(row).Height = 440;
            switch (alignment)
            {
                case eCellAlignmentType.center:
                    if (isBold && (!isUnderlined)) cellStyle = titleStyleB;
                    if (isBold && isUnderlined) cellStyle = titleStyleBU;
                    if ((!isBold) && isUnderlined) cellStyle = titleStyleU;
                    if ((!isBold) && (!isUnderlined)) cellStyle = titleStyle;
                    break;
                case eCellAlignmentType.left:
                    if (isBold && (!isUnderlined)) cellStyle = titleStyleBL;
                    if (isBold && isUnderlined) cellStyle = titleStyleBUL;
                    if ((!isBold) && isUnderlined) cellStyle = titleStyleUL;
                    if ((!isBold) && (!isUnderlined)) cellStyle = titleStyleL;
                    break;
                case eCellAlignmentType.right:
                    if (isBold && (!isUnderlined)) cellStyle = titleStyleBR;
                    if (isBold && isUnderlined) cellStyle = titleStyleBUR;
                    if ((!isBold) && isUnderlined) cellStyle = titleStyleUR;
                    if ((!isBold) && (!isUnderlined)) cellStyle = titleStyleR;
                    break;
            }
            if (cellStyle != null)
                sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            sheet.GetRow(row).GetCell(column).CellStyle.WrapText = true;
            return cellStyle;
        }

        private XSSFCellStyle SetTitleStyle(ISheet sheet, int row, int startColumn, int endColumn, bool isBold = false, 
            bool isUnderlined = false, eCellAlignmentType alignment = eCellAlignmentType.center)
        {
            XSSFCellStyle cellStyle = null;
            for (int i = startColumn; i <= endColumn; i++) {
                cellStyle = SetTitleStyle(sheet, row, i, isBold, isUnderlined, alignment);
			}
            return cellStyle;
        }

        /// <summary>
        /// Error look: solid cyan fill with a black 11-point font; bold and underline come from the
        /// arguments, not from the old font. Each call adds a new style to the workbook.
        /// </summary>
        private XSSFCellStyle SetErrorStyle(ISheet sheet, int row, int column, bool isBold = false, bool isUnderlined = false)
        {
            // This clones the cell's current style and changes the fill and font of the copy, so
            // other cells sharing the original style are left untouched.
            XSSFCellStyle cellStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle.CloneStyleFrom((XSSFCellStyle)sheet.GetRow(row).GetCell(column).CellStyle);
            cellStyle.FillForegroundXSSFColor = Cyan;
            cellStyle.FillPattern = FillPattern.SolidForeground;
            SetFont(cellStyle, FontSize, Black, isBold, isUnderlined);
            sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            return cellStyle;
        }
        
        /// <summary>
        /// Returns the cached style for this parameter set or creates one: font via SetFont,
        /// horizontal alignment from the enum, vertical centring, and a solid fill only when
        /// fillPattern is true. With the default arguments the style has no fill.
        /// </summary>
        private XSSFCellStyle SetFontAndAlignStyle(int fontSize, XSSFColor fontColor, bool isBold, bool isUnderlined,
            eCellAlignmentType alignmentType, XSSFColor color = null, bool fillPattern = false)
        {
            // The key joins the values' text forms, such as the size 12, the colour's hex text,
            // True or False and the alignment name; a null fill colour adds nothing, so styles
            // with and without fill differ through the colour text and the final flag.
            string key = fontSize.ToString() + fontColor.ARGBHex + isBold + isUnderlined + alignmentType + color?.ARGBHex + fillPattern;
            if (!styleCache.TryGetValue(key, out var cellStyle))
            {
                cellStyle = (XSSFCellStyle)workbook.CreateCellStyle();
                SetFont(cellStyle, fontSize, fontColor, isBold, isUnderlined);
                switch (alignmentType)
                {
                    case eCellAlignmentType.left:
                        cellStyle.Alignment = HorizontalAlignment.Left;
                        break;
                    case eCellAlignmentType.center:
                        cellStyle.Alignment = HorizontalAlignment.Center;
                        break;
                    case eCellAlignmentType.right:
                        cellStyle.Alignment = HorizontalAlignment.Right;
                        break;
                }
                // Vertical centring applies to every style made here, so text sits mid-row in the
                // taller header and title rows.
                cellStyle.VerticalAlignment = VerticalAlignment.Center;
                cellStyle.FillForegroundXSSFColor = color;
                cellStyle.FillPattern = fillPattern ? FillPattern.SolidForeground : FillPattern.NoFill;
                styleCache[key] = cellStyle;
            }
            return cellStyle;
        }
        
        /// <summary>
        /// New font with the shared family at 11 points; SetFont overrides the size afterwards.
        /// </summary>
        private XSSFFont BaseFont()
        {
            XSSFFont font = (XSSFFont)workbook.CreateFont();
            font.FontHeightInPoints = 11;
            font.FontName = FontStyle;
            return font;
        }

        /// <summary>
        /// Returns null when the workbook is missing, the name is null or empty, or the name was
        /// never registered in sheets; most callers use the result directly, so an unknown name
        /// fails there.
        /// </summary>
        public ISheet GetSheet(string name)
        {
            ISheet sheet = (GetWorkbook() != null && !string.IsNullOrEmpty(name) && sheets.ContainsKey(name)) ? sheets[name] : null;
            return sheet;
        }

        /// <summary>
        /// Replaces the stored sheet only for a name already registered; an unknown or empty name
        /// is ignored, so this method cannot add sheets.
        /// </summary>
        public void UpdateSheet(string name, ISheet sheet)
        {
            if (GetWorkbook() != null && !string.IsNullOrEmpty(name) && sheets.ContainsKey(name))
            {
                sheets[name] = sheet;
            }
        }

        /// <summary>
        /// Direct access to the NPOI workbook; sheets created through it are not registered in the
        /// sheets map.
        /// </summary>
        public XSSFWorkbook GetWorkbook() { return workbook; }
        
        /// <summary>
        /// Builds a fresh font for the style on each call, so callers that only want a new colour
        /// also reset bold and underline to the passed values, which default to off.
        /// </summary>
        private void SetFont(XSSFCellStyle style, int fontSize, XSSFColor fontColor, bool bold = false, bool underline = false)
        {
            XSSFFont font = BaseFont();
            font.FontHeightInPoints = fontSize;
            font.IsBold = bold;
            // Underline is only ever set to single here; when false the font keeps BaseFont's
            // default of none.
            if (underline)
                font.Underline = FontUnderlineType.Single;
            font.SetColor(fontColor);
            style.SetFont(font);
        }

        /// <summary>
        /// Makes sure the row exists and that each cell from startColumn to endColumn inclusive
        /// exists. Only missing cells get baseStyle; existing cells keep their value and style.
        /// </summary>
        private void CreateRow(ISheet sheet, int rowNumber, int startColumn, int endColumn)
        {
            if (sheet.GetRow(rowNumber) == null)
            {
                sheet.CreateRow(rowNumber);
            }
            for (int i = startColumn; i <= endColumn; i++)
            {
                if (sheet.GetRow(rowNumber).GetCell(i) == null)
                {
                    sheet.GetRow(rowNumber).CreateCell(i);
                    // New cells start with the shared centred base style, which the Set*Style
                    // helpers later replace or clone.
                    sheet.GetRow(rowNumber).GetCell(i).CellStyle = baseStyle;
                }
            }
        }

        /// <summary>
        /// Writes the values into consecutive cells from startColumn and, when autoMerge is on and
        /// the range spans more than one column, merges each non-empty value across the empty
        /// values after it. Values past stopColumn are dropped.
        /// </summary>
        private void PopulateRow(string sheetName, int row, string[] headerValue, int startColumn, int stopColumn, bool autoMerge = true)
        {
            ISheet sheet = GetSheet(sheetName);
            CreateRow(sheet, row, startColumn, stopColumn);
            int index = startColumn;
            // index tracks the target column; the loop stops once index passes stopColumn, so with
            // columns 2 to 3 and four values only the first two are written.
            for (byte i = 0; i < headerValue.Length; i++)
            {
                if (index > stopColumn)
                {
                    break;
                }
                sheet.GetRow(row).GetCell(index).SetCellValue(headerValue[i]);
                index++;
            }
			// A single-column entry or a disabled merge leaves the written cells unmerged.
			if (startColumn == stopColumn)
				return;
			if (!autoMerge)
				return;
            // Column numbers read in pairs, start then end, and handed to MergeCells.
            List<int> mergeCellList = new List<int>();
            string previousValue = null;
            // Where an empty value follows a non-empty one, the previous column is recorded as a
            // merge start; a non-empty value after an empty run records the column before it as
            // that merge's end. For columns 0 to 5 with A, "", B, "": column 1 adds 0, column 2
            // adds 1, column 3 adds 2, giving 0, 1, 2.
            for (int i = startColumn; i < headerValue.Length + startColumn; i++)
            {
                if (i <= stopColumn)
                {
                    if (previousValue != null)
                    {
                        if (string.IsNullOrEmpty(headerValue[i - startColumn]) && (!string.IsNullOrEmpty(previousValue)))
                        {
                            mergeCellList.Add(i - 1);
                        }
                        // The count check keeps a leading run of empty values from adding an end
                        // with no start before it.
                        if ((!string.IsNullOrEmpty(headerValue[i - startColumn])) && (string.IsNullOrEmpty(previousValue)) && (mergeCellList.Count != 0))
                        {
                            mergeCellList.Add(i - 1);
                        }
                    }
                    previousValue = headerValue[i - startColumn];
                }
            }
            // With no recorded pairs, a lone value spans the whole range, so one value over
            // columns 0 to 3 merges 0 to 3; several values ending before stopColumn stretch the
            // last one to stopColumn, so A, B over 0 to 3 merges 1 to 3.
            if (mergeCellList.Count == 0 && headerValue.Length == 1)
            {
                mergeCellList.Add(startColumn);
                mergeCellList.Add(stopColumn);
            }
            else if (mergeCellList.Count == 0 && headerValue.Length > 1 && (startColumn + headerValue.Length - 1) < stopColumn)
            {
                mergeCellList.Add(headerValue.Length - 1 + startColumn);
                mergeCellList.Add(stopColumn);
            }
            // No merge applies when every value is filled up to or beyond stopColumn.
            if (mergeCellList.Count == 0)
            {
                return;
            }
            // An end at stopColumn - 1 gets stopColumn appended; with A, "", "", B over columns 0
            // to 3 the list becomes 0, 2, 3 and only the pair 0, 2 is merged, leaving B alone in
            // column 3.
            if (mergeCellList[mergeCellList.Count - 1] == stopColumn - 1)
            {
                mergeCellList.Add(stopColumn);
            }
            // An odd list means a start whose empty run reaches the end of the values, so it is
            // closed at stopColumn; the earlier 0, 1, 2 becomes 0, 1, 2, 5 and merges 0 to 1 and 2
            // to 5.
            if ((mergeCellList.Count % 2 == 1) && mergeCellList[mergeCellList.Count - 1] != stopColumn)
            {
                mergeCellList.Add(stopColumn);
            }
            // Pairs are taken two at a time; a trailing unpaired entry, as in the 0, 2, 3 case,
            // goes unused.
            for (int i = 0; i < mergeCellList.Count - 1; i += 2)
            {
                MergeCells(sheetName, row, mergeCellList[i], mergeCellList[i + 1]);
            }
        }

        /// <summary>
        /// Merges columns startColumn to endColumn of one row; unlike the five-argument overload it
        /// does not skip a one-cell region.
        /// </summary>
        public void MergeCells(string sheetName, int row, int startColumn, int endColumn)
        {
            ISheet sheet = GetSheet(sheetName);
            CellRangeAddress region = new CellRangeAddress(row, row, startColumn, endColumn);
            sheet.AddMergedRegion(region);
        }

        /// <summary>
        /// Merges a rectangle of rows and columns, both inclusive; a region of a single cell is
        /// skipped and nothing is added.
        /// </summary>
        public void MergeCells(string sheetName, int startRow, int startColumn, int endRow, int endColumn)
        {
            ISheet sheet = GetSheet(sheetName);
            if (startColumn == endColumn && startRow == endRow)
            {
                return;
            }
            CellRangeAddress region = new CellRangeAddress(startRow, endRow, startColumn, endColumn);
            sheet.AddMergedRegion(region);
        }

        /// <summary>
        /// Changes a cell's font colour by cloning its style, creating the cell with baseStyle
        /// first if needed. Members not in the switch, such as orange, lightPink or normal, give
        /// black.
        /// </summary>
        public void SetForegroundColor(string sheetName, int row, int column, eTextColor textColor)
        {
            ISheet sheet = GetSheet(sheetName);
            XSSFColor flexColor = Black;
            switch (textColor)
            {
                case eTextColor.white:
                    flexColor = White;
                    break;
                case eTextColor.steelBlue:
                    flexColor = SteelBlueColor;
                    break;
                case eTextColor.lightGrey:
                    flexColor = LightGrey;
                    break;
                case eTextColor.darkGrey:
                    flexColor = DarkGray;
                    break;
                case eTextColor.cyan:
                    flexColor = Cyan;
                    break;
                case eTextColor.red:
                    flexColor = Red;
                    break;
                case eTextColor.darkGreen:
                    flexColor = DarkGreen;
                    break;
                case eTextColor.wheat:
                    flexColor = Wheat;
                    break;
                default:
                    flexColor = Black;
                    break;
            }
            // The null-conditional covers both a missing row and a missing cell; CreateRow makes
            // whichever is absent.
            if (sheet.GetRow(row)?.GetCell(column) == null)
            {
                CreateRow(sheet, row, column, column);
            }
            XSSFCellStyle cellStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle.CloneStyleFrom((XSSFCellStyle)sheet.GetRow(row).GetCell(column).CellStyle);
            // The old font's size is kept, truncated to whole points, but the new font comes from
            // SetFont with default bold and underline, so those settings are not carried over. A
            // new style is added to the workbook on each call.
            SetFont(cellStyle, (int)cellStyle.GetFont().FontHeightInPoints, flexColor);
            sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            UpdateSheet(sheetName, sheet);
        }

        /// <summary>
        /// Same as the enum overload for any ImageSharp colour; a new XSSFColor is built from it on
        /// each call.
        /// </summary>
        public void SetForegroundColor(string sheetName, int row, int column, Color specialColor)
        {
            ISheet sheet = GetSheet(sheetName);
            XSSFColor flexColor = new XSSFColor(specialColor);
            if (sheet.GetRow(row)?.GetCell(column) == null)
            {
                CreateRow(sheet, row, column, column);
            }
            XSSFCellStyle cellStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle.CloneStyleFrom((XSSFCellStyle)sheet.GetRow(row).GetCell(column).CellStyle);
            SetFont(cellStyle, (int)cellStyle.GetFont().FontHeightInPoints, flexColor);
            sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            UpdateSheet(sheetName, sheet);
        }


        /// <summary>
        /// Gives a cell a solid fill by cloning its style, so other cells sharing the old style
        /// keep theirs; the font is left as it was. Each eTextColor member except black and normal
        /// has its own case, and those two give black.
        /// </summary>
        public void SetBackgroundColor(string sheetName, int row, int column, eTextColor textColor)
        {
            ISheet sheet = GetSheet(sheetName);
            XSSFColor flexColor;
            switch (textColor)
            {
                case eTextColor.white:
                    flexColor = White;
                    break;
                case eTextColor.steelBlue:
                    flexColor = SteelBlueColor;
                    break;
                case eTextColor.lightGrey:
                    flexColor = LightGrey;
                    break;
                case eTextColor.darkGrey:
                    flexColor = DarkGray;
                    break;
                case eTextColor.cyan:
                    flexColor = Cyan;
                    break;
                case eTextColor.red:
                    flexColor = Red;
                    break;
                case eTextColor.lightPink:
                    flexColor = LightPink;
                    break;
                case eTextColor.darkGreen:
                    flexColor = DarkGreen;
                    break;
                case eTextColor.wheat:
                    flexColor = Wheat;
                    break;
                case eTextColor.orange:
                    flexColor = Orange;
                    break;
                case eTextColor.orangeRed:
                    flexColor = OrangeRed;
                    break;
                case eTextColor.lightGreen:
                    flexColor = LightGreen;
                    break;
                default:
                    flexColor = Black;
                    break;
            }
            // A missing row or cell is created with baseStyle before its style is cloned.
            if (sheet.GetRow(row)?.GetCell(column) == null)
            {
                CreateRow(sheet, row, column, column);
            }
            XSSFCellStyle cellStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle.CloneStyleFrom((XSSFCellStyle)sheet.GetRow(row).GetCell(column).CellStyle);
            cellStyle.FillForegroundXSSFColor = flexColor;
            cellStyle.FillPattern = FillPattern.SolidForeground;
            sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            UpdateSheet(sheetName, sheet);
        }

        /// <summary>
        /// Fill with any ImageSharp colour; otherwise the same as the enum overload.
        /// </summary>
        public void SetBackgroundColor(string sheetName, int row, int column, Color specialColor)
        {
            ISheet sheet = GetSheet(sheetName);
            XSSFColor flexColor = new XSSFColor(specialColor);
            if (sheet.GetRow(row)?.GetCell(column) == null)
            {
                CreateRow(sheet, row, column, column);
            }
            XSSFCellStyle cellStyle = (XSSFCellStyle)workbook.CreateCellStyle();
            cellStyle.CloneStyleFrom((XSSFCellStyle)sheet.GetRow(row).GetCell(column).CellStyle);
            cellStyle.FillForegroundXSSFColor = flexColor;
            cellStyle.FillPattern = FillPattern.SolidForeground;
            sheet.GetRow(row).GetCell(column).CellStyle = cellStyle;
            UpdateSheet(sheetName, sheet);
        }

        /// <summary>
        /// Draws a medium black outline around the rectangle from startRow, startColumn to endRow,
        /// endColumn, both inclusive, creating missing rows and cells. Each cell gets a variant of
        /// its source style with borders only on the edges it lies on; inner cells get a copy
        /// without added borders. The parameter baseStyle hides the field of that name, and when it
        /// is null each cell's own style is the source.
        /// </summary>
        public void DrawBorderAround(string sheetName, int startRow, int startColumn, int endRow, int endColumn, XSSFCellStyle baseStyle)
        {
            // Helper function to get or create a cached style with custom borders
            XSSFCellStyle GetOrCreateStyle(XSSFCellStyle fromStyle, bool top, bool bottom, bool left, bool right)
            {
                // For a one-row range over columns 2 to 4, every cell asks for top and bottom,
                // column 2 adds left and column 4 adds right, so one source style needs three keys
                // and at most three new styles.
                string key = $"{fromStyle.GetHashCode()}-{top}-{bottom}-{left}-{right}";
                if (styleBorderCache.TryGetValue(key, out var cachedStyle))
                    return cachedStyle;

                var newStyle = (XSSFCellStyle)workbook.CreateCellStyle();
                // Borders are added to a copy, so the cached grid styles stay without borders for
                // the other cells that use them.
                newStyle.CloneStyleFrom(fromStyle);

                if (top)
                {
                    newStyle.BorderTop = BorderStyle.Medium;
                    newStyle.TopBorderColor = IndexedColors.Black.Index;
                }
                if (bottom)
                {
                    newStyle.BorderBottom = BorderStyle.Medium;
                    newStyle.BottomBorderColor = IndexedColors.Black.Index;
                }
                if (left)
                {
                    newStyle.BorderLeft = BorderStyle.Medium;
                    newStyle.LeftBorderColor = IndexedColors.Black.Index;
                }
                if (right)
                {
                    newStyle.BorderRight = BorderStyle.Medium;
                    newStyle.RightBorderColor = IndexedColors.Black.Index;
                }

                styleBorderCache[key] = newStyle;
                return newStyle;
            }

            // Unlike the other public methods, an unknown sheet name raises an exception here
            // before any cell is touched.
            var sheet = GetSheet(sheetName);
            if (sheet == null)
                throw new ArgumentNullException(nameof(sheet), "No sheet available");

            for (int row = startRow; row <= endRow; row++)
            {
                // Missing rows and cells are created directly rather than through CreateRow, so
                // with a null source style a new cell is bordered on top of NPOI's default style
                // rather than this class's base style.
                IRow currentRow = sheet.GetRow(row) ?? sheet.CreateRow(row);

                for (int col = startColumn; col <= endColumn; col++)
                {
                    ICell cell = currentRow.GetCell(col) ?? currentRow.CreateCell(col);
                    XSSFCellStyle sourceStyle = baseStyle ?? (XSSFCellStyle)cell.CellStyle;

                    // In a single-cell range all four flags are true, giving a full box around
                    // that cell.
                    bool isTop = row == startRow;
                    bool isBottom = row == endRow;
                    bool isLeft = col == startColumn;
                    bool isRight = col == endColumn;

                    cell.CellStyle = GetOrCreateStyle(sourceStyle, isTop, isBottom, isLeft, isRight);
                }
            }
        }

        /// <summary>
        /// One outline around a single row's column range, treated as one block.
        /// </summary>
        private void DrawBorderAround(string sheetName, int row, int startColumn, int endColumn, XSSFCellStyle cellStyle)
        {
            DrawBorderAround(sheetName, row, startColumn, row, endColumn, cellStyle);
        }

        /// <summary>
        /// Full box around a single cell.
        /// </summary>
        private void DrawBorderAround(string sheetName, int row, int column, XSSFCellStyle cellStyle)
        {
            DrawBorderAround(sheetName, row, column, row, column, cellStyle);
        }

        /// <summary>
        /// Boxes each cell of the range separately, so inner column edges get borders too, unlike
        /// the single-outline overload.
        /// </summary>
        private void DrawAllBorderAround(string sheetName, int row, int startColumn, int endColumn, XSSFCellStyle cellStyle)
        {
            for (int i = startColumn; i <= endColumn; i++)
            {
                DrawBorderAround(sheetName, row, i, cellStyle);
            }
        }

        /// <summary>
        /// Main entry for table content: writes and merges the values, applies the look for
        /// tableType, then draws borders, in that order because the style helpers need the cells
        /// PopulateRow creates and the border code builds on the applied style.
        /// </summary>
        public void AddTableEntry(string sheetName, int row, string[] content, eTableEntryType tableType, int startColumn, int endColumn,  
            bool hasSingleBorder = false, bool allBorder = false, 
            eCellAlignmentType alignment = eCellAlignmentType.left, bool autoMerge = true, 
            int highlightedIndex = -1, bool isBold = false, bool isUnderlined = false)
        {
            ISheet sheet = GetSheet(sheetName);
            PopulateRow(sheetName, row, content, startColumn, endColumn, autoMerge);
            XSSFCellStyle cellStyle = SetCellsStyle(row, tableType, startColumn, endColumn, alignment, 
                highlightedIndex, isBold, isUnderlined, sheet);
            // The border helpers get the style SetCellsStyle returned, the last styled column's
            // style, so each bordered cell is rebuilt from it; when it is null, each cell's own
            // current style is used.
            if (allBorder) {
                DrawAllBorderAround(sheetName, row, startColumn, endColumn, cellStyle);
            }
            // With both flags set and a non-null cellStyle, this pass rebuilds each cell from
            // cellStyle again, so the outline replaces the per-cell boxes; with a null cellStyle
            // it builds on the boxed styles and the boxes remain.
            if (hasSingleBorder)
            {
                DrawBorderAround(sheetName, row, startColumn, endColumn, cellStyle);
            }
            UpdateSheet(sheetName, sheet);
        }
        /// <summary>
        /// Single-value form over one column, so PopulateRow returns before merging and the style
        /// covers only that cell.
        /// </summary>
        public void AddTableEntry(string sheetName, int row, string content, eTableEntryType tableType, int column, 
            bool hasSingleBorder = false, bool allBorder = false,
            eCellAlignmentType alignment = eCellAlignmentType.left, bool autoMerge = true, int highlightedIndex = -1, 
            bool isBold = false, bool isUnderlined = false)
        {
            AddTableEntry(sheetName, row, new string[] { content }, tableType, column, column, hasSingleBorder, 
                allBorder, alignment, autoMerge, highlightedIndex, isBold, isUnderlined);
        }
        /// <summary>
        /// For each index from startRow up to but excluding endRow, autosizes the row and the
        /// column with that same index.
        /// </summary>
        public void SetAutoSize(string sheetName, int startRow, int endRow)
        {
            ISheet sheet = GetSheet(sheetName);
            for (int i = startRow; i < endRow; i++)
            {
                sheet.AutoSizeRow(i);
                sheet.AutoSizeColumn(i);
            }
        }
        /// <summary>
        /// Autosizes the columns spanned by the sheet's first row, from its first cell up to
        /// LastCellNum, which is one past the last cell; nothing happens if that row is absent.
        /// </summary>
        public void AutoSizeColumns(string name)
        {
            ISheet sheet = GetSheet(name);
            int firstRow = sheet.FirstRowNum;
            if (sheet.GetRow(firstRow) == null) return;
            for (int i = sheet.GetRow(firstRow).FirstCellNum; i < sheet.GetRow(firstRow).LastCellNum; i++)
            {
                sheet.AutoSizeColumn(i);
            }
        }
        /// <summary>
        /// Writes the whole workbook to the file, creating it or overwriting an existing one; the
        /// file stream is closed when the using block ends.
        /// </summary>
        public void SaveExcel(FileInfo fileInfo)
        {
            if (fileInfo == null) throw new ArgumentNullException(nameof(fileInfo));
            using (FileStream file = File.Create(fileInfo.FullName))
            {
                GetWorkbook().Write(file, false);
            }
        }
        /// <summary>
        /// Writes to a stream the caller opened, at its current position; a null stream throws
        /// before anything is written.
        /// </summary>
        public void SaveExcel(FileStream fileStream)
        {
            if (fileStream == null) throw new ArgumentNullException(nameof(fileStream));
            GetWorkbook().Write(fileStream, false);
        }
        /// <summary>
        /// Path form of the save; a null or empty path throws ArgumentNullException, and an
        /// existing file is overwritten.
        /// </summary>
        public void SaveExcel(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) throw new ArgumentNullException(nameof(filePath));
            using (FileStream file = File.Create(filePath))
            {
                GetWorkbook().Write(file, false);
            }
        }

        /// <summary>
        /// Empties the workbook when there is one; does nothing while none has been assigned.
        /// </summary>
        private void ClearWorkbook()
        {
            if (workbook != null)
            {
                workbook.Clear();
            }
        }

        /// <summary>
        /// Standard dispose pattern: releases the workbook and tells the GC no finalizer call is
        /// needed.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Only the workbook is released, and only on the Dispose() path; the writer must not be
        /// used afterwards.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                workbook.Dispose();
            }
        }
    }
}
