using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace telvedor.sql
{
    /// <summary>
    /// Typed collection over one table; a null entry marks a row not yet loaded and is filled from
    /// the database on demand.
    /// </summary>
    public class SqlTable<T> : IEnumerable<T>, ISqlTable, IListSource where T : aClsSqlRow
    {
        private List<T> rowCollection = new List<T>();

        public string TableName { get; set; }

        public ClsSQL Sql { get; set; }

        public object Parent { get; set; }

        public SqlTableAction Action { get; private set; }
        
        public int Count => rowCollection.Count;

        public T this[int index]
        {
            get
            {
                if (index < 0 || index >= rowCollection.Count)
                    throw new Core5Exception($"Row {index} doesn't exist in table {TableName}");
                // Any unloaded row reloads the whole table, not only the requested one.
                if (rowCollection.Contains(default(T))) ReloadAllRows();
                return rowCollection[index];
            }
        }

        #region Add Methods
        public SqlTable(string tableName, ClsSQL sql, SqlTableAction action, object parent)
        {
            Sql = sql ?? throw new ArgumentNullException(nameof(sql));
            Action = action;
            Parent = parent;
            TableName = tableName;
            // An instance is made only to read ParamNames, so T needs a public parameterless
            // constructor.
            string[] paramNames = ((T)Activator.CreateInstance(typeof(T))).ParamNames;
            //Checking if table exists
            if (action == SqlTableAction.Read || action == SqlTableAction.ReadWithParameters)
            {
                if (Sql.TableExists(TableName))
                {                    
                    // Columns past the table's current count are added, so new properties appended
                    // to ParamNames upgrade old tables; renamed or reordered ones are not handled.
                    for (int i = sql.GetColCount(tableName); i < paramNames.Length; i++)
                    {
                        Sql.ExecuteQuery("ALTER TABLE " + TableName + " ADD " + paramNames[i] + ";");
                    }
                }
                else
                {
                    throw new Exception("Table " + tableName + " does not exist");
                }
            }

            switch (action)
            {                
                case SqlTableAction.CreateNewTable:
                    Sql.AddTable(tableName, true, paramNames);
                    break;
                case SqlTableAction.Read:
                    {
                        int count = Sql.GetCount(TableName);
                        rowCollection.Capacity = count;
                        // Read only reserves null places; rows load lazily on first access.
                        for (var i = 0; i < count; i++) rowCollection.Add(default(T));
                        break;
                    }
                case SqlTableAction.ReadWithParameters:
                    {
                        var dataTable = Sql.GetDataTable(TableName, "SELECT * FROM " + TableName + " ORDER BY ROWID");
                        rowCollection.Capacity = dataTable.Rows.Count;
                        for (var i = 0; i < dataTable.Rows.Count; i++)
                        {
                            var item = (T)Activator.CreateInstance(typeof(T));
                            // Values come in table column order and must match the order of
                            // ParamNames.
                            item.Parameters = dataTable.Rows[i].ItemArray.Select(x => x.ToString()).ToArray();
                            item.RowNr = i;
                            item.Parent = this;
                            rowCollection.Add(item);
                        }

                        break;
                    }
            }

            Application.DoEvents();
        }

        public virtual T Add(T item)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            // An all-null value array inserts one row of NULLs with a column per parameter.
            Add(item, new string[item.ParamNames.Length]);
            return item;
        }

        public T Add(T item, string[] ss)
        {
            if (item == null) throw new ArgumentNullException(nameof(item));
            item.Parent = this;
            Sql.AddRow(TableName, ss);
            // RowNr is set from Count before the item is added, so it equals the new zero-based
            // index.
            item.RowNr = Count;
            rowCollection.Add(item);
            return item;
        }
        #endregion

        #region Remove Methods
        /// <summary>
        /// Removes a row from databse as well as this collection
        /// </summary>
        /// <param name="index">The row NUM (NOT ROWID) of the item to be removed</param>
        public void RemoveAt(int index)
        {
            int count = Sql.GetCount(TableName);
            // ROWIDs are kept as 1..n: the row is deleted and every later one moves down by one,
            // so index + 1 stays the ROWID.
            Sql.ExecuteQuery("DELETE FROM " + TableName + " WHERE ROWID=" + Convert.ToString(index + 1) + ";");
            Sql.ExecuteQuery("UPDATE " + TableName + " SET RowID = RowID - 1 WHERE RowID > " +
                             Convert.ToString(index + 1) + ";");
            // A changed row count confirms the delete; otherwise the collection is left as it is.
            if (Sql.GetCount(TableName) != count - 1)
            {
                MessageBox.Show("Due to some errors, the item can't be removed from " + TableName);
                return;
            }

            rowCollection.RemoveAt(index);

            //Shift all the rows down a notch
            for (int i = index; i < Count; i++)
            {
                if (rowCollection[i] != null) rowCollection[i].RowNr = i;
            }
        }

        /// <summary>
        /// Clears the whole table
        /// </summary>
        public void RemoveAll()
        {
            Sql.ExecuteQuery("DELETE FROM " + TableName + ";");
            rowCollection.RemoveAll(x => true);
        }

        /// <summary>
        /// Removes the item from database as well as this collection
        /// </summary>
        public virtual void Remove(T item)
        {
            for (int i = 0; i < Count; i++)
            {
                if (item == rowCollection[i])
                {
                    RemoveAt(i);
                    break;
                }
            }
        }

        public void Remove(Object item)
        {
            if (item is T)
            {
                Remove(item as T);
            }
            else throw new Core5Exception("Can't remove. Wrong type");
        }

        /// <summary>
        /// Removes all the duplicate rows from the table and renumbers the rows so that there are no gaps
        /// </summary>
        /// <param name="columnsToGroupBy">Columns that need to be checked for duplicates</param>
        /// <param name="columnsToOrderBy">The row with smaller value in this column will be deleted and bigger will be kept</param>
        public void RemoveDuplicateRowsAndRenumber(string[] columnsToGroupBy, string[] columnsToOrderBy)
        {
            Sql.RemoveDuplicateRowsAndRenumber(TableName, columnsToGroupBy, columnsToOrderBy);
            //Reload all the rows
            var rows = Sql.GetDataSet(TableName).Tables[0].AsEnumerable().ToList();
            rowCollection = new List<T>();
            for (int i = 0; i < rows.Count; i++)
            {
                var row = rows[i];
                var item = (T)Activator.CreateInstance(typeof(T));
                {
                    // The cast throws if a column holds a non-text value such as a blob.
                    item.Parameters = row.ItemArray.Select(rowItem => rowItem == DBNull.Value ? null : (string)rowItem).ToArray();
                    item.Parent = this;
                    item.RowNr = i;
                    rowCollection.Add(item);
                }
            }
        }
        #endregion

        #region Get/Find Methods
        public T FindItemAt(int parameterIndex, string parameterValue)
        {
            if (rowCollection.Contains(default(T))) ReloadAllRows();
            // Throws if more than one row matches the value.
            return rowCollection.SingleOrDefault(item => item.Parameters?[parameterIndex] == parameterValue);
        }

        /// <summary>
        /// Orders the table according to parameters
        /// </summary>
        /// <param name="parameterIndex">The index of the parameter by which table should be orderd</param>
        /// <returns>Returns an ordered Enumerable</returns>
        public IEnumerable<T> OrderBy(int parameterIndex)
        {
            if (rowCollection.Contains(default(T))) ReloadAllRows();//Only reloads if some rows are not loaded (if ever)
            return rowCollection.OrderBy(item => item.Parameters[parameterIndex]);
        }
        #endregion

        #region Save & Reload Methods
        public void SaveAllLoaded()
        {
            for (int i = 0; i < rowCollection.Count; i++)
            {
                if (rowCollection[i] != null) SaveRow(i);
            }
        }

        public void SaveRow(int index)
        {
            // The indexer may reload every row only when this row is still unloaded.
            T row = rowCollection.ElementAtOrDefault(index) ?? this[index];
            string[] parameters = row.Parameters;
            string[] paramNames = row.ParamNames;
            for (int j = 0; j < paramNames.Length; j++)
            {
                // Columns named "bin_" are never saved here; binary data is written through its
                // own setter.
                if (parameters[j] != null && !paramNames[j].StartsWith("bin_"))
                {
                    Sql.SetValue(TableName, paramNames[j], index + 1, parameters[j]);
                }
            }
        }

        /// <summary>
        /// Reloads the whole row in this collection from the database
        /// </summary>
        /// <param name="index">The index of the row to be loaded</param>
        public void ReloadRow(int index)
        {
            rowCollection[index] = (T)Activator.CreateInstance(typeof(T));
            rowCollection[index].Parent = this;
            rowCollection[index].RowNr = index;
            string[] parameters = new string[rowCollection[index].ParamNames.Length];
            for (int i = 0; i < rowCollection[index].ParamNames.Length; i++)
            {
                var paramName = rowCollection[index].ParamNames[i];
                // Binary columns are left null so the row reads them only when asked.
                if (paramName.StartsWith("bin_")) parameters[i] = null;
                else parameters[i] = SoftGet(index, paramName);
            }

            rowCollection[index].Parameters = parameters;
        }

        /// <summary>
        /// Loads all the data from db into this collection
        /// </summary>
        public void ReloadAllRows()
        {
            var allRows = Sql.GetAllValues(TableName);
            // Assumes the collection already holds at least as many places as the table has rows;
            // extra database rows throw.
            for (int i = 0; i < allRows.Count; i++)
            {
                rowCollection[i] = (T)Activator.CreateInstance(typeof(T));
                rowCollection[i].Parent = this;
                rowCollection[i].RowNr = i;
                var names = rowCollection[i].ParamNames;
                var t = allRows[i].ItemArray.Select((item, j) =>
                        {
                            string str = item.ToString();
                            // Binary columns, named "bin_", are left null.
                            if (j < names.Length && names[j].StartsWith("bin_")) str = null;
                            return str;
                        });
                rowCollection[i].Parameters = t.ToArray();
            }
        }
        #endregion

        #region Softget Methods
        /// <summary>
        /// Gets the str values at the given row. For example.
        /// SoftGet(3, "ProjectPath") will return the value in column ProjectPath from the row at index 3 of the
        /// table
        /// </summary>
        public string SoftGet(int row, string paramName)
        {
            return Sql.GetValue(TableName, paramName, row);
        }
        #endregion
       
        /// <summary>
        /// Queries the table for rows matching the parameters of the query
        /// </summary>
        /// <param name="query">The WHERE query string</param>
        /// <returns>All matching rows</returns>
        public T[] QueryObjects(string query)
        {
            var result = Sql.GetDataTable(TableName, $"SELECT RowId FROM {TableName} {query}");
            T[] t = new T[result.Rows.Count];
            for (int i = 0; i < result.Rows.Count; i++)
            {
                // Uses ROWID - 1 as the index, which holds only while ROWIDs stay 1..n.
                t[i] = this[Convert.ToInt32(result.Rows[i].ItemArray[0]) - 1];
            }

            return t;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new SqlTableItemIterator<T>(this);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new SqlTableItemIterator<T>(this);
        }

        /// <summary>
        /// Tells binding that GetList returns the rows themselves; every unloaded row is loaded
        /// first.
        /// </summary>
        public bool ContainsListCollection => true;

        public IList GetList()
        {
            for (var i = 0; i < rowCollection.Count; i++)
            {
                if (rowCollection[i] == null) ReloadRow(i);
            }

            return rowCollection;
        }
    }
}
