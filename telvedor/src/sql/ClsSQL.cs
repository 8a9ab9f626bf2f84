/*
 * Wraps one SQLite connection for a WinForms program: it creates or opens a database file, runs
 * statements, reads single values, blobs or whole tables, and binds tables to grids. DB_NAME
 * doubles as the open flag, and many paths check it and either return null or show a message box
 * instead of touching the connection. Write statements go through ExecuteQuery, which runs the
 * command on a worker thread while pumping the UI message loop. Reads fill a DataSet whose table
 * is named after the queried table. The getters take zero-based row positions and add one to reach
 * the ROWID, while SetValue takes the ROWID itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace telvedor.sql
{
    public class ClsSQL
    {
        /// <summary>
        /// Path of the open database, or null when none is open; many methods read null here as no
        /// database and return before using SqlConnection.
        /// </summary>
        private string DB_NAME;
        public SQLiteConnection SqlConnection;
        /// <summary>
        /// The single transaction started by TransAction_StartNew, or null when none is running;
        /// Transaction_Commit and Transaction_Rollback set it back to null.
        /// </summary>
        SQLiteTransaction MyTransaction;
        
        private string OpenConnString => $"Data Source={DB_NAME};New=False;Version=3";
        
        /// <summary>
        /// Differs from OpenConnString only by New=True; both read DB_NAME, so DB_NAME has to be
        /// set before the connection is built.
        /// </summary>
        private string CreateConnString => $"Data Source={DB_NAME};New=True;Version=3";

        public void DB_Close()
        {
            // DB_NAME is cleared even when no connection exists, so afterwards the class reports
            // no open database.
            DB_NAME = null;
            if (SqlConnection != null) {
                SqlConnection.Close();
                SqlConnection = null;
            }
        }

        public void DB_CreateNew(string strPath)
        {
            try
            {
                // With a database already open, the user chooses: Yes closes it and carries on, No
                // returns and keeps the old connection in use.
                if (DB_NAME != null)
                {
                    if (MessageBox.Show(@"A database is already opened. Close the previous database?",
                                        @"Close db",
                                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        DB_Close();
                    }
                    else return;
                }

                // DB_NAME is set before Open because the connection string reads it; if Open fails
                // the message is shown and DB_NAME is cleared again.
                DB_NAME = strPath;
                SqlConnection = new SQLiteConnection(CreateConnString);
                SqlConnection.Open();
            }
            catch (SQLiteException ex)
            {
                DB_NAME = null;
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                DB_NAME = null;
                MessageBox.Show(ex.Message);
            }
        }

        public void DB_Open(string strPath)
        {
            // A null or empty path returns at once, before any prompt, and leaves an open database
            // untouched.
            if (string.IsNullOrEmpty(strPath)) return;
            
            try
            {
                if (DB_NAME != null)
                {
                    if (MessageBox.Show(@"A database is already opened. Close the previous database?",
                                        @"Close db",
                                        MessageBoxButtons.YesNo) == DialogResult.Yes)
                    {
                        DB_Close();
                    }
                    else return;
                }

                new DataSet();
                // As in DB_CreateNew, DB_NAME is set first for the connection string, and either
                // catch resets it to null if opening fails.
                DB_NAME = strPath;
                SqlConnection = new SQLiteConnection(OpenConnString);
                SqlConnection.Open();
            }
            catch (SQLiteException ex)
            {
                DB_NAME = null;
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                DB_NAME = null;
                MessageBox.Show(ex.Message);
            }
        }

        #region Transaction Parent

        /// <summary>
        /// TransAction_StartNew - start new transaction block.
        /// if alredy on then the older transaction is commiteted and new one will statrt.
        /// </summary>
        public void TransAction_StartNew()
        {
            if (MyTransaction != null) Transaction_Commit();
            // BeginTransaction needs an open SqlConnection; the transaction is held until
            // Transaction_Commit or Transaction_Rollback.
            MyTransaction = SqlConnection.BeginTransaction();
        }

        public void Transaction_Commit()
        {
            // With no transaction running, commit does nothing; clearing the field afterwards
            // makes a second call a no-op too.
            if (MyTransaction == null) return;
            MyTransaction.Commit();
            MyTransaction = null;
        }

        /// <summary>
        /// Cancel currently running transaction.
        /// </summary>
        public void Transaction_Rollback()
        {
            // Rollback with no running transaction does nothing; MyTransaction is cleared after.
            if (MyTransaction == null) return;
            MyTransaction.Rollback();
            MyTransaction = null;
        }

        #endregion
       
        #region Query Execution

        /// <summary>
        /// Runs a statement with no parameters. This overload has no try block, so an SQLite error
        /// rethrown by EndInvoke reaches the caller; false comes back only when no database is
        /// open.
        /// </summary>
        public bool ExecuteQuery(string query)
        {
            if (DB_NAME == null)
            {
                MessageBox.Show("Open an existing database or Create a new database");
                return false;
            }
            SQLiteCommand myCommand = new SQLiteCommand(query, SqlConnection);
            bool success = ExecuteQuery(ref myCommand);
            // The command is disposed only after success; when ExecuteQuery throws, the exception
            // leaves this method before this line.
            if (success) myCommand.Dispose();
            return success;
        }
        
        public bool ExecuteQuery(string query, params object[] parameters)
        {
            // A null array is rejected, but an empty one runs the query with nothing bound.
            if (parameters == null) throw new ArgumentNullException(nameof(parameters));
            
            try
            {
                if (DB_NAME == null)
                {
                    MessageBox.Show("Open an existing database or Create a new database");
                    return false;
                }
                SQLiteCommand myCommand = new SQLiteCommand(query, SqlConnection);
                // Each value becomes an unnamed parameter, bound in order to the ? placeholders;
                // AddRow passing {"a","b"} for VALUES (?, ?) puts "a" in the first column.
                foreach (object parameter in parameters) {
                    SQLiteParameter sqlParameter = myCommand.CreateParameter();
                    sqlParameter.Value = parameter;
                    myCommand.Parameters.Add(sqlParameter);
                }
                bool success = ExecuteQuery(ref myCommand);
                if (success) myCommand.Dispose();
                return success;
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            // Any failure, including a failing statement, is shown as a message and reported as
            // false.
            return false;
        }

        /// <summary>
        /// Has the same signature as ThreadExecuteNonQuery so that method can be started with
        /// BeginInvoke.
        /// </summary>
        private delegate bool DelegateExecuteQuery(SQLiteCommand myCommand);

        /// <summary>
        /// Starts the command on a thread-pool thread through BeginInvoke and keeps calling
        /// Application.DoEvents while it runs, so the UI thread goes on handling window messages.
        /// EndInvoke then returns true or rethrows the exception thrown by the command.
        /// </summary>
        private bool ExecuteQuery(ref SQLiteCommand myCommand)
        {
            DelegateExecuteQuery delegateFunction = ThreadExecuteNonQuery;
            IAsyncResult cookie = delegateFunction.BeginInvoke(myCommand, null, null);

            while (!cookie.IsCompleted) Application.DoEvents();

            // Block the current thread until the asynchronous operation completes

            cookie.AsyncWaitHandle.WaitOne();
            return delegateFunction.EndInvoke(cookie);
        }

        /// <summary>
        /// Returns true whenever ExecuteNonQuery finishes; any exception is rethrown unchanged, and
        /// EndInvoke passes it on to the caller.
        /// </summary>
        private bool ThreadExecuteNonQuery(SQLiteCommand myCommand)
        {
            try
            {
                myCommand.ExecuteNonQuery();
            }
            catch
            {
                throw;
            }
            return true;
        }
        #endregion

        #region Adding data
        
        /// <summary>
        /// Builds one CREATE statement in which every column is TEXT and each name is wrapped in
        /// single quotes. With isNewTable, a DROP TABLE IF EXISTS goes first in the same command
        /// and replaces any old table; otherwise CREATE TABLE IF NOT EXISTS leaves an existing
        /// table as it is.
        /// </summary>
        public void AddTable(string tableName, bool isNewTable, params string[] columns)
        {
            if (columns == null) throw new ArgumentNullException(nameof(columns));
            // A blank name shows a message and creates nothing.
            if (string.IsNullOrWhiteSpace(tableName))
            {
                MessageBox.Show("Table Name cannot be empty!!!");
                return;
            }

            string sql = string.Empty;
            if (isNewTable)
            {
                sql = "DROP TABLE IF EXISTS " + tableName + ";\n";
            }
            sql = sql+ "Create table ";
            if (!isNewTable)
            {
                sql += " IF NOT EXISTS ";
            }
            sql = sql + tableName + "( ";
            //Creating the columns in query
            bool entered = true;
            // entered stays true until the first non-empty name is written, so commas go only
            // between columns: {"A", "", "B"} gives ( 'A' TEXT, 'B' TEXT); and the empty name is
            // skipped.
            foreach (string column in columns)
            {
                if (!string.IsNullOrEmpty(column))
                {
                    if (!entered)
                        sql += ", ";
                    sql = sql + ("'" + column + "'" + " " + "TEXT");
                    if (entered)
                        entered = false;
                }
            }

            sql += ");";
            // If every column name is empty the statement ends in ( ); which SQLite rejects; this
            // ExecuteQuery overload does not catch, so the exception reaches the caller.
            ExecuteQuery(sql);
        }
        
        /// <summary>
        /// Inserts one row with one ? per value and no column list, so the values follow the
        /// table's column order and their count must equal its column count: three values build
        /// INSERT INTO T VALUES (?, ?, ?);. Errors are shown by the parameter overload of
        /// ExecuteQuery instead of being thrown.
        /// </summary>
        public void AddRow(string tableName, params string[] values)
        {
            if (values == null) throw new ArgumentNullException(nameof(values));

            string sql = "INSERT INTO " + tableName + " VALUES (";
            for (int i = 0; i < values.Length; i++)
            {
                sql = sql + (i == 0 ? string.Empty : ", ") + "?";
            }

            sql += ");";
            ExecuteQuery(sql, values);
        }

        #endregion
       
        #region Getting data

        /// <summary>
        /// Gets the str values at the given ROWID. For example.
        /// GetValue("Users", "bin_blobs", 50) will return the value in column bin_blobs from the top of the Users table
        /// </summary>
        public string GetValue(string tableName, string variable, int rowId)
        {
            // Returns null without a message when no database is open.
            if (DB_NAME == null) return null;
            DataSet dataSet = new DataSet();

            using (var myCommand = new SQLiteCommand($"SELECT {variable} FROM {tableName} WHERE ROWID = @CurrentRowID;", SqlConnection))
            {
                // rowId is a zero-based position and ROWID starts at 1, so rowId 0 reads ROWID 1;
                // positions match rows only while ROWIDs run 1..n with no gaps.
                myCommand.Parameters.Add(new SQLiteParameter("@CurrentRowID", rowId + 1));
                using (var adapter = new SQLiteDataAdapter(myCommand))
                {
                    adapter.Fill(dataSet, tableName);
                }
            }

            // Returns the first column of the first row as text; a database NULL becomes an empty
            // string, and Rows[0] throws when no row matches.
            return dataSet.Tables[tableName].Rows[0].ItemArray.GetValue(0).ToString();
        }

        public DataRowCollection GetAllValues(string tableName)
        {
            // Returns null when no database is open; otherwise it returns every row of the table,
            // read by a plain SELECT *.
            if (DB_NAME == null) return null;
            DataSet dataSet = new DataSet();
            SQLiteDataAdapter myAdapter = new SQLiteDataAdapter("Select * from " + tableName, SqlConnection);
            myAdapter.Fill(dataSet, tableName);
            myAdapter.Dispose();
            return dataSet.Tables[tableName].Rows;
        }
        
        /// <summary>
        /// Reads one blob cell as bytes; rowId is zero-based, as in GetValue.
        /// </summary>
        public byte[] GetBinValue(string tableName, string variable, int rowId)
        {
            using (var myCommand =
                   new SQLiteCommand($"SELECT {variable} FROM {tableName} where ROWID = @CurrentRowID;",
                                     SqlConnection))
            {
                myCommand.Parameters.Add(new SQLiteParameter("@CurrentRowID", rowId + 1));

                // SequentialAccess streams the column instead of loading the whole row, so
                // GetBytes reads it from front to back with a growing offset.
                using (SQLiteDataReader reader = myCommand.ExecuteReader(CommandBehavior.SequentialAccess))
                {
                    const int size = 100;
                    var buffer = new byte[size];

                    using (var fileStream = new System.IO.MemoryStream())
                    {
                        while (reader.Read())
                        {
                            // A NULL blob throws, and the message names the table, column and row,
                            // instead of returning an empty array.
                            if (reader.IsDBNull(0))
                            {
                                throw new NullReferenceException(
                                                                 $"Data array in db is empty!\\nTable = {tableName}\\nParam = {variable}\\nRow = {rowId}");
                            }

                            long start = 0;
                            long count;
                            // Copies 100 bytes per call and stops when a call returns fewer: a
                            // 250-byte blob is read as 100, 100 and 50. A 200-byte blob takes a
                            // third call that returns 0, writes nothing and ends the loop.
                            do
                            {
                                count = reader.GetBytes(0, start, buffer, 0, size);
                                start += size;
                                fileStream.Write(buffer, 0, (int)count);
                            }
                            while (count == size);
                        }

                        // When no row matches, the loop never runs and an empty array is returned.
                        return fileStream.ToArray();
                    }
                }
            }
        }

        /// <summary>
        /// Sets the str values at the given ROWID. For example.
        /// SetValue("Users", "bin_blobs", 50, "newData") will set the value of column variable as "newData"
        /// </summary>
        /// <param name="tableName">The name of the table</param>
        /// <param name="variable">The column name</param>
        /// <param name="rowId">The row ID</param>
        /// <param name="value">The value to be set in the table</param>
        public void SetValue(string tableName, string variable, int rowId, string value)
        {
            // A null value writes nothing. rowId here is the ROWID itself, not a zero-based
            // position, so callers pass position + 1, as aClsSqlRow does with RowNr + 1.
            if (value == null) return;

            ExecuteQuery($"UPDATE {tableName}\nSET {variable} = ?\nWHERE ROWID={rowId};", value);
        }
       
        public void SetValue(string tableName, string variable, int rowId, byte[] value)
        {
            // Works like the string overload; the byte array is bound as a parameter, so it is
            // stored as a blob.
            if (value == null) return;

            ExecuteQuery($"UPDATE {tableName}\nSET {variable} = ?\nWHERE ROWID={rowId};", value);
        }
       
        /// <summary>
        /// Get a whole row of data
        /// </summary>
        /// <param name="tableName">The table name to query from</param>
        /// <param name="rowId">The row ID required</param>
        /// <returns>Returns a str[] containing the values.</returns>
        internal string[] GetRow(string tableName, int rowId)
        {            
            if (DB_NAME == null)
            {
                MessageBox.Show("Open an existing database or Create a new database");
                return null;
            }

            DataSet dataSet = new DataSet();
            // LIMIT (rowId),(1) skips rowId rows and takes one, so rowId is a zero-based position
            // in the table's default order and does not depend on ROWID values: rowId 0 returns
            // the first row.
            SQLiteDataAdapter myAdapter = new SQLiteDataAdapter($"Select * from {tableName} limit ({rowId}),(1);",
                                                                SqlConnection);
            myAdapter.Fill(dataSet, tableName);
            // Each cell is turned into text with ToString, so database NULLs become empty strings;
            // an offset past the end leaves no row, and Rows[0] throws.
            var res = new string[dataSet.Tables[tableName].Rows[0].ItemArray.Length];
            for (int i = 0; i < res.Length; i++)
            {
                object item = dataSet.Tables[tableName].Rows[0].ItemArray[i];
                res[i] = item.ToString();
            }

            return res;
        }
                
        /// <summary>
        /// Gets the dataset from the named table
        /// </summary>
        /// <param name="tableName">The table name to query from</param>        
        /// <returns>Returns the dataset</returns>
        public DataSet GetDataSet(string tableName)
        {            
            return GetDataSet("*", tableName, string.Empty);
        }

        public DataSet GetDataSet(string selectColumn, string tableName, string filter)
        {
            // filter is inserted as given after WHERE, and null or empty leaves the WHERE out:
            // ("Name", "Users", "Id > 3") runs Select Name from Users WHERE Id > 3;.
            string whereClause = !string.IsNullOrEmpty(filter) ? " WHERE " + filter : string.Empty;
            return GetDataSet(tableName, "Select " + selectColumn + " from "  + tableName + whereClause + ";");
        }

        /// <summary>
        /// Gets the dataset from the named table
        /// </summary>
        /// <param name="tableName">The table name to query from</param>        
        /// <returns>Returns the dataset</returns>
        public DataSet GetDataSet(string tableName, string query)
        {            
            // Returns null both when no database is open and when the query fails after its
            // message, so callers must check for null. On success, the result sits in a DataTable
            // named tableName, whatever the query text.
            if (DB_NAME == null)
            {
                MessageBox.Show("Open an existing database or Create a new database");
                return null;
            }

            DataSet dataSet = new DataSet();
            try
            {
                SQLiteDataAdapter myAdapter = new SQLiteDataAdapter(query, SqlConnection);
                myAdapter.Fill(dataSet, tableName);
                myAdapter.Dispose();
                return dataSet;
            }
            catch (SQLiteException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Indexes the result directly, so a null from GetDataSet, because no database is open or
        /// the query failed, raises NullReferenceException here.
        /// </summary>
        public DataTable GetDataTable(string tableName, string query) => GetDataSet(tableName, query).Tables[tableName];

        public int GetCount(string tableName)
        {
            // Query returns the single count cell as text, or null when nothing comes back;
            // Convert.ToInt32 turns null into 0.
            return Convert.ToInt32(Query(tableName, "Select Count(*) from " + tableName + ";"));           
        }

        public int GetColCount(string tableName)
        {
            using (var tables = GetDataSet(tableName, $"pragma table_info('{tableName?.Replace("'", "''")}')"))
            {
                DataTable table = tables.Tables[tableName];
                if (table == null) return 0;
                return table.Rows.Count;
            }
        }

        public string Query(string tableName, string query)
        {
            using (var dataSet = GetDataSet(tableName, query))
            {
                DataTable table = dataSet?.Tables[tableName];
                // Returns null when there is no DataSet, no row or no column; otherwise it returns
                // the first cell of the first row as text.
                if (table == null || table.Rows.Count < 1 || table.Rows[0].ItemArray.Length < 1)
                    return null;

                return table.Rows[0].ItemArray.GetValue(0).ToString();
            }
        }

        public bool TableExists(string tableName)
        {
            // Query returns the matching name from sqlite_master or null, so a non-empty result
            // means the table exists; the name is quoted the same way as in GetColCount.
            return !string.IsNullOrEmpty(Query(tableName, "SELECT name FROM sqlite_master WHERE type = 'table' AND name = '" + tableName?.Replace("'", "''") + "'"));
        }

        /// <summary>
        /// Deletes the rows that repeat the same values in columnsToGroupBy, keeps one row per
        /// group, then renumbers the ROWIDs to close the gaps. The select, delete and update are
        /// built as text from the table and column names.
        /// </summary>
        public void RemoveDuplicateRowsAndRenumber(string tableName, string[] columnsToGroupBy, string[] columnsToOrderBy)
        {
            if (columnsToGroupBy == null || columnsToGroupBy.Length == 0) throw new ArgumentNullException(nameof(columnsToGroupBy));
            if (columnsToOrderBy == null) throw new ArgumentNullException(nameof(columnsToOrderBy));

            var cols = string.Join(", ", columnsToGroupBy);
            // orderby becomes, for example, a.Date, a.Id and is used only when columnsToOrderBy is
            // not empty; an empty array is allowed, a null one is not.
            var orderby = "a." + string.Join(", a.", columnsToOrderBy);

            // construct the main query
            StringBuilder sql = new StringBuilder();
            // Selects every row whose grouped values occur more than once, sorted so that each
            // group's rows sit next to each other, with columnsToOrderBy setting their order
            // inside a group.
            sql.Append("select a.RowId").Append(", a.").Append(string.Join(", a.", columnsToGroupBy)).Append(' ');
            sql.Append("from ").Append(tableName).Append(" as a ");
            sql.Append("join ");
            sql.Append('(');
            sql.Append("  select ").Append(cols).Append(' ');
            sql.Append("  from ").Append(tableName).Append(' ');
            sql.Append("  group by ").Append(cols).Append(' ');
            sql.Append("  having count(0) > 1");
            sql.Append(") as grouped ");
            // The 1 = 1 lets each join condition start with and, whatever the number of columns.
            sql.Append("on 1 = 1 ");
            foreach (var column in columnsToGroupBy)
            {
                sql.Append("and grouped.").Append(column).Append(" = a.").Append(column).Append(' ');
            }
            sql.Append("order by a.").Append(string.Join(", a.", columnsToGroupBy)).Append(' ');
            if (columnsToOrderBy.Length != 0) sql.Append(", ").Append(orderby);

            // execute query and get rowids of duplicated records
            var rowIds = new List<long>();
            try
            {
                using (SQLiteCommand command = new SQLiteCommand(sql.ToString(), SqlConnection))
                {
                    using (SQLiteDataReader reader = command.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            long rowId = 0;
                            long previousRowId = 0;
                            string[] values = new string[columnsToGroupBy.Length];
                            string[] previousValues = new string[columnsToGroupBy.Length];
                            // Compares each sorted row with the one before, and a match adds the
                            // previous RowId. In a group read as RowIds 3, 7, 9, rows 3 and 7 are
                            // collected, and 9, last in the order, is kept. The first row is
                            // compared with the starting array of nulls.
                            while (reader.Read())
                            {
                                rowId = reader.GetInt64(0);
                                
                                for (var i = 0; i < values.Length; i++)
                                {
                                    values[i] = reader.GetString(i + 1);
                                }

                                if (values.SequenceEqual(previousValues))
                                {
                                    rowIds.Add(previousRowId);
                                }

                                previousRowId = rowId;
                                // The values are copied rather than shared, because values is
                                // overwritten on the next read.
                                values.CopyTo(previousValues, 0);
                            }
                        }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            var delete = new StringBuilder();
            delete.Append("delete ");
            delete.Append("from ").Append(tableName).Append(' ');
            // The collected RowIds are joined with commas into a single IN list.
            delete.Append("where RowId in (").Append(string.Join(",", rowIds)).Append(')');

            var renumber = new StringBuilder();
            renumber.Append("update ").Append(tableName).Append(' ');
            // Sets each RowId to the number of rows whose RowId is at most its own, which is its
            // rank: RowIds 1, 2, 4, 5 become 1, 2, 3, 4.
            renumber.Append(
                $"set RowId = (select count(0) from {tableName} as b where {tableName}.RowId >= b.RowId) ");
            renumber.Append("where exists ");
            renumber.Append("( ");
            renumber.Append("  select * ");
            renumber.Append("  from ").Append(tableName).Append(" as c ");
            // The EXISTS finds at least the row itself when its grouped columns are not NULL; a
            // row with NULL in one of them matches nothing and keeps its RowId.
            renumber.Append("  where 1 = 1 ");
            foreach (var column in columnsToGroupBy)
            {
                renumber.Append("  and c.").Append(column).Append(" = ").Append(tableName).Append('.').Append(column).Append(' ');
            }
            renumber.Append(") ");

            // execute update query in a transaction
            var transaction = SqlConnection.BeginTransaction();
            // The delete and the renumber share one transaction: an exception from either
            // ExecuteQuery call, which this overload passes up, rolls both back before it is
            // rethrown.
            try
            {
                ExecuteQuery(delete.ToString());
                ExecuteQuery(renumber.ToString());
            }
            catch
            {
                transaction.Rollback();
                throw;
            }
            transaction.Commit();
        }

        /// <summary>
        /// Replaces the Settings table with the grid's contents: header texts become TEXT column
        /// names, each cell's ToString becomes the stored value, and each row gets its own INSERT.
        /// </summary>
        public void SaveDatagrid(ref DataGridView userDataGridview)
        {
            if (userDataGridview == null) throw new ArgumentNullException(nameof(userDataGridview));
            // A grid with no columns returns before anything is dropped.
            if (userDataGridview.Columns.Count == 0) return;
            
            string[] parameters = new string[userDataGridview.Columns.Count];
            for (int i = 0; i < userDataGridview.Columns.Count; i++)
            {
                parameters[i] = userDataGridview.Columns[i].HeaderText;              
            }

            // Both loops leave out the last grid row, the place DataGridView uses for its new-row
            // line when users may add rows. The first column is compared pairwise as text, and the
            // position in the message is zero-based.
            for (int i = 0; i < (userDataGridview.Rows.Count - 1); i++)
            {
                for (int j = i + 1; j < userDataGridview.Rows.Count - 1; j++)
                {
                    // The duplicate check runs before the table is dropped and recreated,
                    // so a duplicate leaves Settings as it was.
                    if (userDataGridview.Rows[i].Cells[0].Value.ToString() == userDataGridview.Rows[j].Cells[0].Value.ToString())
                    {
                        MessageBox.Show("Primary key is not unique at position " + i);
                        return;
                    }                    
                }
                                
            }
            ExecuteQuery("DROP TABLE IF EXISTS Settings");
            AddTable("Settings", true, parameters);
            for (int i = 0; i < (userDataGridview.Rows.Count - 1); i++)
            {
                DataGridViewRow row = userDataGridview.Rows[i];
                parameters = new string[row.Cells.Count];
                for (int j = 0; j < row.Cells.Count; j++)
                {
                    parameters[j] = row.Cells[j].Value.ToString();
                }
                AddRow("Settings", parameters);
            }
            
        }

        /// <summary>
        /// Binds the whole table to the grid; DataMember must name the DataTable inside the
        /// DataSet, and GetDataSet names it after tableName.
        /// </summary>
        public void ShowInDatagrid(string tableName, ref DataGridView userDataGridview)
        {
            if (userDataGridview == null) throw new ArgumentNullException(nameof(userDataGridview));

            try
            {
                if (DB_NAME == null)
                {
                    MessageBox.Show("Open an existing database or Create a new database");
                    return;
                }

                userDataGridview.DataSource = GetDataSet(tableName);
                userDataGridview.DataMember = tableName;
            }
            catch (SQLiteException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }

        public void ShowInDatagrid(string tableName, ref DataGridView userDataGridview, string selectColumn)
        {
            if (userDataGridview == null) throw new ArgumentNullException(nameof(userDataGridview));

            try
            {
                if (DB_NAME == null)
                {
                    MessageBox.Show("Open an existing database or Create a new database");
                    return;
                }

                // Binds the same way but reads only selectColumn, for example Name, Age or *.
                userDataGridview.DataSource = GetDataSet(selectColumn, tableName, string.Empty);
                userDataGridview.DataMember = tableName;
            }
            catch (SQLiteException ex)
            {
                MessageBox.Show(ex.Message);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
        }
        #endregion
    }
}
