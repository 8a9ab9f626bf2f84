/*
 * Reads cell values from an .xlsx workbook opened through NPOI. Both constructors open the
 * workbook and cache its first worksheet. The row/column lookups and size queries go through that
 * cached sheet via the Sheet property. One GetValue overload instead looks a sheet up by name on
 * every call. Dispose releases the workbook.
 */
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;
using System;
using System.IO;
using System.Linq;
namespace telvedor.Common;

public sealed class ExcelReader: IDisposable
{
    XSSFWorkbook workbook;
    ISheet sheet;

    public ExcelReader(FileInfo file)
    {
        if (file == null)
        {
            throw new ArgumentNullException(nameof(file), "The File is not given correctly.");
        }
        Workbook = new XSSFWorkbook(file, false);
        Sheet = Workbook.GetSheetAt(0);
    }

    public ExcelReader(string file)
    {
        if (string.IsNullOrEmpty(file))
        {
            throw new ArgumentNullException(nameof(file), "The File is not given correctly.");
        }
        Workbook = new XSSFWorkbook(file, false);
        Sheet = Workbook.GetSheetAt(0);
    }

    public object GetValue(string sheetName, int row, int column)
    {
        if (string.IsNullOrEmpty(sheetName))
        {
            throw new ArgumentException("No valid sheet name given.", nameof(sheetName));
        }
        // A missing row and a missing cell both end up here and throw. Row and column are
        // zero-based NPOI indexes.
        if (workbook.GetSheet(sheetName).GetRow(row)?.GetCell(column) == null)
        {
            throw new ArgumentNullException($"No cell exist at row {row} and column {column}");
        }
        // Formula cells fall to the default case and return null here, unlike the first-sheet
        // overload, which reads them as numbers.
        switch (workbook.GetSheet(sheetName).GetRow(row).GetCell(column).CellType)
        {
            case CellType.String:
                return workbook.GetSheet(sheetName).GetRow(row).GetCell(column).StringCellValue;
            case CellType.Numeric:
                return workbook.GetSheet(sheetName).GetRow(row).GetCell(column).NumericCellValue;
            case CellType.Boolean:
                return workbook.GetSheet(sheetName).GetRow(row).GetCell(column).BooleanCellValue;
            default:
                return null;
        }
    }

    /// <summary>
    /// Reads from the cached first sheet and always returns text. Numbers use the current culture's
    /// double formatting, so 2.5 may come back as "2,5".
    /// </summary>
    public string GetValue(int row, int column)
    {
        if (Sheet.GetRow(row)?.GetCell(column) == null)
        {
            throw new ArgumentNullException($"No cell exist at row {row} and column {column}");
        }
        switch (Sheet.GetRow(row).GetCell(column).CellType)
        {
            case CellType.String:
                return Sheet.GetRow(row).GetCell(column).StringCellValue;
            case CellType.Numeric:
            case CellType.Formula:
                return Sheet.GetRow(row).GetCell(column).NumericCellValue.ToString();
            case CellType.Boolean:
                return Sheet.GetRow(row).GetCell(column).BooleanCellValue.ToString();
            default:
                return null;
        }
    }

    /// <summary>
    /// LastRowNum is the zero-based index of the last row, so rows 0 to 9 give 9. Trailing rows
    /// that exist but are blank still count.
    /// </summary>
    public int GetEndRow()
    {
        return Sheet.LastRowNum;
    }

    public int GetEndColumn(int row = 0)
    {
        if (Sheet.GetRow(row) == null)
        {
            throw new ArgumentNullException($"No row exist at {row}");
        }
        // LastCellNum is one past the last cell index, so cells in columns 0 to 4 give 5.
        return Sheet.GetRow(row).LastCellNum;
    }

    public int GetLastRowNumWithValue()
    {
        // Scans upward and returns the first row holding any non-blank cell. It returns -1 when
        // every row is missing or blank.
        for (int rowIndex = sheet.LastRowNum; rowIndex >= 0; rowIndex--)
        {
            IRow row = sheet.GetRow(rowIndex);
            if (row != null)
            {
                bool hasValue = row.Cells.Any(cell => cell.CellType != CellType.Blank);
                if (hasValue)
                    return rowIndex;
            }
        }
        return -1;
    }

    public XSSFWorkbook Workbook
    {
        get => workbook;
        private set
        {
            // A null value is ignored, so the field keeps what it had.
            if (value != null)
                workbook = value;
        }
    }

    public ISheet Sheet
    {
        get
        {
            // Reading fails fast while no sheet has been set.
            if (sheet == null)
            {
                throw new ArgumentNullException("No valid sheet given.", nameof(sheet));
            }
            return sheet;
        }
        private set
        {
            if (value != null)
                sheet = value;
        }
    }

    public void Dispose()
    {
        if (workbook != null)
        {
            // Any exception from closing the workbook is swallowed, so Dispose does not throw from
            // here.
            try { workbook.Dispose(); } catch { }
        }
    }
}
