/*
 * Table of ClsCharset rows from the CharSet2 table; GetCharSet scans the rows in order and returns
 * the first with a matching ID, or null.
 */
using System.Linq;

namespace telvedor.sql
{
    public class ClsCharsets : SqlTable<ClsCharset>
    {
        public ClsCharset GetCharSet(ushort id)
        {
            foreach (ClsCharset charSet in this.Cast<ClsCharset>())
            {
                if (charSet.ID == id) return charSet;
            }
            return null;
        }

        public ClsCharsets(SqlTableAction action, ClsTc5 tc5) : base("CharSet2", tc5.Sql, action, tc5) { }
    }
}
