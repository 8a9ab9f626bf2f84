/*
 * Builds the special alarm branch of the tree, with one ClsFuncSpecAlarm per special alarm
 * definition in the application. Each function is tied to its definition, which supplies dataset
 * creation and XML attributes. ClsSpecAlarms creates these functions fresh or from saved XML:
 * Format 3 or below pairs saved nodes with definitions by position, and newer formats pair them by
 * the Ix_OffSet attribute. Each function reads its status and CSI number from its first dataset,
 * and the collection passes ToXml and Solve on to every child.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public class ClsFuncSpecAlarm : aClsFunction
    {
        #region Fields

        /// <summary>
        /// Definition the function was built from; supplies the dataset definition, offset,
        /// version, key flag and folder.
        /// </summary>
        public Ixnera.ClsAppDefSpecAlarm SADef;

        #endregion

        #region Properties

        public override string TypeName
        {
            get { return "SpecAlarm"; }
        }

        public override string Path
        {
            // Includes the parent's text once the node sits in a tree, giving "Special Alarms >
            // parent > name"; before that the parent part is left out.
            get { return "Special Alarms > " + (Parent != null ? Parent.Text + " > " : string.Empty) + Text; }
        }

        public byte Status
        {
            get
            {
                // Returns 0 unless there is exactly one child and it is a dataset containing a
                // Status field; that field's value is then unboxed as a byte, so it must hold a
                // byte.
                if (Nodes.Count != 1)
                    return 0;

                var sdo = Nodes[0] as ClsSdo;
                if (sdo != null)
                    if (sdo.Contains("Status"))
                        return (byte) sdo["Status", true].Value;

                return 0;
            }
        }

        public FieldCSIFixed CSI_Fixed
        {
            get
            {
                if (Nodes.Count < 1) //Special Alarm does not (yet) contain any data
                    return null;

                // The first child is cast directly to ClsSdo, so a non-dataset first child throws;
                // the first FieldCSIFixed in the order GetFields yields is returned.
                var extf = (ClsSdo) Nodes[0];
                foreach (aClsField field in extf.GetFields().Values)
                {
                    if (field is FieldCSIFixed) //Is one of data fields CSI that is present in mk5 device
                        return (FieldCSIFixed) field;
                }
                return null;
            }
        }

        public ushort CSINumber
        {
            get
            {
                var csifield = CSI_Fixed;
                // 0 when no fixed CSI field exists; otherwise the field's value must convert to a
                // 16-bit unsigned number.
                return Convert.ToUInt16(csifield != null ? csifield.Value : 0);
            }
        }

        #endregion

        #region Ctors

        internal ClsFuncSpecAlarm(XmlNode Node, Ixnera.ClsAppDefSpecAlarm _Speca, aClsMk5Source _Mk5Src, sql.ClsTexts<sql.ClsText> Texts)
            : base(Node, _Speca.SdoVersion, _Mk5Src, null, null, Texts)
        {
            SADef = _Speca;

            // Key definitions get their own image and an underlined 8-point font; the same setup
            // is repeated in all three constructors.
            if (_Speca.IsKey)
            {
                SelectedImageKey = ImageKey = "SpecA_Key";
                NodeFont = new Font("Microsoft Sans Serif", 8, FontStyle.Underline);
            }
            else
                SelectedImageKey = ImageKey = "SpecA";
        }

        internal ClsFuncSpecAlarm(XmlNode Node, Ixnera.ClsAppDefSpecAlarm _Speca, aClsMk5Source _Mk5Src, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
            : base(Node, _Speca.SdoVersion, _Mk5Src, null, null, ResMem, FreeCSIs)
        {
            SADef = _Speca;

            if (_Speca.IsKey)
            {
                SelectedImageKey = ImageKey = "SpecA_Key";
                NodeFont = new Font("Microsoft Sans Serif", 8, FontStyle.Underline);
            }
            else
                SelectedImageKey = ImageKey = "SpecA";
        }

        public ClsFuncSpecAlarm(Ixnera.ClsAppDefSpecAlarm _Speca, aClsMk5Source _Mk5Src) : base(_Speca.DispName, _Mk5Src)
        {
            SADef = _Speca;

            if (_Speca.IsKey)
            {
                SelectedImageKey = ImageKey = "SpecA_Key";
                NodeFont = new Font("Microsoft Sans Serif", 8, FontStyle.Underline);
            }
            else
                SelectedImageKey = ImageKey = "SpecA";
        }

        #endregion

        #region Methodes

        public override ClsSdo CreateDataset(sql.ClsTexts<sql.ClsText> Texts)
        {
            // Creates the dataset at the definition's own offset, not one derived from a number as
            // week timers do.
            return SADef.SdoDef.CreateNewSdo(SADef.Offset, mk5Source, null, this, Texts);
        }

        public override ClsSdo CreateDataset(aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
        {
            return SADef.SdoDef.CreateNewSdo(SADef.Offset, mk5Source, null, this, ResMem, FreeCSIs);
        }

        internal override XmlNode ToXml(XmlDocument document, eXmlExcludes excludes)
        {
            XmlNode node = base.ToXml(document, excludes);
            // Definition details are written only when SdoInfo is not excluded; Ix_OffSet is the
            // value that loading in format 4 and later matches against.
            if ((excludes & eXmlExcludes.SdoInfo) == 0)
            {
                Core5Funcs.AppendAtt(node, document, "Ix_OffSet", SADef.SdoIndexWithOffset);
                Core5Funcs.AppendAtt(node, document, "Version", SADef.SdoVersion.ToString());
                Core5Funcs.AppendAtt(node, document, "Key", SADef.IsKey.ToString());
                Core5Funcs.AppendAtt(node, document, "Folder", SADef.Folder.ToString());
            }
            return node;
        }

        #endregion
    }

    public class ClsSpecAlarms : TreeNode
    {
        #region Fields

        public aClsMk5Source Mk5Source;

        #endregion

        #region Ctors

        public ClsSpecAlarms(aClsMk5Source _Mk5Source)
        {
            Mk5Source = _Mk5Source;
            // One function per definition, in definition order, with no datasets yet.
            foreach (Ixnera.ClsAppDefSpecAlarm adef in Mk5Source.App.SpecAlarms)
                Nodes.Add(new ClsFuncSpecAlarm(adef, Mk5Source));
        }

        internal ClsSpecAlarms(aClsMk5Source _Mk5Source, XmlNode Node, sql.ClsTexts<sql.ClsText> Texts)
        {
            Mk5Source = _Mk5Source;
            // Format 3 or lower: the i-th XML child belongs to the i-th definition, so the node
            // needs at least as many children as there are definitions; extra children are
            // ignored.
            if ((int)_Mk5Source.AppSettings.Ds5.Info.Format <= 3)
            {
                int i = 0;

                foreach (Ixnera.ClsAppDefSpecAlarm adef in Mk5Source.App.SpecAlarms)
                {
                    aClsFunction speca = new ClsFuncSpecAlarm(Node.ChildNodes[i], adef, _Mk5Source, Texts);
                    Nodes.Add(speca);

                    // Called after Nodes.Add, so Parent is already set when InitAllDatasets runs.
                    speca.InitAllDatasets(false);
                    i++;
                }
            }
            else
            {
                // Newer formats: each definition takes the first child whose Ix_OffSet equals its
                // SdoIndexWithOffset, so saved order does not matter, but every child searched
                // must carry Ix_OffSet.
                foreach (Ixnera.ClsAppDefSpecAlarm adef in Mk5Source.App.SpecAlarms)
                {
                    ClsFuncSpecAlarm speca = null;
                    foreach (XmlNode node in Node.ChildNodes)
                    {
                        if (node.Attributes["Ix_OffSet"].Value == adef.SdoIndexWithOffset)
                        {
                            speca = new ClsFuncSpecAlarm(node, adef, _Mk5Source, Texts);
                            // The display name always comes from the definition, replacing the
                            // saved one.
                            speca.Name = speca.Text = adef.DispName;
                            break;
                        }
                    }

                    // A definition with no saved node gets a fresh, empty function, and saved
                    // nodes matching no definition are dropped, so the result has one child per
                    // definition.
                    if (speca == null)
                        speca = new ClsFuncSpecAlarm(adef, _Mk5Source);
                    Nodes.Add(speca);

                    speca.InitAllDatasets(false);
                }
            }
        }

        /// <summary>
        /// Same two loading paths as the constructor above, but datasets are built from resource
        /// memory and the free CSI list instead of texts.
        /// </summary>
        internal ClsSpecAlarms(aClsMk5Source _Mk5Source, XmlNode Node, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
        {
            Mk5Source = _Mk5Source;
            if ((int)_Mk5Source.AppSettings.Ds5.Info.Format <= 3)
            {
                int i = 0;

                foreach (Ixnera.ClsAppDefSpecAlarm adef in Mk5Source.App.SpecAlarms)
                {
                    aClsFunction speca = new ClsFuncSpecAlarm(Node.ChildNodes[i], adef, _Mk5Source, ResMem, FreeCSIs);
                    Nodes.Add(speca);

                    speca.InitAllDatasets(false);
                    i++;
                }
            }
            else
            {
                foreach (Ixnera.ClsAppDefSpecAlarm adef in Mk5Source.App.SpecAlarms)
                {
                    ClsFuncSpecAlarm speca = null;
                    foreach (XmlNode node in Node.ChildNodes)
                    {
                        if (node.Attributes["Ix_OffSet"].Value == adef.SdoIndexWithOffset)
                        {
                            speca = new ClsFuncSpecAlarm(node, adef, _Mk5Source, ResMem, FreeCSIs);
                            speca.Name = speca.Text = adef.DispName;
                            break;
                        }
                    }

                    if (speca == null)
                        speca = new ClsFuncSpecAlarm(adef, _Mk5Source);
                    Nodes.Add(speca);

                    speca.InitAllDatasets(false);
                }
            }
        }

        #endregion

        internal XmlNode ToXml(XmlDocument Doc, eXmlExcludes Excludes)
        {
            XmlNode node = Doc.CreateElement("SpecialAlarms");

            // Every child must be a ClsFuncSpecAlarm, since foreach casts each one.
            foreach (ClsFuncSpecAlarm speca in Nodes)
            {
                node.AppendChild(speca.ToXml(Doc, Excludes));
            }

            return node;
        }

        internal void Solve(ClsSolution _Solution)
        {
            // Runs from the last child to the first, so if a call removes its own node the indices
            // still to be visited stay valid.
            for (int i = Nodes.Count - 1; i >= 0; i--)
                ((aClsFunction) Nodes[i]).Solve(_Solution);
        }
    }
}
