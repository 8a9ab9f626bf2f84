/*
 * Base of a typed row: a subclass lists its columns in ParamNames and maps its fields to
 * Parameters in that order, while Parent's ClsSQL reads and writes single cells. RowNr is
 * zero-based; reads pass it as is because GetValue adds one, and writes pass RowNr + 1 as the
 * ROWID.
 */
using System;

namespace telvedor.sql
{
    public abstract class aClsSqlRow
    {
        public ISqlTable Parent;
        
        public int RowNr;

        internal abstract string[] Parameters { get; set; }
                
        internal abstract string[] ParamNames { get; }

        protected string TryToReadParam(string name)
        {
            return Parent.Sql.GetValue(Parent.TableName, name, RowNr);
        }

        protected byte[] TryToReadBinParam(string name)
        {
            return Parent.Sql.GetBinValue(Parent.TableName, name, RowNr);
        }

        protected void TryToSaveParam(string name, string value)
        {
            Parent?.Sql.SetValue(Parent.TableName, name, RowNr + 1, value);
        }
        
        protected void TryToSaveBinParam(string name, byte[] value)
        {
            Parent?.Sql.SetValue(Parent.TableName, name, RowNr + 1, value);
        }

        public aClsSqlRow Copy()
        {
            aClsSqlRow sqlRow = (aClsSqlRow) Activator.CreateInstance(GetType());
            // Only Parameters are copied; Parent stays null, so the copy's saves do nothing.
            sqlRow.Parameters = Parameters;
            return sqlRow;
        }

        /// <summary>
        /// Manually save the changes to db
        /// </summary>
        public void Save()
        {
            Parent.SaveRow(RowNr);
        }
    }
}
