/*
 * A base user control for ES commissioning screens. StartCommissioningWizard stores the
 * controller, download blocks, factory, running hours and host panels, reads the licence type from
 * the download blocks, then calls three virtual hooks in order: background values, field
 * containers, rebuild. The base hooks are empty, so subclasses supply the screen content. Dispose
 * releases the hosting split container and the error panel.
 */
using obritia.be.Mk5LibCom;
using telvedor;
using telvedor.PF;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Controls;
using System.Windows.Media;
using System.Xml;

namespace Main.Commissioning.ES
{
    public class aUcEsCommissioning : UserControl, IDisposable
    {
        public List<ClsSdo> Slaves = new List<ClsSdo>();

        protected ushort offset = 0;

        /// <summary>
        /// SlavesZeroRH reads its Int64Value as the slave count, so it must be assigned before that
        /// method runs.
        /// </summary>
        protected aClsField m_FieldNSlaves;
        private aClsController controller;

        protected int m_MaxSlaves;

        public ClsSdo SdoEsGenSetts;

        public aClsController Controller
        {
            get { return controller; }
            // A null value is ignored, so the controller set earlier is kept.
            set
            {
                if (value == null)
                    return;

                if (value is aClsController)
                    controller = value;
            }
        }

        public downloadBlocks DlBlocks { get; protected set; }
        public IFieldControlFactory Factory { get; protected set; }

        public aClsResMem ResMem { get; protected set; }
        public List<ClsFreeCSI> FreeCSIs { get; protected set; }

        public int EsLicense { get; protected set; }
        public uint[] RunnHours { get; protected set; }

        public System.Windows.Forms.SplitContainer Host;
        public UcErrorPanel ErrorPanel;

        /// <summary>
        /// The fields are set to null after disposal, so a second call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (Host != null)
            {
                Host.Dispose();
                Host = null;
            }

            if (ErrorPanel != null)
            {
                ErrorPanel.Dispose();
                ErrorPanel = null;
            }
        }

        /// <summary>
        /// Lazy depth-first search of the visual content. A field container is returned as it is
        /// and not searched further. A ContentControl is followed only when its Content is a
        /// Visual, and a Panel is followed through its children. Any other element yields nothing.
        /// </summary>
        public static System.Collections.Generic.IEnumerable<UcFieldContainer> GetFieldContainers(System.Windows.Media.Visual Element)
        {
            if (Element is UcFieldContainer)
            {
                yield return (UcFieldContainer)Element;
            }
            else if (Element is System.Windows.Controls.ContentControl)
            {
                object c = ((System.Windows.Controls.ContentControl)Element).Content;
                if (c is System.Windows.Media.Visual)
                {
                    foreach (UcFieldContainer fc in GetFieldContainers((System.Windows.Media.Visual)c))
                        yield return fc;
                }
            }
            else if (Element is System.Windows.Controls.Panel)
            {
                foreach (System.Windows.UIElement c in ((System.Windows.Controls.Panel)Element).Children)
                {
                    foreach (UcFieldContainer fc in GetFieldContainers(c))
                        yield return fc;
                }
            }
        }

        /// <summary>
        /// _Controller is dereferenced directly for ResMem and FreeCSIs, so a null controller
        /// throws here even though the Controller setter would ignore it.
        /// </summary>
        public void StartCommissioningWizard(aClsController _Controller, downloadBlocks _DlBlocks, IFieldControlFactory _Factory,
            uint[] _RunnHours, System.Windows.Forms.SplitContainer _Host, UcErrorPanel _ErrorPanel)
        {
            this.DlBlocks = _DlBlocks;
            this.Controller = _Controller;
            this.Factory = _Factory;
            this.RunnHours = _RunnHours;
            this.Host = _Host;
            this.ErrorPanel = _ErrorPanel;

            this.ResMem = _Controller.ResMem;
            this.FreeCSIs = _Controller.FreeCSIs;

            // This must follow the DlBlocks assignment because GetEsLicense reads from it.
            this.EsLicense = GetEsLicense();

            // The hooks run only after every property is set, so overrides can rely on them.
            InitiateBackgroundValues();
            InitiateAllFieldContainers(ResMem, FreeCSIs);

            Rebuild();
        }

        public virtual void InitiateBackgroundValues()
        {
        }

        public virtual void InitiateAllFieldContainers(aClsResMem _ResMem, List<ClsFreeCSI> _FreeCSIs)
        {

        }

        public virtual void Rebuild()
        {

        }

        public virtual void CleanupSlaves()
        {

        }

        /// <summary>
        /// True when the first N running-hour entries are all zero, where N is the slave count. A
        /// count of zero gives true, and RunnHours needs at least N entries.
        /// </summary>
        public bool SlavesZeroRH()
        {
            for (int i = 0; i < this.m_FieldNSlaves.Int64Value; i++)
            {
                if (this.RunnHours[i] != 0)
                {
                    return false;
                }
            }

            return true;
        }

        public string txtES { get; set; }

        private int GetEsLicense()
        {
            // If the block's stream is missing or is not a MemoryStream, the licence is 0.
            MemoryStream stream = this.DlBlocks.block[(sectorTypes)128].stream as MemoryStream;
            if (stream == null)
            {
                return 0;
            }

            XmlDocument xd = new XmlDocument();
            // The stream is rewound first because it may already have been read to its end.
            stream.Position = 0;

            try
            {
                xd.Load(stream);
                // An unparsable document, a missing element or attribute, or a non-numeric type
                // falls into the catch and gives 0.
                return Convert.ToInt32(xd["licence"].Attributes["type"].Value);
            }
            catch
            {
                return 0;
            }
        }
    }
}
