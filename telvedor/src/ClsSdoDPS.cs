/*
 * Holds the data set of a digital trigger under a function. Either constructor adds a digital CSI
 * field, from project texts or from resource memory and free CSIs. Init waits until the function
 * has a parent, then sets and locks the control type by the kind of parent function and marks the
 * input reference as a digital input. UpdateSdo copies the base function's open and closed texts
 * into the trigger's two listing entries.
 */
using System;
using telvedor.Ixnera;
using telvedor.PF.Mk5_Source;
using telvedor.sql;

namespace telvedor
{
    public class ClsSdoDPS : ClsSdo
    {
        private FieldU8sl ControlType
        {
            get { return (FieldU8sl)this["Control Type"]; }
        }

        public FieldU8sl Trigger
        {
            get { return (FieldU8sl)this["Trigger"]; }
        }


        //for project (and import project and for validation function)
        public ClsSdoDPS(ClsSdoDef _SdoDef, int _Offset, aClsMk5Source _Mk5Src, IFunctionOrBaseFunction _ParentFunction, ClsTexts<ClsText> Texts)
            : base(_Mk5Src, _SdoDef, _Offset, _ParentFunction)
        {
            MakeCSIField(eTextTypes.CSIDIG.ToString(), Texts);
        }

        //for download
        public ClsSdoDPS(ClsSdoDef _SdoDef, int _Offset, aClsMk5Source _Mk5Src, IFunctionOrBaseFunction _ParentFunction, aClsResMem ResMem, System.Collections.Generic.List<ClsFreeCSI> FreeCSIs)
            : base(_Mk5Src, _SdoDef, _Offset, _ParentFunction)
        {
            MakeCSIField(eTextTypes.CSIDIG.ToString(), ResMem, FreeCSIs);
        }

        public override void Init()
        {
            if (ParentFunction == null || ((aClsFuncPSS)ParentFunction).Parent == null)
                return;
            if (IsInited)
                return;
            base.Init();

            // Protection functions get control type 0 and service functions 1; any other function
            // keeps its current value, but the field is locked either way.
            if (ParentFunction is ClsFuncProtection)
                this["Control Type"].Value = 0;
            else if (ParentFunction is ClsFuncService)
                this["Control Type"].Value = 1;
            ControlType.SpecialLocked = true;
            ((FieldMPLink)this[InputReference]).SpecialTextType = eTextTypes.DIGIN.ToString();
        }

        public override void UpdateSdo()
        {
            aClsBaseFunction BF = ((aClsFuncPSS)ParentFunction).BF;
            if (BF != null)     //Service Functions don't have BF
            {
                // Entry 0 takes the open text and entry 1 the closed text; a missing field leaves
                // that entry as it is.
                if (BF.Dataset.GetFields().ContainsKey(DigSnSeqOpen))
                    Trigger.Listing[0].Text = (string)BF.Dataset[DigSnSeqOpen].Value;
                if (BF.Dataset.GetFields().ContainsKey(DigSnSeqClosed))
                    Trigger.Listing[1].Text = (string)BF.Dataset[DigSnSeqClosed].Value;
            }
        }
    }
}
