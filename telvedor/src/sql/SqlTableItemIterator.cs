/*
 * Iterates a SqlTable's rows by index: MoveNext advances Position while a later row exists, and
 * both Current properties read table[Position]. Disposal only sets a flag.
 */
using System;
using System.Collections.Generic;

namespace telvedor.sql
{
    public class SqlTableItemIterator<T> : IEnumerator<T>, IDisposable where T : aClsSqlRow
    {
        private readonly SqlTable<T> table;

        public object Current => table[Position];

        /// <summary>
        /// Starts before index 0, so the first MoveNext yields row 0; Reset returns here.
        /// </summary>
        private int Position = -1;

        T IEnumerator<T>.Current => table[Position];

        public SqlTableItemIterator(SqlTable<T> sqlTable)
        {
            table = sqlTable;
        }

        public bool MoveNext()
        {
            // Count is read on each call; with 3 rows Position stops at 2 and later calls return
            // false.
            if (Position < (table.Count - 1))
            {
                Position++;
                return true;
            }
            return false;
        }

        public void Reset()
        {
            Position = -1;
        }

        #region IDisposable Support
        private bool disposedValue;

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code.  Put cleanup code in Dispose(bool disposing) above.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
