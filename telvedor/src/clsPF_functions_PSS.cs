using System;
using System.Collections.Generic;
using System.Linq;
using telvedor.Common;
using System.Windows.Forms;
using telvedor.PF;
using System.Xml;
using telvedor.sql;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;

namespace telvedor
{
    /// <summary>
    /// abstract class FUNCTION PSS
    /// </summary>
    public abstract class aClsFuncPSS : aClsFunction
    {
        #region Properties
        /// <summary>
        /// Status of the PHASE SEL Func (Active, NotActive, FaultyAlloc)
        /// Only to be accessed during SOLVING
        /// </summary>
        public Byte Status
        {
            get
            {
                // The check applies only to family sources. A source that is not a family may read
                // Status in any state; a family source must be in the solving state or the getter
                // throws.
                if ((this.mk5Source.State != eFamilyState.solving) &&
                    this.mk5Source.IsFamily)
                    throw new Core5Exception("PSS Status can only be requested during Solve !");

                // Cast throws if any child node is not a ClsSdo. Only the first dataset is read;
                // any further datasets are ignored here.
                var o = this.Nodes.Cast<ClsSdo>().FirstOrDefault();
                
                if (o == null)
                    throw new Core5Exception("No dataset found for " + this.Name);

                // Unboxes the stored value, so a non-null Status must be boxed as a Byte or the
                // cast throws. A missing value reads as 0.
                return (Byte)(o["Status", true].Value ?? (Byte)0);
            }
        }

        /// <summary>
        /// CSI that has been allocated for the Function
        /// </summary>
        FieldCSI CSI
        {
            get
            {
                var o = this.Nodes.Cast<ClsSdo>().FirstOrDefault();
                if (o == null)
                    throw new Core5Exception("No dataset found for " + this.Name);

                // Yields null when the field is absent or is not a FieldCSI.
                return o?["Name_CSI", false] as FieldCSI;
            }
        }

        /// <summary>
        /// OTI that has been allocated for the Function
        /// </summary>
        public UInt16 OTI
        {
            get
            {
                var o = this.Nodes.Cast<ClsSdo>().FirstOrDefault();
                if (o == null)
                    throw new Core5Exception("No dataset found for " + this.Name);

                // A non-null OTI must be boxed as a UInt16 for this unboxing cast to succeed. A
                // missing value reads as 0.
                return (UInt16)(o?["OTI", true].Value ?? (UInt16)0);
            }
        }

        /// <summary>
        /// CSI number that has been allocated for the Function
        /// </summary>
        public UInt16 CSINumber
        {
            get
            {
                // Reads 0 when no CSI field is present, but still throws through CSI when the
                // function has no dataset.
                return this.CSI?.UInt16Value ?? 0;
            }
        }

        /// <summary>
        /// Reference value that has been saved
        /// Only to be accessed during SOLVING
        /// </summary>
        public aClsField InputReference
        {
            get
            {
                // Unlike Status, this only shows a message box outside solving and then carries on
                // to read the field.
                if ((this.mk5Source.State != eFamilyState.solving) &&
                    this.mk5Source.IsFamily)
                    MessageBox.Show("PSS MPLink can only be requested during Solve !");

                // SingleOrDefault throws when the function holds more than one dataset, whereas
                // the other properties take the first one.
                var o = this.Nodes.Cast<ClsSdo>().SingleOrDefault();
                if (o == null)
                    throw new Core5Exception("Input Reference Field cannot be found");

                return o["Input Reference", true];

            }
        }

