/*
 * Defines a family of module-settings functions: a base class that ties a function to an
 * aClsModule and builds its dataset from an Sdo definition, plus one subclass per settings kind.
 * Each subclass overrides SdoDef to fetch its definition from mk5Source.App.Hardware. In its two
 * XML constructors, each subclass passes a matching hardware version field to the base as
 * sdoVersion. Both CreateDataset overloads ask SdoDef for a new Sdo and yield null when SdoDef is
 * null, which is always the case for the base class because its SdoDef is never assigned. The name
 * constructor makes a fresh function, while the XML constructors rebuild one from a saved node
 * using either a text table or a resource memory with a ClsFreeCSI list.
 */
using telvedor.Ixnera;
using telvedor.sql;
using telvedor.PF.Mk5_Source;
using System.Collections.Generic;
using System.Xml;

namespace telvedor.PF.Functions
{
    /// <summary>
    /// Stores the owning module for use in Path. All three constructors set the module and both
    /// image keys to "Settings", and differ only in what they forward to aClsFunction.
    /// </summary>
    public class ClsFunctionModuleSettings: aClsFunction
    {
        private aClsModule module;
        public override string TypeName
        {
            get { return "Module Settings"; }
        }
        public override string Path
        {
            // Reads module.Name on every access, so module must be non-null whenever Path is
            // requested. For a module named M and Text T, the result is "IO Config > M > T".
            get { return $"IO Config > {module.Name} > {Text}"; }
        }

        /// <summary>
        /// This get-only auto-property has no setter or initializer, so on this class it is always
        /// null. Subclass overrides call into the hardware object on every access instead of
        /// caching.
        /// </summary>
        public virtual ClsSdoDef SdoDef { get; }

        public ClsFunctionModuleSettings(string name, aClsMk5Source mk5Src, aClsModule module)
            : base(name, mk5Src)
        {
            this.module = module;
            SelectedImageKey = ImageKey = "Settings";
        }

        /// <summary>
        /// Rebuilds a function from a saved XML node, passing null for the two base arguments
        /// between mk5Src and texts.
        /// </summary>
        public ClsFunctionModuleSettings(XmlNode node, aClsMk5Source mk5Src, ClsTexts<ClsText> texts, aClsModule module, int sdoVersion)
            : base(node, sdoVersion, mk5Src, null, null, texts)
        {
            this.module = module;
            SelectedImageKey = ImageKey = "Settings";
        }

        /// <summary>
        /// Works like the text-table overload, but forwards a resource memory and a free CSI list
        /// instead of texts.
        /// </summary>
        public ClsFunctionModuleSettings(XmlNode node, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, aClsModule module, int sdoVersion)
            : base(node, sdoVersion, mk5Src, null, null, resMem, freeCSIs)
        {
            this.module = module;
            SelectedImageKey = ImageKey = "Settings";
        }

        /// <summary>
        /// Passes 0, the owning mk5Source, null and this to the definition. The null-conditional
        /// call makes the method return null instead of throwing when no definition is available.
        /// </summary>
        public override ClsSdo CreateDataset(ClsTexts<ClsText> texts)
        {
            return SdoDef?.CreateNewSdo(0, mk5Source, null, this, texts);
        }

        /// <summary>
        /// Counterpart of the text-table overload for callers working from a resource memory; the
        /// same null rule applies.
        /// </summary>
        public override ClsSdo CreateDataset(aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
        {
            return SdoDef?.CreateNewSdo(0, mk5Source, null, this, resMem, freeCSIs);
        }
    }

    /// <summary>
    /// Every subclass repeats one pattern: a fixed TypeName, an SdoDef getter that asks the
    /// hardware for one definition, and XML constructors that read the version from a hardware
    /// field. mk5Src is dereferenced in the constructor initializer, so it must be non-null there.
    /// </summary>
    public class ClsFunctionIO2PlusSettings : ClsFunctionModuleSettings
    {
        public override string TypeName
        {
            get { return "IO2Plus Settings"; }
        }

        public override ClsSdoDef SdoDef
        {
            get { return mk5Source.App.Hardware.GetIO2PlusSettings(); }
        }

        public ClsFunctionIO2PlusSettings(string name, aClsMk5Source mk5Src, aClsModule module)
            : base(name, mk5Src, module) { }

        public ClsFunctionIO2PlusSettings(XmlNode node, aClsMk5Source mk5Src, ClsTexts<ClsText> texts, aClsModule module)
            : base(node, mk5Src, texts, module, mk5Src.App.Hardware.vIO2PlusSettings) { }
        public ClsFunctionIO2PlusSettings(XmlNode node, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, aClsModule module)
            : base(node, mk5Src, resMem, freeCSIs, module, mk5Src.App.Hardware.vIO2PlusSettings) { }
    }

    /// <summary>
    /// Uses the device-settings definition, but its XML constructors pass the vCANModSettings
    /// version field, the same field the CAN module settings class passes.
    /// </summary>
    public class ClsFunctionCANDeviceSettings: ClsFunctionModuleSettings
    {
        public override string TypeName
        {
            get { return "CAN Device Settings"; }
        }

        public override ClsSdoDef SdoDef
        {
            get { return mk5Source.App.Hardware.GetCANDeviceSettings(); }
        }

        public ClsFunctionCANDeviceSettings(string name, aClsMk5Source mk5Src, aClsModule module)
            : base(name, mk5Src, module) { }

        public ClsFunctionCANDeviceSettings(XmlNode node, aClsMk5Source mk5Src, ClsTexts<ClsText> texts, aClsModule module)
            : base(node, mk5Src, texts, module, mk5Src.App.Hardware.vCANModSettings) { }
        public ClsFunctionCANDeviceSettings(XmlNode node, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, aClsModule module)
            : base(node, mk5Src, resMem, freeCSIs, module, mk5Src.App.Hardware.vCANModSettings) { }
    }

