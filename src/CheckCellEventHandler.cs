namespace PocketCallBouncer
{
    /// <summary>
    /// Asks whether a ColumnStyle cell is flagged; the handler sets e.MeetsCriteria.
    /// </summary>
    public delegate void CheckCellEventHandler(object sender, DataGridEnableEventArgs e);
}
