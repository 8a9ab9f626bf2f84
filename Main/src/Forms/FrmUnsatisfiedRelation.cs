using System.Windows.Forms;

namespace Main
{
    /// <summary>Tells which relation between datasets is not satisfied: Abort stops, Ignore goes on.</summary>
    public static class FrmUnsatisfiedRelation
    {
        public static DialogResult Show(string relation)
        {
            return MessageBox.Show("This relation is not satisfied:\n\n" + relation + "\n\nAbort to correct it, Ignore to go on.",
                "Unsatisfied relation", MessageBoxButtons.AbortRetryIgnore, MessageBoxIcon.Warning) == DialogResult.Abort ? DialogResult.Abort : DialogResult.Ignore;
        }
    }
}
