/*
 * Holds one model, identified by name plus generation, which is either a base influence or follows
 * one base-influence model of its family. It is loaded from a "Model" XML element and written back
 * by ToXml with the same attribute names, so a saved model reloads with the same values. At load,
 * the family's ModelSources row for the model name sets the Xml and ATR flags. Brand decides which
 * master-module variations are possible; the chosen master is kept only as a code and is resolved
 * again on every read of Master.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;

namespace telvedor
{
    /// <summary>
    /// A Model
    /// </summary>
    public class ClsModel
    {
        public bool Xml = false;
        public bool ATR = false;
        public telvedor.Ixnera.ClsBrand Brand;	// 140208: Brand selection

        /// <summary>
        /// Display and lookup key, e.g. ModelName "X" with Generation 2 gives "X gen. 2".
        /// </summary>
        public string ModelKey
        {
            get
            {
                return ModelName + " gen. " + Generation.ToString();
            }
        }

        public bool BaseInfluence
        {
            get
            {
                return baseInfluence;
            }
            // Setting true clears the followed model; setting false keeps the stored name, so
            // SetInfluence assigns the target after this.
            set
            {
                if (value)
                    m_BaseInfluModel = ""; //181110: if of influence, base influence model always == ""
                baseInfluence = value;
            }
        }
        /// <summary>
        /// Resolves the stored name through the family's Models each time. It is null for a
        /// base-influence model, for an unknown name, or when the target is itself a follower, so
        /// following is only one level deep.
        /// </summary>
        public ClsModel BaseInfluModel
        {
            get
            {
                if (BaseInfluence) return null;
                ClsModel Modl = Mk5Src.Models[m_BaseInfluModel];
                if (Modl == null) return null;
                if (!Modl.BaseInfluence) return null;
                return Modl;
            }
        }
        /// <summary>
        /// Scans every model of the family and resolves each one's BaseInfluModel, so the cost
        /// grows with the family size.
        /// </summary>
        public bool IsFollowedInfluence
        {
            get
            {
                foreach (ClsModel m in Mk5Src.Models)
                    if (this != m && this == m.BaseInfluModel)
                        return true;
                return false;
            }
        }
        /// <summary>
        /// Null when no brand is set; otherwise the brand's master-module hardware.
        /// </summary>
        public List<telvedor.Ixnera.ClsMMVariation> PossibleMMVariations
        {
            get
            {
                if (Brand == null) return null;
                return Brand.GetHardwareOfType(Mk5Src.Source.App.Hardware.MasterModule);
            }
        }
        public string ModelName = "";
        public UInt16 Generation = 1;
        /// <summary>
        /// Matches the stored code against the current brand's variations, so after a brand change
        /// the result can be null until a valid code is chosen.
        /// </summary>
        public telvedor.Ixnera.ClsMMVariation Master
        {
            get 
            {
                List<telvedor.Ixnera.ClsMMVariation> Variations=PossibleMMVariations;
                if (Variations == null) return null;
                return Variations.Find(Var2 => Var2.Code == m_Master);
            }
        }
        public string Description = "";

        private bool baseInfluence=true;
        private string m_BaseInfluModel="";
        private aClsFamily Mk5Src;
        private string m_Master;

        /// <summary>
        /// Falls back to the first defined brand. With no brands, Brand stays null and m_Master
        /// becomes "".
        /// </summary>
        public ClsModel(aClsFamily _Mk5Src)
        {
            Mk5Src = _Mk5Src;
            if (_Mk5Src.Source.App.Dc5.Brands.Count == 0)
            {
                MessageBox.Show("No brands defined in data telvedor.", "no brands", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            else
            {
                Brand = _Mk5Src.Source.App.Dc5.Brands[0];	// 140208: default brand
            }
            m_Master = (this.PossibleMMVariations != null && this.PossibleMMVariations.Count > 0) ? this.PossibleMMVariations[0].Code : "";
        }
        /// <summary>
        /// Model, Generation and Description must be present, and Generation must parse as a
        /// UInt16. The optional attributes keep the field defaults when absent.
        /// </summary>
        internal ClsModel(XmlNode Node, aClsFamily _Mk5Src)
        {
            Mk5Src = _Mk5Src;

            //read what we need to read
            ModelName = Node.Attributes["Model"].Value;
            Generation = Convert.ToUInt16(Node.Attributes["Generation"].Value);
            Description = Node.Attributes["Description"].Value;
            /* if model doesn't follow another model
             * it's either a BaseInfluence model, or
             * the model doesn't follow another model by accident
            */
            if (Node.Attributes["Follows"] != null) m_BaseInfluModel = Node.Attributes["Follows"].Value;
            // Read after Follows, so BaseInfluence="True" clears any Follows value. Without this
            // attribute the model stays a base influence and the Follows name is kept but ignored.
            if (Node.Attributes["BaseInfluence"] != null) BaseInfluence=Convert.ToBoolean(Node.Attributes["BaseInfluence"].Value);
            // Master is read before Brand so that SetBrand can keep this code when it fits the
            // brand, or replace it with the brand's first variation.
            if (Node.Attributes["Master"] != null) m_Master = Node.Attributes["Master"].Value;
            if (Node.Attributes["Brand"] != null)	// 140208: in case the old format is encountered: must be corrected in version 3.3.
                SetBrand(Node.Attributes["Brand"].Value);
            else if (_Mk5Src.Source.App.Dc5.Brands.Count != 0)
                Brand = _Mk5Src.Source.App.Dc5.Brands[0];
            else
            {
                MessageBox.Show("No brands defined in data telvedor.", "no brands", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            // Looked up by model name alone, so every generation of a name gets the same flags. If
            // no row exists, both flags stay false.
            ClsModelSource M=_Mk5Src.Source.AppSettings.Ds5.ModelSources[ModelName];
            if (M != null)
            {
                Xml = M.ProductConnect;
                ATR = M.ATR;
            }
            else MessageBox.Show("Model " + ModelName + " doesn't exist (any more?) in ATR neither in productconnect!");
        }
        /// <summary>
        /// Brand must be set, since its name is written. Every attribute is written even when
        /// empty, and the brand is stored by name, matching what SetBrand looks up on reload.
        /// </summary>
        internal XmlNode ToXml(XmlDocument Doc)
        {
            XmlElement Node = Doc.CreateElement("Model");
            XmlAttribute M, G, D, B, I, F, S;

            M = Doc.CreateAttribute("Model");
            G = Doc.CreateAttribute("Generation");
            D = Doc.CreateAttribute("Description");
            B = Doc.CreateAttribute("Brand");
            I = Doc.CreateAttribute("BaseInfluence");
            F = Doc.CreateAttribute("Follows");
            S = Doc.CreateAttribute("Master");

            M.Value = ModelName;
            G.Value = Generation.ToString();
            D.Value = Description;
            B.Value = Brand.Name;	// 140208: This line replaces brandcode (stringtype) by brandname (stringtype) Make sure if some other XML-reader access Brands[xxx], that it contains the brand-NAME
            I.Value = BaseInfluence.ToString();
            F.Value = m_BaseInfluModel;
            S.Value = m_Master;

            Node.Attributes.Append(M);
            Node.Attributes.Append(G);
            Node.Attributes.Append(D);
            Node.Attributes.Append(B);
            Node.Attributes.Append(I);
            Node.Attributes.Append(F);
            Node.Attributes.Append(S);

            return Node;
        }

        public void SetBrand(string _BrandName)
        {
            // Brand is assigned before the check, so an unknown name leaves Brand null.
            Brand = Mk5Src.Source.App.Dc5.Brands[_BrandName];
            if (Brand == null)
            {
                MessageBox.Show("Unknown brand: " + _BrandName);
                return;
            }
            else
            {
                // Keeps a master that still resolves under the new brand; otherwise it takes the
                // first variation. If the brand has none, the old code is left as is.
                if (this.Master == null && PossibleMMVariations.Count > 0)
                    m_Master = PossibleMMVariations[0].Code;
            }
        }
        /// <summary>
        /// The name is stored even when it does not resolve; InfluenceToString then shows the error
        /// form.
        /// </summary>
        public void SetInfluence(string _BaseInfluModel)
        {
            BaseInfluence = false;
            m_BaseInfluModel = _BaseInfluModel;
            if (BaseInfluModel == null) MessageBox.Show("Error: can't follow influence " + _BaseInfluModel);
        }
        /// <summary>
        /// Compares the raw stored name, so it matches even when that name does not resolve to a
        /// model.
        /// </summary>
        public bool IsInfluencedBy(string _BaseInfluModel)
        {
            if (BaseInfluence) return false;
            return m_BaseInfluModel == _BaseInfluModel;
        }
        /// <summary>
        /// Searches by Variant (the displayed text) but stores Code, and it needs a brand to be
        /// set. An unknown variant leaves the master unchanged.
        /// </summary>
        public void SetMaster(string _MasterModuleVariation)
        {
            telvedor.Ixnera.ClsMMVariation Var=PossibleMMVariations.Find(Var2 => Var2.Variant == _MasterModuleVariation);
            if (Var == null)
            {
                MessageBox.Show("No variation of the mastermodule exists for " + _MasterModuleVariation);
                return;
            }
            m_Master = Var.Code;
        }
        public string InfluenceToString()
        {
            if (BaseInfluence) return "Base Influence";
            if (BaseInfluModel == null) return "### Error: can't follow " + m_BaseInfluModel + " ###";
            return "Follow " + BaseInfluModel.ModelKey;
        }
        public string MasterToString()
        {
            if (Master == null) return "### error ###";
            return Master.Variant;
        }
        public override string ToString()
        {
            return ModelKey;
        }
    }
}
