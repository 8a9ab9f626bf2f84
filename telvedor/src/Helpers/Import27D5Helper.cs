/*
 * Reads error-code range records from an Excel sheet, one record per row, starting at row index 1,
 * so index 0 is never read. Each row gives a start code in column 1, an end code in column 3 and
 * an error text number in column 4. ConvertAndValidateImport27D5Data checks its arguments and
 * returns a lazy iterator that yields one Import27D5RowData per row, with a validity flag for each
 * field. ReportInvalidRow lists the fields that failed in a message box.
 */
using telvedor.Common;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace telvedor.Helpers
{
    public static class Import27D5Helper
    {
        /// <summary>
        /// Returns an enumerator for each valid set of data in the excel file.
        /// </summary>
        public static IEnumerable<Import27D5RowData> ConvertAndValidateImport27D5Data(ExcelReader excelReader, Ixnera.ClsListing validErrorTexts)
        {
            // The checks sit outside the iterator, so null arguments throw at once rather than on
            // first enumeration.
            if (excelReader == null)
            {
                throw new ArgumentNullException("excelReader");
            }

            if (validErrorTexts == null)
            {
                throw new ArgumentNullException("validErrorTexts");
            }

            return ConvertAndValidateImport27D5DataInner(excelReader, validErrorTexts);
        }

        public static void ReportInvalidRow(Import27D5RowData invalidRow)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("There is invalid data in the Excel sheet on row ").Append(invalidRow.RowNumber).AppendLine();

            if (!invalidRow.MinErrorRangeIsValid)
            {
                stringBuilder.AppendLine("\t- invalid Start Error Code range");
            }
            if (!invalidRow.MaxErrorRangeIsValid)
            {
                stringBuilder.AppendLine("\t- invalid End Error Code range");
            }
            if (!invalidRow.ErrorTextIsValid)
            {
                stringBuilder.AppendLine("\t- invalid Error Text");
            }

            MessageBox.Show(stringBuilder.ToString(), "Import Cancelled");
        }

        private static IEnumerable<Import27D5RowData> ConvertAndValidateImport27D5DataInner(ExcelReader excelReader, Ixnera.ClsListing validErrorTexts)
        {
            int rowNumber = 1;
            // Every row up to the last row with a value is yielded, blank rows included. Unlike
            // Import2554Helper, this loop does not stop at a blank row.
            while (rowNumber <= excelReader.GetLastRowNumWithValue())
            {
                string excelValueMinErrorRange = excelReader.GetValue(rowNumber, 1);
                // Both range ends must parse as a ushort, from 0 to 65535.
                bool isMinErrorRangeValid = ushort.TryParse(excelValueMinErrorRange, out ushort MinErrorRange);

                string excelValueMaxErrorRange = excelReader.GetValue(rowNumber, 3);
                bool isMaxErrorRangeValid = ushort.TryParse(excelValueMaxErrorRange, out ushort MaxErrorRange);

                string excelValueErrorText = excelReader.GetValue(rowNumber, 4);
                // The error text is a byte number, and it is valid only if some item in
                // validErrorTexts has that Nr.
                bool isErrorTextValid = byte.TryParse(excelValueErrorText, out byte ErrorText) && validErrorTexts.Exists(e => e.Nr == ErrorText);

                // RowNumber is one-based, so the first row read, index 1, is reported as row 2.
                yield return new Import27D5RowData(rowNumber + 1, MinErrorRange, isMinErrorRangeValid, MaxErrorRange, isMaxErrorRangeValid, ErrorText, isErrorTextValid);
                rowNumber += 1;
            }
        }
    }

    /// <summary>
    /// Immutable result for one row. RowIsValid is the AND of the three field flags.
    /// </summary>
    public readonly struct Import27D5RowData
    {
        public int RowNumber { get; }
        public bool RowIsValid { get; }
        public ushort MinErrorRange { get; }
        public bool MinErrorRangeIsValid { get; }
        public ushort MaxErrorRange { get; }
        public bool MaxErrorRangeIsValid { get; }
        public byte ErrorText { get; }
        public bool ErrorTextIsValid { get; }

        public Import27D5RowData(int rowNumber, ushort minErrorRange, bool minErrorRangeIsValid, ushort maxErrorRange, bool maxErrorRangeIsValid, byte errorText, bool errorTextIsValid)
        {
            RowNumber = Math.Max(1, rowNumber);
            RowIsValid = minErrorRangeIsValid & maxErrorRangeIsValid & errorTextIsValid;
            MinErrorRange = minErrorRange;
            MinErrorRangeIsValid = minErrorRangeIsValid;
            MaxErrorRange = maxErrorRange;
            MaxErrorRangeIsValid = maxErrorRangeIsValid;
            ErrorText = errorText;
            ErrorTextIsValid = errorTextIsValid;
        }
    }
}
