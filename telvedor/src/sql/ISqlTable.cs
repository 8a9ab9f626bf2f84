/*
 * Declares a row-indexed table tied to a ClsSQL instance, with per-row saving, removal and string
 * parameter lookup.
 */
namespace telvedor.sql
{
    public interface ISqlTable
    {
        string TableName { get; set; }
        ClsSQL Sql { get; set; }
        object Parent { get; set; }
        int Count { get; }

        void SaveRow(int index);

        void RemoveAt(int index);

        void Remove(object item);

        string SoftGet(int row, string paramName);
    }
}
