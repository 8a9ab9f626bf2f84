/*
 * A tree-node function that stands for one general setting defined by the application and keeps a
 * link to that setting's definition. It can be built fresh from the definition or restored from
 * saved XML. It creates its dataset from the definition's SDO at the definition's offset, and it
 * adds the definition's SDO details to its XML unless they are excluded.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.PF.Mk5_Source;
using System.Windows.Forms;

namespace telvedor
{
    public class ClsFuncGenSett : aClsFunction
    {
        public ClsAppDefGenSetting GenSettDef;
        
        public override string TypeName
        {
            get
            {
                return "GenSett";
            }
        }

        public override string Path
        {
            get
            {
                // For example, a parent with Text "A" and this node's Text "B" give "General
                // Settings > A > B"; with no parent the result is "General Settings > B".
                return ("General Settings > " + (Parent != null ? Parent.Text + " > " : "") + Text);
            }
        }

        /// <summary>
        /// GenSettDef is only assigned in Init, after the base constructor has finished, so it is
        /// null during base construction.
        /// </summary>
        public ClsFuncGenSett(XmlNode Node, ClsAppDefGenSetting _AppDefGenSet, aClsMk5Source _Mk5Src, ClsTexts<ClsText> Texts)
            : base(Node, _AppDefGenSet.SdoVersion, _Mk5Src, null, null, Texts)
        {
            Init(_AppDefGenSet, _Mk5Src);
        }

        public ClsFuncGenSett(XmlNode Node, ClsAppDefGenSetting _AppDefGenSet, aClsMk5Source _Mk5Src, aClsResMem ResMem, List<sql.ClsFreeCSI>FreeCSIs)
            : base(Node, _AppDefGenSet.SdoVersion, _Mk5Src, null, null, ResMem, FreeCSIs)
        {
            Init(_AppDefGenSet, _Mk5Src);
        }
        
        public ClsFuncGenSett(ClsAppDefGenSetting _AppDefGenSet, aClsMk5Source _Mk5Src)
            : base(_AppDefGenSet.DispName, _Mk5Src)
        {
            Init(_AppDefGenSet, _Mk5Src);
        }

        /// <summary>
        /// Key settings get the key icon and an underlined 8-point font; other settings get only
        /// the plain icon. Both image keys are set, so the icon stays the same when the node is
        /// selected.
        /// </summary>
        private void Init(ClsAppDefGenSetting _AppDefGenSet, aClsMk5Source _Mk5Src)
        {
            GenSettDef = _AppDefGenSet;
            if (_AppDefGenSet.IsKey)
            {
                SelectedImageKey = ImageKey = "GenSett_Key";
                NodeFont = new System.Drawing.Font("Microsoft Sans Serif", 8f,
                    System.Drawing.FontStyle.Underline);
            }
            else
            {
                SelectedImageKey = ImageKey = "GenSett";
            }
        }

        public override ClsSdo CreateDataset(ClsTexts<ClsText> Texts)
        {
            // The dataset is built from the definition's SDO at the definition's offset, with null
            // passed as the third argument.
            return GenSettDef.SdoDef.CreateNewSdo(GenSettDef.Offset, mk5Source, null, this, Texts);
        }

        public override ClsSdo CreateDataset(aClsResMem ResMem, List<sql.ClsFreeCSI> FreeCSIs)
        {
            return GenSettDef.SdoDef.CreateNewSdo(GenSettDef.Offset, mk5Source, null, this, ResMem, FreeCSIs);
        }

        internal override XmlNode ToXml(XmlDocument Doc, eXmlExcludes Excludes)
        {
            XmlNode Nod = base.ToXml(Doc, Excludes);
            // SDO details are written only when the SdoInfo flag is clear in Excludes.
            if ((Excludes & eXmlExcludes.SdoInfo) == 0)
            {
                Core5Funcs.AppendAtt(Nod, Doc, "Ix_OffSet", GenSettDef.SdoIndexWithOffset);
                Core5Funcs.AppendAtt(Nod, Doc, "Version", GenSettDef.SdoVersion.ToString());
                Core5Funcs.AppendAtt(Nod, Doc, "Key", GenSettDef.IsKey.ToString());
                Core5Funcs.AppendAtt(Nod, Doc, "Folder", GenSettDef.Folder.ToString());
            }
            return Nod;
        }
    }
}
