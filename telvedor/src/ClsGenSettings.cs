/*
 * A tree node that owns one ClsFuncGenSett child per general setting defined by the family's
 * application, in the application's definition order. Its constructors either create fresh
 * children or match each definition against saved settings in XML by SDO index and offset. Where a
 * saved setting matches, the child is restored from it; where the index has moved, the family is
 * flagged. Serialising writes the children back under a "GenSet" element, and the lookup helpers
 * find a child by text or by SDO index with offset.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    public class ClsGenSettings : TreeNode
    {
        public aClsMk5Source Mk5Source;

        /// <summary>
        /// Creates fresh children, one per definition, with no saved data.
        /// </summary>
        public ClsGenSettings(aClsMk5Source _Mk5Source)
        {
            Mk5Source = _Mk5Source;
            foreach (ClsAppDefGenSetting AppDefGenSet in Mk5Source.App.GenSettings)
            {
                Nodes.Add(new ClsFuncGenSett(AppDefGenSet, Mk5Source));
            }
        }

        /// <summary>
        /// Saved settings without a matching definition are dropped, and definitions without a
        /// match get a fresh child. A null Node is treated as having no saved settings.
        /// </summary>
        public ClsGenSettings(aClsMk5Source _Mk5Source, XmlNode Node, ClsTexts<ClsText> Texts)
        {
            Mk5Source = _Mk5Source;
            foreach (ClsAppDefGenSetting AppDefGenSet in Mk5Source.App.GenSettings)
            {
                ClsFuncGenSett Exp = null;
                // Scans the saved settings for the current definition, and the first match wins.
                foreach (XmlNode ASett in Node != null ? Node.ChildNodes : (System.Collections.IEnumerable)new XmlNode[0]) 
                {
                    XmlNode SdoNode = null;
                    // If a saved setting has several Sdo children, the last one is used.
                    foreach(XmlNode AtrNod in ASett.ChildNodes)
                    {
                        if(AtrNod.Name=="Sdo")
                        {
                            SdoNode = AtrNod;
                        }
                    }
                    if(SdoNode!=null)
                    {
                        // A match needs two things: the upper-cased saved index must equal the
                        // definition's SdoIndex, and the saved Offset text must equal the
                        // definition's Offset written in decimal.
                        if(SdoNode.Attributes["SdoIndex"].Value.ToUpperInvariant()== AppDefGenSet.SdoIndex && SdoNode.Attributes["Offset"].Value == AppDefGenSet.Offset.ToString())
                        {
                            Exp = new ClsFuncGenSett(ASett, AppDefGenSet, _Mk5Source, Texts);
                            // The child's Name and Text are taken from the current definition, not
                            // from the saved XML.
                            Exp.Name = Exp.Text = AppDefGenSet.DispName;
                            break;
                        }
                        else
                        {
                            // The saved index is parsed as hex and the saved offset as decimal.
                            // For example, SdoIndex "2000" with Offset "3" gives 0x2000 + 3 =
                            // 0x2003, which equals NewIx when the definition's SdoIndexWithOffset
                            // is "2003".
                            int OldIx = Convert.ToInt32(SdoNode.Attributes["SdoIndex"].Value, 16);
                            int OldOffset = Convert.ToInt32(SdoNode.Attributes["Offset"].Value);
                            
                            int NewIx = Convert.ToInt32(AppDefGenSet.SdoIndexWithOffset, 16);

                            // The same combined index under a different index/offset pair counts
                            // as a changed definition. The family is marked not ready for
                            // download, a warning is shown, and the scan stops, so a fresh child
                            // without the saved data is created.
                            if (OldIx + OldOffset == NewIx)
                            {
                                //'Definition Changed
                                Mk5Source.State = eFamilyState.not_ready_for_dl;
                                MessageBox.Show("Application '" + Mk5Source.App.FileName + "' unsupported definition change !\n\n" +
                                "  Previous:\n  " + ASett.Attributes["Name"].Value +
                                " [index: " + SdoNode.Attributes["SdoIndex"].Value + " offset: " + OldOffset.ToString() + "]\n\n" +
                                "  Current:\n  " + AppDefGenSet.SdoDef.Name +
                                " [index: " + AppDefGenSet.SdoIndex + " offset: " + AppDefGenSet.SdoVersion.ToString() + "]" +
                                                           "\n\nDatasets cannot be updated automatically and will be lost !", "Warning...\nFamily will be not ready for download until this warning is fixed!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                break;
                            }
                        }
                    }
                }
                // Reached when no saved setting matched, or when a definition change was detected.
                if (Exp == null)
                {
                    Exp = new ClsFuncGenSett( AppDefGenSet, _Mk5Source);
                }
                Nodes.Add(Exp);
                // Datasets are initialised only after the child has been added to the tree.
                Exp.InitAllDatasets(false);
            }
        }

        /// <summary>
        /// Same matching as the Texts overload, but here Node must not be null, and matched
        /// children are built from ResMem and FreeCSIs.
        /// </summary>
        public ClsGenSettings(aClsMk5Source _Mk5Source, XmlNode Node, aClsResMem ResMem, List<sql.ClsFreeCSI> FreeCSIs)
        {

            Mk5Source = _Mk5Source;
            foreach (ClsAppDefGenSetting AppDefGenSet in Mk5Source.App.GenSettings)
            {
                ClsFuncGenSett Exp = null;
                foreach (XmlNode ASett in Node.ChildNodes)
                {
                    XmlNode SdoNode = null;
                    foreach (XmlNode AtrNod in ASett.ChildNodes)
                    {
                        if (AtrNod.Name == "Sdo")
                        {
                            SdoNode = AtrNod;
                        }
                    }
                    if (SdoNode != null)
                    {
                        if (SdoNode.Attributes["SdoIndex"].Value.ToUpperInvariant() == AppDefGenSet.SdoIndex && SdoNode.Attributes["Offset"].Value == AppDefGenSet.Offset.ToString())
                        {
                            Exp = new ClsFuncGenSett(ASett, AppDefGenSet, _Mk5Source, ResMem, FreeCSIs);
                            Exp.Name = Exp.Text = AppDefGenSet.DispName;
                            break;
                        }
                        else
                        {
                            int OldIx = Convert.ToInt32(SdoNode.Attributes["SdoIndex"].Value, 16);
                            int OldOffset = Convert.ToInt32(SdoNode.Attributes["Offset"].Value);

                            int NewIx = Convert.ToInt32(AppDefGenSet.SdoIndexWithOffset, 16);

                            if (OldIx + OldOffset == NewIx)
                            {
                                //'Definition Changed
                                Mk5Source.State = eFamilyState.not_ready_for_dl;
                                MessageBox.Show("Application '" + Mk5Source.App.FileName + "' unsupported definition change !\n\n" +
                                "  Previous:\n  " + ASett.Attributes["Name"].Value +
                                " [index: " + SdoNode.Attributes["SdoIndex"].Value + " offset: " + OldOffset.ToString() + "]\n\n" +
                                "  Current:\n  " + AppDefGenSet.SdoDef.Name +
                                " [index: " + AppDefGenSet.SdoIndex + " offset: " + AppDefGenSet.SdoVersion.ToString() + "]" +
                                                           "\n\nDatasets cannot be updated automatically and will be lost !", "Warning...\nFamily will be not ready for download until this warning is fixed!", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                                break;
                            }
                        }
                    }
                }
                if (Exp == null)
                {
                    Exp = new ClsFuncGenSett(AppDefGenSet, _Mk5Source);
                }
                Nodes.Add(Exp);
                Exp.InitAllDatasets(false);
            }

        }

        internal XmlNode ToXml(XmlDocument Doc, eXmlExcludes Excludes)
        {
            XmlNode Nod = Doc.CreateElement("GenSet");
            // The foreach casts each node, so every child must be a ClsFuncGenSett.
            foreach(ClsFuncGenSett GenSett in this.Nodes)
            {
                Nod.AppendChild(GenSett.ToXml(Doc, Excludes));
            }
            return Nod;
        }

        internal void Solve(ClsSolution _Solution)
        {
            // Solves the children from last to first.
            for (int i = Nodes.Count - 1; i >= 0; i--)
            {
                ((aClsFunction)Nodes[i]).Solve(_Solution);
            }
        }

        /// <summary>
        /// GetGenSett
        /// </summary>
        /// <param name="_Text">Text of GenSett</param>
        /// <returns>GenSett</returns>
        public ClsFuncGenSett GetGenSett(string _Text)
        {
            // Returns the first child with exactly this Text, or null.
            foreach (ClsFuncGenSett GenSett in Nodes)
            {
                if (GenSett.Text == _Text)
                {
                    return GenSett;
                }
            }
            return null;
        }

        /// <summary>
        /// GetGenSettIx
        /// </summary>
        /// <param name="_Index">Sdo index with offset of GenSett</param>
        /// <returns>GenSett</returns>
        public ClsFuncGenSett GetGenSettIx(string _Index)
        {
            // Compares against each definition's SdoIndexWithOffset as an exact string, so case
            // and format must match.
            foreach (ClsFuncGenSett GenSett in Nodes)
            {
                if (GenSett.GenSettDef.SdoIndexWithOffset == _Index)
                {
                    return GenSett;
                }
            }
            return null;
        }

        /// <summary>
        /// GetGenSettIxVer
        /// </summary>
        /// <param name="_Index">Sdo index with offset of GenSett</param>
        /// <returns>GenSett</returns>
        public ClsFuncGenSett GetGenSettIxVer(string _Index, int version)
        {
            foreach (ClsFuncGenSett GenSett in Nodes)
            {
                if (GenSett.GenSettDef.SdoIndexWithOffset == _Index)
                {
                    return GenSett;
                }
            }
            return null;
        }

        /// <summary>
        /// Operator <see cref="ClsGenSettings"/> 
        /// </summary>
        /// <param name="T1">Adds contents of this <see cref="ClsGenSettings"/></param>
        /// <param name="T2">with contents of this <see cref="TreeNode"/></param>
        /// <returns></returns>
        public static List<TreeNode> operator +(ClsGenSettings T1, TreeNode T2)
        {
            // Builds a new list of T1's children followed by T2's children. Neither tree is
            // changed, and the nodes stay attached to their own parents.
            List<TreeNode> TreeLst = new List<TreeNode>();
            foreach (TreeNode Node in T1.Nodes)
            {
                TreeLst.Add(Node);
            }
            foreach (TreeNode Node in T2.Nodes)
            {
                TreeLst.Add(Node);
            }
            return TreeLst;
        }
    }
}
