/*
 * Dialog for moving or copying a PSS function within a controller editor's source. The base form
 * performs the move or copy when OK is clicked. This class supplies how a function and its SDOs
 * are duplicated for the target. On success it marks the source modified and selects the resulting
 * dataset in the editor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using telvedor;
using Mk5Common.UI.Forms;

namespace Modi5
{
    public class FrmMovePSS : FrmMovePSSBase
    {
        UcControllerEditor controllerEditor;
        aClsFuncPSS pssFunction;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// The editor is kept so that copies can be built against its controller's source, resource
        /// memory and free CSIs.
        /// </summary>
        public FrmMovePSS(aClsFuncPSS pssFunction, UcControllerEditor controllerEditor) : base(pssFunction, controllerEditor.Controller.Source)
        {
            InitializeComponent();
            btnOK.Click += BtnOK_Click;
            this.controllerEditor = controllerEditor;
            this.pssFunction = pssFunction;
        }

        protected override aClsFuncPSS CopySdos(aClsFuncPSS pssfunction)
        {
            // The branch is chosen by the type of the function given to the constructor, while the
            // SDOs copied come from the argument.
            if (pssFunction is ClsFuncProtection)
            {
                ClsFuncProtection newFunction = new ClsFuncProtection(pssFunction.Name, controllerEditor.Controller.Source);
                foreach (ClsSdo sdo in pssfunction.Nodes)
                {
                    // Each SDO is created fresh from the definition and then filled by a byte
                    // round trip, so the copy holds the same data but belongs to the new function.
                    ClsSdo newSdo = pssfunction.GetSdoDef().CreateNewSdo(0, controllerEditor.Controller.Source, null, pssfunction,
                                                controllerEditor.Controller.ResMem, controllerEditor.Controller.FreeCSIs);
                    newSdo.FromBytes(sdo.ToBytes());
                    newSdo.Text = sdo.Name;
                    newSdo.Name = sdo.Name;
                    newSdo.DataSetNr = sdo.DataSetNr;
                    newFunction.AddDataset(newSdo, true);
                }
                return newFunction;
            }
            else if (pssFunction is ClsFuncService)
            {
                // Service and start check copies keep only the name, with no nodes copied.
                return new ClsFuncService(pssFunction.Name, controllerEditor.Controller.Source);
            }
            else if (pssFunction is ClsFuncStartCheck)
            {
                return new ClsFuncStartCheck(pssFunction.Name, controllerEditor.Controller.Source);
            }
            else
            {
                throw new NotImplementedException($"Copy PSS : {pssFunction.GetType()}");
            }
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Reset first so the dialog stays open when the move or copy returns null.
            DialogResult = DialogResult.None;
            var targetBaseFunction = MoveOrCopyFunction();
            if (targetBaseFunction != null)
            {
                // The source is only flagged modified once a target function exists.
                controllerEditor.Controller.Source.State = telvedor.eFamilyState.modified;
                controllerEditor.TryToSelect(targetBaseFunction.Dataset);
                DialogResult = DialogResult.OK;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(545, 513);
            this.Name = "FrmMovePSS";
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
