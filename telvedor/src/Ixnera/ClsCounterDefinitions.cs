/*
 * Holds the counter definitions of a ClsDc5 and converts counter values between their stored unit
 * and the unit shown to users. Each ClsCounterDef pairs an MPL number and name with an internal
 * unit; setting that unit narrows the display unit to one it allows. The display unit then selects
 * the scaling in GetDispValue and its inverse GetInternalValue. ClsCounterDefs loads and saves the
 * set as XML, sets each counter's Parent on Add so uniqueness checks can see its siblings, and can
 * sort by MPL. When saving to older dc5 formats, units those formats lack are written as Count.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;

namespace telvedor.Ixnera {
  /// <summary>
  /// Definition of a counter
  /// </summary>
  public class ClsCounterDef {

    /// <summary>
    /// Mpl number to reference to in report
    /// </summary>
    public ushort MPL;
    /// <summary>
    /// Simple name of the counter
    /// </summary>
    public string Name;

    public bool Released;

    /// <summary>
    /// Backing field, written through InternalUnit so the display unit stays in range.
    /// </summary>
    private eCtrInternUnit internalUnit;

    /// <summary>Internal unit of the counter</summary>
    public eCtrInternUnit InternalUnit {
      get { return internalUnit; }
      // If the current DisplayUnit is not among the allowed units it becomes the first one; for
      // example, switching from s to Count while DisplayUnit is Hours gives Count. An unknown
      // internal unit makes PossibleDispUnits throw, and the catch resets both units to Count.
      set {
        internalUnit = value;
        try {
          List<eCtrDispUnit> range = PossibleDispUnits();
          if (!range.Contains(DisplayUnit)) {
            this.DisplayUnit = range[0];
          }
        }
        catch {
          internalUnit = eCtrInternUnit.Count;
          DisplayUnit = eCtrDispUnit.Count;
        }
      }
    }

    /// <summary>Unit that is shown to gui</summary>
    public eCtrDispUnit DisplayUnit {
      get;
      set;
    }

    /// <summary>
    /// The first entry is the default the InternalUnit setter falls back to; internal units outside
    /// the switch throw Core5Exception.
    /// </summary>
    public List<eCtrDispUnit> PossibleDispUnits() {
      switch (InternalUnit) {
        case eCtrInternUnit.s:
          return new List<eCtrDispUnit>() {
            eCtrDispUnit.s,
            eCtrDispUnit.min,
            eCtrDispUnit.Hours,
            eCtrDispUnit.Days,
            eCtrDispUnit.hh_mm_ss
          };
        case eCtrInternUnit._1000_m3:
          return new List<eCtrDispUnit>() {
            eCtrDispUnit._1000_m3
          };
        case eCtrInternUnit.Count:
          return new List<eCtrDispUnit>() {
            eCtrDispUnit.Count,
            eCtrDispUnit._x1000
          };
        case eCtrInternUnit.OneTenth_kW:
          return new List<eCtrDispUnit>() {
            eCtrDispUnit.kW
          };
        case eCtrInternUnit.Percent:
          return new List<eCtrDispUnit>() {
            eCtrDispUnit.Percent
          };
        case eCtrInternUnit.Currency:
          return new List<eCtrDispUnit>() {
            eCtrDispUnit.Currency
          };
        case eCtrInternUnit.kWh:
          return new List<eCtrDispUnit>() {
            eCtrDispUnit.kWh
          };
        case eCtrInternUnit.OneTenth_PerHour:
          return new List<eCtrDispUnit>() {
            eCtrDispUnit.PerHour
          };
        case eCtrInternUnit.Percent_Day:
          return new List<eCtrDispUnit>() {
            eCtrDispUnit.Percent_Day
          };
        default:
          throw new Core5Exception("Unknown counter internal unit " + this.InternalUnit.ToString());
      }
    }

    /// <summary>
    /// True when no other counter in Parent has the same MPL. It skips itself by reference and
    /// needs Parent, which ClsCounterDefs.Add sets.
    /// </summary>
    public bool IsUniqueMpl {
      get {
        foreach (ClsCounterDef counter in Parent) {
          if (this == counter) continue;
          if (counter.MPL == this.MPL) {
            return false;
          }
        }
        return true;
      }
    }
    /// <summary>
    /// Reference to containing list. Keep it up to date
    /// </summary>
    public ClsCounterDefs Parent;

    /// <summary>
    /// Default for realtime editing; the XML constructor overwrites it from the RTEdit attribute.
    /// </summary>
    public bool DefaultRTEdit = true;

    /// <summary>
    /// InternalUnit is set first and its setter may adjust DisplayUnit, but the displayUnit
    /// argument is assigned afterwards and replaces that choice.
    /// </summary>
    public ClsCounterDef(string name, eCtrInternUnit internalUnit, eCtrDispUnit displayUnit) {
      this.Name = name;
      this.InternalUnit = internalUnit;
      this.DisplayUnit = displayUnit;
    }

    /// <summary>
    /// MPL (invariant culture) and Name are required attributes. If either unit fails to parse, a
    /// message shows both raw values and loading continues with the units set before the failure.
    /// </summary>
    public ClsCounterDef(XmlNode node) {
      if (node == null) {
        throw new ArgumentNullException("node");
      }
      MPL = Convert.ToUInt16(node.Attributes["MPL"].Value, System.Globalization.CultureInfo.InvariantCulture);
      Name = node.Attributes["Name"].Value;
      try {
        InternalUnit = (eCtrInternUnit)Enum.Parse(typeof(eCtrInternUnit), node.Attributes["InternalUnit"].Value);
        DisplayUnit = (eCtrDispUnit)Enum.Parse(typeof(eCtrDispUnit), node.Attributes["DisplayUnit"].Value);
      } catch {
        MessageBox.Show("Not supported units in counter!\nIntern: " + node.Attributes["InternalUnit"].Value + "\nDisplay: " + node.Attributes["DisplayUnit"].Value);
      }
      Released = Core5Funcs.getAttValueBool(node, "Released");
      DefaultRTEdit = Core5Funcs.getAttValueBool(node, "RTEdit");
    }

    /// <summary>
    /// Time units use integer division, so 7199 s shown in Hours is 1. _x1000, kW and PerHour
    /// return a float: 1500 as _x1000 is 1.5, and 123 as kW is 12.3. Other units return the value
    /// unchanged, boxed as uint.
    /// </summary>
    public object GetDispValue(uint internalValue) {
      switch (DisplayUnit) {
        case eCtrDispUnit.s:
          return internalValue;
        case eCtrDispUnit.min:
          return internalValue / 60;
        case eCtrDispUnit.Hours:
          return internalValue / 3600;
        case eCtrDispUnit.Days:
          return internalValue / 86400;
        case eCtrDispUnit._1000_m3:
          return internalValue;
        case eCtrDispUnit.Count:
          return internalValue;
        case eCtrDispUnit._x1000:
          return (float)internalValue / 1000;
        case eCtrDispUnit.Percent:
          return internalValue;
        case eCtrDispUnit.kW:
          return (float)internalValue / 10;
        case eCtrDispUnit.kWh:
          return internalValue;
        case eCtrDispUnit.Currency:
          return internalValue;
        case eCtrDispUnit.PerHour:
          return (float)internalValue / 10;
        case eCtrDispUnit.hh_mm_ss:
          return internalValue;
        case eCtrDispUnit.Percent_Day:
          return internalValue;
        default:
          throw new Core5Exception("Invalid displayunit: " + this.DisplayUnit.ToString());
      }
    }

    /// <summary>
    /// Inverse of GetDispValue for whole display values, e.g. 2 Hours gives 7200. The product uses
    /// uint arithmetic, so display values above 49710 Days or 1193046 Hours exceed the uint range.
    /// </summary>
    public uint GetInternalValue(uint dispValue) {
      switch (DisplayUnit) {
        case eCtrDispUnit.s:
          return dispValue;
        case eCtrDispUnit.min:
          return dispValue * 60;
        case eCtrDispUnit.Hours:
          return dispValue * 3600;
        case eCtrDispUnit.Days:
          return dispValue * 86400;
        case eCtrDispUnit._1000_m3:
          return dispValue;
        case eCtrDispUnit.Count:
          return dispValue;
        case eCtrDispUnit._x1000:
          return dispValue * 1000;
        case eCtrDispUnit.Percent:
          return dispValue;
        case eCtrDispUnit.kW:
          return dispValue * 10;
        case eCtrDispUnit.kWh:
          return dispValue;
        case eCtrDispUnit.Currency:
          return dispValue;
        case eCtrDispUnit.PerHour:
          return dispValue * 10;
        case eCtrDispUnit.hh_mm_ss:
          return dispValue;
        case eCtrDispUnit.Percent_Day:
          return dispValue;
        default:
          throw new Core5Exception("Invalid displayunit: " + this.DisplayUnit.ToString());
      }
    }

    internal XmlNode ToXml(XmlDocument xmlDoc1, string nameSpace, int dc5Format) {
      XmlNode node = xmlDoc1.CreateNode(XmlNodeType.Element, "C", nameSpace);
      Core5Funcs.AppendAtt(xmlDoc1, node, "MPL", MPL.ToString());
      Core5Funcs.AppendAtt(xmlDoc1, node, "Name", Name);
      // From format 7 on, a false Released and a false RTEdit are left out.
      if (dc5Format < 7 || Released) {
        Core5Funcs.AppendAtt(xmlDoc1, node, "Released", Released.ToString());
      }
      if (dc5Format < 7 || DefaultRTEdit) {
        Core5Funcs.AppendAtt(xmlDoc1, node, "RTEdit", DefaultRTEdit.ToString());
      }

      // These checks rely on enum declaration order: every unit from the named one onward is
      // treated as missing in the target format and is written as Count/Count with a message,
      // while the counter object keeps its units. Example: a Percent_Day counter saved as format 9
      // takes the second branch, and a display unit at or after Percent_Day saved as format 11
      // takes the third.
      if (dc5Format < 7 && InternalUnit >= eCtrInternUnit.Percent) {
        Core5Funcs.AppendAtt(xmlDoc1, node, "InternalUnit", eCtrInternUnit.Count.ToString());
        Core5Funcs.AppendAtt(xmlDoc1, node, "DisplayUnit", eCtrDispUnit.Count.ToString());
        MessageBox.Show(string.Format("Conversion to Dc5 format lower than 7." +
          "\n\nCounter '{0}' unit '{1}' is transformed to a 'Count'",
          ToString(), InternalUnit));
      } else if (dc5Format < 10 && InternalUnit >= eCtrInternUnit.Percent_Day) {
        Core5Funcs.AppendAtt(xmlDoc1, node, "InternalUnit", eCtrInternUnit.Count.ToString());
        Core5Funcs.AppendAtt(xmlDoc1, node, "DisplayUnit", eCtrDispUnit.Count.ToString());
        MessageBox.Show(string.Format("Conversion to Dc5 format lower than 10." +
          "\n\nCounter '{0}' unit '{1}' is transformed to a 'Count'",
          this.ToString(), InternalUnit));
      } else if (dc5Format < 12 && DisplayUnit >= eCtrDispUnit.Percent_Day) {
        Core5Funcs.AppendAtt(xmlDoc1, node, "InternalUnit", eCtrInternUnit.Count.ToString());
        Core5Funcs.AppendAtt(xmlDoc1, node, "DisplayUnit", eCtrDispUnit.Count.ToString());
        MessageBox.Show(string.Format("Conversion to Dc5 format lower than 12." +
          "\n\nCounter '{0}' unit '{1}' is transformed to a 'Count'",
          this.ToString(), DisplayUnit));
      } else {
        Core5Funcs.AppendAtt(xmlDoc1, node, "InternalUnit", InternalUnit.ToString());
        Core5Funcs.AppendAtt(xmlDoc1, node, "DisplayUnit", DisplayUnit.ToString());
      }
      return node;
    }

    public override string ToString() {
      return string.Format("[{0}] {1}", MPL, Name);
    }

    /// <summary>
    /// Example: MPL 7 named Hours with units s and Hours gives "[7] Hours internal unit: s
    /// DispUnit: Hours".
    /// </summary>
    public string ToLongString() {
      return string.Format("{0} internal unit: {1} DispUnit: {2}", ToString(), InternalUnit, DisplayUnit);
    }
  }

  /// <summary>
  /// Counter definitions of a ClsDc5; Add gives every counter a Parent link back to this list.
  /// </summary>
  public class ClsCounterDefs : List2<ClsCounterDef> {
    public ClsCounterDefs() { }

    public ClsCounterDefs(XmlNode node) {
      if (node == null) {
        throw new ArgumentNullException("node");
      }
      // Enumerating an XmlNode visits its child nodes; each becomes a ClsCounterDef through the
      // Parent-setting Add.
      foreach (XmlNode n in node) {
        Add(new ClsCounterDef(n));
      }
    }

    internal XmlNode ToXml(XmlDocument xmlDoc1, string nameSpace, int dc5Format) {
      XmlNode node_Counters = xmlDoc1.CreateNode(XmlNodeType.Element, "Counters", nameSpace);
      foreach (ClsCounterDef def in this) {
        node_Counters.AppendChild(def.ToXml(xmlDoc1, nameSpace, dc5Format));
      }
      return node_Counters;
    }

    /// <summary>
    /// Orders counters by ascending MPL and returns the new index of returnPlaceOf, or -1 if it is
    /// not in the list. When a neighbouring pair is out of order, SwitchRows is called on it and i
    /// moves back so the next pass compares positions i-1 and i again, or restarts at 0. This lets
    /// a small MPL travel down to its place.
    /// </summary>
    public int Sort(ClsCounterDef returnPlaceOf) {
      int j;
      for (int i = 0; i < this.Count - 1; i++) {
        if (this[i].MPL > this[i + 1].MPL) {
          this.SwitchRows(i, i + 1);
          if (i > 0) {
            i = i - 2;
          } else {
            i = -1;
          }
        }
      }
      j = 0;
      foreach (ClsCounterDef counter in this) {
        if (counter == returnPlaceOf) {
          return j;
        }
        j++;
      }
      return -1;
    }

    /// <summary>
    /// Callers through this type get Parent set before the counter is stored; null throws.
    /// </summary>
    public void Add(ClsCounterDef counter) {
      if (counter == null) {
        throw new ArgumentNullException("counter");
      }
      counter.Parent = this;
      base.Add(counter);
    }

    public ClsCounterDef GetCounter(ushort mpl) {
      return this.Find(delegate(ClsCounterDef c) { return c.MPL == mpl; });
    }

    /// <summary>
    /// Get if this mpl is unique. (Called from EditCounter form)
    /// </summary>
    public bool MplUnique(int mpl) {
      // A single match still counts as unique, so a counter already in the list passes its own
      // check; two or more matches return false.
      return (this.FindAll(delegate (ClsCounterDef counter) {
        return counter.MPL == mpl;
      }).Count < 2);
    }
  }
}
