/*
 * Parses two-row records from an Excel sheet. The first row gives the CANopen id, subindex and
 * size in columns 0 to 2, and the row below gives the value in column 0.
 * ConvertAndValidateImport2900Data checks its arguments and returns a lazy iterator that yields
 * one Import2900RowData per record, with a flag for each field. ReportInvalidRow lists the fields
 * that failed in a message box. Unlike Import2554Helper, the loop never stops at a blank record
 * and runs to the last row that has a value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace telvedor.Helpers
{
    public static class Import2900Helper
    {
        /// <summary>
        /// Returns an enumerator for each valid set of data in the excel file.
        /// </summary>
        public static IEnumerable<Import2900RowData> ConvertAndValidateImport2900Data(Common.ExcelReader excelReader, Ixnera.ClsListing validSizes)
        {
            // The checks are kept outside the iterator, so null arguments throw at once rather
            // than on first enumeration.
            if (excelReader == null)
            {
                throw new ArgumentNullException("excelReader");
            }

            if (validSizes == null)
            {
                throw new ArgumentNullException("validSizes");
            }

            return ConvertAndValidateImport2900DataInner(excelReader, validSizes);
        }

        public static void ReportInvalidRow(Import2900RowData invalidRow)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("There is invalid data in the Excel sheet on row ").Append(invalidRow.RowNumber).AppendLine();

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

            if (!invalidRow.ValueIsValid)
            {
                // The value is read from the row below the record, which is why RowNumber plus one
                // is reported.
                stringBuilder.AppendLine($"\t- invalid Value (on row {invalidRow.RowNumber + 1})");
            }

            MessageBox.Show(stringBuilder.ToString(), "Import Cancelled");
        }

        private static IEnumerable<Import2900RowData> ConvertAndValidateImport2900DataInner(Common.ExcelReader excelReader, Ixnera.ClsListing validSizes)
        {
            // The last row index is read once, before the loop. Records begin at indexes 0, 2, 4
            // and so on.
            int lastRowNumWithValue = excelReader.GetLastRowNumWithValue();
            for (int rowNumber = 0; rowNumber <= lastRowNumWithValue; rowNumber += 2)
            {
                string excelValueOpenID = excelReader.GetValue(rowNumber, 0);
                bool isOpenIDValid = ushort.TryParse(excelValueOpenID, out ushort openID);

                string excelValueOpenIDSubIndex = excelReader.GetValue(rowNumber, 1);
                bool isOpenIDSubIndexValid = byte.TryParse(excelValueOpenIDSubIndex, out byte openIDSubIndex);

                string excelValueSize = excelReader.GetValue(rowNumber, 2);
                // A size is valid only if the text parses as a byte and some item in validSizes
                // has that Nr.
                bool isSizeValid = byte.TryParse(excelValueSize, out byte size) && validSizes.Any(s => s.Nr == size);

                string excelValueValue = excelReader.GetValue(rowNumber + 1, 0);
                bool isValueValid = TryConvertToUInt(excelValueValue, out uint value);

                // Size 1 replaces the first value parse with a ushort parse. So "3.5" and "70000"
                // fail for size 1, while "1200" gives 1200.
                if (isSizeValid && size == 1)
                {
                    isValueValid = ushort.TryParse(excelValueValue, out ushort valuePhys);
                    value = valuePhys;
                }

                // A record with cells that do not parse is still yielded, with those flags false.
                // Row numbers are one-based, so index 2 is reported as row 3.
                yield return new Import2900RowData(rowNumber + 1, openID, isOpenIDValid, openIDSubIndex, isOpenIDSubIndexValid, size, isSizeValid, value, isValueValid);
            }
        }

        private static bool TryConvertToUInt(string excelValue, out uint value)
        {
            // A comma counts as a decimal point, so "2,5" and "2.5" both give 2.5. Unparsable text
            // such as "1.2.3" returns false.
            if (excelValue.Contains('.') || excelValue.Contains(','))
            {
                excelValue = excelValue.Replace(',', '.');
                Union valueFloat = new Union();
                if (!float.TryParse(excelValue, System.Globalization.NumberStyles.Float | System.Globalization.NumberStyles.AllowThousands, System.Globalization.CultureInfo.InvariantCulture, out float parsedFloat))
                {
                    value = 0;
                    return false;
                }

                // The float is not rounded. The value returned is whatever UInt1 holds after
                // Float1 is set.
                valueFloat.Float1 = parsedFloat;

                value = valueFloat.UInt1;
                return true;
            }
            else
            {
                // Without a separator the text must be an unsigned integer, so "-7" or an empty
                // cell returns false.
                return uint.TryParse(excelValue, out value);
            }
        }
    }

    /// <summary>
    /// Immutable result for one record. RowIsValid is true only if all four field flags are true.
    /// </summary>
    public readonly struct Import2900RowData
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

        public Import2900RowData(int rowNumber, ushort openId, bool openIdIsValid, byte openIdSubIndex, bool openIdSubIndexIsValid, byte size, bool sizeIsValid, uint value, bool valueIsValid)
        {
            // The reported row is never lower than 1.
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
