/*
 * Holds a family's models, with lookups by linking, by name plus generation, and by ModelKey. It
 * also offers checks used before saving: completeness, duplicates and description clashes. The
 * list loads from and saves to a "Models" element holding one child per model. When at least one
 * model comes from ProductConnect, it lists the ProductConnect features not yet used by the
 * family's generic feature options.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

namespace telvedor
{
    public class ClsModels : List<ClsModel>
    {
        private aClsFamily Mk5Src;

        public ClsModel this[ClsModelLinking _ModelLinking]
        {
            get
            {
                return this[_ModelLinking.Model, _ModelLinking.Generation];
            }
        }
        /// <summary>
        /// Linear search that returns the first match, or null when there is none.
        /// </summary>
        public ClsModel this[string _Model, int _Generation]
        {
            get
            {
                foreach (ClsModel m in this)
                    if (m.ModelName == _Model && m.Generation == _Generation)
                        return m;
                return null;
            }
        }
        /// <summary>
        /// Expects the ModelKey form, e.g. "X gen. 2".
        /// </summary>
        public ClsModel this[string _ModelKey]
        {
            get
            {
                foreach (ClsModel m in this)
                    if (m.ModelKey == _ModelKey)
                        return m;
                return null;
            }
        }

        public List<string> SortedModelKeys
        {
            get
            {
                List<string> buf = new List<string>();
                foreach (ClsModel M in this)
                {
                    buf.Add(M.ModelKey);
                }
                // Sorts as strings, so "X gen. 10" comes before "X gen. 2".
                buf.Sort();
                return buf;
            }
        }

        /// <summary>
        /// An empty list counts as filled out. Any model with an empty name or description, an
        /// unresolved master, or a follow target that does not resolve makes it false.
        /// </summary>
        public bool AllFilledOut
        {
            get
            {
                foreach (ClsModel m in this)
                {
                    if (m.Description == "" || m.ModelName == "")
                    {
                        return false;
                    }
                    if (m.Master == null)
                    {
                        return false;
                    }

                    if (!m.BaseInfluence && m.BaseInfluModel == null)
                        return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Compares every pair and returns the earlier model of the first pair sharing name and
        /// generation.
        /// </summary>
        public ClsModel GetADoubleModel()
        {
            for (int i = 0; i < this.Count; i++)
            {
                for (int j = i + 1; j < this.Count; j++)
                {
                    if (this[i].ModelName == this[j].ModelName && this[i].Generation == this[j].Generation)
                    {
                        return this[i];
                    }
                }
            }
            return null;
        }
        /// <summary>
        /// Xml holds the ProductConnect flag taken from ModelSources at load.
        /// </summary>
        public bool ProdConnModelExist { get { return this.Find(_Model => _Model.Xml) != null; } }

        /// <summary>
        /// Empty unless a ProductConnect model exists. MODEL and GENERATION are skipped, and for
        /// repeated codes only the first feature is kept.
        /// </summary>
        private List<ClsFeature> AllPossibleFeatures
        {
            get
            {
                List<ClsFeature> buf = new List<ClsFeature>();
                if (ProdConnModelExist)
                {
                    foreach (ClsFeature F in Mk5Src.Source.AppSettings.Ds5.ProdConn.Features)
                    {
                        if (F.F == "MODEL") continue;
                        if (F.F == "GENERATION") continue;
                        if (buf.Find(F2 => F2.F == F.F) == null)
                            buf.Add(F);
                    }
                }
                return buf;
            }
        }

        public List<ClsFeature> AllNotUsedFeatures
        {
            get
            {
                List<ClsFeature> buf = new List<ClsFeature>();
                foreach (ClsFeature F in AllPossibleFeatures)
                {
                    // A feature counts as unused when the family's GenFeatOpts returns null for
                    // its code.
                    if (Mk5Src.GenFeatOpts[F.F] == null)
                        buf.Add(F);
                }
                return buf;
            }
        }

        public ClsModels(aClsFamily _Mk5Src)
        {
            Mk5Src = _Mk5Src;
        }

        public ClsModels(aClsFamily _Mk5Src, XmlNode Node)
        {
            Mk5Src = _Mk5Src;
            if (Node.Name != "Models")
                throw new Core5Exception(Node.Name + " is not a valid xmlnode for loading the models (in the Mk5Source)");
            // Each child node is built into a model, in document order.
            foreach (XmlNode n in Node.ChildNodes)
            {
                ClsModel Mdl = new ClsModel(n, _Mk5Src);
                Add(Mdl);
            }
        }
        public XmlNode ToXml(XmlDocument Doc)
        {
            XmlNode Node = Doc.CreateElement("Models");
            foreach (ClsModel M in this)
            {
                Node.AppendChild(M.ToXml(Doc));
            }
            return Node;
        }
        /// <summary>
        /// The reference check excludes the model itself, so a model already in the list can be
        /// validated.
        /// </summary>
        public bool IsUnique(ClsModel _Model)
        {
            foreach (ClsModel m in this)
                if (!object.ReferenceEquals(m, _Model) && m.ModelName == _Model.ModelName && m.Generation == _Model.Generation)
                    return false;
            return true;
        }
        /// <summary>
        /// Only other generations of the same name are compared, so the model never clashes with
        /// itself. Example: X gen 1 "Std" and X gen 2 "Std" make this false for either.
        /// </summary>
        public bool HasUniqueDescription(ClsModel _Model)
        {
            foreach (ClsModel m in this)
                if (m.ModelName == _Model.ModelName && m.Description == _Model.Description && m.Generation != _Model.Generation)
                    return false;
            return true;
        }
        public List<ClsModel> GetBaseInfluenceModels()
        {
            return FindAll(m2 => m2.BaseInfluence);
        }
    }
}
