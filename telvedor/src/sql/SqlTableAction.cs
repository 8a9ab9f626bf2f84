/*
 * Lists three table actions: create a new table, read, or parameterized read.
 */
namespace telvedor.sql
{
    public enum SqlTableAction
    {
        CreateNewTable,
        Read,
        ReadWithParameters,
    }
}
