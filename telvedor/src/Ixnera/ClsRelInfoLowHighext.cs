/*
 * A relation-info variant whose two constructors pass their arguments unchanged to the base class,
 * differing only in the type it reports.
 */
namespace telvedor.Ixnera
{
    public class ClsRelInfoLowHighext : RelInfoLowHighBase
    {
        public ClsRelInfoLowHighext(ClsDc5 datacore, ClsSdoDef selectedSdo) : base(datacore, selectedSdo)
        {
        }

        public ClsRelInfoLowHighext(ClsDc5 datacore, string index, int version) : base(datacore, index, version)
        {
        }

        public override string GetRelType()
        {
            // The same tag is returned whichever constructor built the instance.
            return "lowhighext";
        }
    }
}
