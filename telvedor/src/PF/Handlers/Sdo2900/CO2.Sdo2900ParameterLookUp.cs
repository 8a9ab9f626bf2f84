/*
 * Answers name, scale, unit and remark queries for a numeric index by searching Sdo2900Record rows
 * on CanSdoDec. The rows' FileHelpers attributes let them be read from a semicolon-separated file.
 */
using telvedor.PF.Functions;
using FileHelpers;
using System.Collections.Generic;
using System.Linq;

namespace telvedor.PF.Handlers.Sdo2900
{
    public class Sdo2900ParameterLookUp : ICanParameterLookUp
    {
        public Sdo2900ParameterLookUp(IEnumerable<Sdo2900Record> records)
        {
            this.records = records;
        }

        private IEnumerable<Sdo2900Record> records;

        public string GetName( int sdoIndex )
        {
            // FirstOrDefault scans the records on every call and takes the first match, so
            // duplicate CanSdoDec rows after the first are never seen. No match gives "".
            Sdo2900Record record = records.FirstOrDefault(r => r.CanSdoDec == sdoIndex);
            return record?.Description ?? "";
        }

        public string GetScale( int sdoIndex)
        {
            Sdo2900Record record = records.FirstOrDefault(r => r.CanSdoDec == sdoIndex);
            // A missing record and a null Scale both give "". The value is formatted with the
            // current culture, and a scale of exactly 1 also gives "".
            string result = record?.Scale.ToString() ?? "";
            if(result == "1")
            {
                result = string.Empty;
            }

            return result;
        }

        public string GetUnit( int sdoIndex)
        {
            Sdo2900Record record = records.FirstOrDefault(r => r.CanSdoDec == sdoIndex);
            string result = record?.Unit ?? "";
            if (result == "-")
            {
                result = string.Empty;
            }
            return result;
        }

        public string GetRemark( int sdoIndex)
        {
            Sdo2900Record record = records.FirstOrDefault(r => r.CanSdoDec == sdoIndex);
            return record?.Remark ?? "";
        }
    }

    /// <summary>
    /// Columns are split on ';' and mapped to the fields in declaration order, and the first line
    /// of the file is skipped.
    /// </summary>
    [DelimitedRecord(";")]
    [IgnoreFirst(1)]
    public class Sdo2900Record
    {
        public int Id;
        public string CanSdoHex;
        public int CanSdoDec;
        public string Description;
        public string Unit;
        public double? Scale;
        public string Remark = "";
    }
}
