/*
 * Collection of ClsWs5 rows from the WebApps table; the string indexer returns the first row whose
 * FileName equals the name, or null when none matches.
 */
namespace telvedor.sql
{
    public class ClsWs5s : SqlTable<ClsWs5>
    {
        public ClsWs5 this[string _AppName]
        {
            get
            {
                foreach (ClsWs5 Element in this)
                {
                    if (Element.FileName == _AppName)
                        return Element;
                }
                return null;
            }
        }

        public ClsWs5s(SqlTableAction _Action, ClsDs5 _Parent)
            : base("WebApps", _Parent.Sql, _Action, _Parent)
        {
        }
    }
}
