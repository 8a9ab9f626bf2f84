/*
 * Builds info text for Sdo fields placed in groups of eight by GetDlAddress. A field at address 3
 * mod 8 is an ID field and shows the looked-up name. A field at address 7 mod 8 is a value field
 * and shows scale, unit and remark for the ID stored at its address minus 7 in the Sdo bytes.
 */
using telvedor.PF.Functions;
using System;

namespace telvedor.PF.Handlers.Sdo
{
    public class Sdo2900Handler : ISdoHandler
    {
        private ClsSdo sdo;
        private ICanParameterLookUp canSdoLookUp;

        public Sdo2900Handler(ClsSdo sdo, ICanParameterLookUp canSdoLookUp)
        {
            this.sdo = sdo;
            this.canSdoLookUp = canSdoLookUp;
        }

        public string GetInfoText(ClsVisPar visualparameter)
        {
            UInt16 canSdoIndex = 0;
            // The value must be a boxed UInt16. An ID field holding any other type falls through,
            // fails the value test (3 and 7 differ mod 8) and yields an empty string.
            if (IsCanOpenIdField(visualparameter) && visualparameter.Field.Value is UInt16)
            {
                canSdoIndex = (UInt16)visualparameter.Field.Value;
                return canSdoLookUp.GetName(canSdoIndex);
            }

            if (IsValueField(visualparameter))
            {
                canSdoIndex = GetRelatedCanOpenIdValue(visualparameter);

                // Non-empty parts are joined with trailing spaces: scale "0.1", unit "bar" and no
                // remark give "0.1 bar ". The lookup already hides a scale of 1 and a unit of "-".
                string result = "";
                string scale = canSdoLookUp.GetScale(canSdoIndex);
                if (!string.IsNullOrEmpty(scale))
                {
                    result += $"{scale} ";
                }
                string unit = canSdoLookUp.GetUnit(canSdoIndex);
                if (!string.IsNullOrEmpty(unit))
                {
                    result += $"{unit} ";
                }
                string remark = canSdoLookUp.GetRemark(canSdoIndex);
                if (!string.IsNullOrEmpty(remark))
                {
                    result += remark;
                }

                return result;
            }

            return string.Empty;
        }

        private bool IsCanOpenIdField(ClsVisPar canOpenField)
        {
            return ((canOpenField.VisInfoPar.ParamInfo.GetDlAddress() - 3) % 8) == 0;
        }

        private bool IsValueField(ClsVisPar valueField)
        {
            return ((valueField.VisInfoPar.ParamInfo.GetDlAddress() - 7) % 8) == 0;
        }

        private ushort GetRelatedCanOpenIdValue(ClsVisPar valueField)
        {
            Byte[] data = sdo.ToBytes();
            int addressOfID = valueField.VisInfoPar.ParamInfo.GetDlAddress() - 7;

            // Two bytes are needed at addressOfID; if the data is too short, ID 0 is used for the
            // lookups. For a value field at address 15, the ID comes from bytes 8 and 9, read in
            // machine byte order.
            if (data.Length <= addressOfID + 1)
            {
                return 0;
            }

            return BitConverter.ToUInt16(data, addressOfID);
        }
    }
}
