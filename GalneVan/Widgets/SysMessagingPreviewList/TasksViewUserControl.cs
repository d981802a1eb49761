/*
 * Shows task rows in a grid with a header checkbox that selects all rows and an export button. The
 * grid and the header checkbox are built in the Load handler, so data, clear and refresh calls
 * only work after the control has loaded; those calls move themselves to the UI thread when made
 * from another thread. Each row's selection is stored as a checked or unchecked image in the
 * "Select All" column of the grid's cache table. A left click in column 0 toggles one row, and the
 * header checkbox sets or clears every row. The last clicked task object (the static f_TaskObj)
 * and the clicked cell indices are shared state that the click, right-click and export events pass
 * to subscribers.
 */
using GalneVan.Tools.SysGridView2;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using SuperGridControl = DevComponents.DotNetBar.SuperGrid.SuperGridControl;

namespace GalneVan.Widgets.SysMessagingPreviewList
{
    public class TasksViewUserControl : Tools.SysMVPCommon.MVPUserControlView
    {
        #region Class Objects
        /// <summary>
        /// Passed to LogError together with a method name so that each logged exception shows where
        /// it came from.
        /// </summary>
        private const string CLASS_NAME = "TasksViewUserControl";

        /// <summary>
        /// Header checkbox created in Load; it is null until then, so any method that reads it
        /// before Load throws and logs the error.
        /// </summary>
        private CheckBox m_CkBox;

        public bool HeaderCheckDisable;
        public bool HeaderCheckboxVal;


        /// <summary>
        /// Static, so it holds one value for every instance: the task object from the last click or
        /// header check, read by the export and right-click events.
        /// </summary>
        public static object f_TaskObj;
       #endregion

        #region constructor
        /// <summary>
        /// With this constructor m_DataTable stays null, so Load builds the grid columns from a
        /// null table, and the export button keeps its designer state.
        /// </summary>
        public TasksViewUserControl()
        {
            InitializeComponent();
        }

        bool CKBoxValue = false;

        /// <summary>
        /// constructor
        /// </summary>
        /// <param name="p_ColsDataTable"></param>
        public TasksViewUserControl(DataTable p_ColsDataTable)
        {

            // Exceptions are logged and not rethrown, so a partly built control can still be
            // returned to the caller.
            try
            {
                InitializeComponent();
                // Export stays disabled until AssignDataTable supplies data.
                sysBtnExport.Enabled = false;
                // Load builds the grid columns from this table, and DisposeMembers disposes it, so
                // the caller must not use it after this control is disposed.
                m_DataTable = p_ColsDataTable;

                DataGridViewColumn column = null;

                foreach (DataColumn column1 in p_ColsDataTable.Columns)
                {
                    if (column1.DataType == typeof(bool))
                        column = new DataGridViewCheckBoxColumn();
                    else if (column1.DataType == typeof(Image) || column1.DataType == typeof(System.Drawing.Bitmap))
                    {
                        column = new DataGridViewImageColumn();
                        column.DefaultCellStyle.NullValue = null;

                    }
                    else
                        column = new DataGridViewTextBoxColumn();


                    if (column1.ColumnName == "Select All" || column1.DataType == typeof(System.Drawing.Bitmap))
                    {
                        column.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                        column.Name = column1.ColumnName;
                        column.HeaderText = "";
                        column.Width = 20;
                        column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                        column.Resizable = DataGridViewTriState.False;
                    }
                    else
                        column.Name = column1.ColumnName;

                    if (Convert.ToBoolean(column1.ExtendedProperties["Hidden"]))
                        column.Visible = false;
                }
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "TasksViewUserControl", err);
            }
        }
        #endregion
        #region public function

        private delegate void m_AssignDataTable(DataTable p_Dt);
        
