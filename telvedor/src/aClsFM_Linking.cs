/*
 * Keeps a table of model linkings. Each row maps a model and generation to a family and holds
 * logic: an ordered list of features or options, plus one or more lines with one value for each
 * feature position. Rows are stored through the SQL row base, and the Parameters property packs
 * the logic into one XML string with LogicToXml and unpacks it with LogicFromXml. ClsModelLinkings
 * validates the rows, picks the family for a model, generation and set of feature values, and
 * resynchronises rows with a family's model list before sorting and removing duplicates.
 * ClsLinkToParameter and ClsUsedModelLinking are small views built from functions and from rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace telvedor
{
    public class SolveException : System.Exception
    {
        public SolveException(string message) : base(message) { }
    }

    /// <summary>
    /// Pairs a function with one of its visual parameter descriptions and records whether any node
    /// of the function links that parameter.
    /// </summary>
    public class ClsLinkToParameter
    {
        // Option mit Hilfe von ModelLinking auf Model abbilden
        public string LinkName { get { return Function.Name + " -> " + ParamName; } }
        public string ParamName { get; private set; }
        public aClsFunction Function { get; private set; }
        public Ixnera.ClsVisInfoPar VPI { get; private set; }
        public bool Used { get; private set; }

        /// <summary>
        /// ParamName prefers the alternative name when one is set, but the node lookup always uses
        /// the primary name. Used becomes true once any node holds a nonzero link value, and stays
        /// false for a function with no nodes.
        /// </summary>
        public ClsLinkToParameter(aClsFunction _Func, Ixnera.ClsVisInfoPar _VPI)
        {
            Function = _Func;
            VPI = _VPI;
            ParamName = string.IsNullOrEmpty(_VPI.Alternative_Name) ? _VPI.Name : _VPI.Alternative_Name;
            Used = false;
            foreach (ClsSdo _Node in _Func.Nodes)
            {
                Used = Used || ((FieldMPLink)_Node[_VPI.Name, true]).UInt16Value != 0;
            }
        }
    }

    public class ClsModelLinking : telvedor.sql.aClsSqlRow
    {
        public bool Active;
        public int Generation;
        public string Description;
        public string Family;

        /// <summary>
        /// These names follow the array order of Parameters index by index, so changing one list
        /// without the other shifts every column.
        /// </summary>
        internal override string[] ParamNames
        {
            get
            {
                return new string[] { "Active", "Model", "Generation", "Description", "Family", "Logic" };
            }
        }

        internal override string[] Parameters
        {
            get
            {
                // Active and Generation are written as their ToString text, and the last column is
                // the XML produced by LogicToXml.
                return new string[] { Active.ToString(), Model, Generation.ToString(), Description, Family, LogicToXml() };
            }
            set
            {
                // TryParse leaves Active false and Generation zero when the text does not parse.
                // Null text columns become empty strings, and the logic column replaces both logic
                // lists.
                bool.TryParse(value[0], out Active);
                Model = value[1] ?? "";
                int.TryParse(value[2], out Generation);
                Description = value[3] ?? "";
                Family = value[4] ?? "";
                LogicFromXml(value[5]);
            }
        }

        /// <summary>
        /// RemoveEmptiesAndSort drops rows whose model is null or empty.
        /// </summary>
        public string Model { get; set; }

        /// <summary>
        /// Returns false as soon as any value in any logic line is the empty string, or any feature
        /// entry has a null or empty F. A row with no lines and no features counts as filled out.
        /// </summary>
        public bool IsAllLogicFilledOut
        {
            get
            {
                foreach (ClsDsetFVLine _Line in LogicLines)
                {
                    foreach (ClsDsetFV _FV in _Line)
                    {
                        if (_FV.FV == "")
                            return false;
                    }
                }
                foreach (ClsLFO _LFO in LogicFeatAndOpts)
                {
                    if (_LFO.F == null || _LFO.F == "")
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// The two lists are aligned by position: the value at index i of every logic line belongs
        /// to the feature at index i here, so each line is expected to hold one value per feature.
        /// LogicToString throws when the lengths differ, and GetML, GetFOValidErrors and
        /// GetMLUsedFeatOpts read line values by feature position.
        /// </summary>
        public List<ClsLFO> LogicFeatAndOpts = new List<ClsLFO>();
        public List<ClsDsetFVLine> LogicLines = new List<ClsDsetFVLine>();

        /// <summary>
        /// One empty logic line is added so that LogicLines[0] exists for code that reads or pads
        /// the first line.
        /// </summary>
        public ClsModelLinking()
        {
            LogicLines.Add(new ClsDsetFVLine());
        }
        /// <summary>
        /// Copies the name, generation and description from the model. The feature list starts
        /// empty and there is a single empty logic line, which UpdateModelLinking or the caller
        /// fills in later.
        /// </summary>
        public ClsModelLinking(ClsModel _Model, string _FamName, bool _Active)
        {
            Active = _Active;
            LogicLines.Add(new ClsDsetFVLine());
            Model = _Model.ModelName;
            Generation = _Model.Generation;
            Description = _Model.Description;
            Family = _FamName;
        }

        /// <summary>
        /// Both lists are replaced before parsing, so none of the old logic survives. If the text
        /// does not load as XML, a message box shows the error and the row keeps one empty logic
        /// line. A root element not named "L" throws instead. Children named "FO" become feature
        /// entries and children named "LL" become logic lines, in document order; any other child
        /// is ignored.
        /// </summary>
        public void LogicFromXml(string _Xml)
        {
            LogicFeatAndOpts = new List<ClsLFO>();
            LogicLines = new List<ClsDsetFVLine>();
            System.Xml.XmlDocument _Doc = new System.Xml.XmlDocument();
            System.Xml.XmlNode _Root;
            try
            {
                _Doc.LoadXml(_Xml);
            }
            catch (Exception _E)
            {
                System.Windows.Forms.MessageBox.Show(_E.Message + "\n\n" + _E.ToString());
                LogicLines.Add(new ClsDsetFVLine());
                return;
            }
            _Root = _Doc.ChildNodes[0];
            if (_Root.Name != "L") throw new Core5Exception("Invalid name: " + _Root.Name);
            foreach (System.Xml.XmlNode _Node in _Root.ChildNodes)
            {
                if (_Node.Name == "FO")
                {
                    try
                    {
                        LogicFeatAndOpts.Add(new ClsLFO(_Node.Attributes["FO"].Value, _Node.Attributes["FD"].Value, (eFeatOpt)Enum.Parse(typeof(eFeatOpt), _Node.Attributes["Type"].Value)));
                    }
                    catch
                    {
                        // If reading the description fails, the entry is retried with the
                        // description "error". The retry reads FO and parses Type again, so a
                        // missing FO attribute or a bad Type still throws here.
                        LogicFeatAndOpts.Add(new ClsLFO(_Node.Attributes["FO"].Value, "error", (eFeatOpt)Enum.Parse(typeof(eFeatOpt), _Node.Attributes["Type"].Value)));
                    }
                }
                else if (_Node.Name == "LL")
                {
                    ClsDsetFVLine _Line = new ClsDsetFVLine();
                    foreach (System.Xml.XmlNode _N in _Node.ChildNodes)
                    {
                        _Line.Add(new ClsDsetFV(_N));
                    }
                    LogicLines.Add(_Line);
                }
            }
            // When there are no "LL" children at all, one line is created from the feature count,
            // so later code always finds a first line.
            if (LogicLines.Count == 0)
                LogicLines.Add(new ClsDsetFVLine(LogicFeatAndOpts.Count));
        }

        /// <summary>
        /// Lines are written before feature entries. LogicFromXml tells them apart by element name,
        /// so the order does not matter when the text is read back. The root is never attached to
        /// the document; only its OuterXml text is stored in the logic column.
        /// </summary>
        public string LogicToXml()
        {
            System.Xml.XmlDocument _Doc = new System.Xml.XmlDocument();
            System.Xml.XmlElement _Root = _Doc.CreateElement("L");
            AddFeatureValuesXml(_Doc, _Root);
            AddFeatureOptionsXml(_Doc, _Root);
            return _Root.OuterXml;
        }

        /// <summary>
        /// Wraps the same two lists in a "Comb" element, with lines under "FeatVals" and feature
        /// entries under "FeatOpts". ClsModelLinkings.ToXml nests this inside each row's Family
        /// element.
        /// </summary>
        public System.Xml.XmlNode ToXML(System.Xml.XmlDocument document)
        {
            System.Xml.XmlElement _Comb = document.CreateElement("Comb");
            System.Xml.XmlElement _Vals = document.CreateElement("FeatVals");
            this.AddFeatureValuesXml(document, _Vals);
            _Comb.AppendChild(_Vals);
            System.Xml.XmlElement _Opts = document.CreateElement("FeatOpts");
            this.AddFeatureOptionsXml(document, _Opts);
            _Comb.AppendChild(_Opts);
            return _Comb;
        }

        private void AddFeatureValuesXml(System.Xml.XmlDocument document, System.Xml.XmlNode node)
        {
            foreach (ClsDsetFVLine _Line in LogicLines)
            {
                node.AppendChild(_Line.ToXml(document));
            }
        }
        private void AddFeatureOptionsXml(System.Xml.XmlDocument document, System.Xml.XmlNode node)
        {
            foreach (ClsLFO _LFO in LogicFeatAndOpts)
            {
                System.Xml.XmlElement _FO = document.CreateElement("FO");
                node.AppendChild(_FO);
                Core5Funcs.AppendAtt(document, _FO, "FO", _LFO.F);
                Core5Funcs.AppendAtt(document, _FO, "FD", _LFO.Description);
                Core5Funcs.AppendAtt(document, _FO, "Type", _LFO.Type.ToString());
            }
        }

        /// <summary>
        /// Builds one text line per logic line, joined by newlines, from "feature description:
        /// value description; " pairs. For example, with features described as Color and Size and a
        /// line holding a red value and the marker "?????", the line reads "Color: Red; Size:
        /// ?????; ". Throws when a line's length differs from the feature count.
        /// </summary>
        public string LogicToString(telvedor.sql.ClsDs5 _Ds5)
        {
            string _Result = "";

            foreach (ClsDsetFVLine _Line in LogicLines)
            {
                if (LogicFeatAndOpts.Count != _Line.Count)
                    throw new Core5Exception(
                        "In model " + Model + " is the count of 'Logic features' different to the 'logic line' count: "
                        + LogicFeatAndOpts.Count.ToString() + " vs " + _Line.Count.ToString());

                _Result += _Result == "" ? "" : "\n";
                for (int _I = 0; _I < LogicFeatAndOpts.Count; _I++)
                {
                    _Result += LogicFeatAndOpts[_I].Description +
                               ": " + (_Line[_I].FV == "?????" ? "?????" : _Line[_I].Description) + "; ";
                }
            }
            return _Result;
        }

        /// <summary>
        /// An inactive row never matches. Otherwise returns true when some stored line holds the
        /// same FV as the given line at every position. A given line whose length differs from the
        /// feature count gives false.
        /// </summary>
        public bool IsSameLogicLine(ClsDsetFVLine _LogicLine)
        {
            if (!Active) return false;
            foreach (ClsDsetFVLine _Line in LogicLines)
            {
                if (_LogicLine.Count != LogicFeatAndOpts.Count) return false;

                bool _IsOK = true;
                for (int _N = 0; _N < _Line.Count; _N++)
                {
                    if (_Line[_N].FV != _LogicLine[_N].FV)
                    {
                        _IsOK = false;
                        break;
                    }
                }
                if (_IsOK)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns true when any of the given lines matches one of this row's lines. GetErrors
        /// passes another row's lines here to find two rows of one model and generation that would
        /// both be chosen for the same values.
        /// </summary>
        public bool IsSameLogicLine(List<ClsDsetFVLine> _LogicLines)
        {
            if (!Active) return false;
            foreach (ClsDsetFVLine _LogicLine in _LogicLines)
            {
                if (IsSameLogicLine(_LogicLine)) return true;
            }
            return false;
        }

        /// <summary>
        /// Returns null for an inactive row and an empty string when nothing is wrong. The family
        /// is reached through the owning table, so the row must belong to a ClsModelLinkings. The
        /// first pass checks, for each feature the family uses, that every line's value is one the
        /// family knows; the marker "?????" is accepted. Each failure adds a message that lists the
        /// allowed values. The second pass reports features whose type here differs from the
        /// family's type.
        /// </summary>
        public string GetFOValidErrors(telvedor.sql.ClsDs5 _Ds5)
        {
            if (!Active)
                return null;

            ClsFamilyLoader _Loader = ((ClsModelLinkings)Parent).Ds5.Families[Family];
            if (_Loader == null)
                throw new Core5Exception("Unknown family: " + Family);

            Dictionary<string, ClsUsedFO> _FOs = _Loader.UsedFOs.FOs;

            string _Result = "";
            for (int _FI = 0; _FI < LogicFeatAndOpts.Count; _FI++)
            {
                if (_FOs.ContainsKey(LogicFeatAndOpts[_FI].F))
                {
                    foreach (var _Line in LogicLines)
                    {
                        if (_Line[_FI].FV != "?????" &&
                            _FOs[LogicFeatAndOpts[_FI].F].GetFV(_Line[_FI].FV) == null)
                        {
                            _Result += "Illegal value. Family '" + Family + "' uses from the "
                            + LogicFeatAndOpts[_FI].Type.ToString() + " '" + LogicFeatAndOpts[_FI].F
                            + "' the next values:";
                            foreach (var _FO in _FOs[LogicFeatAndOpts[_FI].F].FeatureValues)
                            {
                                _Result += "\r\n - " + _FO.CboString;
                            }
                            _Result += "\r\nBut in modellinking is value '" + _Line[_FI]?.ToString()
                                + "' representative for this family.\r\n\r\n";
                        }
                    }
                }
            }

            foreach (ClsLFO _LFO in LogicFeatAndOpts)
            {
                if (_Ds5.Families[Family].UsedFOs.FOs.ContainsKey(_LFO.F) &&
                  _Ds5.Families[Family].UsedFOs.FOs[_LFO.F].FType != _LFO.Type)
                {
                    _Result += "F/O conflict within modellinking.\r\n" + _LFO.F
                        + " is defined as:\r\n - "
                        + _LFO.Type.ToString() + " in model " + Model + " [" + Generation.ToString() + "]\r\n - "
                        + _Ds5.Families[Family].UsedFOs.FOs[_LFO.F].FType.ToString() + " in family '" + Family
                        + "'\r\n\r\n";
                }
            }
            return _Result;
        }

        /// <summary>
        /// Runs only for an active row. It compares this row's family with the family of every
        /// active row of the same model and generation, including this row itself, and reports each
        /// feature that both families use with different types. A family compared with itself
        /// yields nothing. When GetErrors calls this for every row, a conflict between two families
        /// is reported once from each side.
        /// </summary>
        public string GetFOConflict(ClsModelLinkings ModelLinkings)
        {
            string _Result = "";
            if (Active)
            {
                foreach (ClsModelLinking _ML in ModelLinkings.GetItems(Model, Generation))
                {
                    if (_ML.Active)
                    {
                        ClsFamilyLoader _LoaderCmp1 = ModelLinkings.Ds5.Families[Family];
                        ClsFamilyLoader _LoaderCmp2 = ModelLinkings.Ds5.Families[_ML.Family];
                        ClsUsedFOs _UsedFO1 = _LoaderCmp1.UsedFOs;
                        ClsUsedFOs _UsedFO2 = _LoaderCmp2.UsedFOs;

                        foreach (string _UF1 in _UsedFO1.FOs.Keys)
                        {
                            if (_UsedFO2.FOs.ContainsKey(_UF1) && _UsedFO2.FOs[_UF1].FType != _UsedFO1.FOs[_UF1].FType)
                            {
                                _Result += "Feature/Option conflict between 2 families.\n" + _UF1
                                    + " is defined as:\n - "
                                    + _UsedFO1.FOs[_UF1].FType.ToString() + " in " + _LoaderCmp1.FamName + "\n - "
                                    + _UsedFO2.FOs[_UF1].FType.ToString() + " in " + _LoaderCmp2.FamName + "\n\n";
                            }
                        }
                    }
                }
            }
            return _Result;
        }
    }

    /// <summary>
    /// Ds5 gives access to the families, the product connection and the SQL connection used by the
    /// table.
    /// </summary>
    public class ClsModelLinkings : telvedor.sql.SqlTable<ClsModelLinking>
    {
        public telvedor.sql.ClsDs5 Ds5;

        /// <summary>
        /// Linear search that returns the first row whose model, generation and family all match,
        /// or null.
        /// </summary>
        public ClsModelLinking this[string _Model, int _Generation, string _Family]
        {
            get
            {
                foreach (ClsModelLinking _ML in this)
                {
                    if (_ML.Model == _Model && _ML.Generation == _Generation && _ML.Family == _Family)
                        return _ML;
                }
                return null;
            }
        }

        public ClsModelLinkings(telvedor.sql.SqlTableAction _Action, telvedor.sql.ClsDs5 _Ds5)
        : base("ModelLinking", _Ds5.Sql, _Action, _Ds5)
        {
            Ds5 = _Ds5;
        }

        /// <summary>
        /// Passes the row's Parameters as the column values, in the order given by ParamNames.
        /// </summary>
        public void Add(ClsModelLinking item)
        {
            Add(item, item.Parameters);
        }

        /// <summary>
        /// Selects rows whose feature list has the same length and the same F at every position.
        /// Line values and the Active flag are not compared.
        /// </summary>
        public List<ClsModelLinking> GetItems(List<ClsLFO> _FeatAndOptions)
        {
            List<ClsModelLinking> _Result = new List<ClsModelLinking>();
            foreach (ClsModelLinking _ML in this)
            {
                if (_ML.LogicFeatAndOpts.Count == _FeatAndOptions.Count)
                {
                    bool _Skip = false;
                    for (int _I = 0; _I < _FeatAndOptions.Count; _I++)
                    {
                        if (_ML.LogicFeatAndOpts[_I].F != _FeatAndOptions[_I].F)
                        {
                            _Skip = true;
                            break;
                        }
                    }
                    if (!_Skip)
                    {
                        _Result.Add(_ML);
                    }
                }
            }
            return _Result;
        }

        /// <summary>
        /// Includes inactive rows, so callers filter on Active themselves.
        /// </summary>
        public List<ClsModelLinking> GetItems(string _Model, int _Generation)
        {
            List<ClsModelLinking> _Result = new List<ClsModelLinking>();
            foreach (ClsModelLinking _ML in this)
            {
                if (_ML.Model == _Model && _ML.Generation == _Generation)
                {
                    _Result.Add(_ML);
                }
            }
            return _Result;
        }

        /// <summary>
        /// For each active row, later active rows are scanned for two cases: the same model and
        /// generation with a matching logic line, or the same model in another generation with the
        /// same description. The first hit adds one message and ends the scan for that row. The
        /// row's own fill-out, value and type checks then follow. For example, if rows 0, 1 and 2
        /// share one model, generation and logic, rows 0 and 1 each report non-uniqueness once.
        /// </summary>
        public string GetErrors()
        {
            string _Result = "";
            for (int _I1 = 0; _I1 < Count; _I1++)
            {
                if (this[_I1].Active)
                {
                    if (_I1 < Count - 1)
                    {
                        for (int _I2 = _I1 + 1; _I2 < Count; _I2++)
                        {
                            if (this[_I2].Active)
                            {
                                if (this[_I1].Model == this[_I2].Model &&
                                    this[_I1].Generation == this[_I2].Generation &&
                                    this[_I1].IsSameLogicLine(this[_I2].LogicLines))
                                {
                                    _Result += "Logic of model " + this[_I1].Model + " [" + this[_I1].Generation.ToString() + "] is not unique.\r\n";
                                    break;
                                }
                                // Two active rows of one model in different generations with the
                                // same description are reported. This check also ends the
                                // inner scan.
                                if (this[_I1].Model == this[_I2].Model &&
                                    this[_I1].Generation != this[_I2].Generation &&
                                    this[_I1].Description == this[_I2].Description)
                                {
                                    _Result += "Description of Model " + this[_I1].Model +
                                        " generation [" + this[_I1].Generation.ToString() + "] and [" + this[_I2].Generation.ToString() + "] is the same.\r\n";
                                    break;
                                }
                            }
                        }
                    }
                    if (!this[_I1].IsAllLogicFilledOut)
                    {
                        _Result += "Logic of model " + this[_I1].Model + " [" + this[_I1].Generation.ToString() + "] is not filled out.\r\n";
                    }
                    _Result += this[_I1].GetFOValidErrors(Ds5);
                    _Result += this[_I1].GetFOConflict(this);
                }
            }
            return _Result;
        }

        /// <summary>
        /// Collects, for each active row, every feature together with every value its lines hold at
        /// that feature's position. ClsUsedFOs.AddFeature decides how repeated values are merged.
        /// </summary>
        public ClsUsedFOs GetMLUsedFeatOpts()
        {
            ClsUsedFOs _Result = new ClsUsedFOs();
            foreach (ClsModelLinking _ML in this)
            {
                if (_ML.Active)
                {
                    for (int _Lf = 0; _Lf < _ML.LogicFeatAndOpts.Count; _Lf++)
                    {
                        foreach (ClsDsetFVLine _Line in _ML.LogicLines)
                        {
                            _Result.AddFeature(_ML.LogicFeatAndOpts[_Lf].F, _Line[_Lf], _ML.LogicFeatAndOpts[_Lf].Type);
                        }
                    }
                }
            }
            return _Result;
        }
        /// <summary>
        /// Does the same collection for the active rows of one model and generation. Throws when no
        /// active row matches, even if inactive rows do.
        /// </summary>
        public ClsUsedFOs GetMLUsedFeatOpts(string _Model, int _Generation)
        {
            ClsUsedFOs _Result = new ClsUsedFOs();
            bool _Found = false;
            foreach (ClsModelLinking _ML in this)
            {
                if (_ML.Active && _ML.Model == _Model && _ML.Generation == _Generation)
                {
                    _Found = true;
                    for (int _Lf = 0; _Lf < _ML.LogicFeatAndOpts.Count; _Lf++)
                    {
                        foreach (ClsDsetFVLine _Line in _ML.LogicLines)
                        {
                            _Result.AddFeature(_ML.LogicFeatAndOpts[_Lf].F, _Line[_Lf], _ML.LogicFeatAndOpts[_Lf].Type);
                        }
                    }
                }
            }
            if (!_Found)
                throw new Core5Exception(
                    "Invallid model selected.\nModel = " + _Model + "\nGeneration = " + _Generation.ToString());
            return _Result;
        }
        /// <summary>
        /// Groups active rows by model in order of first appearance. The first row of a model
        /// creates the entry with its generation. A later row either adds a new generation or, when
        /// its generation is already present, appends its description to that generation's Info.
        /// For example, rows X/1 "Base", X/1 "Plus" and X/2 "New" give one entry X with generation
        /// 1 "Base / Plus" and generation 2 "New".
        /// </summary>
        public List<ClsUsedModelLinking> GetUniqueModelList()
        {
            List<ClsUsedModelLinking> _Result = new List<ClsUsedModelLinking>();
            foreach (ClsModelLinking ML in this)
            {
                if (ML.Active)
                {
                    ClsUsedModelLinking _UsedModelLinking =
                        _Result.Find(uml2 => (ML.Model == uml2.Model));
                    if (_UsedModelLinking == null)
                        _Result.Add(new ClsUsedModelLinking(ML));
                    else
                    {
                        if (_UsedModelLinking[ML.Generation] != null)
                        {
                            var _UsedGen = _UsedModelLinking[ML.Generation];
                            _UsedGen.Info += " / " + ML.Description;
                        }
                        else
                            _UsedModelLinking.Generations.Add(
                                new ClsUsedGeneration() { Gen = ML.Generation, Info = ML.Description });
                    }
                }
            }
            return _Result;
        }

        /// <summary>
        /// Returns null when no row matches or its family is unknown. Throws when the family's
        /// application is missing from the data core, not released, or not in the database. The
        /// application is loaded through _Dc5 before the family is built from _Dc5.Apps. Only the
        /// Mk5 and Mk5s family types are created and any other type throws. The result carries the
        /// loader's used features and options.
        /// </summary>
        public aClsFamily GetFamily(string _Model, int _Generation, Dictionary<string, string> _Features, Ixnera.ClsDc5 _Dc5, ClsAppSettings _AppSettings)
        {
            ClsModelLinking _FoundML = GetML(_Model, _Generation, _Features);
            if (_FoundML == null) return null;

            ClsFamilyLoader _Loader = Ds5.Families[_FoundML.Family];
            if (_Loader == null) return null;
            string _AppNr = _Loader.GetAppNr();
            Ixnera.ClsApp _App = _Dc5.LoadApplication(_AppNr);
            if (_App == null)
                throw new Core5Exception(
                    "The application of this family does not exist in the data core!\nFam = " + _Loader.FamName
                    + "\nApp = " + _AppNr);
            if (!_App.Released)
                throw new Core5Exception(
                    "The application of this family is not released in the data core!\nFam = " + _Loader.FamName
                    + "\nApp = " + _App.FileName);
            if (_AppSettings.Ds5.Applications[_App.FileName] == null)
                throw new Core5Exception(
                    "The application of this family is not included in the database!\nFam = " + _Loader.FamName
                    + "\nApp = " + _App.FileName);

            aClsFamily _Result = null;
            switch (_Loader.FamilyType)
            {
                case eFamilyType.Mk5:
                    _Result = _Loader.CreateMk5Family(_Dc5.Apps, _AppSettings);
                    break;
                case eFamilyType.Mk5s:
                    _Result = _Loader.CreateMk5sFamily(_Dc5.Apps, _AppSettings);
                    break;
                default:
                    throw new Core5Exception("The Family Type is unknown ");
            }
            _Result.speci5_UsedFOs = _Loader.UsedFOs;
            return _Result;
        }

        //  Die Feature der FRM, die in diesem Model linking in der logic vorkommen, müssen in features enthalten sein !!!
        private ClsModelLinking GetML(string _Model, int _Generation, Dictionary<string, string> _Features)
        {
            // Returns the first active, fully filled row of the model and generation that has a
            // logic line agreeing with _Features at each feature position, or null. A feature
            // missing from _Features is accepted only when every line of the row holds the same
            // value for it; that position then matches in any line. If those values differ, a
            // message box is shown and null is returned without trying further rows.
            foreach (ClsModelLinking _ML in this)
            {
                if (
                    _ML.Active && _ML.IsAllLogicFilledOut &&
                    _ML.Model == _Model && _ML.Generation == _Generation)
                {
                    if (_ML.LogicLines.Count == 0)
                        return _ML;
                    foreach (ClsDsetFVLine _Line in _ML.LogicLines)
                    {
                        bool _LineIsOK = true;
                        for (int _I = 0; _I < _ML.LogicFeatAndOpts.Count; _I++)
                        {
                            // Example: lines ("A","1") and ("A","2") for features F1 and F2, with
                            // _Features holding only F2 = "2". F1 is missing, but both lines hold
                            // "A". The first line fails on F2 and the second line matches, so the
                            // row is returned.
                            if (!_Features.ContainsKey(_ML.LogicFeatAndOpts[_I].F))
                            {
                                string _TestFV = null;
                                foreach (var _L in _ML.LogicLines)
                                {
                                    if (_TestFV == null)
                                        _TestFV = _L[_I].FV;
                                    if (_L[_I].FV != _TestFV)
                                    {
                                        System.Windows.Forms.MessageBox.Show("GetML : _Features does not contain FV for F [" + _ML.LogicFeatAndOpts[_I].F + "]");
                                        return null;
                                    }
                                }
                            }
                            else if (_Line[_I].FV != _Features[_ML.LogicFeatAndOpts[_I].F])
                            {
                                _LineIsOK = false;
                                break;
                            }
                        }
                        if (_LineIsOK)
                        {
                            return _ML;
                        }
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Sortiert Model Linkings und entfernt leere Rows.
        /// </summary>
        public void RemoveEmptiesAndSort()
        {
            // Drops rows with a null or empty model and sorts the rest by model, then generation,
            // then family. The table is then emptied and refilled in sorted order through Add with
            // each row's Parameters.
            List<ClsModelLinking> _New = new List<ClsModelLinking>();
            foreach (ClsModelLinking _ML in this)
            {
                if (!string.IsNullOrEmpty(_ML.Model))
                    _New.Add(_ML);
            }
            _New.Sort(new Comparison<ClsModelLinking>(delegate (ClsModelLinking ML1, ClsModelLinking ML2)
              {
                  // The weights let the model comparison decide first and the generation second.
                  // For example, with equal models, generations 2 and 3 give -1000; a family
                  // result of 1 only moves that to -999, which is still negative.
                  return ML1.Model.CompareTo(ML2.Model) * 1000000 + ML1.Generation.CompareTo(ML2.Generation) * 1000 + ML1.Family.CompareTo(ML2.Family);
              })
            );
            
            // Deleting from the last index down keeps the indices that remain valid during
            // removal.
            for (int _I = Count - 1; _I >= 0; _I--)
                RemoveAt(_I);
            for (int _J = 0; _J < _New.Count; _J++)
                Add(_New[_J], _New[_J].Parameters);
        }

        /// <summary>
        /// Each row becomes a "Model" element with name, activity, generation and description
        /// attributes. It holds a "Family" element named after the row's family, which contains the
        /// row's "Comb" logic.
        /// </summary>
        public System.Xml.XmlNode ToXml(System.Xml.XmlDocument document)
        {
            System.Xml.XmlNode _Sub = document.CreateElement("ModelLinking");
            foreach (ClsModelLinking _ML in this)
            {
                System.Xml.XmlNode _Model = document.CreateElement("Model");
                telvedor.Core5Funcs.AppendAtt(document, _Model, "Name", _ML.Model);
                telvedor.Core5Funcs.AppendAtt(document, _Model, "Active", _ML.Active.ToString());
                telvedor.Core5Funcs.AppendAtt(document, _Model, "Generation", _ML.Generation.ToString());
                telvedor.Core5Funcs.AppendAtt(document, _Model, "Description", _ML.Description);
                _Sub.AppendChild(_Model);
                System.Xml.XmlNode _FamilyNode = document.CreateElement("Family");
                telvedor.Core5Funcs.AppendAtt(document, _FamilyNode, "Name", _ML.Family);
                _Model.AppendChild(_FamilyNode);
                System.Xml.XmlNode _Mains = _ML.ToXML(document);
                _FamilyNode.AppendChild(_Mains);
            }
            return _Sub;
        }

        /// <summary>
        /// For each logic feature found by value in the product connection, the stored F is
        /// replaced by that feature's combo string. Each non-empty value in the lines then gets its
        /// description from that feature's values, and "?????" keeps "?????" as its description.
        /// Features that are not found are left unchanged.
        /// </summary>
        public void UpdateFFV()
        {

            foreach (ClsModelLinking _ML in this)
            {
                for (int _Lf = 0; _Lf < _ML.LogicFeatAndOpts.Count; _Lf++)
                {
                    ClsFeature _BasEl =
                        Ds5.ProdConn.Features[_ML.LogicFeatAndOpts[_Lf].F, eSearchF.Val];
                    if (_BasEl != null)
                    {
                        _ML.LogicFeatAndOpts[_Lf].SetF(_BasEl.ToCboString());
                        foreach (ClsDsetFVLine _DsetFVLine in _ML.LogicLines)
                        {
                            if (_DsetFVLine[_Lf].FV != "")
                            {
                                if (_DsetFVLine[_Lf].FV != "?????")
                                    _DsetFVLine[_Lf].Description =
                                        _BasEl.FeatureValues[_DsetFVLine[_Lf].FV, eSearchF.Val].FVDescription;
                                else
                                    _DsetFVLine[_Lf].Description = "?????";
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Glue for the upgrading of Model Linkings: It changes nothing internally, just delegates!
        /// </summary>
        /// <param name="appSettings"></param>
        /// <param name="dc5"></param>
        public void UpdateModelLinkings(ClsAppSettings appSettings, Ixnera.ClsDc5 dc5)
        {
            // For each family in the settings, its application is loaded before the family is
            // created from dc5.Apps. The upgrade form flag is raised only around the creation and
            // update.
            foreach (ClsFamilyLoader _L in appSettings.Ds5.Families)
            {
                string _AppNr = _L.GetAppNr();
                dc5.LoadApplication(_AppNr);
                Cte.SkipDatasetUpgradeForm = true;
                UpdateModelLinking(_L.CreateFamily(dc5.Apps, appSettings));
                Cte.SkipDatasetUpgradeForm = false;
            };
        }

        /// <summary>
        /// Challenge: Update ModelLinking without overriding existing features (for one/some family/families!)!
        /// </summary>
        /// <param name="family"></param>
        public void UpdateModelLinking(aClsFamily family)
        {
            // Each model of the family either has its row description refreshed or, when no row
            // exists for that model, generation and family, gets a new active row. The new row
            // takes the feature list of the first existing row of the same model and generation,
            // from any family, so the position rule holds.
            foreach (ClsModel _M in family.Models)
            {
                ClsModelLinking _ML = this[_M.ModelName, _M.Generation, family.Source.Name];
                if (_ML == null)
                {
                    // Neu erstellen!!!
                    ClsModelLinking _NewML = new ClsModelLinking(_M, family.Source.Name, true);
                    foreach (ClsModelLinking _MainML in this)
                    {
                        if (
                            _MainML.Model == _M.ModelName &&
                            _MainML.Generation == _M.Generation)
                        {
                            _NewML.LogicFeatAndOpts.AddRange(_MainML.LogicFeatAndOpts);
                            int _Add = 0;
                            // Padding stops once the new row's first line is as long as the source
                            // row's first line. For example, a three-value source line leaves the
                            // new first line with three entries.
                            while (_NewML.LogicLines[0].Count < _MainML.LogicLines[0].Count)
                            {
                                _NewML.LogicLines[0].Add(new ClsDsetFV());
                                _Add++;
                            }

                            break;
                        }
                    }
                    Add(_NewML);
                }
                else
                {
                    _ML.Description = _M.Description;
                }
            }
            // Scanning from the end keeps the unvisited indices valid for RemoveAt. Rows of this
            // family whose model and generation no longer appear in the family are deleted; rows
            // of other families are kept.
            for (int _I = Count - 1; _I >= 0; _I--)
            {
                if (this[_I].Family == family.Source.Name)
                {
                    if (family.Models.Find(Model2 =>
                    (Model2.ModelName == this[_I].Model && Model2.Generation == this[_I].Generation)) == null)
                        RemoveAt(_I);
                }
            }
            RemoveDuplicateRowsAndRenumber();
        }

        /// <summary>
        /// Sorting first also drops rows without a model. The base overload is then given model,
        /// generation and family as keys, with Active and RowId descending as its ordering, and the
        /// data set is marked changed.
        /// </summary>
        public void RemoveDuplicateRowsAndRenumber()
        {
            RemoveEmptiesAndSort();
            RemoveDuplicateRowsAndRenumber(new string[] { "Model", "Generation", "Family" },
                new string[] { "Active", "RowId desc" });
            Ds5.SetChanged();
        }
    }

    /// <summary>
    /// Holds a model with the generations found for it among active rows; GetUniqueModelList builds
    /// these entries.
    /// </summary>
    public class ClsUsedModelLinking
    {
        public string Model { get; set; }
        public string Description { get; set; }

        public List<ClsUsedGeneration> Generations = new List<ClsUsedGeneration>();

        /// <summary>
        /// Returns null when the generation is not in the list.
        /// </summary>
        public ClsUsedGeneration this[int Gen]
        {
            get
            {
                return Generations.Find(G => G.Gen == Gen);
            }
        }
        public ClsUsedModelLinking(ClsModelLinking ML)
        {
            Model = ML.Model;
            Description = ML.Description;
            Generations.Add(new ClsUsedGeneration() { Gen = ML.Generation, Info = ML.Description });
        }

        /// <summary>
        /// LINQ Intersect yields the distinct generations of this entry that also occur in the
        /// other entry, using ClsUsedGeneration's equality.
        /// </summary>
        public IEnumerable<ClsUsedGeneration> GetDuplicateGenerationsWith(ClsUsedModelLinking other)
        {
            return Generations.Intersect(other.Generations);
        }

        public override string ToString()
        {
            return Model;
        }
    }


}
