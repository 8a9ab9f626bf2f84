/*
 * Holds the data set of a digital start check under a function, built like the digital trigger
 * data set. Either constructor adds a digital CSI field from project texts or from resource
 * memory, Init marks the input reference as a digital input once the function has a parent, and
 * UpdateSdo copies the base function's open and closed texts into entries 0 and 1 of the start
 * condition listing.
 */
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;
using System.Collections.Generic;


namespace telvedor
{
    public class ClsSdoDStartCheck : ClsSdo
    {
        /// <summary>
        /// Data sets that define a "Trigger" field use it; all others use the "Start Condition"
        /// field.
        /// </summary>
        public FieldU8sl Startcondition
        {
            get { return (FieldU8sl)((Contains("Trigger")) ? this["Trigger"] : this["Start Condition"]); }
        }

        //for project (and import project and for validation function)
        public ClsSdoDStartCheck(ClsSdoDef _SdoDef, int _Offset, aClsMk5Source _Mk5Src, IFunctionOrBaseFunction _ParentFunction, ClsTexts<ClsText> Texts)
            : base(_Mk5Src, _SdoDef, _Offset, _ParentFunction)
        {
            MakeCSIField(eTextTypes.CSIDIG.ToString(), Texts);
        }

        //for download
        public ClsSdoDStartCheck(ClsSdoDef _SdoDef, int _Offset, aClsMk5Source _Mk5Src, IFunctionOrBaseFunction _ParentFunction, aClsResMem ResMem, System.Collections.Generic.List<ClsFreeCSI> FreeCSIs)
            : base(_Mk5Src, _SdoDef, _Offset, _ParentFunction)
        {
            MakeCSIField(eTextTypes.CSIDIG.ToString(), ResMem, FreeCSIs);
        }

        public override void Init()
        {
            // A start check without a parent function, or whose function has no parent yet, is
            // initialized later.
            if (ParentFunction == null || ((aClsFuncPSS)ParentFunction).Parent == null)
                return;
            // Returns early once IsInited is set, so base.Init runs only while it is still false.
            if (IsInited)
                return;
            base.Init();

            ((FieldMPLink)this[InputReference]).SpecialTextType = eTextTypes.DIGIN.ToString();
        }

        public override void UpdateSdo()
        {
            aClsBaseFunction BF = ((aClsFuncPSS)ParentFunction).BF;
            if (BF != null)     //Service Functions don't have BF
            {
                if (BF.Dataset.GetFields().ContainsKey(DigSnSeqOpen))
                    Startcondition.Listing[0].Text = (string)BF.Dataset[DigSnSeqOpen].Value;
                if (BF.Dataset.GetFields().ContainsKey(DigSnSeqClosed))
                    Startcondition.Listing[1].Text = (string)BF.Dataset[DigSnSeqClosed].Value;
            }

        }
    }
}
