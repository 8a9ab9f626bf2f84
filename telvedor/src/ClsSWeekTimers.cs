/*
 * Models the device's week timer programs as tree functions and keeps their number in line with
 * the application's SupportedPrograms. Each ClsFuncWeekTimer carries a 1-based WeekTimerNr that
 * becomes the dataset index offset WeekTimerNr - 1 in CreateDataset and is saved as an XML
 * attribute. ClsWeekTimers builds the list either fresh or from saved XML. After loading, it asks
 * the user whether to add or remove timers when the saved count differs, and whether to correct
 * any dataset whose index offset disagrees with its timer's number.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Xml;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public class ClsFuncWeekTimer : aClsFunction
    {
        #region Properties

        public override string TypeName
        {
            get { return "Week Timer"; }
        }

        public override string Path
        {
            get { return "Week Timers > " + Text; }
        }

        /// <summary>
        /// Taken from the hardware definition in every constructor, and used to select the dataset
        /// definition in both CreateDataset overloads.
        /// </summary>
        public int SdoVersion { get; private set; }

        #endregion

        /// <summary>
        /// 1-based program number; -1 only until a constructor assigns it.
        /// </summary>
        public int WeekTimerNr = -1;

        public ClsFuncWeekTimer(string _Name, aClsMk5Source _Mk5Src, int _WeekTimerNr)
            : base(_Name, _Mk5Src)
        {
            WeekTimerNr = _WeekTimerNr;
            ImageKey = SelectedImageKey = "WT";

            SdoVersion = _Mk5Src.App.Hardware.vWeekTimer;
        }

        public ClsFuncWeekTimer(XmlNode Node, aClsMk5Source _Mk5Src, sql.ClsTexts<sql.ClsText> Texts)
            : base(Node, _Mk5Src.App.Hardware.vWeekTimer, _Mk5Src, null, null, Texts)
        {
            // The XML constructors need a WeekTimerNr attribute holding an integer, as written by
            // ToXml; a missing or non-numeric attribute throws here.
            WeekTimerNr = Convert.ToInt32(Node.Attributes["WeekTimerNr"].Value);
            ImageKey = SelectedImageKey = "WT";

            SdoVersion = _Mk5Src.App.Hardware.vWeekTimer;
        }

        public ClsFuncWeekTimer(XmlNode Node, aClsMk5Source _Mk5Src, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
            : base(Node, _Mk5Src.App.Hardware.vWeekTimer, _Mk5Src, null, null, ResMem, FreeCSIs)
        {
            WeekTimerNr = Convert.ToInt32(Node.Attributes["WeekTimerNr"].Value);
            ImageKey = SelectedImageKey = "WT";

            SdoVersion = _Mk5Src.App.Hardware.vWeekTimer;
        }

        internal override XmlNode ToXml(XmlDocument Doc, eXmlExcludes Excludes)
        {
            // Writes the base element and then adds WeekTimerNr, which the XML constructors read
            // back.
            var exml = base.ToXml(Doc, Excludes);

            var attr = Doc.CreateAttribute("WeekTimerNr");
            attr.Value = WeekTimerNr.ToString();
            exml.Attributes.Append(attr);

            return exml;
        }

        public override ClsSdo CreateDataset(sql.ClsTexts<sql.ClsText> Texts)
        {
            // Week timer n uses index offset n - 1, so timer 1 maps to offset 0.
            return mk5Source.App.Dc5.SdoDefs["260D", SdoVersion].CreateNewSdo(WeekTimerNr - 1, mk5Source, null, this, Texts);
        }

        public override ClsSdo CreateDataset(aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
        {
            return mk5Source.App.Dc5.SdoDefs["260D", SdoVersion].CreateNewSdo(WeekTimerNr - 1, mk5Source, null, this, ResMem, FreeCSIs);
        }
    }

    public class ClsWeekTimers : List<ClsFuncWeekTimer>
    {
        public aClsMk5Source Mk5Source;

        public ClsWeekTimers(aClsMk5Source _Mk5Source)
        {
            Mk5Source = _Mk5Source;

            // Creates timers numbered 1 to SupportedPrograms with matching names; 3 supported
            // programs give "Week Timer 1" to "Week Timer 3".
            for (int i = 0; i < Mk5Source.App.WeekTimers.SupportedPrograms; i++)
                Add(new ClsFuncWeekTimer("Week Timer " + (i + 1), _Mk5Source, i + 1));
        }

        public ClsWeekTimers(aClsMk5Source _Mk5Source, XmlNode Node, sql.ClsTexts<sql.ClsText> Texts)
        {
            Mk5Source = _Mk5Source;

            foreach (XmlNode node in Node.ChildNodes)
            {
                ClsFuncWeekTimer cfwt = new ClsFuncWeekTimer(node, _Mk5Source, Texts);
                Add(cfwt);
            }

            // Each XML child became one timer, so Count equals the child count here. Both counts
            // in the prompt are clamped at 0, so at most one is nonzero: with 4 supported programs
            // and 6 saved timers it reports 0 added and 2 removed.
            if (Count != Mk5Source.App.WeekTimers.SupportedPrograms)
            {
                int diff = Math.Max(0, Mk5Source.App.WeekTimers.SupportedPrograms - Node.ChildNodes.Count);
                int diff2 = Math.Max(0, Node.ChildNodes.Count - Mk5Source.App.WeekTimers.SupportedPrograms);

                if (MessageBox.Show("Weektimers.Supportedprograms count doesn't match the database. Try to repair?\n" + diff + " weektimer functions will be added. " + diff2 + " weektimer functions will be removed.", "count mismatch", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    // New timers are numbered and named from Count + 1, so with 2 saved and 4
                    // supported this appends timers 3 and 4; surplus timers are removed from the
                    // end. Either repair sets the source state to modified.
                    for (int i = 0; i < Mk5Source.App.WeekTimers.SupportedPrograms - Node.ChildNodes.Count; i++)
                        Add(new ClsFuncWeekTimer("Week Timer " + (Count + 1), _Mk5Source, Count + 1));
                    for (int i = 0; i < Node.ChildNodes.Count - Mk5Source.App.WeekTimers.SupportedPrograms; i++)
                        RemoveAt(Count - 1);
                    Mk5Source.State = eFamilyState.modified;
                }
            }

            // foreach casts every child of every timer to ClsSdoWeekTimer, so any other child type
            // throws here. A dataset whose Indexoffset differs from WeekTimerNr - 1 is corrected
            // only if the user agrees; otherwise it keeps the loaded value.
            foreach (ClsFuncWeekTimer wt in this)
                foreach (ClsSdoWeekTimer sttt in wt.Nodes)
                    if (sttt.Indexoffset != wt.WeekTimerNr - 1)
                        if (MessageBox.Show("Weektimer '" + sttt.Text + "' has a wrong index offset!\nExpected = " + (wt.WeekTimerNr - 1) + "\nIn Xml = " + sttt.Indexoffset + "\n\nTry to repair?", "Wrong offset", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            sttt.Indexoffset = wt.WeekTimerNr - 1;
        }

        /// <summary>
        /// Same loading, count repair and offset check as the constructor above, but the timers are
        /// built from resource memory and the free CSI list instead of texts.
        /// </summary>
        public ClsWeekTimers(aClsMk5Source _Mk5Source, XmlNode Node, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs)
        {
            Mk5Source = _Mk5Source;

            foreach (XmlNode node in Node.ChildNodes)
            {
                ClsFuncWeekTimer cfwt = new ClsFuncWeekTimer(node, _Mk5Source, ResMem, FreeCSIs);
                Add(cfwt);
            }

            if (Count != Mk5Source.App.WeekTimers.SupportedPrograms)
            {
                int diff = Math.Max(0, Mk5Source.App.WeekTimers.SupportedPrograms - Node.ChildNodes.Count);
                int diff2 = Math.Max(0, Node.ChildNodes.Count - Mk5Source.App.WeekTimers.SupportedPrograms);

                if (MessageBox.Show("Weektimers.Supportedprograms count doesn't match the database. Try to repair?\n" + diff + " weektimer functions will be added. " + diff2 + " weektimer functions will be removed.", "count mismatch", MessageBoxButtons.YesNo) == DialogResult.Yes)
                {
                    for (int i = 0; i < Mk5Source.App.WeekTimers.SupportedPrograms - Node.ChildNodes.Count; i++)
                        Add(new ClsFuncWeekTimer("Week Timer " + (Count + 1), _Mk5Source, Count + 1));
                    for (int i = 0; i < Node.ChildNodes.Count - Mk5Source.App.WeekTimers.SupportedPrograms; i++)
                        RemoveAt(Count - 1);
                    Mk5Source.State = eFamilyState.modified;
                }
            }

            foreach (ClsFuncWeekTimer wt in this)
                foreach (ClsSdoWeekTimer sttt in wt.Nodes)
                    if (sttt.Indexoffset != wt.WeekTimerNr - 1)
                        if (MessageBox.Show("Weektimer '" + sttt.Text + "' has a wrong index offset!\nExpected = " + (wt.WeekTimerNr - 1) + "\nIn Xml = " + sttt.Indexoffset + "\n\nTry to repair?", "Wrong offset", MessageBoxButtons.YesNo) == DialogResult.Yes)
                            sttt.Indexoffset = wt.WeekTimerNr - 1;
        }

        /// <summary>Returns the &lt;WeekTimers&gt; xml-node with all week timers</summary>
        internal XmlNode ToXml(XmlDocument Doc, eXmlExcludes Excludes)
        {
            XmlNode node = Doc.CreateElement("WeekTimers");

            foreach (TreeNode st in this)
                node.AppendChild(((ClsFuncWeekTimer)st).ToXml(Doc, Excludes));

            return node;
        }

        /// <summary>
        /// Runs from the last timer to the first, so if a call removes its own entry the indices
        /// still to be visited stay valid.
        /// </summary>
        internal void Solve(ClsSolution _Solution)
        {
            for (int i = Count - 1; i >= 0; i--)
                this[i].Solve(_Solution);
        }
    }
}
