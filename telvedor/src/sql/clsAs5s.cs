/*
 * Collection of ClsAs5 rows from the Applications table; the string indexer scans by position and
 * returns the first row whose FileName equals the name, or null.
 */
namespace telvedor.sql
{
    public class ClsAs5s : SqlTable<ClsAs5>
    {
        public ClsAs5 this[string _AppName]
        {
            get
            {
                for (var ps = 0; ps < Count; ps++)
                {
                    if (this[ps].FileName == _AppName)
                        return this[ps];
                }
                return null;
            }
        }

        public ClsAs5s(SqlTableAction _Action, IClsDs5 _Parent)
            : base("Applications", _Parent.Sql, _Action, _Parent)
        {
        }
    }
}
