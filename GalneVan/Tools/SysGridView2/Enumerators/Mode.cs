namespace GalneVan.Tools.SysGridView2.Enumerators
{
    /// <summary>
    /// How a SysDataGridView2 is used: as a virtual grid or as a plain data grid view
    /// </summary>
    public enum Mode
    {
        /// <summary>
        /// SysDataGridView2 itself never reads GridMode, so either value shows the same rows.
        /// </summary>
        Virtual,
        DataGridView
    }
}
