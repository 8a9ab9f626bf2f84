/*
 * Plain data classes that map a JSON export through System.Text.Json attribute names. An
 * ExportData root carries a name, a passport string, metadata and a list of OdRecord entries, and
 * each OdRecord holds its own list of ParameterRecord entries. The classes hold no logic. Every
 * JSON key is fixed by JsonPropertyName, so renaming a C# property leaves the JSON unchanged,
 * while changing an attribute string changes the format.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;

namespace telvedor;
public class ExportData
{
    [JsonPropertyName("can_attributes")]
    public List<OdRecord>? CanAttributes { get; set; }

    [JsonPropertyName("passport")]
    public string Passport { get; set; }

    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("meta_data")]
    public MetaData? MetaData { get; set; }
}

public class MetaData
{
    [JsonPropertyName("version")]
    public Version? Version { get; set; }

    /// <summary>
    /// Not nullable, so a document without datetime leaves CreatedOn at DateTime.MinValue after
    /// deserialization.
    /// </summary>
    [JsonPropertyName("datetime")]
    public DateTime CreatedOn { get; set; }
}

public class OdRecord
{
    [JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonPropertyName("released_by")]
    public string ReleasedBy { get; set; }

    [JsonPropertyName("released_on")]
    public DateTime? ReleasedOn { get; set; }

    /// <summary>
    /// A ushort, so index and subindex values are limited to 0 through 65535.
    /// </summary>
    [JsonPropertyName("index")]
    public ushort Index { get; set; }

    [JsonPropertyName("index_version")]
    public int IndexVersion { get; set; }

    [JsonPropertyName("subindex")]
    public ushort SubIndex { get; set; }

    [JsonPropertyName("value")]
    public uint Value { get; set; }

    [JsonPropertyName("parameters")]
    public List<ParameterRecord>? Parameters { get; set; }
}

public class ParameterRecord
{
    [JsonPropertyName("data_name")]
    public string Name { get; set; }

    [JsonPropertyName("data_tooltip")]
    public string? ToolTip { get; set; }

    [JsonPropertyName("data_offset")]
    public int Offset { get; set; }

    [JsonPropertyName("data_type")]
    public string Type { get; set; }

    [JsonPropertyName("data_bits")]
    public ushort Bits { get; set; }

    /// <summary>
    /// Nullable longs, so an absent or null value, min, max or default can be told apart from zero.
    /// </summary>
    [JsonPropertyName("data_value")]
    public long? Value { get; set; }

    [JsonPropertyName("data_min")]
    public long? Min { get; set; }

    [JsonPropertyName("data_max")]
    public long? Max { get; set; }

    [JsonPropertyName("data_default")]
    public long? Default { get; set; }
    
    [JsonPropertyName("data_unit_type")]
    public string UnitType { get; set; }

    [JsonPropertyName("data_access")]
    public string Access { get; set; }

    [JsonPropertyName("data_access_property")]
    public string AccessProperty { get; set; }

    /// <summary>
    /// JSON object keys are strings, so each int key travels as its digits; for example, the key 3
    /// is written as "3".
    /// </summary>
    [JsonPropertyName("data_enum")]
    public Dictionary<int, string> Enum { get; set; }

    [JsonPropertyName("data_enum_description")]
    public string EnumDescription { get; set; }
}
