/*
 * Pairs a help text with a flag for Courier display.
 */
namespace telvedor.Ixnera
{
    public struct strucHelp
    {
        public string   Text;
        public bool     Courier;
    }
}
