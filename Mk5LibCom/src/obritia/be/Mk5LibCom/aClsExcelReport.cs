using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using SixLabors.ImageSharp;

namespace obritia.be.Mk5LibCom
{
    /// <summary>
    /// Base of the Excel reports: the workbook being built and the helpers that fill and style
    /// its rows. The workbook is static, so one report is built at a time.
    /// </summary>
    public abstract class aClsExcelReport
    {
        protected static XSSFWorkbook Workbook;

        protected static XSSFColor SteelBlueColor = new XSSFColor(Color.SteelBlue);
        protected static XSSFColor White = new XSSFColor(Color.White);
        protected static XSSFColor Black = new XSSFColor(Color.Black);
        /// <summary>Fill of values that are not active.</summary>
        protected static XSSFColor InactiveBackground = new XSSFColor(Color.LightGray);

        protected static void SetFont(XSSFCellStyle style, int fontSize, XSSFColor fontColor, bool bold, bool italic)
        {
            XSSFFont font = (XSSFFont)Workbook.CreateFont();
            font.FontHeightInPoints = fontSize;
            font.IsBold = bold;
            font.IsItalic = italic;
            font.SetColor(fontColor);
            style.SetFont(font);
        }

        /// <summary>
        /// Replaces the row with one whose cells from startColumn to stopColumn share a new
        /// wrapping style, and writes the values from startColumn on.
        /// </summary>
        protected static void PopulateRow(ISheet sheet, int row, string[] values, int startColumn, int stopColumn)
        {
            sheet.CreateRow(row);
            XSSFCellStyle style = (XSSFCellStyle)Workbook.CreateCellStyle();
            style.WrapText = true;
            for (int column = startColumn; column <= stopColumn; column++)
            {
                sheet.GetRow(row).CreateCell(column).CellStyle = style;
            }
            for (int i = 0; i < values.Length; i++)
            {
                sheet.GetRow(row).GetCell(startColumn + i).SetCellValue(values[i]);
            }
        }

        protected static void PopulateRow(ISheet sheet, int row, string value, int column = 0)
        {
            PopulateRow(sheet, row, new[] { value }, column, column);
        }

        protected static void SetHeaderStyle(ISheet sheet, int row, params int[] columns)
        {
            SetStyle(sheet, row, columns, 16, 600);
        }

        protected static void SetSubHeaderStyle(ISheet sheet, int row, int startColumn, int stopColumn)
        {
            int[] columns = new int[stopColumn - startColumn + 1];
            for (int i = 0; i < columns.Length; i++)
            {
                columns[i] = startColumn + i;
            }
            SetStyle(sheet, row, columns, 12, 360);
        }

        /// <summary>White bold text on steel blue, the row as high as given (twips).</summary>
        private static void SetStyle(ISheet sheet, int row, int[] columns, int fontSize, short height)
        {
            foreach (int column in columns)
            {
                XSSFCellStyle style = (XSSFCellStyle)sheet.GetRow(row).GetCell(column).CellStyle;
                style.FillForegroundXSSFColor = SteelBlueColor;
                style.FillPattern = FillPattern.SolidForeground;
                SetFont(style, fontSize, White, true, false);
                sheet.GetRow(row).Height = height;
            }
        }

        protected static void MergeCells(ISheet sheet, int row, int startColumn, int endColumn)
        {
            sheet.AddMergedRegion(new CellRangeAddress(row, row, startColumn, endColumn));
        }

        /// <summary>A medium black border around the block of cells, which must exist.</summary>
        protected static void DrawBorderAround(ISheet sheet, int startRow, int startColumn, int endRow, int endColumn)
        {
            for (int row = startRow; row <= endRow; row++)
            {
                for (int column = startColumn; column <= endColumn; column++)
                {
                    XSSFCellStyle style = (XSSFCellStyle)sheet.GetRow(row).GetCell(column).CellStyle;
                    style.WrapText = true;
                    if (row == startRow)
                    {
                        style.BorderTop = BorderStyle.Medium;
                        style.TopBorderColor = IndexedColors.Black.Index;
                    }
                    if (row == endRow)
                    {
                        style.BorderBottom = BorderStyle.Medium;
                        style.BottomBorderColor = IndexedColors.Black.Index;
                    }
                    if (column == startColumn)
                    {
                        style.BorderLeft = BorderStyle.Medium;
                        style.LeftBorderColor = IndexedColors.Black.Index;
                    }
                    if (column == endColumn)
                    {
                        style.BorderRight = BorderStyle.Medium;
                        style.RightBorderColor = IndexedColors.Black.Index;
                    }
                }
            }
        }

        protected static void DrawBorderAround(ISheet sheet, int row, int startColumn, int endColumn)
        {
            DrawBorderAround(sheet, row, startColumn, row, endColumn);
        }

        protected static void DrawBorderAround(ISheet sheet, int row, int column)
        {
            DrawBorderAround(sheet, row, column, row, column);
        }
    }
}
