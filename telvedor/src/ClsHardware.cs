/*
 * Holds a family's hardware: the master module, its expansions and the set of locked IO numbers.
 * SetHardWare must run first, because it creates the master and the expansions that FromXml then
 * activates from saved data. ToXml and FromXml rely on a fixed child order: master, expansions, IO
 * locker. The getters flatten modules, base functions, IOs, PSS functions and test inputs across
 * the master and its expansions, master first.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using System.Linq;
using System.Windows.Forms;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public class ClsHardware
    {
        public ClsMaster Master;
        /// <summary>
        /// Family source given at construction; it supplies the application's hardware definition
        /// and the Ds5 settings.
        /// </summary>
        private aClsMk5Source Mk5Src;
        public ClsExpansions Expansions;
        public ClsIoLocker IoLocker;

        public ClsHardware(aClsMk5Source _Mk5Src)
        {
            Mk5Src = _Mk5Src;
        }

        internal void SetHardWare()
        {
            // Replaces any existing lock set, master and expansions with new ones built from the
            // application's master-module definition.
            IoLocker = new ClsIoLocker();
            Master = new ClsMaster(Mk5Src, Mk5Src.App.Hardware.MasterModule);
            Master.Activate();
            // Expansions are built after the master is activated, and they receive the master.
            Expansions = new ClsExpansions(Mk5Src, Master);
        }


        internal void AddExpansion(ClsExpansion Exp)
        {
            Expansions.Add(Exp);
        }

        internal XmlNode ToXml(XmlDocument Doc, eXmlExcludes Excludes)
        {
            XmlNode Nod = Doc.CreateElement("Hardware");
            // FromXml reads these children by position: 0 is the master, 1 the expansions, 2 the
            // IO locker.
            Nod.AppendChild(Master.ToXml(Doc, Excludes));
            Nod.AppendChild(Expansions.ToXml(Doc, Excludes));
            Nod.AppendChild(IoLocker.ToXml(Doc));
            // When IOs are locked and the Ds5 format number is below 10, a warning is shown and
            // the format is set to the format-10 value. Serialising here therefore also changes
            // the saved format setting.
            if (IoLocker.LockCount > 0)
            {
                if (Mk5Src.AppSettings.Ds5 != null && (int)Mk5Src.AppSettings.Ds5.Info.Format < 10)
                {
                    MessageBox.Show("Locked IO is not yet supported in ds5 format " + ((int)Mk5Src.AppSettings.Ds5.Info.Format).ToString() + "! If you don't want to lose the locked IO defined in family " + Mk5Src.Name + ", please save in format 10 or higher!", "Format conversion error", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    Mk5Src.AppSettings.Ds5.Info.Format = eDs5Format.F10_Spring2011;
                }
            }
            return Nod;
        }

        internal void FromXml(XmlNode Node, ClsTexts<ClsText> Texts)
        {
            // Data with only two children has no lock list and gets an empty locker.
            if (Node.ChildNodes.Count > 2)
            {
                IoLocker = ClsIoLocker.FromXml(Node.ChildNodes[2]);
            }
            else
            {
                IoLocker = new ClsIoLocker();
            }
            Master.ActivateFromXml(Node.ChildNodes[0], Texts);
            Expansions.ActivateFromXml(Node.ChildNodes[1], Texts);
            // Icons are rebuilt only after the locker is set and both the master and the
            // expansions are activated.
            foreach (aClsIo IO in GetAllIo())
            {
                IO.RebuildIcon();
            }
        }
        internal void FromXml(XmlNode Node, aClsResMem ResMem, List<sql.ClsFreeCSI> FreeCSIs)
        {
            if (Node.ChildNodes.Count > 2)
            {
                IoLocker = ClsIoLocker.FromXml(Node.ChildNodes[2]);
            }
            else
            {
                IoLocker = new ClsIoLocker();
            }
            // Same sequence as the Texts overload, but activating from ResMem and FreeCSIs.
            Master.ActivateFromXml(Node.ChildNodes[0], ResMem, FreeCSIs);
            Expansions.ActivateFromXml(Node.ChildNodes[1], ResMem, FreeCSIs);
            foreach (aClsIo IO in GetAllIo())
            {
                IO.RebuildIcon();
            }
        }

        public List<aClsModule> GetAllModules()
        {
            List<aClsModule> AllModules = new List<aClsModule>();
            // The master comes first, followed by the expansions in list order; a null Expansions
            // adds nothing.
            AllModules.Add(Master);
            if (Expansions != null)
            {
                AllModules.AddRange(Expansions.ToArray());
            }
            return AllModules;
        }

        /// <summary>
        /// All expansion modules with module type in list <see cref="Cte.CANModules"/>
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ClsExpansion> GetCANModules()
        {
            // A deferred query, evaluated on each enumeration against the current Expansions list.
            return Expansions.Where(exp => Cte.CANModules.Contains(exp.ModuleType));
        }

        public List<aClsBaseFunction> GetAllBaseFunctions()
        {
            if (Master == null)
            {
                // Returns an empty list while SetHardWare has not yet created the master.
                return new List<aClsBaseFunction>();
            }
            List<aClsBaseFunction> AllBfs = Master.GetAllBaseFunctions();

            // Each expansion's base functions are appended to the list that the master returned.
            foreach (ClsExpansion Exp in Expansions)
            {
                AllBfs.AddRange(Exp.GetAllBaseFunctions());
            }
            return AllBfs;

        }

        public List<aClsIo> GetAllIo()
        {
            List<aClsIo> AllIo = new List<aClsIo>();
            AllIo.AddRange(Master.IOs);
            foreach (ClsExpansion Exp in Expansions)
            {
                AllIo.AddRange(Exp.IOs);
            }
            return AllIo;
        }

        internal List<aClsFunction> GetAllPSSFunctions()
        {
            List<aClsFunction> functions = new List<aClsFunction>();
            foreach (aClsBaseFunction bfn in GetAllBaseFunctions())
            {
                // The foreach casts every child of a base function to aClsFuncPSS, so a child of
                // any other type throws InvalidCastException.
                foreach (aClsFuncPSS pssfun in bfn.Nodes)
                {
                    functions.Add(pssfun);
                }
            }
            return functions;
        }

        public List<ClsTestInput> GetTestInputs(bool ReSolve)
        {
            List<ClsTestInput> Tin = new List<ClsTestInput>();
            foreach (aClsModule Mod in GetAllModules())
            {
                // Empty expansions are skipped entirely; the master is never skipped.
                if (Mod is ClsExpansion)
                {
                    if (((ClsExpansion)Mod).IsEmpty)
                    {
                        continue;
                    }
                }
                if (ReSolve)
                {
                    // With ReSolve, each module is solved again with a null solution before its
                    // test lists are read.
                    Mod.Solve(null);
                }
                // For each module, inputs are collected in the order of these five lists.
                foreach (List<ClsTestInput> Lst in new List<ClsTestInput>[] { Mod.AnToTest, Mod.DigToTest, Mod.FitToTest, Mod.SpmToTest, Mod.StepperMotorToTest })
                {
                    foreach (ClsTestInput TI in Lst)
                    {
                        Tin.Add(TI);
                    }
                }
            }
            return Tin;
        }
    }
}
