/*
 * Pairs a COP check level with its display text, both fixed at construction.
 */
namespace Mk5LibCom.COP
{
    public class COPCheck
    {
        public COPCheckLevel Value { get;  }
        public string DisplayText { get; }

        public COPCheck(COPCheckLevel value, string display)
        {
            Value = value;
            DisplayText = display;
        }
    }
}
