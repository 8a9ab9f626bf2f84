
/*
 * Collection of ClsBs5 rows from the OperatingSystems table; the string indexer returns the first
 * row whose FileName equals the name, or null when none matches.
 */
namespace telvedor.sql
{
    public class ClsBs5s : SqlTable<ClsBs5>
    {
        public ClsBs5 this[string _AppName]
        {
            get
            {
                foreach (ClsBs5 Element in this)
                {
                    if (Element.FileName == _AppName)
                        return Element;
                }
                return null;
            }
        }

        public ClsBs5s(SqlTableAction _Action, ClsDs5 _Parent)
            : base("OperatingSystems", _Parent.Sql, _Action, _Parent)
        {
        }
    }
}
