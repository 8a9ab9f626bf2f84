using System;

namespace telvedor.Ixnera
{
    /// <summary>
    /// An SDO an application uses (general setting, special alarm or real-time data), named by SDO
    /// name and version and placed at an offset from the definition's index.
    /// </summary>
    public abstract class aClsAppDefFunction
    {
        public ClsDc5 Dc5;
        public string SdoName;
        public int SdoVersion;
        public int Offset;
        public string DispName;
        public string Folder;
        public bool IsKey;

        private ClsSdoDef sdoDef;
        /// <summary>
        /// A definition set here is kept; otherwise it is looked up in Dc5 by name and version on
        /// each access, and is null when Dc5 does not hold it.
        /// </summary>
        public ClsSdoDef SdoDef
        {
            get { return sdoDef ?? Dc5?.SdoDefs.FindSdoDef(SdoName, SdoVersion); }
            set { sdoDef = value; }
        }

        public string SdoIndex => SdoDef?.IndexAsString;
        public int SdoIndexValue => SdoDef.Index;
        /// <summary>
        /// Index plus offset, e.g. index 2601 with offset 2 gives 0x2603.
        /// </summary>
        public int SdoIndexWithOffsetValue => SdoDef.Index + Offset;
        /// <summary>
        /// SdoIndexWithOffsetValue as uppercase hex without leading zeros, the form IndexAsString
        /// uses ("2603").
        /// </summary>
        public string SdoIndexWithOffset => Convert.ToString(SdoIndexWithOffsetValue, 16).ToUpperInvariant();
    }
}
