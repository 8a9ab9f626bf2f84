#region NameSpaces

using telvedor;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using Main.Classes;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

#endregion

namespace Main.Commissioning.ES
{
    public partial class UcEsDryerCommissioning : aUcEsCommissioning
    {
        #region Constructor

        public UcEsDryerCommissioning()
        {
            txtES = "Add ES/EQ Dryer";
            m_MaxSlaves = 6;
            InitializeComponent();
            // The Add button's text binds to txtES through this DataContext.
            DataContext = this;
        }

        #endregion Constructor

        #region Method OverRides

        /// <summary>
        /// Method that is called to Rebuild the whole ES/EQ Dryer screen
        /// </summary>
        public override void Rebuild()
        {
            btRemoveEsSlave.Visibility = spSlaves.Children.Count > 0 ? Visibility.Visible : Visibility.Hidden;
            // Hiding the Add button at m_MaxSlaves is what caps the dryer count at six, because
            // the click handler itself does no range check.
            btAddEsSlave.Visibility = spSlaves.Children.Count < m_MaxSlaves ? Visibility.Visible : Visibility.Hidden;
            foreach (UcEsDryerSlave slave in spSlaves.Children)
                slave.Rebuild();
        }

        /// <summary>
        /// Second pass initialization methods. Fills all references to domain objects that are needed for ES/EQ Dryer.
        /// Next to this the available elements in the special ES/EQ Dryer Slave are added to given source.
        /// </summary>
        /// <exception cref="CommissioningNotPossibleException"></exception>
        public override void InitiateBackgroundValues()
        {
            // Start with getting the link to the general ES/EQ Dryer settings
            ClsFuncGenSett gstEsGenSetts = Controller.Source.GenSettings.GetGenSettIx("2730");
            if (gstEsGenSetts == null)
                throw new CommissioningNotPossibleException(GlobalVar.txtES + " General Dryer Settings function not defined in controller application.");
            if (gstEsGenSetts.Nodes.Count == 0)
                throw new CommissioningNotPossibleException(GlobalVar.txtES + " General Dryer Settings function not filled in.");
            if (gstEsGenSetts.Nodes.Count > 1)
                throw new CommissioningNotPossibleException(GlobalVar.txtES + " General Dryer Settings function exists more than once.");
            // The checks above guarantee exactly one node, so index 0 always exists here.
            SdoEsGenSetts = (ClsSdo)gstEsGenSetts.Nodes[0];
            // Check if ES/EQ Dryer(s) are enabled
            aClsField r = SdoEsGenSetts[GlobalVar.txtES + " Dryer Regulation", false];
            if (r == null)
                throw new CommissioningNotPossibleException("Parameter 'ES Dryer Regulation' can not be found in 'ES General Dryer Settings'");
            if (r.Int64Value == 0)
                throw new CommissioningNotPossibleException(GlobalVar.txtES + " Dryer Regulation not enabled in controller configuration.");
            // And collect all possible dryers that can be attached to ES/EQ master
            for (int i = 0; i < 6; i++)
            {
                // Builds the lookup key for each per-dryer settings function, e.g. i = 5 gives
                // 0x2731 + 5 = 0x2736, so "2736". Keys run from "2731" to "2736".
                string ixHex = Convert.ToString(0x2731 + i, 16);
                ClsFuncGenSett gstEsSetts = Controller.Source.GenSettings.GetGenSettIx(ixHex);
                if (gstEsSetts == null)
                    throw new CommissioningNotPossibleException(GlobalVar.txtES + " Dryer " + (i + 1).ToString() + " Settings function not defined in controller aplication.");
                if (gstEsSetts.Nodes.Count == 0)
                    throw new CommissioningNotPossibleException(GlobalVar.txtES + " Dryer " + (i + 1).ToString() + " Settings function not filled in.");
                if (gstEsSetts.Nodes.Count > 1)
                    throw new CommissioningNotPossibleException(GlobalVar.txtES + " Dryer " + (i + 1).ToString() + " Settings function exists more than once.");
                Slaves.Add((ClsSdo)gstEsSetts.Nodes[0]);
            }
            // Finally fill in the special ES/EQ Dryer Slave UserControl and
            // and create a link to the parameter that holds the actual number
            m_FieldNSlaves = SdoEsGenSetts["Number Of Dryers", true];
            if (m_FieldNSlaves == null)
                throw new CommissioningNotPossibleException("Parameter 'Number Of Dryers' can not be found in 'ES General Dryer Settings'");
            // Cleared first so that running initialisation again does not duplicate viewers.
            spSlaves.Children.Clear();
            // Creates one viewer per stored dryer, with zero-based offsets.
            for (ushort i = 0; i < m_FieldNSlaves.Int64Value; i++)
            {
                AddSlaveViewer(i);
            }
        }

