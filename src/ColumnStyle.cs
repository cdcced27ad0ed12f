/*
 * Grid text column that, on each cell paint, asks CheckNonInput subscribers whether the cell
 * qualifies and paints qualifying cells on a light-grey background.
 */
using System.Windows.Forms;

namespace PocketCallBouncer
{
    #region ColumnStyle
    public class ColumnStyle : DataGridTextBoxColumn 
    {
        CheckCellEventHandler m_checkHandler;
        public event CheckCellEventHandler CheckNonInput
        {
            add
            {
                m_checkHandler += value;
            }
            remove
            {
                m_checkHandler -= value;
            }
        }

        /// <summary>
        /// Column index reported in the event args; set once by the constructor.
        /// </summary>
        private int _col;

        public ColumnStyle(int column)
        {
            _col = column;
        }

        protected override void Paint(System.Drawing.Graphics g, System.Drawing.Rectangle
            Bounds, CurrencyManager Source, int RowNum, System.Drawing.Brush BackBrush,
            System.Drawing.Brush ForeBrush, bool AlignToRight)
        {
            if(m_checkHandler != null)
            {
                // MeetsCriteria starts true, so a handler that leaves it untouched greys the cell;
                // all handlers share one args object, so the value after the last handler decides.
                DataGridEnableEventArgs e = new DataGridEnableEventArgs(RowNum,
                    _col, true);
                m_checkHandler(this, e);
                if(e.MeetsCriteria)
                    BackBrush = System.Drawing.Brushes.LightGray;
            }
            // Without subscribers the cell draws with the brushes it was given.
            base.Paint(g,Bounds,Source, RowNum, BackBrush, ForeBrush, AlignToRight);
        }
    }
}
#endregion
