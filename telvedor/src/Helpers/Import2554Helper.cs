/*
 * Reads an Excel sheet in which each record takes two rows. The first row holds the CANopen id,
 * its subindex and a size in columns 0 to 2, and the next row holds the value in column 0.
 * ConvertAndValidateImport2554Data checks its arguments and hands over to a lazy iterator. That
 * iterator parses each record and yields an Import2554RowData with one validity flag per field,
 * stopping at the first record whose four cells are all blank. ReportInvalidRow turns those flags
 * into a message box.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace telvedor.Helpers
{
    public static class Import2554Helper
    {
        /// <summary>
        /// Returns an enumerator for each valid set of data in the excel file.
        /// </summary>
        public static IEnumerable<Import2554RowData> ConvertAndValidateImport2554Data(Common.ExcelReader excelReader, Ixnera.ClsListing validSizes)
        {
            // The checks sit outside the iterator, so null arguments throw when the method is
            // called rather than when the sequence is first enumerated.
            if (excelReader == null)
            {
                throw new ArgumentNullException("excelReader");
            }

            if (validSizes == null)
            {
                throw new ArgumentNullException("validSizes");
            }

            return ConvertAndValidateImport2554DataInner(excelReader, validSizes);
        }

        public static void ReportInvalidRow(Import2554RowData invalidRow)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder
                .Append("There is invalid data in the Excel sheet on row ")
                .Append(invalidRow.RowNumber).AppendLine();

            if (!invalidRow.OpenIdIsValid)
            {
                stringBuilder.AppendLine("\t- invalid CANOpen id");
            }
            if (!invalidRow.OpenIdSubIndexIsValid)
            {
                stringBuilder.AppendLine("\t- invalid CANOpen id Subindex");
            }
            if (!invalidRow.SizeIsValid)
            {
                stringBuilder.AppendLine("\t- invalid Size");
            }
            // The value sits one row below the record, so its row is reported as RowNumber plus
            // one.
            if (!invalidRow.ValueIsValid)
            {
                stringBuilder
                    .Append("\t- invalid Value (on row ")
                    .Append(invalidRow.RowNumber + 1).AppendLine(")");
            }

            MessageBox.Show(stringBuilder.ToString(), "Import Cancelled");
        }

        private static IEnumerable<Import2554RowData> ConvertAndValidateImport2554DataInner(Common.ExcelReader excelReader, Ixnera.ClsListing validSizes)
        {
            // Row indexes start at 0, and records begin at indexes 0, 2, 4 and so on.
            int rowNumber = 0;
            while (rowNumber <= excelReader.GetLastRowNumWithValue())
            {
                byte size;

                string excelValueOpenID = excelReader.GetValue(rowNumber, 0);
                bool isOpenIDValid = ushort.TryParse(excelValueOpenID, out ushort openID);

                string excelValueOpenIDSubIndex = excelReader.GetValue(rowNumber, 1);
                bool isOpenIDSubIndexValid = byte.TryParse(excelValueOpenIDSubIndex, out byte openIDSubIndex);

                string excelValueSize = excelReader.GetValue(rowNumber, 2);
                // A size is valid only if it parses as a byte and equals the Nr of some item in
                // validSizes.
                bool isSizeValid = byte.TryParse(excelValueSize, out size) && validSizes.Exists(s => s.Nr == size);

                string excelValueValue = excelReader.GetValue(rowNumber + 1, 0);
                bool isValueValid = TryConvertToUInt(excelValueValue, out uint value);

                // For size 1 the value is parsed again as a ushort, replacing the TryConvertToUInt
                // result. So "1.5" or "70000" then fail, while "500" gives 500.
                if (isSizeValid && size == 1)
                {
                    isValueValid = ushort.TryParse(excelValueValue, out ushort valueu16);
                    value = valueu16;
                }

                // The blank test runs after parsing, so an all-blank record ends the sequence
                // instead of being yielded as invalid. A record that is only partly blank is still
                // yielded, with false flags for its blank cells.
                if (string.IsNullOrWhiteSpace(excelValueOpenID) && string.IsNullOrWhiteSpace(excelValueOpenIDSubIndex) && string.IsNullOrWhiteSpace(excelValueSize) && string.IsNullOrWhiteSpace(excelValueValue))
                {
                    yield break;
                }

                // The row number passed on is one-based, so index 4 is reported as row 5.
                yield return new Import2554RowData(rowNumber + 1, openID, isOpenIDValid, openIDSubIndex, isOpenIDSubIndexValid, size, isSizeValid, value, isValueValid);
                rowNumber += 2;
            }
        }

        private static bool TryConvertToUInt(string excelValue, out uint value)
        {
            // Any '.' or ',' makes the text a float, and a comma becomes a decimal point. "1,5"
            // and "1.5" both give 1.5, and "1,000" gives 1. Text that is not a number returns
            // false.
            if (excelValue.Contains('.') || excelValue.Contains(','))
            {
                excelValue = excelValue.Replace(',', '.');
                // The parsed float is not rounded to an integer. The value returned is whatever
                // UInt1 of the Union holds after Float1 is set.
                Union valueFloat = new Union();
                if (!float.TryParse(excelValue, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out float parsedFloat))
                {
                    value = 0;
                    return false;
                }
                valueFloat.Float1 = parsedFloat;

                value = valueFloat.UInt1;
                return true;
            }
            else
            {
                // Without a separator the text must be a plain unsigned integer, so text such as
                // "-5" or an empty cell returns false.
                return uint.TryParse(excelValue, out value);
            }
        }
    }

    /// <summary>
    /// Immutable result for one two-row record. RowIsValid is true only when all four field flags
    /// are true.
    /// </summary>
    public readonly struct Import2554RowData
    {
        public int RowNumber { get; }
        public bool RowIsValid { get; }
        public ushort OpenId { get; }
        public bool OpenIdIsValid { get; }
        public byte OpenIdSubIndex { get; }
        public bool OpenIdSubIndexIsValid { get; }
        public byte Size { get; }
        public bool SizeIsValid { get; }
        public uint Value { get; }
        public bool ValueIsValid { get; }

        public Import2554RowData(int rowNumber, ushort openId, bool openIdIsValid, byte openIdSubIndex, bool openIdSubIndexIsValid, byte size, bool sizeIsValid, uint value, bool valueIsValid)
        {
            // Math.Max keeps the reported row at 1 or above.
            RowNumber = Math.Max(1, rowNumber);
            RowIsValid = openIdIsValid & openIdSubIndexIsValid & sizeIsValid & valueIsValid;
            OpenId = openId;
            OpenIdIsValid = openIdIsValid;
            OpenIdSubIndex = openIdSubIndex;
            OpenIdSubIndexIsValid = openIdSubIndexIsValid;
            Size = size;
            SizeIsValid = sizeIsValid;
            Value = value;
            ValueIsValid = valueIsValid;
        }
    }
}
