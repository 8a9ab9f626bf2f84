/*
 * Models the parts an application definition refers to in a shared ClsDc5 (counters, images, Mk5
 * texts, function-area bits and percentage groups) and converts each between XML and objects. Most
 * entry types keep only a key: an Mpl number, an image Id, a type/sequence/font triple or a group
 * name. They resolve the full definition from the ClsDc5 each time a property is read, so lookups
 * follow its current contents and can yield null. Each list type builds its entries from an XML
 * node's children and writes them back through matching ToXml methods, and several writers omit
 * default-valued attributes when Dc5_Format is 7 or higher. The image and text lists can also be
 * rebuilt from CIC and CTC constant files, whose rows must be numbered in order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml;

namespace telvedor.Ixnera {

  /// <summary>
  /// Links an application to one counter by Mpl and, optionally, to a percentage group by name,
  /// with per-application key and realtime-edit flags.
  /// </summary>
  public class ClsAppCounter {

    public ushort Mpl;
    public string PercentageGroupName;
    public bool IsKey;
    /// <summary>
    /// Shared definitions store used to resolve Counter and PercentageGroup on every read.
    /// </summary>
    private readonly ClsDc5 dc5;

    public ClsCounterDef Counter {
      get {
        return dc5.Counters.GetCounter(Mpl);
      }
    }

    public ClsPercentageGroup PercentageGroup {
      get {
        // Returns the first group whose Group equals PercentageGroupName exactly; List.Find
        // returns null when no group matches.
        return dc5.PercentageGroups.Find(delegate (ClsPercentageGroup percentageGroup) {
          return percentageGroup.Group == PercentageGroupName;
        });
      }
    }

    /// <summary>
    /// Starts true for counters built in code; the XML constructor overwrites it with the stored
    /// attribute.
    /// </summary>
    public bool RTEdit = true;

    public ClsAppCounter(ClsDc5 dc5) {
      this.dc5 = dc5;
    }

    /// <summary>
    /// Reads the Mpl, sPercentageGroup, Key and RTEdit attributes; the Mpl integer is narrowed to
    /// ushort by a cast.
    /// </summary>
    public ClsAppCounter(XmlNode node, ClsDc5 dc5)
      : this(dc5) {
      Mpl = (ushort)Core5Funcs.getAttValueInt(node, "Mpl");
      PercentageGroupName = Core5Funcs.getAttValue(node, "sPercentageGroup");
      IsKey = Core5Funcs.getAttValueBool(node, "Key");
      RTEdit = Core5Funcs.getAttValueBool(node, "RTEdit");
    }

    internal XmlNode ToXml(XmlDocument xmlDoc1, string nameSpace) {
      XmlNode node = xmlDoc1.CreateNode(XmlNodeType.Element, "AppCounter", nameSpace);

      Core5Funcs.AppendAtt(xmlDoc1, node, "Mpl", Mpl.ToString());

      // From format 7 on, an empty group name, a false RTEdit and a false Key are left out; older
      // formats always write all three attributes.
      if (dc5.Dc5_Format < 7 || !string.IsNullOrEmpty(PercentageGroupName)) {
        Core5Funcs.AppendAtt(xmlDoc1, node, "sPercentageGroup", PercentageGroupName);
      }

      if (dc5.Dc5_Format < 7 || RTEdit) {
        Core5Funcs.AppendAtt(xmlDoc1, node, "RTEdit", RTEdit.ToString());
      }

      if (dc5.Dc5_Format < 7 || IsKey) {
        Core5Funcs.AppendAtt(xmlDoc1, node, "Key", IsKey.ToString());
      }
      return node;
    }

    /// <summary>
    /// Joins the counter and group descriptions with " %%% "; either side stays empty when its
    /// lookup returns null, and each property is resolved twice here.
    /// </summary>
    public override string ToString() {
      string pctGroup = string.Empty;
      string counter = string.Empty;

      if (Counter != null) {
        counter = Counter.ToString();
      }
      if (PercentageGroup != null) {
        pctGroup = PercentageGroup.ToString();
      }

      return counter + " %%% " + pctGroup;
    }
  }

  /// <summary>
  /// Ordered list of an application's counters.
  /// </summary>
  public class ClsAppDefCounters : List2<ClsAppCounter> {

    public ClsAppDefCounters() {
    }
    /// <summary>
    /// A null node yields an empty list; otherwise each child node becomes one ClsAppCounter, with
    /// no duplicate check on Mpl.
    /// </summary>
    public ClsAppDefCounters(XmlNode node, ClsDc5 dc5) {
      if (node == null) return;
      foreach (XmlNode n in node.ChildNodes) {
        Add(new ClsAppCounter(n, dc5));
      }
    }

    internal XmlNode ToXml(XmlDocument xmlDoc1, string nameSpace) {
      // The wrapper element is named "Group", while each entry inside it is an "AppCounter"
      // element.
      XmlNode node_AppCounters = xmlDoc1.CreateNode(XmlNodeType.Element, "Group", nameSpace);
      foreach (ClsAppCounter val in this) {
        node_AppCounters.AppendChild(val.ToXml(xmlDoc1, nameSpace));
      }
      return node_AppCounters;
    }

    /// <summary>
    /// Builds one line per counter from its English COUNT text in tc5 for the given text type,
    /// falling back to the Mpl number, then appends {key}, {Realtime edit} and the group name.
    /// Example: Mpl 12 with no text, key set, RTEdit on and group "A" gives "12{key}{Realtime
    /// edit}A". The final newline is trimmed, and an empty list returns an empty string.
    /// </summary>
    public string ToString(sql.ClsTc5 tc5, sql.eTextType textType) {
      if (tc5 == null) { throw new ArgumentNullException("tc5"); }

      string strRes = string.Empty;
      foreach (ClsAppCounter appCounter in this) {
        telvedor.sql.ClsText text = tc5.Texts(textType)["EN", "COUNT", (int)appCounter.Mpl, 1, true];

        strRes += (text == null ? appCounter.Mpl.ToString() :
          text.Text)
          + (appCounter.IsKey ? "{key}" : string.Empty)
          + (appCounter.RTEdit ? "{Realtime edit}" : string.Empty)
          + appCounter.PercentageGroupName + "\n";
      }
      return strRes.TrimEnd(new char[] { '\n' });
    }

    /// <summary>
    /// Linear search returning the first entry with this Mpl, or null.
    /// </summary>
    public ClsAppCounter GetCounter(ushort mplNr) {
      foreach (ClsAppCounter c in this) {
        if (c.Mpl == mplNr) {
          return c;
        }
      }
      return null;
    }

    /// <summary>
    /// Get the position of Module Hours counter in this Application
    /// </summary>
    public int GetModuleHoursPosition() {
      // Returns the index of the first entry whose Mpl is 2703, or -1 when none matches.
      for (int i = 0; i < Count; i++) {
        if (this[i].Mpl == 2703) return i;
      }
      return -1;
    }
  }


  /// <summary>
  /// Reference from an application to an image definition by Id.
  /// </summary>
  public class ClsAppDefImage {

    public string Id;

    private readonly ClsDc5 Dc5;

    /// <summary>
    /// Gets if the Image property is still linked with correct imag.
    /// Otherwise image is nolonger defined in <see cref="ClsDc5.Images"/> 
    /// and function should return null.
    /// </summary>
    public ClsImageDef Image {
      get {
        // Scans Dc5.Images on each read and returns the first definition with an equal Id.
        foreach (ClsImageDef image in Dc5.Images) {
          if (image.Id == Id) {
            return image;
          }
        }
        return null;
      }
    }
    public ClsAppDefImage(ClsDc5 dc5, string id) {
      Dc5 = dc5;
      Id = id;
    }

    /// <summary>
    /// Requires an Id attribute on the node; its value is taken as is.
    /// </summary>
    public ClsAppDefImage(ClsDc5 dc5, XmlNode node)
      : this(dc5, node.Attributes["Id"].Value) {
    }

    internal XmlNode ToXml(XmlDocument xmlDoc, string nameSpace) {
      XmlNode node_Image = xmlDoc.CreateNode(XmlNodeType.Element, "Image", nameSpace);

      XmlAttribute xmlAttribute1 = xmlDoc.CreateAttribute("Id");
      xmlAttribute1.Value = Id;
      node_Image.Attributes.Append(xmlAttribute1);

      return node_Image;
    }

    public override string ToString() {
      return Id;
    }
  }

  /// <summary>
  /// Ordered image list of an application; its Add rejects null and duplicate Ids, and in a CIC
  /// file each image's number is its index plus one.
  /// </summary>
  public class ClsAppDefImageList : List<ClsAppDefImage> {

    private readonly ClsDc5 Dc5;
    public ClsAppDefImageList(ClsDc5 dc5) {
      Dc5 = dc5;
    }

    /// <summary>
    /// Entries go through the duplicate-checking Add before Dc5 is assigned; that Add does not use
    /// Dc5.
    /// </summary>
    internal ClsAppDefImageList(ClsDc5 dc5, XmlNode node) {
      foreach (XmlNode n in node.ChildNodes) {
        Add(new ClsAppDefImage(dc5, n));
      }
      Dc5 = dc5;
    }

    internal XmlNode ToXml(XmlDocument xmlDoc, string nameSpace) {
      XmlNode node_Images = xmlDoc.CreateNode(XmlNodeType.Element, "Images", nameSpace);
      foreach (ClsAppDefImage val in this) {
        node_Images.AppendChild(val.ToXml(xmlDoc, nameSpace));
      }
      return node_Images;
    }

    /// <summary>
    /// Resolves each reference in order, so the result has one entry per reference and holds null
    /// where an Id has no matching image.
    /// </summary>
    public List<ClsImageDef> MakeList() {
      List<ClsImageDef> lst = new List<ClsImageDef>();
      foreach (ClsAppDefImage val in this) {
        lst.Add(val.Image);
      }

      return lst;
    }

    /// <summary>
    /// Replaces the list with the images declared in a CIC constant file. Each row is trimmed of
    /// spaces, carriage returns and semicolons. Reading stops at END_VAR, verification and header
    /// rows are skipped, and rows that do not split into exactly two parts at '=' are ignored.
    /// Example: "cIID_Logo : INT := 3;" splits into "cIID_Logo : INT :" and " 3", giving image Id
    /// "Logo" and order "3", which must equal Count after the add.
    /// </summary>
    public void LoadCIC(string fileName) {
      Clear();

      string[] rows = File.ReadAllText(fileName).Split(new char[] { '\n' });
      foreach (string s in rows) {
        string row = s.Trim(new char[] { ' ', '\r', ';' });
        if (row == "END_VAR") {
          break;
        }
        if (row.StartsWith("cVERIFY_IID")) continue;
        if (row == "VAR_GLOBAL CONSTANT") continue;

        string[] cicRow = row.Split(new char[] { '=' });
        if (cicRow.Length != 2) {
          continue;
        }
        string order = cicRow[1].Split(new char[] { ';' })[0].Trim(new char[] { ' ', '\t' });

        string[] nameParts = cicRow[0].Split(new char[] { ':' })[0].Trim(new char[] { ' ', '\t' }).Split(new char[] { '_' });
        // The name before ':' must be cIID plus exactly one '_'-separated part, so an Id
        // containing '_' is reported as a strange row and skipped.
        if (nameParts.Length != 2 || nameParts[0] != "cIID") {
          MessageBox.Show("Strange row in CIC: " + s);
        } else {
          string imageId = nameParts[1];
          Add(new ClsAppDefImage(Dc5, imageId));
          // The order number must equal the new Count, so rows must be numbered 1, 2, 3 in
          // sequence; a duplicate dropped by Add leaves Count unchanged and also fails here. Any
          // mismatch clears every image loaded so far, logs the failure and stops.
          if (order != Count.ToString()) {
            MessageBox.Show("The images in the cic are not ordered right.\nStopped at image " + row, "Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            Clear();
            Dc5.History.Log("Failed to Import cic file and screwed up all images in application '" + Dc5.Apps.Curr.FileName);
            return;
          }
        }
      }
    }

    /// <summary>
    /// Hides List.Add, so the check applies only to calls made through this type; a duplicate Id
    /// shows a message and is dropped.
    /// </summary>
    public new void Add(ClsAppDefImage newImage) {
      if (newImage == null) {
        throw new ArgumentNullException("newImage");
      }
      foreach (ClsAppDefImage image in this) {
        if (newImage.Id == image.Id) {
          MessageBox.Show("Image is defined twice: " + newImage.Id + "\nI will skip the secondary definition of this image");
          return;
        }
      }
      //else:
      base.Add(newImage);
    }

    /// <summary>
    /// Index of the first image with this Id, or -1.
    /// </summary>
    public int IndexOf(string imageId) {
      for (int j = 0; j < Count; j++) {
        if (this[j].Id == imageId) {
          return j;
        }
      }
      return -1;
    }
  }

  /// <summary>
  /// Ordered list of function-area bit names, stored as Bit elements with a Name attribute.
  /// </summary>
  public class ClsAppDefFunctionArea : List2<string> {

    /// <summary>
    /// Every child must carry a Name attribute; its value is added without a duplicate check.
    /// </summary>
    public ClsAppDefFunctionArea(XmlNode Node) {
      foreach (XmlNode node in Node.ChildNodes) {
        Add(node.Attributes["Name"].Value);
      }
    }

    public ClsAppDefFunctionArea() {
    }
    internal XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace) {
      XmlNode node_FunctionArea = xmlDoc1.CreateNode(XmlNodeType.Element, "FunctionArea", NameSpace);
      for (int i = 0; i < Count; i++) {

        XmlNode node_Bit = xmlDoc1.CreateNode(XmlNodeType.Element, "Bit", NameSpace);
        XmlAttribute xmlAttribute2 = xmlDoc1.CreateAttribute("Name");
        xmlAttribute2.Value = this[i];
        node_Bit.Attributes.Append(xmlAttribute2);

        node_FunctionArea.AppendChild(node_Bit);
      }
      return node_FunctionArea;
    }

    /// <summary>
    /// One name per line with the trailing newline trimmed; an empty list gives an empty string.
    /// </summary>
    public override string ToString() {
      string result = "";
      foreach (string funcAreaBit in this) {
        result += funcAreaBit + "\n";
      }
      return result.TrimEnd(new char[] { '\n' });
    }
  }

  /// <summary>
  /// Reference to an Mk5 text definition by type, sequence number and font size.
  /// </summary>
  public class ClsAppDefText {

    /// <summary>
    /// First text resource format of each controller type that holds the SPM input and the
    /// stepper motor output text blocks.
    /// </summary>
    public static class eTextResformat {
      public const PF.Mk5_Source.eTextResFormat Mk5_SPMInputs = PF.Mk5_Source.eTextResFormat.TRF_03;
      public const PF.Mk5_Source.eTextResFormat Mk5_StepperMotorOutput = PF.Mk5_Source.eTextResFormat.TRF_04;
      public const PF.Mk5_Source.eTextResFormat Mk5s_SPMInputs = PF.Mk5_Source.eTextResFormat.TRF_00;
      public const PF.Mk5_Source.eTextResFormat Mk5s_StepperMotorOutput = PF.Mk5_Source.eTextResFormat.TRF_01;
    }

    public string Type;
    public int Seq;
    public byte FontSize;

    private readonly ClsDc5 Dc5;
    /// <summary>
    /// Resolved from Dc5.Mk5Texts on each read, using the same three keys.
    /// </summary>
    public ClsMk5TextDef Text {
      get {
        return Dc5.Mk5Texts[Type, Seq, FontSize];
      }
    }

    public ClsAppDefText(ClsDc5 dc5, string type, int seq, byte fontSize) {
      Type = type;
      Seq = seq;
      FontSize = fontSize;
      Dc5 = dc5;
    }

    /// <summary>
    /// Type and Seq attributes are required, and Seq is parsed with the invariant culture. A
    /// FontSize of 0 is read as 1, the value ToXml leaves out from format 7 on.
    /// </summary>
    internal ClsAppDefText(ClsDc5 dc5, XmlNode node) {
      Dc5 = dc5;
      Type = node.Attributes["Type"].Value;
      Seq = Convert.ToInt32(node.Attributes["Seq"].Value, System.Globalization.CultureInfo.InvariantCulture);

      FontSize = (byte)Core5Funcs.getAttValueInt(node, "FontSize");
      if (FontSize == 0) {
        FontSize = 1;
      }
    }

    internal XmlNode ToXml(XmlDocument xmlDoc, string nameSpace) {
      XmlNode node_Text = xmlDoc.CreateNode(XmlNodeType.Element, "t", nameSpace);

      Core5Funcs.AppendAtt(xmlDoc, node_Text, "Type", Type);
      Core5Funcs.AppendAtt(xmlDoc, node_Text, "Seq", Seq.ToString());
      if (Dc5.Dc5_Format < 7 || FontSize != 1) {
        Core5Funcs.AppendAtt(xmlDoc, node_Text, "FontSize", FontSize.ToString());
      }
      return node_Text;
    }

    public override string ToString() {
      // Example: type MENU, Seq 4 and font 1 give "MENU - Seq4 - font1".
      return string.Format("{0} - Seq{1} - font{2}", Type, Seq, FontSize);
    }
  }

  /// <summary>
  /// Ordered text list of an application; Add keeps entries unique on the type, Seq and FontSize
  /// triple.
  /// </summary>
  public class ClsAppDefTextList : List<ClsAppDefText> {

    private readonly ClsDc5 Dc5;

    /// <summary>
    /// Linear search on all three keys; returns the first match or null.
    /// </summary>
    public ClsAppDefText this[string type, int seq, byte fontSize] {
      get {
        foreach (ClsAppDefText text in this) {
          if (text.Seq == seq && text.Type == type && text.FontSize == fontSize) {
            return text;
          }
        }
        return null;
      }
    }

    public ClsAppDefTextList(ClsDc5 dc5) {
      Dc5 = dc5;
    }

    internal ClsAppDefTextList(ClsDc5 dc5, XmlNode node) {
      foreach (XmlNode n in node.ChildNodes) {
        Add(new ClsAppDefText(dc5, n));
      }
      Dc5 = dc5;
    }

    internal XmlNode ToXml(XmlDocument xmlDoc, string nameSpace) {
      XmlNode node_Texts = xmlDoc.CreateNode(XmlNodeType.Element, "Texts", nameSpace);
      foreach (ClsAppDefText val in this) {
        node_Texts.AppendChild(val.ToXml(xmlDoc, nameSpace));
      }
      return node_Texts;
    }

    /// <summary>
    /// One resolved definition per entry, in list order, including whatever Mk5Texts returns for
    /// unresolved entries.
    /// </summary>
    public List<ClsMk5TextDef> MakeList() {
      List<ClsMk5TextDef> mk5texts = new List<ClsMk5TextDef>();
      foreach (ClsAppDefText appText in this) {
        mk5texts.Add(appText.Text);
      }
      return mk5texts;
    }

    /// <summary>
    /// Replaces the list with the texts declared in a CTC constant file, using the same row
    /// filtering and ordering rule as LoadCIC. The name before ':' must split on '_' into exactly
    /// four parts: cTID, type, sequence, and a font part whose first character is dropped. Example:
    /// "cTID_MENU_12_F1 : INT := 5;" gives type MENU, Seq 12, font 1 and order 5.
    /// </summary>
    public void LoadCTC(string fileName) {
      Clear();

      string[] rows = File.ReadAllText(fileName).Split(new char[] { '\n' });
      foreach (string s in rows) {
        string row = s.Trim(new char[] { ' ', '\r', ';' });
        if (row == "END_VAR") {
          break;
        }
        if (row.StartsWith("cVERIFY_TID")) continue;
        if (row == "VAR_GLOBAL CONSTANT") continue;

        string[] ctcRow = row.Split(new char[] { '=' });
        if (ctcRow.Length != 2) {
          continue;
        }
        string order = ctcRow[1].Split(new char[] { ';' })[0].Trim(new char[] { ' ', '\t' });

        string[] nameParts = ctcRow[0].Split(new char[] { ':' })[0].Trim(new char[] { ' ', '\t' }).Split(new char[] { '_' });
        if (nameParts.Length != 4 || nameParts[0] != "cTID") {
          MessageBox.Show("Strange row in CTC: " + s);
        } else {
          bool intOK = true;
          string type = nameParts[1];
          int seq;
          // Both parses must succeed; a failed row is reported and skipped without touching the
          // list.
          intOK = Int32.TryParse(nameParts[2], out seq) && intOK;
          byte font;
          intOK = Byte.TryParse(nameParts[3].Substring(1, nameParts[3].Length - 1), out font) && intOK;
          if (!intOK) {
            MessageBox.Show("Error with interpreting line:\n" + row);
            continue;
          }
          Add(new ClsAppDefText(Dc5, type, seq, font));
          // A failed order check clears every text loaded so far, logs the failure and stops.
          if (order != Count.ToString()) {
            MessageBox.Show("The texts in the ctc are not ordered right.\nStopped at text " + row, "Failed", MessageBoxButtons.OK, MessageBoxIcon.Hand);
            Clear();
            Dc5.History.Log("Failed to Import ctc file and screwed up all texts in application " + Dc5.Apps.Curr.FileName);
            return;
          }
        }
      }
    }

    /// <summary>
    /// Hides List.Add; null throws, and an existing triple is reported and skipped, leaving Count
    /// unchanged.
    /// </summary>
    public new void Add(ClsAppDefText applicationText) {
      if (applicationText == null) {
        throw new ArgumentNullException("applicationText");
      }
      if (this[applicationText.Type, applicationText.Seq, applicationText.FontSize] == null) {
        base.Add(applicationText);
      } else {
        MessageBox.Show(string.Format("This text is used twice: {0}\nI will skip the secondary definition of this text", applicationText));
      }
    }

    public int IndexOf(string type, int seq, byte font) {
      for (int j = 0; j < Count; j++) {
        if (this[j].Seq == seq && this[j].Type == type && this[j].FontSize == font) {
          return j;
        }
      }
      return -1;
    }
  }


  /// <summary>
  /// Named group of counters referenced by MPL, with a released flag.
  /// </summary>
  public class ClsPercentageGroup {

    public string Group;
    public bool Released;
    ClsDc5 Dc5;

    /// <summary>
    /// Built anew on each read with one entry per reference MPL, in order; misses are added exactly
    /// as GetCounter returns them.
    /// </summary>
    public List<ClsCounterDef> ReferenceCounters {
      get {
        List<ClsCounterDef> res = new List<ClsCounterDef>();
        foreach (ushort mpl in ReferenceMPLs) {
          res.Add(Dc5.Counters.GetCounter(mpl));
        }
        return res;
      }
    }
    /// <summary>
    /// Constant true; no uniqueness check is made.
    /// </summary>
    public bool IsUnique => true;

    /// <summary>
    /// Example: group "A" with MPL 7 named Hours and an unknown MPL 9 gives "PCT Group: A {[7]
    /// Hours} {### invalid ptr: 9}".
    /// </summary>
    public override string ToString() {
      string result = "PCT Group: " + Group;
      foreach (ushort mpl in ReferenceMPLs) {
        ClsCounterDef def = Dc5.Counters.GetCounter(mpl);
        if (def == null) {
          result += " {### invalid ptr: " + mpl.ToString() + "}";
        } else {
          result += " {[" + mpl.ToString() + "] " + def.Name + "}";
        }
      }
      return result;
    }

    public List<ushort> ReferenceMPLs = new List<ushort>();
    public ClsPercentageGroup(ClsDc5 _Dc5) {
      Dc5 = _Dc5;
    }

    /// <summary>
    /// Group and Released attributes are required. A ReferenceMPL attribute yields a single
    /// reference; otherwise each RefMPL child's Value becomes one in document order, and other
    /// children are ignored.
    /// </summary>
    public ClsPercentageGroup(XmlNode Node, ClsDc5 _Dc5)
      : this(_Dc5) {
      Group = Node.Attributes["Group"].Value;
      Released = Convert.ToBoolean(Node.Attributes["Released"].Value, System.Globalization.CultureInfo.InvariantCulture);
      //support for older format:
      if (Node.Attributes["ReferenceMPL"] != null) {
        ReferenceMPLs.Add(Convert.ToUInt16(Node.Attributes["ReferenceMPL"].Value));
      } else {
        //handle new format dc5(7)
        foreach (XmlNode refMpl in Node.ChildNodes) {
          if (refMpl.Name == "RefMPL") {
            ReferenceMPLs.Add(Convert.ToUInt16(Core5Funcs.getAttValue(refMpl, "Value")));
          }
        }
      }
    }

    internal XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace, int _Format) {
      XmlNode node = xmlDoc1.CreateNode(XmlNodeType.Element, "Group", NameSpace);
      Core5Funcs.AppendAtt(xmlDoc1, node, "Group", Group);
      Core5Funcs.AppendAtt(xmlDoc1, node, "Released", Released.ToString());
      // conform older versions of dc5(7) by limiting the number of referenced counters to one
      if (_Format <= 5) {
        Core5Funcs.AppendAtt(xmlDoc1, node, "ReferenceMPL", ReferenceMPLs[0].ToString());
        //support for dc5(7) writing format for multiple referenced counter nodes
      } else {
        foreach (ushort mpl in ReferenceMPLs) {
          XmlNode mplNode = xmlDoc1.CreateElement("RefMPL");
          Core5Funcs.AppendAtt(xmlDoc1, mplNode, "Value", mpl.ToString());
          node.AppendChild(mplNode);
        }
      }
      return node;
    }
  }

  /// <summary>
  /// Percentage groups of a ClsDc5, looked up by group name.
  /// </summary>
  public class ClsPercentageGroupList : List<ClsPercentageGroup> {

    private ClsDc5 Dc5;

    /// <summary>
    /// First group with an exactly equal name, or null.
    /// </summary>
    public ClsPercentageGroup this[string _Group] {
      get {
        foreach (ClsPercentageGroup pct in this) {
          if (pct.Group == _Group) {
            return pct;
          }
        }
        return null;
      }
    }

    public ClsPercentageGroupList(ClsDc5 _Dc5) {
      Dc5 = _Dc5;
    }

    public ClsPercentageGroupList(XmlNode Node, ClsDc5 _Dc5)
      : this(_Dc5) {
      // Each child must be an XML element, because the loop casts every child to XmlElement.
      foreach (XmlElement Percentage in Node.ChildNodes) {
        Add(new ClsPercentageGroup(Percentage, Dc5));
      }
    }
    internal XmlNode ToXml(XmlDocument xmlDoc1, string NameSpace, int Format) {
      XmlNode node = xmlDoc1.CreateNode(XmlNodeType.Element, "PercentageGroups", NameSpace);
      foreach (ClsPercentageGroup val in this) {
        node.AppendChild(val.ToXml(xmlDoc1, NameSpace, Format));
      }
      return node;
    }
  }

}