        /// <summary>
        /// Constructs a new UserControl for a ES/EQ Dryer slave.
        /// </summary>
        private void AddSlaveViewer(ushort offset)
        {
            aClsField r = SdoEsGenSetts["Slave Expansion", true];
            // A missing "Slave Expansion" parameter is treated as expansion 0.
            int exp = r == null ? 0 : Convert.ToInt32(r.Value);
            UcEsDryerSlave esSlave = new UcEsDryerSlave((ushort)offset, exp, RunnHours, Controller);
            esSlave.InitiateAllFieldContainers(Controller.Source, Factory, ResMem, FreeCSIs);
            spSlaves.Children.Add(esSlave);
        }

        /// <summary>
        /// Method that fills in all ES/EQ Dryer FieldContainers
        /// </summary>
        public override void InitiateAllFieldContainers(aClsResMem resourceMemory, List<ClsFreeCSI> freeCSIs)
        {
            foreach (UcFieldContainer cont in GetFieldContainers(spEsGeneral))
                cont.InitiateFieldControl(Controller.Source, Factory, resourceMemory, freeCSIs);
            // Make regulation algorithm selector visibility conditional
            ucRegPrinciple.Visibility = ucRegPrinciple.Field == null ? Visibility.Collapsed : Visibility.Visible;
            // Collapsed rather than hidden, so an unbound selector leaves no empty row.
            ucRegAlgorithm.Visibility = ucRegAlgorithm.Field == null ? Visibility.Collapsed : Visibility.Visible;
        }
        
        /// <summary>
        /// Makes sure settings that are not visible are updated correctly
        /// </summary>
        public override void CleanupSlaves()
        {
            ushort N = 0;
            foreach (UcEsDryerSlave slave in spSlaves.Children)
                N++;
            // Builds throwaway viewers for every dryer slot past the shown ones and cleans them up
            // without adding them to spSlaves, e.g. 2 shown means offsets 2 to 5.
            for (ushort i = N; i < m_MaxSlaves; i++)
            {            
                aClsField r = SdoEsGenSetts["Slave Expansion", true];
                int exp = r == null ? 0 : Convert.ToInt32(r.Value);
                UcEsDryerSlave esSlave = new UcEsDryerSlave(i, exp, RunnHours, Controller);
                esSlave.InitiateAllFieldContainers(Controller.Source, Factory, ResMem, FreeCSIs);
                esSlave.Cleanup();
            }
        }

        #endregion Method OverRides

        #region Event Handling

        private void btAddEsSlave_Click(object sender, RoutedEventArgs e)
        {
            // The viewer is added with the current count as its zero-based offset before the count
            // is raised, e.g. count 2 gives offset 2 (third dryer), then the count becomes 3.
            AddSlaveViewer((ushort)m_FieldNSlaves.Int64Value);
            m_FieldNSlaves.Value = m_FieldNSlaves.Int64Value + 1;
            Rebuild();
        }

        private void btRemoveEsSlave_Click(object sender, RoutedEventArgs e)
        {
            
            // The guard stops the stored count from dropping below zero. Removing the last viewer
            // and decrementing the count keeps them in step.
            if (spSlaves.Children.Count > 0)
            {
                spSlaves.Children.RemoveAt(spSlaves.Children.Count - 1);
                m_FieldNSlaves.Value = m_FieldNSlaves.Int64Value - 1;
                Rebuild();
            }
        }

        private void RegPrinciple_ValueChanged(object sender, EventArgs e)
        {
            Rebuild();
        }

        #endregion Event Handling
    }
}
