/*
 * A List with a row-swap helper that reports bad indices with a message box instead of throwing.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace telvedor
{
    public class List2<T> : List<T>
    {
        public void SwitchRows(int _row1, int _row2)
        {
            // An out-of-range index shows a message and leaves the list unchanged. Two equal
            // indices swap the row with itself.
            if ((_row1 < 0) || (_row2 < 0) || (_row2 >= Count) || (_row1 >= Count))
            {
                MessageBox.Show("Unable to switch row: " + _row1 + " and " + _row2);
            }
            else
            {
                T t = this[_row1];
                this[_row1] = this[_row2];
                this[_row2] = t;
            }
        }
    }
}
