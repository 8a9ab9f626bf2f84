using System.Drawing;
using System.Windows.Forms;
using telvedor;

namespace Mk5Common.UI.Forms
{
    /// <summary>
    /// Moves or copies a protection, service or start check function to another base function of
    /// the same kind (analog, digital input or FIT channel), whose dataset definition it shares.
    /// A derived form wires btnOK and makes the copies (CopySdos).
    /// </summary>
    public abstract class FrmMovePSSBase : Form
    {
        private readonly aClsFuncPSS pssFunction;
        protected Button btnOK;
        private Button btnCancel;
        private RadioButton rbMove;
        private RadioButton rbCopy;
        private ListBox lbTargets;

        protected FrmMovePSSBase()
        {
            ClientSize = new Size(545, 513);
            btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(376, 478), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(458, 478), Anchor = AnchorStyles.Bottom | AnchorStyles.Right };
            rbMove = new RadioButton { Text = "Move", Checked = true, Location = new Point(12, 8), AutoSize = true };
            rbCopy = new RadioButton { Text = "Copy", Location = new Point(90, 8), AutoSize = true };
            lbTargets = new ListBox { Name = "lbTargets", Location = new Point(12, 34), Size = new Size(521, 434), Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right, DisplayMember = "Path" };
            Controls.AddRange(new Control[] { rbMove, rbCopy, lbTargets, btnOK, btnCancel });
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>
        /// Lists every other base function of the source that is of the same kind as the one that
        /// holds the function.
        /// </summary>
        protected FrmMovePSSBase(aClsFuncPSS pssFunction, aClsMk5Source mk5Source) : this()
        {
            this.pssFunction = pssFunction;
            Text = "Move or copy " + pssFunction.Path;
            aClsBaseFunction source = (aClsBaseFunction)pssFunction.Parent;
            foreach (aClsBaseFunction bf in mk5Source.Hardware.GetAllBaseFunctions())
            {
                if (bf != source && Kind(bf) != 0 && Kind(bf) == Kind(source))
                {
                    lbTargets.Items.Add(bf);
                }
            }
        }

        private static int Kind(aClsBaseFunction bf)
        {
            if (bf is aClsBFAI || bf is aClsBFCAI) return 1;
            if (bf is ClsBFDigIn) return 2;
            if (bf is ClsBFFITChannel) return 3;
            return 0;
        }

        /// <summary>
        /// Moves the function, or adds a copy of it (CopySdos), to the chosen base function and
        /// returns that base function; null when none is chosen.
        /// </summary>
        protected aClsBaseFunction MoveOrCopyFunction()
        {
            if (!(lbTargets.SelectedItem is aClsBaseFunction target))
            {
                MessageBox.Show("Please select the base function to " + (rbCopy.Checked ? "copy" : "move") + " to.");
                return null;
            }
            aClsFuncPSS function = pssFunction;
            if (rbCopy.Checked)
            {
                function = CopySdos(pssFunction);
            }
            else
            {
                ((aClsBaseFunction)pssFunction.Parent).RemoveFunction(pssFunction);
            }
            function.BF = target;
            target.AddFunction(function);
            return target;
        }

        /// <summary>
        /// A new function of the same type with copies of the datasets.
        /// </summary>
        protected abstract aClsFuncPSS CopySdos(aClsFuncPSS pssfunction);
    }
}
