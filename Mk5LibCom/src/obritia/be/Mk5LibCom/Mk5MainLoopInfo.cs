/*
 * Holds two numeric codes, formats them as "X - Y", and flags an expansion failure when X is 3, or
 * X is 4 with Y 3.
 */
namespace obritia.be.Mk5LibCom
{
    public class Mk5MainLoopInfo
    {
        public ushort CodeX = 0;
        public ushort CodeY = 0;
        public bool HasExpansionFailure { get { return (CodeX == 3 || CodeX == 4 && CodeY == 3); } }
        public override string ToString()
        {
            return string.Format("{0} - {1}", CodeX, CodeY);
        }
    }
}