        /// <summary>
        /// Full path for this item
        /// </summary>
        public override string Path
        {
            get
            {
                // A full path exists only when the grandparent is an IO item; otherwise just the
                // function text is returned.
                var oIO = this.Parent?.Parent as aClsIo;

                if (oIO != null)
                {
                    // Master module items are filed under "Master" instead of the module name,
                    // giving for example "Master > <IO> > <base function> > <function>".
                    string msFolder = ((oIO.Module is ClsMaster) ? "Master" : oIO.Module.Name);
                    string msIO = oIO.Text;
                    string msBF = this.Parent.Text;
                    string msFunc = this.Text;

                    return msFolder + " > " + msIO + " > " + msBF + " > " + msFunc;
                }
                else
                    return this.Text;
            }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Protection function Constructor
        /// </summary>
        /// <param name="_Name">
        /// Name of the function
        /// </param> 
        /// <param name="_Mk5Src">
        /// Reference to the mk5 source object
        /// </param>        
        public aClsFuncPSS (string _Name,aClsMk5Source _Mk5Src) :
            base(_Name, _Mk5Src){}

        /// <summary>
        /// read Protection function from node
        /// </summary>
        /// <param name="_Node">
        /// XmlNode that contains description of Function with all associated data
        /// </param>
        /// <param name="_Mk5Src">
        /// Reference to the mk5 source object
        /// </param>
        /// <param name="_SdoVersion"></param>
        /// <param name="_textType"></param>
        /// <param name="_BF"></param>
        /// <param name="Texts"></param>
        public aClsFuncPSS(XmlNode _Node, aClsMk5Source _Mk5Src, int _SdoVersion, string _textType, aClsBaseFunction _BF, ClsTexts<ClsText> Texts) :
            base(_Node, _SdoVersion, _Mk5Src, _textType, _BF, Texts){}

        /// <summary>
        /// read Protection function from node
        /// </summary>
        /// <param name="_Node">
        /// XmlNode that contains description of Function with all associated data
        /// </param>
        /// <param name="_Mk5Src">
        /// Reference to the mk5 source object
        /// </param>
        /// <param name="_SdoVersion"></param>
        /// <param name="_textType"></param>
        /// <param name="_BF"></param>
        /// <param name="ResMem"></param>
        /// <param name="FreeCSIs"></param>
        public aClsFuncPSS(XmlNode _Node, aClsMk5Source _Mk5Src, int _SdoVersion, string _textType, aClsBaseFunction _BF, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs) :
            base(_Node, _SdoVersion, _Mk5Src, _textType, _BF, ResMem, FreeCSIs) { }

        #endregion

        #region General Functions (Use in all KV-loaded database versions)
        /// <summary>
        /// Selects the correct SdoDef from the Hardware class for this function
        /// </summary>
        /// <returns></returns>
        public ClsSdoDef GetSdoDef()
        {
            ClsSdoDef oSdoDef = null;

            // The choice depends first on the parent's input type, then on the function type.
            // Protection and Service share one definition per input type. A FIT channel parent
            // yields a definition only for Protection. Every other combination returns null, and
            // CreateDataset depends on a non-null result.
            if (this.Parent is aClsBFAI || this.Parent is aClsBFCAI)
            {
                if (this is ClsFuncProtection)
                    oSdoDef = this.mk5Source.App.Hardware.GetAnaProtServ();
                else if (this is ClsFuncService)
                    oSdoDef = this.mk5Source.App.Hardware.GetAnaProtServ();
                else if (this is ClsFuncStartCheck)
                    oSdoDef = this.mk5Source.App.Hardware.GetAnaStartCheck();
            }
            else if (this.Parent is ClsBFDigIn)
            {
                if (this is ClsFuncProtection)
                    oSdoDef = this.mk5Source.App.Hardware.GetDigiProtServ();
                else if (this is ClsFuncService)
                    oSdoDef = this.mk5Source.App.Hardware.GetDigiProtServ();
                else if (this is ClsFuncStartCheck)
                    oSdoDef = this.mk5Source.App.Hardware.GetDigiStartCheck();
            }
            else if (this.Parent is ClsBFFITChannel && this is ClsFuncProtection)
            {
                oSdoDef = this.mk5Source.App.Hardware.GetFITChannelProtection();
            }

            return oSdoDef;

        }
        #endregion
        #region Clone Functions
        /// <summary>
        /// Create a new dataset
        /// </summary>
        /// <param name="texts"></param>
        /// <returns></returns>
        public override ClsSdo CreateDataset(ClsTexts<ClsText> texts)
        {
            // Both overloads build the dataset through the selected definition and differ only in
            // the text source or the resource/CSI pools passed on.
            return this.GetSdoDef().CreateNewSdo(0, this.mk5Source, null, this, texts);
        }

        /// <summary>
        /// clone existing data for a new node
        /// </summary>
        /// <param name="resMem"></param>
        /// <param name="freeCSIs"></param>
        /// <returns></returns>
        public override ClsSdo CreateDataset(aClsResMem resMem, List<ClsFreeCSI> freeCSIs)
        {
            return this.GetSdoDef().CreateNewSdo(0, this.mk5Source, null, this, resMem, freeCSIs);
        }
        
        #endregion
        #region ValidationMethods
        /// <summary>
        /// Checks the ranges for all available datasets of the function
        /// </summary>
        /// <returns></returns>
        public string CheckRangesForAllDatasets(int minimum, int maximum)
        {
            var sb = string.Empty;
            foreach (ClsSdo dataset in this.GetAllDatasets())
            {
                // Only datasets whose Status parses to Active are range-checked. A missing or
                // unparsable Status skips the dataset. Enum.TryParse accepts either the member
                // name or a numeric string.
                if (Enum.TryParse(dataset["Status", false]?.Value?.ToString(), out Common.Constants.Listings.Status state) &&
                    state == Common.Constants.Listings.Status.Active)
                {
                    // CheckRanges returns concatenated messages, and a null from CheckRange adds
                    // nothing. An empty result therefore means every active dataset passed.
                    sb += CheckRanges(dataset, minimum, maximum);
                }
            }
            return sb;
        }

        protected virtual string CheckRanges(ClsSdo sdo, int minimum, int maximum)
        {
            var sb = string.Empty;
            //STARTCHECK & PROTECTION
            if (sdo.SdoDef.IndexAsString == "2170")
            {
                var notification = sdo["Notification", false];
                // The first byte of Notification is a bit mask. Bit 1 selects the prewarning
                // level, bit 2 the warning level and bit 4 the shutdown level. A missing
                // Notification counts as 0, so nothing is checked. For example, 6 checks Warning
                // and Shutdown but not PreWarning.
                int type = notification?.BytesValue[0] ?? 0;
                if ((type & 2) != 0)
                {
                    sb += CheckRange(sdo, minimum, maximum, "Warning Level");
                }
                if ((type & 1) != 0)
                {
                    sb += CheckRange(sdo, minimum, maximum, "PreWarning Level");
                }
                if ((type & 4) != 0)
                {
                    sb += CheckRange(sdo, minimum, maximum, "Shutdown Level");
                }
            }
            return sb;
        }

        protected string CheckRange(ClsSdo sdo, int minimum, int maximum, string fieldName)
        {
            var field = sdo[fieldName, false];
            string message;
            if (field == null)
            {
                // A missing field and a field without a value give the same "not found" message.
                message = sdo.Text + ": \"" + fieldName + "\" not found.\n";
            }
            else
            {
                var level = field.Value;
                if (level == null)
                {
                    message = sdo.Text + ": \"" + fieldName + "\" not found.\n";
                }
                else
                {
                    // Convert.ToInt32 throws for values that are not numeric or do not fit an int.
                    // Both bounds are inclusive. With a range of 0-100, a level of 100 passes,
                    // while 101 gives "<dataset>: "Warning Level" 101 is out of range (0-100)."
                    var levelInt = Convert.ToInt32(level);
                    message = levelInt < minimum || levelInt > maximum
                        ? sdo.Text + $": \"{fieldName}\" {levelInt} is out of range ({minimum}-{maximum}).\n"
                        : null;
                }
            }

            return message;
        }
        #endregion
    }

