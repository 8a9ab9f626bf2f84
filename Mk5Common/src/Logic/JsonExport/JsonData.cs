/*
 * Plain data classes give the shape of a JSON export document for System.Text.Json and hold no
 * logic of their own. JsonData is the root. It nests a Passport of metadata with its History
 * entries, lists of CommonData records that each hold FieldParameters, and string-keyed
 * dictionaries of counter, internal, check and function entries. A few properties carry attributes
 * that rename them to JSON keys containing spaces or a shorter Id, so editing those strings
 * changes the output keys.
 */
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace Mk5Common.Logic.JsonExport
{
    public class JsonData
    {
        public Passport MetaData { get; set; }
        public List<CommonData> SDO2000GeneralSettings { get; set; }
        public List<CommonData> SpecialAlarms { get; set; }
        /// <summary>
        /// IOConfig derives from CommonData, so each entry serializes the inherited SDO properties
        /// and Fields next to SensorName and the IO Module Name key.
        /// </summary>
        public List<IOConfig> IOConfig { get; set; }
        public Dictionary<string, List<CounterInfo>> CounterInfo { get; set; }
        public Dictionary<string, List<InternalData>> InternalData { get; set; }
        public List<ListingDefinitions> ListingDefinitions { get; set; }
        public List<BitCodingDefinitions> BitCodingDefinitions { get; set; }
        public Dictionary<string, Dictionary<string, string>> CheckArea { get; set; }
        public Dictionary<string, string> FunctionArea { get; set; }
    }
    public class Passport
    {
        /// <summary>
        /// The JSON key contains a space, so it cannot match any C# identifier, and without the
        /// attribute the key would be written as Cs5Name.
        /// </summary>
        [JsonPropertyName("CS5 Name")]
        public string Cs5Name { get; set; }
        public string DateLastChanged { get; set; }
        public string Model { get; set; }
        [JsonPropertyName("Serial Number")]
        public string SerialNumber { get; set; }
        public string ApplicationNumber { get; set; }
        public string ApplicationName { get; set; }
        public string DataBaseName { get; set; }
        public uint DataBaseEdition { get; set; }
        public string DataCoreNumber { get; set; }
        public string TextCoreNumber { get; set; }
        /// <summary>
        /// Because it is typed as object, serialization writes whatever runtime value is assigned,
        /// while deserialization yields a JsonElement rather than a specific type.
        /// </summary>
        public object Features { get; set; }
        public string DataBaseFileName { get; set; }
        public string OperatingSystemNumber { get; set; }
        public string WebApplicationNumber { get; set; }
        public List<HistoryLogData> History { get; set; }
    }
    public class HistoryLogData
    {
        public string Timestamp { get; set; }
        public string User { get; set; }
        public string Program { get; set; }
        public string ProgramVersion { get; set; }
        public string Comment { get; set; }
        public string FullComment { get; set; }
    }
    public class CommonData
    {
        public string SDODisplayname { get; set; }
        public string SDOname { get; set; }
        public int SDOversion { get; set; }
        public string SDOindex { get; set; }
        public int SDOOffset { get; set; }
        public int DataSetAttached { get; set; }
        /// <summary>
        /// Starts as an empty list, so fields can be added to a newly constructed record without a
        /// null check; IOConfig inherits this default.
        /// </summary>
        public List<FieldParameters> Fields { get; set; } = new List<FieldParameters>();
    }

    public class FieldParameters
    {
        public string ParameterName { get; set; }
        public string DisplayName { get; set; }
        public int SubIndex { get; set; }
        public int BitPosition { get; set; }
        public string UnitType { get; set; }
        public string Reference_Name { get; set; }
        public string Reference_Version { get; set; }
        public string Value { get; set; }
    }
    public class IOConfig : CommonData
    {
        public string SensorName { get; set; }
        [JsonPropertyName("IO Module Name")]
        public string IOModuleName { get; set; }
    }
    public class CounterInfo
    {
        [JsonPropertyName("Id")]
        public int CounterInfoId { get; set; }
        public string Status { get; set; }
        public int Mandatory { get; set; }
    }
    public class InternalData
    {
        [JsonPropertyName("Id")]
        public int IDataId { get; set; }
        public string Status { get; set; }
        public int Mandatory { get; set; }
    }

    public class ListingDefinitions
    {
        public string ListingName { get; set; } 
        public string ListingVersion { get; set; }
        /// <summary>
        /// Each element is its own dictionary from names to 64-bit values, so every listing field
        /// serializes as a separate JSON object.
        /// </summary>
        public List<Dictionary<string, long>> Fields { get; set; }
    }
    public class BitCodingDefinitions
    {
        public string BitCodingName { get; set; }
        public string BitCodingVersion { get; set; }
        /// <summary>
        /// Each value holds the text shown for the false and the true state of one bit.
        /// </summary>
        public Dictionary<string, BitsFields> BitCodingFields {  get; set; }
    }
    public class BitsFields
    {
        public string Name { get; set; }
        public string FalseValue { get; set; }
        public string TrueValue { get; set; }
    }
}
