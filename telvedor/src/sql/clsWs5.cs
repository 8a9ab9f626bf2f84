
/*
 * A row type that adds only two constructors, one setting FileName.
 */
namespace telvedor.sql
{
    public class ClsWs5 : aClsXs5
    {
        public ClsWs5(string _FileName)
        {
            FileName = _FileName;
        }

        public ClsWs5()
        {
        }
    }
}
