/*
 * Declares the handler signature for events that carry ColumnSaveEventArgs.
 */
namespace CustomGrid
{
    public delegate void ColumnSaveEventHandler(object sender, ColumnSaveEventArgs e);
}