    /// <summary>
    /// Reads the CAN module definition; its version field is vCANModSettings.
    /// </summary>
    public class ClsFunctionCANModuleSettings: ClsFunctionModuleSettings
    {
        public override string TypeName
        {
            get { return "CAN Module Settings"; }
        }

        public override ClsSdoDef SdoDef
        {
            get { return mk5Source.App.Hardware.GetCANModuleSettings(); }
        }

        public ClsFunctionCANModuleSettings(string name, aClsMk5Source mk5Src, aClsModule module)
            : base(name, mk5Src, module) { }

        public ClsFunctionCANModuleSettings(XmlNode node, aClsMk5Source mk5Src, ClsTexts<ClsText> texts, aClsModule module)
            : base(node, mk5Src, texts, module, mk5Src.App.Hardware.vCANModSettings) { }
        public ClsFunctionCANModuleSettings(XmlNode node, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, aClsModule module)
            : base(node, mk5Src, resMem, freeCSIs, module, mk5Src.App.Hardware.vCANModSettings) { }
    }

    /// <summary>
    /// Reads the drain-module definition and passes vDrainModSettings as the version when loading
    /// from XML.
    /// </summary>
    public class ClsFunctionDrainModuleSettings : ClsFunctionModuleSettings
    {
        public override string TypeName
        {
            get { return "CAN Module Settings"; }
        }

        public override ClsSdoDef SdoDef
        {
            get { return mk5Source.App.Hardware.GetDrainModuleSettings(); }
        }

        public ClsFunctionDrainModuleSettings(string name, aClsMk5Source mk5Src, aClsModule module)
            : base(name, mk5Src, module) { }

        public ClsFunctionDrainModuleSettings(XmlNode node, aClsMk5Source mk5Src, ClsTexts<ClsText> texts, aClsModule module)
            : base(node, mk5Src, texts, module, mk5Src.App.Hardware.vDrainModSettings) { }
        public ClsFunctionDrainModuleSettings(XmlNode node, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, aClsModule module)
            : base(node, mk5Src, resMem, freeCSIs, module, mk5Src.App.Hardware.vDrainModSettings) { }
    }

    /// <summary>
    /// Reads the ICS module definition and passes vICSModSettings as the version when loading from
    /// XML.
    /// </summary>
    public class ClsFunctionICSModuleSettings : ClsFunctionModuleSettings
    {
        public override string TypeName
        {
            get { return "CAN Module Settings"; }
        }

        public override ClsSdoDef SdoDef
        {
            get { return mk5Source.App.Hardware.GetICSModuleSettings(); }
        }

        public ClsFunctionICSModuleSettings(string name, aClsMk5Source mk5Src, aClsModule module)
            : base(name, mk5Src, module) { }

        public ClsFunctionICSModuleSettings(XmlNode node, aClsMk5Source mk5Src, ClsTexts<ClsText> texts, aClsModule module)
            : base(node, mk5Src, texts, module, mk5Src.App.Hardware.vICSModSettings) { }
        public ClsFunctionICSModuleSettings(XmlNode node, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, aClsModule module)
            : base(node, mk5Src, resMem, freeCSIs, module, mk5Src.App.Hardware.vICSModSettings) { }
    }

    /// <summary>
    /// Its SdoDef comes from GetFITModuleSettings and its XML version from vFITModSettings.
    /// </summary>
    public class ClsFunctionFITBearingSettings : ClsFunctionModuleSettings
    {
        public override string TypeName
        {
            get { return "FIT Bearing Settings"; }
        }

        public override ClsSdoDef SdoDef
        {
            get { return mk5Source.App.Hardware.GetFITModuleSettings(); }
        }

        public ClsFunctionFITBearingSettings(string name, aClsMk5Source mk5Src, aClsModule module)
            : base(name, mk5Src, module) { }

        public ClsFunctionFITBearingSettings(XmlNode node, aClsMk5Source mk5Src, ClsTexts<ClsText> texts, aClsModule module)
            : base(node, mk5Src, texts, module, mk5Src.App.Hardware.vFITModSettings) { }
        public ClsFunctionFITBearingSettings(XmlNode node, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, aClsModule module)
            : base(node, mk5Src, resMem, freeCSIs, module, mk5Src.App.Hardware.vFITModSettings) { }
    }

    /// <summary>
    /// Its SdoDef comes from GetSTCValveSettings and its XML version from vSTCValveSettings.
    /// </summary>
    public class ClsFunctionSTCValveSettings : ClsFunctionModuleSettings
    {
        public override string TypeName
        {
            get { return "STC Valve Settings"; }
        }

        public override ClsSdoDef SdoDef
        {
            get { return mk5Source.App.Hardware.GetSTCValveSettings(); }
        }

        public ClsFunctionSTCValveSettings(string name, aClsMk5Source mk5Src, aClsModule module)
            : base(name, mk5Src, module) { }

        public ClsFunctionSTCValveSettings(XmlNode node, aClsMk5Source mk5Src, ClsTexts<ClsText> texts, aClsModule module)
            : base(node, mk5Src, texts, module, mk5Src.App.Hardware.vSTCValveSettings) { }
        public ClsFunctionSTCValveSettings(XmlNode node, aClsMk5Source mk5Src, aClsResMem resMem, List<ClsFreeCSI> freeCSIs, aClsModule module)
            : base(node, mk5Src, resMem, freeCSIs, module, mk5Src.App.Hardware.vSTCValveSettings) { }
    }

}
