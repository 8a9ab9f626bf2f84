/*
 * Selects which Mk5 program applies, with ALL = 2.
 */
namespace telvedor.Ixnera
{
    public enum eMk5Program
    {
        PFM = 0, Modi5 = 1, ALL = 2
    }
}