    /// <summary>
    /// class FUNCTION START CHECK
    /// start check function that handles file read | write and data processing
    /// </summary>
    public class ClsFuncStartCheck : aClsFuncPSS
    {
        /// <summary>
        /// The display name used for start-check functions.
        /// </summary>
        public override string TypeName
        {
            get { return "Start Check"; }
        }

        /// <summary>
        /// The digital flag chooses the digital or analog start-check version, which becomes the
        /// SDO version passed to the base.
        /// </summary>
        public ClsFuncStartCheck(XmlNode Node, aClsMk5Source _Mk5Src, bool xDigital, string _textType, aClsBaseFunction _BF, ClsTexts<ClsText> Texts) :
            base(Node, _Mk5Src, xDigital ? _Mk5Src.App.Hardware.vDigiStartCheck : _Mk5Src.App.Hardware.vAnaStartCheck, _textType, _BF, Texts)
        { }

        /// <summary>
        /// read Start Check function from node
        /// </summary>
        /// <param name="Node">
        /// XmlNode that contains description of Function with all associated data
        /// </param>
        /// <param name="_Mk5Src">
        /// Reference to the mk5 source object
        /// </param>
        /// <param name="_BF"></param>
        /// <param name="_textType"></param>
        /// <param name="xDigital"></param>
        /// <param name="ResMem"></param>
        /// <param name="FreeCSIs"></param>
        public ClsFuncStartCheck(XmlNode Node, aClsMk5Source _Mk5Src, bool xDigital, string _textType, aClsBaseFunction _BF, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs) :
            base(Node, _Mk5Src, xDigital ? _Mk5Src.App.Hardware.vDigiStartCheck : _Mk5Src.App.Hardware.vAnaStartCheck, _textType, _BF, ResMem, FreeCSIs)
        { }

        #region Constructors

        /// <summary>
        /// class FUNCTION START CHECK Constructor
        /// </summary>
        /// <param name="_Name">
        /// Name of the function
        /// </param> 
        /// <param name="_Mk5Src">
        /// Reference to the mk5 source object
        /// </param>        
        public ClsFuncStartCheck(string _Name, aClsMk5Source _Mk5Src) :
            base(_Name, _Mk5Src)
        {

        }
        #endregion


        #region ValidationMethods
        /// <summary>
        /// This replaces the base check completely. Only definition 22C0 is checked, on its "Actual
        /// Level" field, and no Notification bits are consulted.
        /// </summary>
        protected override string CheckRanges(ClsSdo sdo, int minimum, int maximum)
        {
            var sb = string.Empty;
            if(sdo.SdoDef.IndexAsString == "22C0")
            {
                sb += CheckRange(sdo, minimum, maximum, "Actual Level");
            }
            
            return sb;
        }
        #endregion
    }