        /// <summary>
        /// Requires Load to have run. If sysDataGridView or m_CkBox is still null, the exception is
        /// caught and logged, and the grid gets no data.
        /// </summary>
        public void AssignDataTable(DataTable p_DataTable)
        {
            try
            {
                // From a worker thread, these two Invoke calls update the button and the checkbox
                // on the UI thread. The grid branch then runs the whole method again on that
                // thread, where the same assignments repeat without effect.
                if (this.sysBtnExport.InvokeRequired)
                {
                    this.sysBtnExport.Invoke((MethodInvoker)delegate ()
                    {
                        this.sysBtnExport.Enabled = true;
                    });
                }

                if (m_CkBox.InvokeRequired)
                {
                    m_CkBox.Invoke((MethodInvoker)delegate ()
                    {
                        m_CkBox.Checked = false;
                    });
                }
                // Returning after Invoke keeps the data source from being set twice, once from
                // each thread.
                if (sysDataGridView.InvokeRequired)
                {
                    sysDataGridView.Invoke(new m_AssignDataTable(AssignDataTable), new Object[] { p_DataTable });
                    return;
                }
                this.sysBtnExport.Enabled = true;
                // Unchecking runs m_CkBox_CheckedChanged, which marks every row of the current
                // cache unchecked before the new source is set.
                m_CkBox.Checked = false;

                // Rows are then supplied on request through the virtual-row handler wired in Load.
                sysDataGridView.SetVirtualDataSource(p_DataTable);
                DoubleBuffered(this.sysDataGridView, true);

                // A null table leaves the checkbox in whatever enabled state it already had.
                if (p_DataTable != null && m_CkBox != null)
                    m_CkBox.Enabled = true;
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "AssignDataTable", err);
            }
        }

        /// <summary>
        /// DoubleBuffered is a protected Control property, so it can only be reached through
        /// reflection. If the lookup finds nothing, pi is null and SetValue throws; this method
        /// does not catch that, but AssignDataTable does.
        /// </summary>
        public void DoubleBuffered(SysDataGridView2 dgv, bool setting)
        {
            Type dgvType = dgv.GetType();
            PropertyInfo pi = dgvType.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(dgv, setting, null);
        }

        /// <summary>
        /// Setting Checked runs m_CkBox_CheckedChanged only if the value actually changes. For
        /// example, CheckCkBox(true) with 5 cached rows marks all 5 and leaves f_TaskObj as the Tag
        /// of row 4. There is no thread marshalling here, so call it on the UI thread.
        /// </summary>
        public void CheckCkBox(bool p_Check)
        {
            try
            {
                CKBoxValue = p_Check;
                m_CkBox.Checked = p_Check;
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "CheckCkBox", err);
            }
        }

        /// <summary>
        /// shows the folder name in the section header
        /// </summary>
        /// <param name="p_folderName"></param>
        public void UpdateCurrentFolderName(string p_folderName)
        {
            try
            {

                // The designer sets UseMnemonic to false, so an '&' in a folder name is shown as
                // written.
                label_SectionName.Text = p_folderName;
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "UpdateCurrentFolderName", err);
            }
        }

        /// <summary>
        /// delegate
        /// </summary>
        private delegate void m_Refresh();

        /// <summary>
        /// Moves to the UI thread if needed, then asks the grid to re-render from its data. Errors
        /// are logged under the name "Refresh".
        /// </summary>
        public void UpdateTasksViewUserCtrl()
        {
            try
            {
                if (sysDataGridView.InvokeRequired)
                {
                    sysDataGridView.Invoke(new m_Refresh(UpdateTasksViewUserCtrl), null);
                    return;
                }
                sysDataGridView.UpdateSysGridView();

             }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "Refresh", err);
            }
        }


        /// <summary>
        /// Unlike ClearTasksViewUserCtrl, this calls ClearSysGridView and leaves the export button
        /// enabled.
        /// </summary>
        public void ClearCatchedGridValue()
        {
            try
            {
                if (sysDataGridView.InvokeRequired)
                {
                    // m_Clear is declared further down; in C# the order of members does not
                    // matter.
                    sysDataGridView.Invoke(new m_Clear(ClearCatchedGridValue), null);
                    return;
                }

                sysDataGridView.Rows.Clear();
                sysDataGridView.ClearSysGridView();
  
                if (m_CkBox != null)
                    m_CkBox.Enabled = false;
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "ClearTasksViewUserCtrl", err);
            }
        }

        /// <summary>
        /// delegate
        /// </summary>
        private delegate void m_Clear();

        /// <summary>
        /// Empties the grid and the cache rows, and disables both the header checkbox and export
        /// until AssignDataTable runs again.
        /// </summary>
        public void ClearTasksViewUserCtrl()
        {
            try
            {
                if (sysDataGridView.InvokeRequired)
                {
                    sysDataGridView.Invoke(new m_Clear(ClearTasksViewUserCtrl), null);
                    return;
                }

                sysDataGridView.Rows.Clear();

                // Rows.Clear keeps the columns, so later writes to "Select All" still find the
                // column.
                if (sysDataGridView.m_dtCacheSource != null)
                    sysDataGridView.m_dtCacheSource.Rows.Clear();

                if (m_CkBox != null)
                    m_CkBox.Enabled = false;

                sysBtnExport.Enabled = false;
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "ClearTasksViewUserCtrl", err);
            }
        }


        /// <summary>
        /// Raised on a left click when the active row's column 9 value is not null.
        /// </summary>
        public event GetTaskObject eGetTaskObject;
        public delegate void GetTaskObject(object p_TaskObj);

        /// <summary>
        /// Records the value without touching the checkbox, so no rows are marked and no events are
        /// raised.
        /// </summary>
        public void StoreCkBoxValue(bool p_Check)
        {
            try
            {
                CKBoxValue = p_Check;
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "CheckCkBox", err);
            }
        }
        #endregion
        #region events
        /// <summary>
        /// The grid is created here instead of in the designer. Handlers are hooked before columns
        /// are set and before any data can arrive.
        /// </summary>
        private void TasksViewUserControl_Load(object sender, EventArgs e)
        {
            try
            {
                // Until this line sysDataGridView is null, so every method that uses it fails and
                // logs until Load has run.
                sysDataGridView = new SysDataGridView2();

                sysDataGridView.CellClick += SysDataGridView_CellClick;

                sysDataGridView.event_AddRowsToGridView += new SysDataGridView2.AddRowObjectDelegate(dataGridView_TaskItems_event_AddRowsToGridView);

                sysDataGridView.PrimaryGrid.ShowRowHeaders = false;
                sysDataGridView.GridMode = GalneVan.Tools.SysGridView2.Enumerators.Mode.DataGridView;
                sysDataGridView.Dock = DockStyle.Fill;

                this.panel_Task.Controls.Add(sysDataGridView);
                // Columns come from the table given to the constructor; it is null under the
                // parameterless constructor.
                sysDataGridView.SetColumnsOfGridView(m_DataTable);

                m_CkBox = new CheckBox();
                m_CkBox.Size = new System.Drawing.Size(20, 20);
                // With three states, a click moves Checked to Indeterminate. m_CkBox_MouseClick
                // turns that into Unchecked, so the user sees a plain on/off box.
                m_CkBox.ThreeState = true;
                m_CkBox.BackColor = System.Drawing.Color.Transparent;
                // Placed inside the grid's own controls at the top-left corner, so it sits over
                // the header row.
                m_CkBox.Location = new System.Drawing.Point(4, 7);
                m_CkBox.Enabled = false;
                m_CkBox.CheckedChanged += new System.EventHandler(this.m_CkBox_CheckedChanged);

                m_CkBox.CheckStateChanged += new System.EventHandler(this.m_CkBox_CheckStateChanged);
                m_CkBox.MouseClick += new System.Windows.Forms.MouseEventHandler(m_CkBox_MouseClick);
                m_CkBox.KeyDown += new System.Windows.Forms.KeyEventHandler(m_CkBox_KeyDown);
                m_CkBox.KeyUp += new System.Windows.Forms.KeyEventHandler(m_CkBox_KeyUp);

                this.sysDataGridView.Controls.Add(m_CkBox);

                // Stays disabled until AssignDataTable supplies a non-null table.
                m_CkBox.Enabled = false;

            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "TasksViewUserControl_Load", err);
            }
        }


        ///<summary >
        /// Mouse click event, marks the active row as selected
        /// </summary >
        /// <param name="sender"> type of object </param >
        /// <param name="e"> type of event emitted on mouse click on grid </param >
        private void sysDataGridView_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // Needs more than one row. The first cell's RowIndex is used directly as an index
                // into the cache table, so grid order must match cache order. This handler only
                // marks rows, it never unmarks them.
                if (sysDataGridView.Rows.Count > 1)
                {
                    SuperGridControl control = (SuperGridControl)sender;
                    DevComponents.DotNetBar.SuperGrid.GridRow gridrow = (DevComponents.DotNetBar.SuperGrid.GridRow)(control.ActiveRow);
                    sysDataGridView.m_dtCacheSource.Rows[gridrow.Cells[0].RowIndex]["Select All"] = (Properties.Resources._checked);
                }
                // The grid is re-rendered even when the row condition above is not met.
                sysDataGridView.UpdateSysGridView();
                sysDataGridView.Refresh();
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "sysDataGridView_MouseClick", err);
            }
        }

        /// <summary>
        /// Key Down event
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sysDataGridView_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Same as the mouse handler: the active row is marked checked in the cache and the
                // grid is redrawn.
                if (sysDataGridView.Rows.Count > 1)
                {
                    SuperGridControl control = (SuperGridControl)sender;
                    DevComponents.DotNetBar.SuperGrid.GridRow gridrow = (DevComponents.DotNetBar.SuperGrid.GridRow)(control.ActiveRow);
                    sysDataGridView.m_dtCacheSource.Rows[gridrow.Cells[0].RowIndex]["Select All"] = (Properties.Resources._checked);
                }
                sysDataGridView.UpdateSysGridView();
                sysDataGridView.Refresh();
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "sysDataGridView_KeyDown", err);
            }
        }

        /// <summary>
        /// Key Up event 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void sysDataGridView_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Same as the mouse handler, on key release.
                if (sysDataGridView.Rows.Count > 1)
                {
                    SuperGridControl control = (SuperGridControl)sender;
                    DevComponents.DotNetBar.SuperGrid.GridRow gridrow = (DevComponents.DotNetBar.SuperGrid.GridRow)(control.ActiveRow);
                    sysDataGridView.m_dtCacheSource.Rows[gridrow.Cells[0].RowIndex]["Select All"] = (Properties.Resources._checked);
                }
                sysDataGridView.UpdateSysGridView();
                sysDataGridView.Refresh();
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "sysDataGridView_KeyUp", err);
            }
        }


        private void m_CkBox_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Re-arms the flag after any state change so that the next CheckedChanged is
                // processed.
                ProcessChkedChange = true;
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_CheckStateChanged", err);
            }
        }
        /// <summary>
        /// When false, m_CkBox_CheckedChanged skips one change and sets the flag back to true.
        /// </summary>
        private bool ProcessChkedChange = true;
        private System.Data.DataTable m_DataTable = null;

        /// <summary>
        /// Passes each virtual-row request to the grid's own AddRowObject and returns its result.
        /// </summary>
        bool dataGridView_TaskItems_event_AddRowsToGridView(System.Data.DataRow p_dataRow, DevComponents.DotNetBar.SuperGrid.GridVirtualRowEventArgs e)
        {
            return sysDataGridView.AddRowObject(p_dataRow, e);
        }

        // Tasklar için checkbox
        private void SysDataGridView_CellClick(object sender, DevComponents.DotNetBar.SuperGrid.GridCellClickEventArgs e)
        {
            try
            {
                // The file is read on every click, and the image is disposed once its bytes are
                // taken, which releases the file. If the file is missing, the exception is logged
                // and nothing else happens.
                System.Drawing.Image CheckedImage = Image.FromFile(MessageClass.SelectImagePath);
                System.Drawing.ImageConverter converter1 = new System.Drawing.ImageConverter();
                byte[] bytes1 = (byte[])converter1.ConvertTo(CheckedImage, typeof(byte[]));
                CheckedImage.Dispose();
                // Accepts a single row, unlike the mouse and key handlers, which need more than
                // one.
                if (sysDataGridView.Rows.Count >= 1)
                {
                    SuperGridControl control = (SuperGridControl)sender;
                    DevComponents.DotNetBar.SuperGrid.GridRow detailgridrow = (DevComponents.DotNetBar.SuperGrid.GridRow)(control.ActiveRow);
                    // Column 9 of the active row holds the task object that is passed to the
                    // events and used by export.
                    f_TaskObj = detailgridrow.Cells[9].Value;
                    // Kept for the export event.
                    RowIndex = e.GridCell.RowIndex;
                    ColumnIndex = e.GridCell.ColumnIndex;

                    // A right click only raises evt_RightClick; it neither toggles the row nor
                    // raises eGetTaskObject.
                    if (e.MouseEventArgs.Button == MouseButtons.Right)
                    {
                        if (evt_RightClick != null)
                            evt_RightClick(f_TaskObj, e.GridCell.RowIndex, e.GridCell.ColumnIndex);
                    }
                    else
                    {
                        if (e.GridCell.ColumnIndex == 0)
                        {
                            byte[] bytes = (byte[])converter1.ConvertTo(detailgridrow.Cells[0].Value, typeof(byte[]));

                            int rowI = 0;
                            // Finds the cache row whose "Mail Id" matches column 11 of the clicked
                            // row. If none matches, rowI stays 0 and the first cache row is
                            // toggled.
                            for (int i = 0; i < sysDataGridView.m_dtCacheSource.Rows.Count; i++)
                            {
                                if (sysDataGridView.m_dtCacheSource.Rows[i]["Mail Id"] == detailgridrow.Cells[11].Value)
                                {
                                    rowI = i;
                                    break;
                                }
                            }
                            // A byte length equal to the select image counts as "selected" and
                            // flips the row to unchecked; any other length flips it to checked.
                            // For example, 1200 bytes against 1200 bytes unchecks the row, and 900
                            // against 1200 checks it.
                            if (bytes1.Length == bytes.Length)
                            {
                                sysDataGridView.m_dtCacheSource.Rows[rowI]["Select All"] = (Properties.Resources._unchecked);
                            }
                            else
                            {
                                sysDataGridView.m_dtCacheSource.Rows[rowI]["Select All"] = (Properties.Resources._checked);
                            }
                            sysDataGridView.Refresh();
                        }

                        // Raised for every left click with a task object, including clicks that
                        // toggled column 0.
                        if (f_TaskObj != null)
                        {
                            if (eGetTaskObject != null)
                                eGetTaskObject(f_TaskObj);
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "SysDataGridView_CellClick", err);
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_CkBox_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                // A click has already advanced the state here, so Checked becoming Indeterminate
                // is turned into Unchecked. The subscriber then receives false.
                if (m_CkBox.CheckState == CheckState.Indeterminate)
                    m_CkBox.CheckState = CheckState.Unchecked;
                if (evt_TopCkBoxChecked != null)
                    evt_TopCkBoxChecked(m_CkBox.Checked);
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_MouseClick", err);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_CkBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Runs when Shift is the only modifier held or when Down is pressed, then applies
                // the same normalisation as a click.
                if (e.Modifiers == Keys.Shift || e.KeyCode == Keys.Down)
                {
                    if (m_CkBox.CheckState == CheckState.Indeterminate)
                        m_CkBox.CheckState = CheckState.Unchecked;
                    if (evt_TopCkBoxChecked != null)
                        evt_TopCkBoxChecked(m_CkBox.Checked);
                }
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_KeyDown", err);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_CkBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                // Runs only when Up is released while Shift is held.
                if (e.Shift && e.KeyCode == Keys.Up)
                {
                    if (m_CkBox.CheckState == CheckState.Indeterminate)
                        m_CkBox.CheckState = CheckState.Unchecked;
                    if (evt_TopCkBoxChecked != null)
                        evt_TopCkBoxChecked(m_CkBox.Checked);
                }
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_KeyUp", err);
            }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void m_CkBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!ProcessChkedChange)
                {
                    ProcessChkedChange = true;
                    return;
                }

                // Checked marks every cache row and leaves f_TaskObj as the last row's Tag and
                // RowIndex as 0. With 3 rows, f_TaskObj ends as the Tag of row 2. With no rows,
                // f_TaskObj and RowIndex stay unchanged.
                if (m_CkBox.CheckState == CheckState.Checked)
                {
                    if (sysDataGridView.m_dtCacheSource != null)
                    {
                        for (int i = 0; i < sysDataGridView.m_dtCacheSource.Rows.Count; i++)
                        {
                            sysDataGridView.m_dtCacheSource.Rows[i]["Select All"] = (Properties.Resources._checked);
                            f_TaskObj = sysDataGridView.m_dtCacheSource.Rows[i]["Tag"];
                            RowIndex = 0;
                        }
                    }
                }
                else
                {
                    // f_TaskObj is cleared inside the loop, so it is reset only if at least one
                    // row exists.
                    if (sysDataGridView.m_dtCacheSource != null)
                    {
                        for (int i = 0; i < sysDataGridView.m_dtCacheSource.Rows.Count; i++)
                        {
                            sysDataGridView.m_dtCacheSource.Rows[i]["Select All"] = (Properties.Resources._unchecked);
                            f_TaskObj = null;
                        }
                    }
                }
                sysDataGridView.Refresh();
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_CheckedChanged", err);
            }
        }


        /// <summary>
        /// 
        /// </summary>
        /// <param name="e"></param>
        private void mark_deleted_item_red(DataGridViewRowsAddedEventArgs e)
        {
            string FUNCTION_NAME = "mark_deleted_item_red";
            try
            {
                for (int i = e.RowIndex; i <= (e.RowIndex + e.RowCount) - 1; i++)
                {
                    if (sysDataGridView.m_dtCacheSource.Rows[i]["Type"].ToString() == ("Task"))
                    {
                        if ((bool)sysDataGridView.m_dtCacheSource.Rows[i]["Deleted"] == true)
                        {
                        }
                    }
                }
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, FUNCTION_NAME, err);
            }
        }

        /// <summary>
        /// Raised by the header checkbox handlers with its resulting Checked value.
        /// </summary>
        public delegate void del_TopCkBoxChecked(bool p_Checked);
        public event del_TopCkBoxChecked evt_TopCkBoxChecked;

        /// <summary>
        /// Raised on a right click with the task object and the clicked cell's row and column.
        /// </summary>
        public delegate void del_RightClick(object p_MailId, int RowIndex, int ColumnIndex);
        public event del_RightClick evt_RightClick;

        public void HeaderCheckBox_CheckedChanged(bool CheckBoxVal)
        {
        }
        /// <summary>
        /// Dispose the objects of this class.
        /// </summary>
        protected void DisposeMembers()
        {
            // Disposes the constructor's table and the grid built in Load; null checks cover a
            // control that never loaded.
            try
            {
                if (m_DataTable != null)
                    m_DataTable.Dispose();
              
                if (sysDataGridView != null)
                    sysDataGridView.Dispose();
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "  DisposeMembers", err);
            }
        }


        /// <summary>
        /// Row and column of the last clicked cell, passed to the export event. Checking the header
        /// checkbox sets RowIndex to 0 and leaves ColumnIndex unchanged.
        /// </summary>
        int RowIndex = 0;
        int ColumnIndex = 0;
        bool m_bIsExportSelected = false;

        /// <summary>
        /// Raised by the export button with the current f_TaskObj and the stored indices.
        /// </summary>
        public delegate void del_Export_From_Grid(object p_TaskId, int RowIndex, int ColumnIndex);
        public event del_Export_From_Grid eve_del_Export_From_Grid;

        /// <summary>
        /// Created in Load and added to panel_Task; null before that.
        /// </summary>
        SysDataGridView2 sysDataGridView = null;
        private void sysBtnExport_Click(object sender, EventArgs e)
        {
            string FUNCTION_NAME = "sysBtnExport_Click";
            try
            {

                // Passes whatever state the last click or header check left. With no subscriber
                // the button does nothing.
                if (eve_del_Export_From_Grid != null)
                    eve_del_Export_From_Grid(f_TaskObj, RowIndex, ColumnIndex);


            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, FUNCTION_NAME, err);
            }
        }

        /// <summary>
        /// Designer components are disposed first, then this control's own members. Errors in
        /// DisposeMembers are logged so that base.Dispose still runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            try
            {
                DisposeMembers();
            }
            catch (Exception err)
            {
                MainUserControl.LogError(CLASS_NAME, "  Dispose", err);
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        Common m_objCommon = new Common();
        /// <summary>
        /// required method for designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel_Main = new System.Windows.Forms.TableLayoutPanel();
            this.panel_Section = new System.Windows.Forms.Panel();
            this.sysTableLayoutPanel1 = new GalneVan.Tools.SysTableLayout.SysTableLayoutPanel();
            this.label_SectionName = new System.Windows.Forms.Label();
            this.pictureBox_SectionIcon = new System.Windows.Forms.PictureBox();
            this.sysBtnExport = new GalneVan.Tools.SysButton.SysButton();
            this.panel_Task = new System.Windows.Forms.Panel();
            this.tableLayoutPanel_Main.SuspendLayout();
            this.panel_Section.SuspendLayout();
            this.sysTableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SectionIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // tableLayoutPanel_Main
            // 
            this.tableLayoutPanel_Main.ColumnCount = 1;
            this.tableLayoutPanel_Main.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Section, 0, 0);
            this.tableLayoutPanel_Main.Controls.Add(this.panel_Task, 0, 1);
            this.tableLayoutPanel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Main.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.RowCount = 2;
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 92F));
            this.tableLayoutPanel_Main.Size = new System.Drawing.Size(448, 377);
            this.tableLayoutPanel_Main.TabIndex = 1;
            // 
            // panel_Section
            // 
            this.panel_Section.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(219)))), ((int)(((byte)(234)))), ((int)(((byte)(253)))));
            this.panel_Section.Controls.Add(this.sysTableLayoutPanel1);
            this.panel_Section.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Section.Location = new System.Drawing.Point(0, 0);
            this.panel_Section.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Section.Name = "panel_Section";
            this.panel_Section.Size = new System.Drawing.Size(448, 30);
            this.panel_Section.TabIndex = 0;
            // 
            // sysTableLayoutPanel1
            // 
            this.sysTableLayoutPanel1.ColumnCount = 3;
            this.sysTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 28F));
            this.sysTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 85.8156F));
            this.sysTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.1844F));
            this.sysTableLayoutPanel1.Controls.Add(this.label_SectionName, 0, 0);
            this.sysTableLayoutPanel1.Controls.Add(this.pictureBox_SectionIcon, 0, 0);
            this.sysTableLayoutPanel1.Controls.Add(this.sysBtnExport, 2, 0);
            this.sysTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysTableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.sysTableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.sysTableLayoutPanel1.Name = "sysTableLayoutPanel1";
            this.sysTableLayoutPanel1.RowCount = 1;
            this.sysTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTableLayoutPanel1.Size = new System.Drawing.Size(448, 30);
            this.sysTableLayoutPanel1.TabIndex = 2;
            // 
            // label_SectionName
            // 
            this.label_SectionName.AutoSize = true;
            this.label_SectionName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label_SectionName.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_SectionName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(80)))), ((int)(((byte)(138)))));
            this.label_SectionName.Location = new System.Drawing.Point(31, 0);
            this.label_SectionName.Name = "label_SectionName";
            this.label_SectionName.Size = new System.Drawing.Size(354, 30);
            this.label_SectionName.TabIndex = 1;
            this.label_SectionName.Text = "Tasks";
            this.label_SectionName.UseMnemonic = false;
            // 
            // pictureBox_SectionIcon
            // 
            this.pictureBox_SectionIcon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox_SectionIcon.Image = Properties.Resources.tasks;
            this.pictureBox_SectionIcon.Location = new System.Drawing.Point(3, 3);
            this.pictureBox_SectionIcon.Name = "pictureBox_SectionIcon";
            this.pictureBox_SectionIcon.Size = new System.Drawing.Size(22, 24);
            this.pictureBox_SectionIcon.TabIndex = 0;
            this.pictureBox_SectionIcon.TabStop = false;
            // 
            // sysBtnExport
            // 
            this.sysBtnExport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysBtnExport.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.sysBtnExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.sysBtnExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Peru;
            this.sysBtnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sysBtnExport.Image = Properties.Resources.file_convert;
            this.sysBtnExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sysBtnExport.Location = new System.Drawing.Point(388, 0);
            this.sysBtnExport.Margin = new System.Windows.Forms.Padding(0);
            this.sysBtnExport.Name = "sysBtnExport";
            this.sysBtnExport.Size = new System.Drawing.Size(60, 30);
            this.sysBtnExport.TabIndex = 2;
            this.sysBtnExport.Text = "Export Selected";
            this.sysBtnExport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.sysBtnExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.sysBtnExport.UseVisualStyleBackColor = true;
            this.sysBtnExport.Click += new System.EventHandler(this.sysBtnExport_Click);
            // 
            // panel_Task
            // 
            this.panel_Task.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Task.Location = new System.Drawing.Point(0, 30);
            this.panel_Task.Margin = new System.Windows.Forms.Padding(0);
            this.panel_Task.Name = "panel_Task";
            this.panel_Task.Size = new System.Drawing.Size(448, 347);
            this.panel_Task.TabIndex = 1;
            // 
            // TasksViewUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel_Main);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(0);
            this.Name = "TasksViewUserControl";
            this.Size = new System.Drawing.Size(448, 377);
            this.Load += new System.EventHandler(this.TasksViewUserControl_Load);
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.panel_Section.ResumeLayout(false);
            this.sysTableLayoutPanel1.ResumeLayout(false);
            this.sysTableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SectionIcon)).EndInit();
            this.ResumeLayout(false);

        }

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Main;
        private System.Windows.Forms.Panel panel_Section;
        /// <summary>
        /// Text is replaced by UpdateCurrentFolderName.
        /// </summary>
        private System.Windows.Forms.Label label_SectionName;
        private System.Windows.Forms.PictureBox pictureBox_SectionIcon;
        private GalneVan.Tools.SysTableLayout.SysTableLayoutPanel sysTableLayoutPanel1;
        /// <summary>
        /// Disabled by the data constructor and by ClearTasksViewUserCtrl; enabled by
        /// AssignDataTable.
        /// </summary>
        private GalneVan.Tools.SysButton.SysButton sysBtnExport;
        /// <summary>
        /// Hosts the grid that Load creates.
        /// </summary>
        private System.Windows.Forms.Panel panel_Task;

        #endregion
    }
}
