using System;
using System.Data;
using System.Drawing;
using DevComponents.DotNetBar.SuperGrid;
using GalneVan.Tools.SysGridView2.Enumerators;
using log4net;

namespace GalneVan.Tools.SysGridView2
{
    /// <summary>
    /// A SuperGrid that shows a DataTable: its columns, and its rows, each loaded through event_AddRowsToGridView
    /// </summary>
    public class SysDataGridView2 : SuperGridControl
    {
        private const string CLASS_NAME = "SysDataGridView2";
        private static readonly ILog m_objLogger = LogManager.GetLogger(CLASS_NAME);

        public delegate bool AddRowObjectDelegate(DataRow p_dataRow, GridVirtualRowEventArgs e);
        public delegate void RowsCountUpdatedDelegate(int p_RowsCount);

        public event AddRowObjectDelegate event_AddRowsToGridView;
        public event RowsCountUpdatedDelegate event_RowsCountUpdated;

        /// <summary>
        /// The DataTable whose rows the grid shows
        /// </summary>
        public DataTable m_dtCacheSource;

        /// <summary>
        /// How the grid is used; either way it shows m_dtCacheSource's rows
        /// </summary>
        public Mode GridMode { get; set; }

        public GridRowCollection Rows
        {
            get { return PrimaryGrid.Rows; }
        }

        public SysDataGridView2()
        {
            // Subscribed in the constructor, so it runs before any LoadVirtualRow handler a user
            // of the grid adds later. Cells are therefore already filled when those handlers run.
            LoadVirtualRow += SysDataGridView2_LoadVirtualRow;
        }

        /// <summary>
        /// Makes a grid column of each column of the DataTable: hidden where its ExtendedProperties["Hidden"]
        /// is true, narrow and untitled for the "Select All" and image columns
        /// </summary>
        public void SetColumnsOfGridView(DataTable p_dtColumns)
        {
            try
            {
                PrimaryGrid.Columns.Clear();
                foreach (DataColumn objColumn in p_dtColumns.Columns)
                {
                    GridColumn objGridColumn = new GridColumn { Name = objColumn.ColumnName, HeaderText = objColumn.ColumnName };
                    if (objColumn.ColumnName == "Select All" || objColumn.DataType == typeof(Bitmap))
                    {
                        objGridColumn.HeaderText = "";
                        objGridColumn.Width = 20;
                    }
                    // Convert.ToBoolean gives false for a missing property, so a column stays
                    // visible unless it is marked hidden.
                    objGridColumn.Visible = !Convert.ToBoolean(objColumn.ExtendedProperties["Hidden"]);
                    PrimaryGrid.Columns.Add(objGridColumn);
                }
            }
            catch (Exception ex)
            {
                m_objLogger.Error(CLASS_NAME + "->SetColumnsOfGridView :: " + ex.Message);
            }
        }

        public void SetVirtualDataSource(DataTable p_dtSource)
        {
            m_dtCacheSource = p_dtSource;
            UpdateSysGridView();
        }

        /// <summary>
        /// Loads the rows of m_dtCacheSource into the grid again
        /// </summary>
        public void UpdateSysGridView()
        {
            try
            {
                // A null source gives zero virtual rows, so no row of it is ever requested.
                PrimaryGrid.VirtualRowCount = (m_dtCacheSource == null) ? 0 : m_dtCacheSource.Rows.Count;
                if (event_RowsCountUpdated != null)
                    event_RowsCountUpdated(PrimaryGrid.VirtualRowCount);
            }
            catch (Exception ex)
            {
                m_objLogger.Error(CLASS_NAME + "->UpdateSysGridView :: " + ex.Message);
            }
        }

        /// <summary>
        /// Forgets the DataTable and its rows
        /// </summary>
        public void ClearSysGridView()
        {
            m_dtCacheSource = null;
            UpdateSysGridView();
        }

        /// <summary>
        /// Fills the grid row from the data row, a cell a column
        /// </summary>
        public bool AddRowObject(DataRow p_dataRow, GridVirtualRowEventArgs e)
        {
            try
            {
                // Cell i takes column i. The grid's columns must therefore match the table's
                // columns in number and order, as SetColumnsOfGridView makes them. A row with
                // fewer columns throws, and the method gives false.
                for (int i = 0; i < e.GridRow.Cells.Count; i++)
                    e.GridRow.Cells[i].Value = p_dataRow[i];
                return true;
            }
            catch (Exception ex)
            {
                m_objLogger.Error(CLASS_NAME + "->AddRowObject :: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Loads the rows again, so that changes to m_dtCacheSource show, and repaints
        /// </summary>
        public override void Refresh()
        {
            // Recounting first makes rows added to or removed from m_dtCacheSource show up on the
            // repaint.
            UpdateSysGridView();
            base.Refresh();
        }

        private void SysDataGridView2_LoadVirtualRow(object sender, GridVirtualRowEventArgs e)
        {
            // e.Index is a row index of m_dtCacheSource. Setting VirtualRowCount from that table's
            // row count keeps it in range.
            if (event_AddRowsToGridView != null)
                event_AddRowsToGridView(m_dtCacheSource.Rows[e.Index], e);
        }
    }
}