    /// <summary>
    /// class FUNCTION_PROTECTION
    /// special function to be used for handling the PSS anaprotserv function
    /// especially to ensure the reference/real PSS CSI number conversion during reading/writing
    /// </summary>
    public class ClsFuncProtection : aClsFuncPSS
    {
        /// <summary>
        /// The display name used for protection functions.
        /// </summary>
        public override string TypeName
        {
            get { return "Protection"; }
        }

        /// <summary>
        /// read Protection function from node
        /// </summary>
        /// <param name="node">
        /// XmlNode that contains description of Function with all associated data
        /// </param>
        /// <param name="mk5Source">
        /// Reference to the mk5 source object
        /// </param>
        /// <param name="sdoVersion"></param>
        /// <param name="textType"></param>
        /// <param name="baseFunction"></param>
        /// <param name="texts"></param>
        public ClsFuncProtection(XmlNode node, aClsMk5Source mk5Source, int sdoVersion, string textType, aClsBaseFunction baseFunction, ClsTexts<ClsText> texts) :
            base(node, mk5Source, sdoVersion, textType, baseFunction, texts) { }

        /// <summary>
        /// read Protection function from node
        /// </summary>
        /// <param name="node">
        /// XmlNode that contains description of Function with all associated data
        /// </param>
        /// <param name="mk5Source">
        /// Reference to the mk5 source object
        /// </param>
        /// <param name="sdoVersion"></param>
        /// <param name="textType"></param>
        /// <param name="baseFunction"></param>
        /// <param name="resMem"></param>
        /// <param name="freeCSIs"></param>
        public ClsFuncProtection(XmlNode node, aClsMk5Source mk5Source, int sdoVersion, string textType, aClsBaseFunction baseFunction, aClsResMem resMem, List<ClsFreeCSI> freeCSIs) :
            base(node, mk5Source, sdoVersion, textType, baseFunction, resMem, freeCSIs) { }

        #region Constructors

        /// <summary>
        /// class FUNCTION_PROTECTION Constructor
        /// </summary>
        /// <param name="name">
        /// Name of the function
        /// </param> 
        /// <param name="mk5Source">
        /// Reference to the mk5 source object
        /// </param>        
        public ClsFuncProtection(string name, aClsMk5Source mk5Source) :
            base(name, mk5Source)
        {

        }
        #endregion
    }

    /// <summary>
    /// class FUNCTION_SERVICE
    /// special CLASS to be used for handling the PSS anaprotserv function used for service
    /// especially to ensure the reference/real PSS CSI number conversion during reading/writing
    /// </summary>
    public class ClsFuncService : aClsFuncPSS
    {
        /// <summary>
        /// The display name used for service functions.
        /// </summary>
        public override string TypeName
        {
            get { return "Service"; }
        }
        /// <summary>
        /// Service reads with the protection/service versions, which matches GetSdoDef handing
        /// Service the same definition as Protection.
        /// </summary>
        public ClsFuncService(XmlNode Node, aClsMk5Source _Mk5Src, bool xDigital, string _textType, aClsBaseFunction _BF, ClsTexts<ClsText> Texts) :
            base(Node, _Mk5Src, xDigital ? _Mk5Src.App.Hardware.vDigiProtServ : _Mk5Src.App.Hardware.vAnaProtServ, _textType, _BF, Texts)
        { }

        /// <summary>
        /// read Service function from node
        /// </summary>
        /// <param name="Node">
        /// XmlNode that contains description of Function with all associated data
        /// </param>
        /// <param name="_Mk5Src">
        /// Reference to the mk5 source object
        /// </param>
        /// <param name="xDigital"></param>
        /// <param name="_BF"></param>
        /// <param name="_textType"></param>
        /// <param name="ResMem"></param>
        /// <param name="FreeCSIs"></param>
        public ClsFuncService(XmlNode Node, aClsMk5Source _Mk5Src, bool xDigital, string _textType, aClsBaseFunction _BF, aClsResMem ResMem, List<ClsFreeCSI> FreeCSIs) :
            base(Node, _Mk5Src, xDigital ? _Mk5Src.App.Hardware.vDigiProtServ : _Mk5Src.App.Hardware.vAnaProtServ, _textType, _BF, ResMem, FreeCSIs)
        { }

        #region Constructors

        /// <summary>
        /// class FUNCTION_SERVICE Constructor
        /// </summary>
        /// <param name="_Name">
        /// Name of the function
        /// </param> 
        /// <param name="_Mk5Src">
        /// Reference to the mk5 source object
        /// </param>        
        public ClsFuncService(string _Name, aClsMk5Source _Mk5Src) :
            base(_Name, _Mk5Src)
        {

        }
        #endregion
    }
}
