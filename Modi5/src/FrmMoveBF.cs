using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using telvedor;

namespace Modi5
{
    /// <summary>
    /// Moves a base function to a free, unlocked IO of the same type, in any active module of the
    /// controller, and selects it there.
    /// </summary>
    public class FrmMoveBF : Form
    {
        private readonly aClsBaseFunction baseFunction;
        private readonly UcControllerEditor controllerEditor;
        private readonly aClsController controller;
        private readonly ListBox lbIOs;

        public FrmMoveBF(aClsBaseFunction baseFunction, UcControllerEditor controllerEditor, aClsController controller)
        {
            this.baseFunction = baseFunction;
            this.controllerEditor = controllerEditor;
            this.controller = controller;
            Text = "Move " + baseFunction.Path;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(400, 360);

            lbIOs = new ListBox { Name = "lbIOs", Location = new Point(12, 12), Size = new Size(376, 303), DisplayMember = "Key" };
            Button btnOK = new Button { Name = "btnOK", Text = "Move", Location = new Point(232, 325) };
            Button btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(313, 325) };
            btnOK.Click += btnOK_Click;
            Controls.AddRange(new Control[] { lbIOs, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            aClsIo sourceIo = (aClsIo)baseFunction.Parent;
            foreach (aClsModule module in controller.Source.Hardware.GetAllModules().Where(m => m.IsActive))
            {
                foreach (aClsIo io in module.IOs.Where(io => io != sourceIo && io.GetType() == sourceIo.GetType() && io.Nodes.Count == 0 && !io.IsBlocked))
                {
                    lbIOs.Items.Add(new KeyValuePair<string, aClsIo>(module.Name + " > " + io.Text, io));
                }
            }
        }

        private void btnOK_Click(object sender, EventArgs e)
        {
            if (lbIOs.SelectedItem == null)
            {
                MessageBox.Show("Please select the IO to move to.");
                return;
            }
            aClsIo target = ((KeyValuePair<string, aClsIo>)lbIOs.SelectedItem).Value;
            ((aClsIo)baseFunction.Parent).RemoveBaseFunction(baseFunction);
            target.AddBaseFunction(baseFunction);
            controller.Source.State = eFamilyState.modified;
            controllerEditor.TryToSelect(baseFunction);
            DialogResult = DialogResult.OK;
        }
    }
}
