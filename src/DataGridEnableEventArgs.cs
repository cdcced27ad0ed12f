/*
 * Mutable event payload carrying a grid cell's row and column plus a MeetsCriteria flag that
 * handlers set to answer the raiser, as ColumnStyle.Paint reads it back.
 */
using System;

namespace PocketCallBouncer
{
    public class DataGridEnableEventArgs : EventArgs
    {
        private int _column;

        public int Column
        {
            get { return _column; }
            set { _column = value; }
        }
        
        private int _row;

        public int Row
        {
            get { return _row; }
            set { _row = value; }
        }

        private bool _meetsCriteria;

        public bool MeetsCriteria
        {
            get { return _meetsCriteria; }
            set { _meetsCriteria = value; }
        }

        /// <summary>
        /// Row comes before column here, unlike the order of the properties.
        /// </summary>
        public DataGridEnableEventArgs(int row, int col, bool val)
        {
            _row = row;
            _column = col;
            _meetsCriteria = val;
        }
        
    }
}
