/*
 * Describes one parameter of an SDO definition: its name, its eParamType and its link to a listing
 * or bitcoding. From the type it derives the byte width, the value range and the classification
 * flags. Each instance points back to its parent ClsSdoDef, which gives it its address, the
 * sibling parameters used for name checks and the relation infos it prunes. Parameters are read
 * from and written to XML "p" nodes, and the optional attributes depend on the Dc5 format number.
 * ClsParamInfoList keeps a definition's parameters in order, so each item's byte offset is the sum
 * of the earlier widths, which row grouping and row swapping rely on.
 */
using telvedor.Common.Enums;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telvedor.Ixnera
{
  public class ClsParamInfo
  {
    #region --- Variables ---
    private string m_Name = "";     //Name (etikett of how you always want to call it)
    private eParamType m_Type;      //Type (see enumration)
    /// <summary>
    /// Set true by the Type and Name setters and by the first constructor; only the Changed setter
    /// clears it, as the XML constructor does.
    /// </summary>
    private bool m_Changed;
    #region --- Links ---
    private string m_Tag = "";     //Link to Listing or BitCoding. If not linked use empty string.
    #endregion
    #region --- Datapoints ---
    private const string DatapointIdAttribute = "datapointId";
    private const string DatapointAnalogValueTypeAttribute = "datapointAnalogValueType";
    private const string DatapointFormatAttribute = "datapointFormat";
    #endregion

    /// <summary>
    /// Written as the "Documentation" attribute; Courier is written as "HelpCourier" only when
    /// true.
    /// </summary>
    public strucHelp Documentation = new strucHelp { Text = "" };
    /// <summary>
    /// Written as "Docu_Intern", but ToXml writes an empty value instead when publishing.
    /// </summary>
    public string Documentation_intern = "";

    public int DatapointAnalogValueType { get; set; }
    public string DatapointAnalogValueTypeText { get; set; } = "";

    /// <summary>
    /// False for a newly created parameter, true for one loaded from XML.
    /// </summary>
    public bool SavedSDO;           //SDO of this discription was saved;

    /// <summary>
    /// Dc5, GetAddress, IsUnique and the LinkRequirement setter dereference this without a null
    /// check; the Name setter and GetVisInfo check it first.
    /// </summary>
    public ClsSdoDef SdoDef;        //The sdodef instance of the parent object
    public ClsDc5 Dc5 { get { return SdoDef.Dc5; } }

    private eLinkRequirement m_LinkRequirement = eLinkRequirement.Not_Required;

    #endregion

    #region --- Properties ---

    //Type Property
    public eParamType Type
    {
      get { return m_Type; }
      set
      {
        // Changing Type does not recheck the current name against the new type's range or
        // uniqueness rules.
        m_Type = value;
        m_Changed = true;
      }
    }

    //Name Property
    public string Name
    {
      get
      {
        // Empty types always report "Empty" and FA reports "Function Area", whatever m_Name holds.
        if (IsEmptyType)
          return "Empty";
        else if (Type == eParamType.FA)
          return "Function Area";
        else
          return m_Name;
      }
      set
      {
        // For fixed types a number too large for the type sets the name to "0" rather than keeping
        // the old value. Example: FixedU8 with "300" ends up as "0".
        if (IsFixed)
        {
          // Only text that parses as an integer is range checked; any other name goes straight to
          // the checks below.
          if (Int64.TryParse(value, out long value_int))
          {
            if (Type == eParamType.FixedU8 && value_int > 0xFF) { m_Name = "0"; return; }
            if (IsFixedCSI && value_int > 0xFFFF) { m_Name = "0"; return; }
            // This test sits inside IsFixed, so only fixed alarm and datapoint types reach the
            // 32-bit limit.
            if (IsAlarmOrDatapoint && value_int > 0xFFFFFFFF) { m_Name = "0"; return; }
          }
        }

        // Empty types always store an empty name, so the given value is dropped.
        if (IsEmptyType)
        {
          m_Name = "";
          return;
        }

        // An empty name, or a parameter without a parent, skips both duplicate checks.
        if (value != string.Empty && SdoDef != null)
        {
          // Alarm and datapoint names must be unique only among other alarm and datapoint
          // parameters; they never clash with ordinary parameter names.
          if (SdoDef.ParamInfos
            .Where(s => s != this)
            .Where(s => s.IsAlarmOrDatapoint)
            .Where(s => s.Name == value)
            .Count() > 0 && IsAlarmOrDatapoint)
          {
            MessageBox.Show("Name " + value + " is already used by another parameter");
            return;
          }

          foreach (ClsParamInfo Panel in SdoDef.ParamInfos)
          {
            // Ordinary names are compared with every non-empty sibling that is not an alarm or
            // datapoint.
            if (this != Panel && !Panel.IsEmptyType && !IsAlarmOrDatapoint && !Panel.IsAlarmOrDatapoint && Panel.Name == value)
            {
              // A name already held by a checkarea is rejected only when this parameter has the
              // same type, so a ca321 and a ca322 may share a name; only ca321 shows a message on
              // rejection.
              if (Panel.IsCA)
              {
                if (Type == Panel.Type)
                {
                  if (Type == eParamType.ca321) MessageBox.Show("Name " + value + " is already used by another checkarea");
                  return;
                }
              }
              else
              {
                MessageBox.Show("Name " + value + " is already used by another parameter");
                return;
              }
            }
          }
        }

        // Only reached when every check passed; a rejected name leaves m_Name and m_Changed
        // untouched.
        m_Name = value;
        m_Changed = true;
      }
    }

    public eLinkRequirement LinkRequirement
    {
      get
      {
        return m_LinkRequirement;
      }
      set
      {
        // Any value except Logic_Dependant drops the ClsRelInfoUnassLink entries that point at
        // this parameter's address, so unassociated link logic survives only for logic-dependent
        // parameters.
        if (value != eLinkRequirement.Logic_Dependant)
        {
          //remove all unassociated links
          for (int i = 0; i < SdoDef.RelationInfos.Count; i++)
          {
            if (SdoDef.RelationInfos[i] is ClsRelInfoUnassLink && ((ClsRelInfoUnassLink)SdoDef.RelationInfos[i]).Link == GetAddress())
            {
              // i-- makes the loop re-read the index the next entry moved into after RemoveAt.
              SdoDef.RelationInfos.RemoveAt(i--);
            }
          }
        }
        m_LinkRequirement = value;
      }
    }

    //Changed Property
    public bool Changed
    {
      get { return m_Changed; }
      set
      {
        // Setting true shows a message box and then stores the value anyway; setting false clears
        // the flag silently.
        if (value) MessageBox.Show("Needless to set a value as changed. I will set it automaticly.");
        m_Changed = value;
      }
    }

    public int DatapointId { get; set; }

    //Listing Property
    public ClsListing Listing
    {
      get
      {
        // Only selection-list types and enumeration datapoints use a listing; for other types
        // m_Tag may name a bitcoding, so null is returned.
        if (!(IsSL || (IsDataPoint && DatapointFormat == DatapointFormatType.Enumeration)))
          return null;

        // Returns the first listing whose NameAndVersion equals m_Tag, or null if none matches.
        foreach (ClsListing listing in Dc5.Listings.Items)
        {
          if (listing.NameAndVersion == m_Tag)
          {
            return listing;
          }
        }

        return null;
      }
      // Listing and BitCoding share m_Tag, so setting either one replaces the other's link.
      set { m_Tag = (value == null ? "" : value.NameAndVersion); }
    }

    //BitCoding Property
    public ClsBitCoding BitCoding
    {
      get
      {
        if (!(IsBC || (IsDataPoint && DatapointFormat == DatapointFormatType.BitEncoding)))
          return null;

        foreach (ClsBitCoding bitCoding in Dc5.BitCodings)
        {
          if (bitCoding.NameAndVersion == m_Tag)
          {
            // An unreleased match is still returned after the warning.
            if (!bitCoding.Released)
              MessageBox.Show("Parameter \"" + m_Name + "\" points to the unreleased bitcoding \"" + bitCoding.NameAndVersion + "\"!!!\n" + "This can be caused by a programming fault, or by the unreleasing of bitcodings.");
            return bitCoding;
          }
        }

        return null;
      }
      set { m_Tag = (value == null ? "" : value.NameAndVersion); }
    }

    public DatapointFormatType DatapointFormat { get; set; }

    public int Width
    {
      get
      {
        // Checks run 8, then 16, then 32 bit, so the first flag that matches decides; 0 means none
        // matched.
        if (Is8Bit)
          return 1;
        else if (Is16Bit)
          return 2;
        else if (Is32Bit)
          return 4;
        else
          return 0;
      }
    }

    public bool Is8Bit
    {
      // The width flags test the text of the enum member's name, so "Empty8" and "FixedU8" count
      // as 8-bit, and renaming or adding members changes the result.
      get { return Type.ToString().Contains("8"); }
    }

    public bool Is16Bit
    {
      get { return Type.ToString().Contains("16") || IsMPL || IsLink || IsOTI || IsCSI || IsFixedCSI || Type == eParamType.Text; }
    }

    public bool Is32Bit
    {
      get { return Type.ToString().Contains("32") || Type == eParamType.FA || Type == eParamType.IP || IsAlarmOrDatapoint; }
    }

    public bool IsSigned
    {
      // Signed means the type name starts with S, as in S8, S16sl and S32.
      get { return m_Type.ToString().ToUpperInvariant()[0] == 'S'; }
    }

    public bool IsEmptyType
    {
      // Matches Empty8, Empty16 and Empty32 by their names.
      get { return Type.ToString().ToLowerInvariant().Contains("empty"); }
    }

    public bool IsSL
    {
      // Tested on the lowercased type name, e.g. U8sl and S16sl.
      get { return Type.ToString().ToLowerInvariant().Contains("sl"); }
    }

    public bool IsBC
    {
      // Tested on the lowercased type name, e.g. U8bc and U32bc.
      get { return Type.ToString().ToLowerInvariant().Contains("bc"); }
    }

    public bool IsCA
    {
      get { return m_Type == eParamType.ca321 || m_Type == eParamType.ca322 || m_Type == eParamType.ca323 || m_Type == eParamType.ca324; }
    }

    public bool IsOTI
    {
      get { return Type == eParamType.OTI; }
    }

    public bool IsMPL
    {
      get { return Type == eParamType.MPL; }
    }

    public bool IsMPLink
    {
      get { return Type == eParamType.MPLink; }
    }

    public bool IsCSI
    {
      get { return Type == eParamType.CSI; }
    }

    public bool IsCSILink
    {
      get { return Type == eParamType.CSILink; }
    }

    public bool IsLink
    {
      get { return Type == eParamType.CSILink || Type == eParamType.MPLink || Type == eParamType.CounterLink || Type == eParamType.IDataLink; }
    }

    public bool IsFixedCSI
    {
      get { return Type == eParamType.Fixed_CSI || Type == eParamType.Fix_CSI_os; }
    }

    public bool IsAlarmOrDatapoint
    {
      get { return IsAlarmPoint || IsDataPoint; }
    }

    public bool IsAlarmPoint
    {
      get
      {
        return Type == eParamType.AlarmpointLinkOwner ||
          Type == eParamType.AlarmpointLinkConsumer ||
          Type == eParamType.AlarmpointFixedOwner ||
          Type == eParamType.AlarmpointFixedConsumer;
      }
    }

    public bool IsDataPoint
    {
      get
      {
        return Type == eParamType.DatapointLinkOwner ||
          Type == eParamType.DatapointLinkConsumer ||
          Type == eParamType.DatapointFixedOwner ||
          Type == eParamType.DatapointFixedConsumer;
      }
    }

    public bool IsFixedDatapoint
    {
      get { return Type == eParamType.DatapointFixedOwner || Type == eParamType.DatapointFixedConsumer || Type == eParamType.AlarmpointFixedOwner || Type == eParamType.AlarmpointFixedConsumer; }
    }

    public bool IsFixed
    {
      get { return IsFixedCSI || IsFixedDatapoint || Type == eParamType.FixedU8; }
    }

    public bool CanBeVisual
    {
      get
      {
        // ca321 is the only checkarea type that can be visual; OTI, MPL, CSI, empty, alarm and
        // datapoint types never can.
        return !(IsCA && Type != eParamType.ca321) && !IsOTI && !IsMPL && !IsEmptyType && !IsCSI && !IsAlarmOrDatapoint;
      }
    }

    public bool IsUnique
    {
      // Unlike the Name setter, this compares with every non-empty sibling, alarm and datapoint
      // ones included, with the same checkarea type exception.
      get
      {
        if (IsEmptyType)
        {
          return true;
        }

        foreach (ClsParamInfo Panel in SdoDef.ParamInfos)
        {
          if (this != Panel && !Panel.IsEmptyType)
          {
            if (Panel.Name == Name)
            {
              if (Panel.IsCA)
              {
                if (Type == Panel.Type)
                {
                  return false;
                }
              }
              else
              {
                return false;
              }
            }
          }
        }

        return true;
      }
    }

    public bool IsValid
    {
      // Empty types always count as valid, because Name returns "Empty" for them.
      get { return !string.IsNullOrEmpty(Name); }
    }

    public long MinValueOfType
    {
      get
      {
        // Any type not listed throws Core5Exception, so new eParamType members must be added here
        // and in MaxValueOfType.
        switch (Type)
        {
          case eParamType.S8: return -0x80;
          case eParamType.S8sl: return -0x80;
          case eParamType.U8: return 0;
          case eParamType.U8bc: return 0;
          case eParamType.U8sl: return 0;
          case eParamType.FixedU8: return 0;
          case eParamType.S16: return -0x8000;
          case eParamType.S16sl: return -0x8000;
          case eParamType.U16: return 0;
          case eParamType.U16bc: return 0;
          case eParamType.U16sl: return 0;
          case eParamType.MPLink: return 0;
          case eParamType.CSI: return 0;
          case eParamType.CSILink: return 0;
          case eParamType.Fixed_CSI: return 0;
          case eParamType.Fix_CSI_os: return 0;
          case eParamType.CounterLink: return 0;
          case eParamType.IDataLink: return 0;
          case eParamType.S32: return -0x80000000;
          case eParamType.U32: return 0;
          case eParamType.U32bc: return 0;
          case eParamType.IP: return 0;
          case eParamType.Empty8:
          case eParamType.Empty16:
          case eParamType.MPL:
          case eParamType.OTI:
          case eParamType.Empty32:
          case eParamType.ca321:
          case eParamType.ca322:
          case eParamType.ca323:
          case eParamType.ca324:
          case eParamType.FA:
          case eParamType.DatapointFixedOwner:
          case eParamType.DatapointFixedConsumer:
          case eParamType.DatapointLinkOwner:
          case eParamType.DatapointLinkConsumer:
          case eParamType.AlarmpointFixedOwner:
          case eParamType.AlarmpointFixedConsumer:
          case eParamType.AlarmpointLinkOwner:
          case eParamType.AlarmpointLinkConsumer:
          case eParamType.Text:
            return 0;
          default: throw new Core5Exception("ClsParamInfo -> MinValue: ParamType " + Type.ToString() + " not programmed");
        }
      }
    }

    public long MaxValueOfType
    {
      get
      {
        // Types without a numeric range, such as empty, checkarea, alarm and datapoint types,
        // return 0.
        switch (Type)
        {
          case eParamType.U8: return 0xFF;
          case eParamType.U8sl: return 0xFF;
          case eParamType.U8bc: return 0xFF;
          case eParamType.FixedU8: return 0xFF;
          case eParamType.S8: return 0x7F;
          case eParamType.S8sl: return 0x7F;
          case eParamType.S16: return 0x7FFF;
          case eParamType.S16sl: return 0x7FFF;
          case eParamType.U16: return 0xFFFF;
          case eParamType.U16sl: return 0xFFFF;
          case eParamType.U16bc: return 0xFFFF;
          case eParamType.MPL: return 0xFFFF;
          case eParamType.MPLink: return 0xFFFF;
          case eParamType.OTI: return 0xFFFF;
          case eParamType.CSI: return 0xFFFF;
          case eParamType.CSILink: return 0xFFFF;
          case eParamType.Fixed_CSI: return 0xFFFF;
          case eParamType.Fix_CSI_os: return 0xFFFF;
          case eParamType.CounterLink: return 0xFFFF;
          case eParamType.IDataLink: return 0xFFFF;
          case eParamType.S32: return 0x7FFFFFFF;
          case eParamType.U32: return 0xFFFFFFFF;
          case eParamType.U32bc: return 0xFFFFFFFF;
          case eParamType.IP: return 0xFFFFFFFF;
          case eParamType.Text: return 0xFFFF;
          case eParamType.FA: return 0xFFFFFFFF;
          case eParamType.Empty8:
          case eParamType.Empty16:
          case eParamType.Empty32:
          case eParamType.ca321:
          case eParamType.ca322:
          case eParamType.ca323:
          case eParamType.ca324:
          case eParamType.DatapointFixedOwner:
          case eParamType.DatapointFixedConsumer:
          case eParamType.DatapointLinkOwner:
          case eParamType.DatapointLinkConsumer:
          case eParamType.AlarmpointFixedOwner:
          case eParamType.AlarmpointFixedConsumer:
          case eParamType.AlarmpointLinkOwner:
          case eParamType.AlarmpointLinkConsumer:
            return 0;
          default: throw new Core5Exception("ClsParamInfo -> MaxValue: ParamType " + Type.ToString() + " not programmed");
        }
      }
    }
    #endregion

    #region --- Constructors and Destructors ---

    /// <summary>
    /// Type is set before the name so that IsEmptyType can blank it; m_Name is written directly,
    /// skipping the setter's range and duplicate checks.
    /// </summary>
    public ClsParamInfo(ClsSdoDef _SdoDef, string _Name, eParamType _Type)
    {
      SdoDef = _SdoDef;

      SavedSDO = false;

      Type = _Type;
      m_Name = _Name;
      if (IsEmptyType) m_Name = "";

      m_Changed = true;

      // The LinkRequirement setter scans SdoDef.RelationInfos, so this constructor needs a
      // non-null SdoDef.
      LinkRequirement = eLinkRequirement.Not_Required;
    }

    public ClsParamInfo(ClsSdoDef _SdoDef, XmlNode Node)
    {
      SdoDef = _SdoDef;

      // Spaces become underscores before a case-insensitive parse, e.g. "fixed csi" parses as
      // Fixed_CSI.
      Type = (eParamType)Enum.Parse(typeof(eParamType), Node.Attributes["type"].Value.Replace(" ", "_"), true);
      // Goes through the Name setter after Type is set, so its checks use the loaded type; a
      // rejected name leaves the name empty.
      Name = Node.Attributes["name"].Value;

      SavedSDO = true;
      // Clears the flag that the Type and Name setters raised; passing false shows no message.
      Changed = false;

      Documentation.Text = telvedor.Core5Funcs.getAttValue(Node, "Documentation");
      Documentation.Courier = telvedor.Core5Funcs.getAttValueBool(Node, "HelpCourier");
      Documentation_intern = telvedor.Core5Funcs.getAttValue(Node, "Docu_Intern");

      LinkRequirement = eLinkRequirement.Not_Required;
      XmlAttribute TMPA;
      // The attribute name matches the spelling ToXml writes, so changing one means changing the
      // other.
      if ((TMPA = Node.Attributes["MPLinkRequierement"]) != null)
        LinkRequirement = (eLinkRequirement)Enum.Parse(typeof(eLinkRequirement), TMPA.Value);

      if (Node.Attributes["Tag"] != null)
      {
        m_Tag = Node.Attributes["Tag"].Value;
      }
      else if (IsSL || IsBC)
      {
        // In older files the listing or bitcoding name was stored as the parameter name; it moves
        // into m_Tag, and the name is cleared for the user to enter again.
        m_Tag = Name;
        MessageBox.Show("Successfully imported old-type selectionlist / bitcoding: " + Name + "\n" + "Please give this selectionlist / bitcoding a valid name.");
        Name = "";
      }

      // A missing datapoint attribute leaves the default; a value that does not parse throws.
      if (Node.Attributes[DatapointFormatAttribute] != null)
        DatapointFormat = (DatapointFormatType)Enum.Parse(typeof(DatapointFormatType), Node.Attributes[DatapointFormatAttribute].Value);

      if (Node.Attributes[DatapointIdAttribute] != null)
        DatapointId = int.Parse(Node.Attributes[DatapointIdAttribute].Value);

      if (Node.Attributes[DatapointAnalogValueTypeAttribute] != null)
        DatapointAnalogValueType = int.Parse(Node.Attributes[DatapointAnalogValueTypeAttribute].Value);
    }

    #endregion

    #region --- SDO Generator Functions ---

    /// <summary>
    /// Dc5 formats below 7 write every optional attribute even when empty or at its default, while
    /// later formats leave them out; publish blanks Docu_Intern, and extraAttributes adds address
    /// and link details.
    /// </summary>
    internal XmlNode ToXml(XmlDocument xmlDocument, string nameSpace, bool publish, bool extraAttributes = false)
    {
      XmlNode node = xmlDocument.CreateNode(XmlNodeType.Element, "p", nameSpace);

      if (Documentation.Courier)
        telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "HelpCourier", Documentation.Courier.ToString());

      if (Dc5.Dc5_Format < 7 || !string.IsNullOrEmpty(Documentation.Text))
        telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "Documentation", Documentation.Text);

      if (Dc5.Dc5_Format < 7 || Documentation_intern != "")
        telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "Docu_Intern", publish ? "" : Documentation_intern);

      if (Dc5.Dc5_Format < 7 || !string.IsNullOrEmpty(m_Tag))
        telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "Tag", m_Tag);

      if (Dc5.Dc5_Format < 7 || LinkRequirement != eLinkRequirement.Not_Required)
        telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "MPLinkRequierement", LinkRequirement.ToString());

      telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "name", Name);

      // Formats below 7 have no IDataLink, so after a warning it is written as CounterLink.
      if (Dc5.Dc5_Format < 7 && Type == eParamType.IDataLink)
      {
        MessageBox.Show("IDatalink is not supported in Dc5 format lower than 7.\n\n" + SdoDef.Name + " will contain errors");
        telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "type", eParamType.CounterLink.ToString());
      }
      else
      {
        telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "type", Type.ToString());
      }

      // Datapoint attributes exist only from format 24; alarm points get only the id, and analog
      // datapoints also get the value type.
      if (IsAlarmOrDatapoint && Dc5.Dc5_Format >= 24)
      {
        telvedor.Core5Funcs.AppendAtt(xmlDocument, node, DatapointIdAttribute, DatapointId.ToString());
        if (IsDataPoint)
        {
          telvedor.Core5Funcs.AppendAtt(xmlDocument, node, DatapointFormatAttribute, DatapointFormat.ToString());
          if (DatapointFormat == DatapointFormatType.Analog)
            telvedor.Core5Funcs.AppendAtt(xmlDocument, node, DatapointAnalogValueTypeAttribute, DatapointAnalogValueType.ToString());
        }
      }

      if (extraAttributes)
        AddExtraSdoAttributes(xmlDocument, node);

      return node;
    }

    /// <summary>
    /// subIndex numbers the 4-byte groups of the DL address from 1, and bytePosition is the offset
    /// inside that group of a wide parameter's lowest DL byte; e.g. a 16-bit parameter at DL
    /// address 3 gives subIndex 1 and bytePosition (3 - 1) % 4 = 2.
    /// </summary>
    public void AddExtraSdoAttributes(XmlDocument xmlDocument, XmlNode node)
    {
      int dlAddress = GetDlAddress();
      int subIndex = (dlAddress / 4) + 1;
      telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "subIndex", $"{subIndex}");

      int bytePosition = ((Width > 1 ? (dlAddress - (Width - 1)) : dlAddress) % 4);
      telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "bytePosition", $"{bytePosition}");

      // Name and version are written only when the listing or bitcoding link resolves.
      if (IsSL || (IsDataPoint && DatapointFormat == DatapointFormatType.Enumeration))
      {
        if (Listing != null)
        {
          telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "ListingName", Listing.Name ?? "");
          telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "ListingVersion", $"{Listing.Version}");
        }
      }

      if (IsBC || (IsDataPoint && DatapointFormat == DatapointFormatType.BitEncoding))
      {
        if (BitCoding != null)
        {
          telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "BitCodingName", BitCoding.Name ?? "");
          telvedor.Core5Funcs.AppendAtt(xmlDocument, node, "BitCodingVersion", $"{BitCoding.Version}");
        }
      }
    }

    #endregion

    #region --- Functions ---
    public override string ToString()
    {
      return Name;
    }

    public int GetAddress()
    {
      // The parent computes the position; callers below treat -1 as not found.
      return SdoDef.GetParamInfoAddress(this);
    }

    /// <summary>
    /// Mirrors the byte order inside each 4-byte group: offsets 0, 1, 2 and 3 become 3, 2, 1 and 0,
    /// and 4 becomes 7; -1 is passed through unchanged.
    /// </summary>
    public int GetDlAddress()
    {
      int Address = GetAddress();

      if (Address == -1)
        return -1;
      else
        return Address + 3 - (Address % 4) * 2;
    }

    public string GetModbusReg(int _BaseReg)
    {
      int m_ParAdr = GetDlAddress();

      if (m_ParAdr == -1)
        return "ERROR";

      // Each register covers two DL bytes, so clearing bit 0 and halving gives the offset from
      // _BaseReg; e.g. DL address 5 gives _BaseReg + 2, and it is the HI byte because 5 is odd.
      string m_Folder = System.Convert.ToString(_BaseReg + (m_ParAdr & 0xFFFE) / 2);

      switch (Width)
      {
        case 1: return m_Folder + ((m_ParAdr % 2 == 0) ? " - LO byte" : " - HI byte");
        case 2: return m_Folder;
        case 4: return "Cannot be determined. " + Name + " is 32bit.";
        default: return "Unknown parameter width";
      }
    }

    [Obsolete]
    public string GetProfibusPos(int _BaseAddress)
    {
      int m_ParAdr = GetDlAddress();

      if (m_ParAdr == -1)
        return "ERROR";

      // Every 4 DL bytes form one register after _BaseAddress; e.g. an 8-bit parameter at DL
      // address 5 is in register _BaseAddress + 1 at byte B6.
      string _Return = "B2B3" + " : reg " + System.Convert.ToString(_BaseAddress + m_ParAdr / 4);

      switch (Width)
      {
        case 1: return _Return + " ==> B" + ((7 - m_ParAdr % 4)).ToString();
        case 2: return _Return + ((m_ParAdr % 4 == 3) ? " ==> B4B5-W1-" : " ==> B6B7-W2-");
        case 4: return _Return + " ==> B4B5B6B7-W1W2-";
        default: return "Unknown parameter width";
      }
    }
    public string GetProfibusReg(int _BaseAddress)
    {
      int m_ParAdr = GetDlAddress();

      if (m_ParAdr == -1)
        return "ERROR";

      return "Register " + System.Convert.ToString(_BaseAddress + m_ParAdr / 4) + " - B2B3";
    }
    public string GetProfibusByte(int _BaseAddress)
    {
      int m_ParAdr = GetDlAddress();

      if (m_ParAdr == -1)
        return "ERROR";

      // Same mapping as GetProfibusPos without the register text: W1 when the DL address is the
      // last of its group (address % 4 == 3), otherwise W2.
      switch (Width)
      {
        case 1: return "B" + ((7 - m_ParAdr % 4)).ToString();
        case 2: return ((m_ParAdr % 4 == 3) ? "B4B5(W1)" : "B6B7(W2)");
        case 4: return "B4B5B6B7(W1W2)";
        default: return "Unknown parameter width";
      }
    }

    public ClsVisInfoPar GetVisInfo()
    {
      // Returns null when there is no parent, or when the vis info at this address is not a
      // ClsVisInfoPar.
      if (SdoDef == null)
        return null;

      aClsVisInfo visInfo = SdoDef.GetVisInfo(GetAddress());

      if (visInfo is ClsVisInfoPar)
        return (ClsVisInfoPar)visInfo;

      return null;
    }


    public List<ClsRelInfoUnassLink> GetUnassLinkLogic()
    {
      // Collects in list order the unassociated links whose Link equals this parameter's address;
      // the list is empty if there are none.
      List<ClsRelInfoUnassLink> _Returns = new List<ClsRelInfoUnassLink>();

      int _Address = GetAddress();

      foreach (aClsRelInfo relInfo in SdoDef.RelationInfos)
      {
        if (relInfo is ClsRelInfoUnassLink && ((ClsRelInfoUnassLink)relInfo).Link == _Address)
        {
          _Returns.Add((ClsRelInfoUnassLink)relInfo);
        }
      }

      return _Returns;
    }
    #endregion

    #region --- Low Level Funcs ---
    public void SetMTag(string _m_Tag)
    {
      // Writes the tag directly, bypassing the Listing and BitCoding setters.
      m_Tag = _m_Tag;
    }
    #endregion
  }

  public class ClsParamInfoList : List<ClsParamInfo>
  {
    #region --- ReadOnly-Indexers ---
    public ClsParamInfo this[string _Name]
    {
      // Returns the first item whose Name matches, or null; through the Name getter, empty types
      // match "Empty" and FA matches "Function Area".
      get
      {
        foreach (ClsParamInfo info in this)
          if (info.Name == _Name) return info;

        return null;
      }
    }
    #endregion

    #region --- Functions ---
    public List<List<ClsParamInfo>> GetSubIndexes()
    {
      // Groups items into 4-byte rows by running byte offset, starting a new row only when the
      // offset is an exact multiple of 4; Insert(0) stores each row in reverse, e.g. U8, U8, U16
      // form one row listed as U16, U8, U8.
      int NowIndex = 0;
      List<List<ClsParamInfo>> Returns = new List<List<ClsParamInfo>>();
      List<ClsParamInfo> Info = null;

      foreach (ClsParamInfo Panel in this)
      {
        if (NowIndex % 4 == 0)
        {
          Info = new List<ClsParamInfo>();
          Returns.Add(Info);
        }
        Info.Insert(0, Panel);
        NowIndex += Panel.Width;
      }

      return Returns;
    }

    //change place to two rows
    public void SwitchRows(int _Row1, int _Row2)
    {
      // A row is 4 bytes, taken from each item's byte offset. firstRowIndex and secondRowIndex are
      // the list indexes of the first item in each row.
      List<ClsParamInfo> first = new List<ClsParamInfo>();
      List<ClsParamInfo> second = new List<ClsParamInfo>();

      int row1, row2, firstRowIndex, secondRowIndex, listIndex, i;
      // Ordering the rows makes row1 the earlier one, which the removal order below relies on.
      row1 = Math.Min(_Row1, _Row2);
      row2 = Math.Max(_Row1, _Row2);

      firstRowIndex = secondRowIndex = -1;
      listIndex = 0;
      i = 0;

      // An item's row is its byte offset divided by 4; the parent's vis and relation info at that
      // offset is removed for both rows.
      foreach (ClsParamInfo item in this)
      {
        if (row1 == Convert.ToInt32(i / 4))
        {
          first.Add(item);
          item.SdoDef.RemoveVisAndRelInfo(i);
          if (firstRowIndex == -1) firstRowIndex = listIndex;
        }

        if (row2 == Convert.ToInt32(i / 4))
        {
          second.Add(item);
          item.SdoDef.RemoveVisAndRelInfo(i);
          if (secondRowIndex == -1) secondRowIndex = listIndex;
        }
        listIndex++;
        i += item.Width;
      }

      // The later row is removed first so firstRowIndex still points at the right place.
      for (int ii = 0; ii < second.Count; ii++) RemoveAt(secondRowIndex);
      for (int ii = 0; ii < first.Count; ii++) RemoveAt(firstRowIndex);


      foreach (ClsParamInfo item in second)
      {
        // The later row's items go in where the earlier row began.
        Insert(firstRowIndex, item);
        firstRowIndex++;
      }

      foreach (ClsParamInfo item in first)
      {
        // Once the earlier row changes its item count, the later row's start moves by second.Count
        // - first.Count; e.g. swapping a 2-item row with a 4-item row puts the later row 2 places
        // further on.
        Insert(secondRowIndex + second.Count - first.Count, item);
        secondRowIndex++;
      }
    }
    #endregion
  }
}
