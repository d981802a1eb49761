/*
 * Shows a list of mail rows in a SysDataGridView2 grid, under a header strip with a folder name
 * label, an icon and an export button, and with a three-state checkbox laid over the grid's
 * top-left corner. The grid and the checkbox are created in MailsViewUserControl_Load, so the
 * public methods that touch them rely on Load having run first. Rows arrive through
 * AssignDataTable. Each row's selection is kept as an image in the "Select All" column of the
 * grid's m_dtCacheSource: a left click on column 0 toggles one row, and the checkbox marks or
 * clears every row. Clicks, right-clicks and the export button report outward through events that
 * carry the static f_MailObj and the last clicked row and column, and calls from other threads are
 * re-run on the UI thread through Invoke.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using GalneVan.Tools.SysMVPCommon;
using GalneVan.Tools.SysTableLayout;
using GalneVan.Widgets.SysMessagingPreviewList.Properties;
using static GalneVan.Tools.SysGridView2.SysDataGridView2;
using GalneVan.Tools.SysGridView2;
using GalneVan.Tools.SysGridView2.Enumerators;
using DevComponents.DotNetBar.SuperGrid;

namespace GalneVan.Widgets.SysMessagingPreviewList
{
    [NavigationInfo("MailsViewUserControl", "CenterPanel")]
    
    public class MailsViewUserControl : MVPUserControlView  
    {
        /// <summary>
        /// Passed as the class name to every MainUserControl.LogError call in this control.
        /// </summary>
        private const String CLASS_NAME = "MailsViewUserControl";
        /// <summary>
        /// Token inside tag strings that FilterTag and GetTagListFromString replace with a real
        /// comma.
        /// </summary>
        private const String COMMA_DELIMITER = "PRINOVEXCOMMADELIMITER";

        /// <summary>
        /// Null until MailsViewUserControl_Load creates it. The clear methods check it for null
        /// before disabling it.
        /// </summary>
        private CheckBox m_CkBox;
        public bool HeaderCheckDisable;
        public bool HeaderCheckboxVal;
        private bool CKBoxValue = false;
        /// <summary>
        /// Gate for m_CkBox_CheckedChanged: while false, the next call skips the bulk update and
        /// sets this back to true. m_CkBox_CheckStateChanged also sets it to true.
        /// </summary>
        private Boolean ProcessChkedChange = true;
        DataTable m_DataTable = null;
        /// <summary>
        /// Created in MailsViewUserControl_Load rather than in InitializeComponent, so it is null
        /// until the control has loaded.
        /// </summary>
        SysDataGridView2 sysDataGridViewMails = null;
        Common m_objCommon = new Common();
        public delegate void GetMailObject(Object p_MailObj);
        public event GetMailObject eGetMailObject;
        /// <summary>
        /// Static, so every instance of this control shares it. It holds cell 9 of the last clicked
        /// row, the "Tag" of the last cache row after check-all, or null after uncheck-all, and it
        /// is what the export and click events pass out.
        /// </summary>
        public static Object f_MailObj;
        public delegate void del_TopCkBoxChecked(Boolean p_Checked);
        public event del_TopCkBoxChecked evt_TopCkBoxChecked;
        /// <summary>
        /// Row and column of the last clicked cell, passed to the export event. Check-all resets
        /// RowIndex to 0.
        /// </summary>
        int RowIndex=0, ColumnIndex=0;
        public delegate void del_RightClick(Object p_MailId, int RowIndex, int ColumnIndex);
        public event del_RightClick evt_RightClick;
        public delegate void del_Export_From_Grid(Object p_MailId, int RowIndex, int ColumnIndex);
        public event del_Export_From_Grid eve_del_Export_From_Grid;
        bool m_bIsExportSelected = false;

        Font m_font = new System.Drawing.Font("Segoe UI", 8.75F, FontStyle.Regular);

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel_Main;
        private System.Windows.Forms.Panel panel_Section;
        private System.Windows.Forms.PictureBox pictureBox_SectionIcon;
        private GalneVan.Tools.SysTableLayout.SysTableLayoutPanel sysTableLayoutPanel1;
        private GalneVan.Tools.SysButton.SysButton sysBtnExport;
        private System.Windows.Forms.Label label_SectionName;
        private System.Windows.Forms.Panel panel_MailControl;

        public MailsViewUserControl()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Stores the table, which Load later uses to set the grid's columns, and keeps Export
        /// disabled until AssignDataTable runs.
        /// </summary>
        public MailsViewUserControl(DataTable p_DataTable)
        {
            InitializeComponent();
            DataGridViewColumn col = null;
            m_DataTable = p_DataTable;
            sysBtnExport.Enabled = false;
            // For each data column, picks a column object by type: a checkbox for Boolean, an
            // image column for Image or Bitmap, and text for anything else.
            foreach (DataColumn item in p_DataTable.Columns)
            {
                if (item.DataType == typeof(System.Boolean))
                    col = new DataGridViewCheckBoxColumn();
                else if (item.DataType == typeof(System.Drawing.Image)
                            || item.DataType == typeof(System.Drawing.Bitmap))
                {
                    // A null NullValue makes empty image cells draw nothing instead of the default
                    // missing-image glyph.
                    col = new DataGridViewImageColumn();
                    ((DataGridViewImageColumn)col).DefaultCellStyle.NullValue = null;
                }
                else
                    col = new DataGridViewTextBoxColumn();

                // The "Select All" column and Bitmap columns become fixed, unlabeled, centered
                // columns 20 pixels wide.
                if (item.ColumnName == "Select All" || item.DataType == typeof(System.Drawing.Bitmap))
                {
                    col.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                    col.Name = item.ColumnName;
                    col.HeaderText = "";
                    col.Width = 20;
                    col.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                    col.Resizable = DataGridViewTriState.False;
                }
                else
                    col.Name = item.ColumnName;
                
                // Convert.ToBoolean(null) returns false, so a column without a "Hidden" extended
                // property stays visible.
                if (Convert.ToBoolean(item.ExtendedProperties["Hidden"]))
                    col.Visible = false;
            }
        }


        /// <summary>
        /// Control.DoubleBuffered is protected, so it is set through reflection with NonPublic
        /// instance binding to cut flicker while the grid repaints.
        /// </summary>
        public void DoubleBuffered(SysDataGridView2 dgv, bool setting)
        {
            Type dgvType = dgv.GetType();
            PropertyInfo pi = dgvType.GetProperty("DoubleBuffered", BindingFlags.Instance | BindingFlags.NonPublic);
            pi.SetValue(dgv, setting, null);
        }
        /// <summary>
        /// Loads a new table into the grid. From a worker thread, the first two blocks post the
        /// Export enable and the checkbox reset, then the whole method is queued again on the UI
        /// thread and the caller returns. On the UI thread it does the same two steps itself and
        /// then hands the table to SetVirtualDataSource.
        /// </summary>
        public void AssignDataTable(DataTable p_DataTable)
        {
            try
            {
                if (sysBtnExport.InvokeRequired)
                {
                    sysBtnExport.Invoke((MethodInvoker)delegate () {
                        sysBtnExport.Enabled = true;
                    });
                }
                if (m_CkBox.InvokeRequired)
                {
                    m_CkBox.Invoke((MethodInvoker)delegate ()
                    {
                        m_CkBox.Checked = false;
                    });
                }

                if (sysDataGridViewMails.InvokeRequired)
                {
                    // Invoke blocks until the UI-thread run finishes. The early return keeps the
                    // worker thread away from the grid.
                    sysDataGridViewMails.Invoke(new m_AssignDataTable(AssignDataTable), p_DataTable);
                    return;
                }
                else
                {
                    sysBtnExport.Enabled = true;
                    // If the box was checked, this raises m_CkBox_CheckedChanged, which marks
                    // every row of the old cache source unchecked and clears f_MailObj before the
                    // new table is set.
                    m_CkBox.Checked = false;
                    sysDataGridViewMails.SetVirtualDataSource(p_DataTable);
                    DoubleBuffered(sysDataGridViewMails, true);
                }
                // Reached only on the UI thread. The checkbox is enabled only when a non-null
                // table was given.
                if (p_DataTable != null && m_CkBox != null)
                    m_CkBox.Enabled = true;
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "AssignDataTable", excep);
            }
        }
        
        /// <summary>
        /// Re-runs itself on the UI thread when needed and then asks the grid to update its view.
        /// Errors are logged under the name "Refresh".
        /// </summary>
        public void UpdateMailsViewUserCtrl()
        {
            try
            {
                if (sysDataGridViewMails.InvokeRequired)
                {
                    sysDataGridViewMails.Invoke(new m_Refresh(UpdateMailsViewUserCtrl));
                }
                else
                {
                    sysDataGridViewMails.UpdateSysGridView();
                }
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "Refresh", excep);
            }
        }

        public void SelectRow(int p_intRowNo)
        {
            try
            {
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "SelectRow", excep);
            }
        }

        public void HeaderCheckBox_CheckedChanged(Boolean CheckBoxVal)
        {
        }

        /// <summary>
        /// Reloads the shortcut dictionary from ResourceFetcher.LocalManager on each command key
        /// and looks up the key's code. Any exception from the lookup is swallowed.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            m_objCommon.m_strShortcutKeys = ResourceFetcher.LocalManager.m_dictShortcutKeys;
            string strKey = string.Empty;
            try
            {
                if (m_objCommon.m_strShortcutKeys.ContainsKey((int)keyData))
                {
                    m_objCommon.m_strShortcutKeys.TryGetValue((int)keyData, out strKey);
                }
            }
            catch (Exception)
            {
            }
            // Whatever the lookup finds, the key still goes to the base class for normal handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Clears the grid's rows and cached view through ClearSysGridView and disables the
        /// checkbox. Unlike ClearMailsViewUserCtrl, it leaves the Export button enabled.
        /// </summary>
        public void ClearCatchedGridValue()
        {
            try
            {
                if (sysDataGridViewMails.InvokeRequired)
                {
                    sysDataGridViewMails.Invoke(new m_Clear(ClearCatchedGridValue));
                }
                else
                {
                    sysDataGridViewMails.Rows.Clear();
                    sysDataGridViewMails.ClearSysGridView();
                    if (m_CkBox != null)
                        m_CkBox.Enabled = false;
                }
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "ClearMailsViewUserCtrl", excep);
            }
        }

        /// <summary>
        /// Empties the grid rows and the rows of m_dtCacheSource, then disables both the checkbox
        /// and Export, so the control is back in its pre-AssignDataTable state until the next
        /// AssignDataTable.
        /// </summary>
        public void ClearMailsViewUserCtrl()
        {
            try
            {
                if (sysDataGridViewMails.InvokeRequired)
                {
                    sysDataGridViewMails.Invoke(new m_Clear(ClearMailsViewUserCtrl));
                }
                else
                {
                    sysDataGridViewMails.Rows.Clear();
                    if (sysDataGridViewMails.m_dtCacheSource != null)
                        sysDataGridViewMails.m_dtCacheSource.Rows.Clear();
                    if (m_CkBox != null)
                        m_CkBox.Enabled = false;
                    sysBtnExport.Enabled = false;
                }
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "ClearMailsViewUserCtrl", excep);
            }
        }

        /// <summary>
        /// Setting Checked raises m_CkBox_CheckedChanged when the value changes, so this marks or
        /// clears every row. Use StoreCkBoxValue to record a value without that side effect.
        /// </summary>
        public void CheckCkBox(Boolean p_Check)
        {
            try
            {
                CKBoxValue = p_Check;
                m_CkBox.Checked = p_Check;
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "CheckCkBox", excep);
            }
        }

        public void UpdateCurrentFolderName(String p_folderName)
        {
            try
            {
                label_SectionName.Text = p_folderName;
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "UpdateCurrentFolderName", excep);
            }
        }

        /// <summary>
        /// Records the value only. The checkbox and the rows are left unchanged.
        /// </summary>
        public void StoreCkBoxValue(Boolean p_Check)
        {
            try
            {
                CKBoxValue = p_Check;
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "CheckCkBox", excep);
            }
        }
        /// <summary>
        /// Draws a SkyBlue outline around the header strip on each paint.
        /// </summary>
        private void panel_Section_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                System.Drawing.Rectangle rc = panel_Section.ClientRectangle;
                e.Graphics.DrawRectangle(System.Drawing.Pens.SkyBlue, rc);
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "panel_Section_Paint", excep);
            }
        }
        private void SysDataGridViewMails_MultiSelectChanged(object sender, EventArgs e)
        {
        }

        private void sysDataGridViewMails_CellShiftClick(object sender, DataGridViewCellEventArgs e)
        {
        }

        /// <summary>
        /// Builds the grid at load time: wires its click, row and render events, turns off row
        /// headers, switches it to virtual mode, docks it in panel_MailControl and creates its
        /// columns from the constructor's table.
        /// </summary>
        private void MailsViewUserControl_Load(object sender, EventArgs e)
        {
            try
            {
                //CONFIGURE GRIDVIEW ROW AND COLUMN PROPERTIES.
                sysDataGridViewMails = new SysDataGridView2();
                sysDataGridViewMails.CellClick += SysDataGridView_CellClick;

                sysDataGridViewMails.event_AddRowsToGridView +=
                                                      new AddRowObjectDelegate(dataGridView_MailItems_event_AddRowsToGridView);
                sysDataGridViewMails.PostRenderCell
                                                    += new EventHandler<GridPostRenderCellEventArgs>(dataGridView_MailItems_PostRenderCell);
                sysDataGridViewMails.event_RowsCountUpdated +=
                                                      new RowsCountUpdatedDelegate(DataGridView_MailItems_event_RowsCountUpdated);

                sysDataGridViewMails.RowLoaded += SysDataGridView_RowLoaded;
                sysDataGridViewMails.PostRenderRow += SysDataGridView_PostRenderRow;
                sysDataGridViewMails.GetRowStyle += SysDataGridView_GetRowStyle;

                // LoadVirtualRow and RowAdded apply the same red-text rule, one to rows filled on
                // demand and one to rows added directly.
                sysDataGridViewMails.LoadVirtualRow += superGrid_LoadVirtualRow;
                sysDataGridViewMails.RowAdded += RowAdded;

                sysDataGridViewMails.PrimaryGrid.ShowRowHeaders = false;
                // In virtual mode, rows are filled when the grid requests them, through
                // LoadVirtualRow and event_AddRowsToGridView.
                sysDataGridViewMails.GridMode = Mode.Virtual;
                sysDataGridViewMails.Dock = DockStyle.Fill;
                panel_MailControl.Controls.Add(sysDataGridViewMails);
                // With the parameterless constructor, m_DataTable is null here.
                sysDataGridViewMails.SetColumnsOfGridView(m_DataTable);
                // ThreeState lets a click cycle Unchecked to Checked to Indeterminate. The click
                // and key handlers turn Indeterminate into Unchecked, so the user only ever sees
                // two states.
                m_CkBox = new CheckBox();
                m_CkBox.Size = new System.Drawing.Size(20, 20);
                m_CkBox.ThreeState = true;
                m_CkBox.BackColor = Color.Transparent;
                m_CkBox.Location = new System.Drawing.Point(4, 7);

                m_CkBox.Enabled = false;
                m_CkBox.CheckedChanged += m_CkBox_CheckedChanged;
                m_CkBox.CheckStateChanged += m_CkBox_CheckStateChanged;
                m_CkBox.MouseClick += m_CkBox_MouseClick;
                m_CkBox.KeyDown += m_CkBox_KeyDown;
                m_CkBox.KeyUp += m_CkBox_KeyUp;
                // Added as a child of the grid at (4,7), so it sits over the narrow "Select All"
                // header cell.
                sysDataGridViewMails.Controls.Add(m_CkBox);
                // Stays disabled until AssignDataTable receives a non-null table.
                m_CkBox.Enabled = false;
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "MailsViewUserControl_Load", excep);
            }
        }

        /// <summary>
        /// Every row style the grid asks for gets Red as Color1 and SeaShell as Color2.
        /// </summary>
        private void SysDataGridView_GetRowStyle(object sender, GridGetRowStyleEventArgs e)
        {
            e.Style.Background.Color1 = Color.Red;
            e.Style.Background.Color2 = Color.SeaShell;
        }

        private void SysDataGridView_PostRenderRow(object sender, GridPostRenderRowEventArgs e)
        {
        }

        /// <summary>
        /// Its only effect is a grid refresh, and only when the event is raised off the UI thread.
        /// On the UI thread nothing happens.
        /// </summary>
        private void SysDataGridView_RowLoaded(object sender, GridRowLoadedEventArgs e)
        {
            try
            {
                GridRow grw = e.GridRow;
            }
            catch (Exception)
            {

            }
            if (sysDataGridViewMails.InvokeRequired)
            {
                sysDataGridViewMails.Invoke((MethodInvoker)delegate () {
                    sysDataGridViewMails.Refresh();
                });
            }

        }

        /// <summary>
        /// When cell 12 of a virtual row converts to true, every cell's first style gets red text.
        /// Convert.ToBoolean of null gives false, so those rows keep their normal color.
        /// </summary>
        private void superGrid_LoadVirtualRow(object sender, GridVirtualRowEventArgs e)
        {
            try
            {
                GridRow activerow = e.GridRow;
                if (Convert.ToBoolean(activerow.Cells[12].Value))
                {
                    foreach (GridCell cell in activerow.Cells)
                    {
                        // A cell without a first style throws here. The inner catch skips only
                        // that cell, so the rest of the row is still colored.
                        try
                        {
                            cell.CellStyles.Styles[0].TextColor = Color.Red;
                        }
                        catch (Exception)
                        {


                        }

                    }
                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Same red-text rule as superGrid_LoadVirtualRow, applied to a row added at e.Index. An
        /// out-of-range index or an unconvertible cell 12 ends in the silent outer catch.
        /// </summary>
        private void RowAdded(object sender, GridRowAddedEventArgs e)
        {
            try
            {
                GridRow activerow = (GridRow)((SysDataGridView2)sender).Rows[e.Index];
                if (Convert.ToBoolean(activerow.Cells[12].Value))
                {
                    foreach (GridCell cell in activerow.Cells)
                    {
                        try
                        {
                            cell.CellStyles.Styles[0].TextColor = Color.Red;
                        }
                        catch (Exception)
                        {


                        }

                    }
                }
            }
            catch (Exception)
            {

            }
        }

        private void ColumnHeaderClick(object sender, GridColumnHeaderClickEventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {

            }
        }

        private void SortChnaged_Event(object sender, GridEventArgs e)
        {
            try
            {
            }
            catch (Exception)
            {

            }
        }

        private void dataGridView_MailItems_PostRenderCell(object sender, GridPostRenderCellEventArgs e)
        {
        }

        private void DataGridView_MailItems_event_RowsCountUpdated(int p_RowsCount)
        {
        }

        /// <summary>
        /// Cleans a tag string for display. It first collapses runs of spaces, then replaces the
        /// token, with at most one space on either side, by a bare comma.
        /// </summary>
        private string FilterTag(string Tags)
        {
            try
            {
                if (!string.IsNullOrEmpty(Tags))
                {
                    if (Tags.Contains(COMMA_DELIMITER))
                    {
                        Tags = RemoveExtraSpacesFromString(Tags);
                        // Order matters: the form with both spaces must go first. With "a X b",
                        // replacing "X " first would leave "a ,b", but this order gives "a,b".
                        Tags = Tags.Replace(" " + COMMA_DELIMITER + " ", ",");
                        Tags = Tags.Replace(COMMA_DELIMITER + " ", ",");
                        Tags = Tags.Replace(" " + COMMA_DELIMITER, ",");
                    }
                }
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "FilterTag", excep);
            }
            return Tags;
        }

        /// <summary>
        /// Drops each space that is followed by another space, so every run of spaces keeps just
        /// its last one. For example, "a   b" becomes "a b". Null or empty input is returned
        /// unchanged.
        /// </summary>
        public static String RemoveExtraSpacesFromString(String Tags)
        {
            StringBuilder strB = new StringBuilder();

            try
            {
                if (!String.IsNullOrEmpty(Tags))
                {
                    for (int i = 0; i < Tags.Length; i++)
                    {
                        if ((i + 1 < Tags.Length) && Tags[i] == ' ' && Tags[i + 1] == ' ')
                        {
                            continue;
                        }

                        strB.Append(Tags[i]);
                    }
                }
                else
                {
                    return Tags;
                }
                strB.Append("");
            }
            catch (Exception)
            {

            }
            return strB.ToString();
        }
        /// <summary>
        /// Turns a tag string into a list of tags. The token becomes ',', spaces are collapsed, and
        /// the string is split on commas with empty entries dropped. For example, "x X  y" becomes
        /// "x , y" and splits into "x " and " y", which are not trimmed.
        /// </summary>
        public static List<string> GetTagListFromString(String f_strTagList)
        {
            string[] arrTags = null;
            List<string> cStringList = null;

            try
            {
                // The list is created before anything can throw, so null input, which fails at
                // Contains, returns an empty list instead of null.
                cStringList = new List<string>();
                if (f_strTagList.Contains(COMMA_DELIMITER))
                {
                    f_strTagList = f_strTagList.Replace(COMMA_DELIMITER, ",");
                    f_strTagList = RemoveExtraSpacesFromString(f_strTagList);
                }

                if (!string.IsNullOrEmpty(f_strTagList))
                {
                    arrTags = f_strTagList.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    foreach (string item in arrTags)
                    {
                        // Removes entries that are a single space. Longer space runs have already
                        // been collapsed to one space when the token was present.
                        if (!item.Equals(" "))
                            cStringList.Add(item);
                    }
                }
            }
            catch (Exception)
            {

            }
            return cStringList;
        }

        /// <summary>
        /// Hands each virtual row request straight to the grid's AddRowObject. Its return value
        /// goes back to the grid.
        /// </summary>
        private bool dataGridView_MailItems_event_AddRowsToGridView(DataRow p_dataRow,
                                                GridVirtualRowEventArgs e)
        {
            return sysDataGridViewMails.AddRowObject(p_dataRow, e);
        }

        /// <summary>
        /// On a right click, raises evt_RightClick with the row's cell 9 value. On a left click in
        /// column 0, it toggles that row's "Select All" image in the cache source. Any left click
        /// then raises eGetMailObject.
        /// </summary>
        private void SysDataGridView_CellClick(object sender, GridCellClickEventArgs e)
        {
            try
            {
                // The select image is read from disk on every click, before the empty-grid check.
                // Its byte form is the reference used below to tell which image a cell holds.
                Image image1 = Image.FromFile(MessageClass.SelectImagePath);
                ImageConverter converter = new ImageConverter();
                byte[] imageBytes1 = (byte[])converter.ConvertTo(image1, typeof(byte[]));
                image1.Dispose();
                if (sysDataGridViewMails.Rows.Count < 1)
                    return;
                GridRow activerow = (GridRow)((SysDataGridView2)sender).ActiveRow; 
                f_MailObj = activerow.Cells[9].Value;
                // Remembered for the export event.
                RowIndex = e.GridCell.RowIndex; ColumnIndex = e.GridCell.ColumnIndex;
                if (e.MouseEventArgs.Button == MouseButtons.Right)
                {
                    evt_RightClick?.Invoke(f_MailObj, e.GridCell.RowIndex, e.GridCell.ColumnIndex);
                }
                else
                {
                    if (e.GridCell.ColumnIndex == 0)
                    {
                        byte[] imageBytes = (byte[])converter.ConvertTo(activerow.Cells[0].Value, typeof(byte[]));
                        int index = 0;
                        // Finds the cache row whose "Mail Id" matches cell 11 of the clicked row.
                        // If no row matches, index stays 0 and the first cache row is toggled.
                        for (int i = 0; i < sysDataGridViewMails.m_dtCacheSource.Rows.Count; i++)
                        {
                            if (sysDataGridViewMails.m_dtCacheSource.Rows[i]["Mail Id"] == activerow.Cells[11].Value)
                            {
                                index = i; break;
                            }
                        }
                        // Only the byte lengths are compared. A cell whose image has the same
                        // length as the select image counts as selected and is set to _unchecked,
                        // and anything else is set to _checked.
                        if (imageBytes1.Length == imageBytes.Length)
                        {
                            sysDataGridViewMails.m_dtCacheSource.Rows[index]["Select All"] = Resources._unchecked;
                        }
                        else
                        {
                            sysDataGridViewMails.m_dtCacheSource.Rows[index]["Select All"] = Resources._checked;
                        }
                        sysDataGridViewMails.Refresh();
                    }

                    eGetMailObject.Invoke(f_MailObj);
                }
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "sysDataGridViewMails_CellClick", excep);
            }
        }

        /// <summary>
        /// Reopens the gate that m_CkBox_CheckedChanged checks, on every state change.
        /// </summary>
        private void m_CkBox_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                ProcessChkedChange = true;
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_CheckStateChanged", excep);
            }
        }
        /// <summary>
        /// Clicking a checked box moves it to Indeterminate, which keeps Checked true, so no
        /// CheckedChanged is raised. Forcing Unchecked here then raises it and clears every row,
        /// and listeners get false.
        /// </summary>
        private void m_CkBox_MouseClick(object sender, MouseEventArgs e)
        {
            try
            {
                if (m_CkBox.CheckState == CheckState.Indeterminate)
                    m_CkBox.CheckState = CheckState.Unchecked;
                if (null != evt_TopCkBoxChecked)
                    evt_TopCkBoxChecked(m_CkBox.Checked);
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_MouseClick", excep);
            }
        }
        /// <summary>
        /// Fires when Shift is the only modifier held, or when the Down key is pressed. It
        /// normalizes Indeterminate the same way the mouse handler does and reports the state.
        /// </summary>
        private void m_CkBox_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Modifiers == Keys.Shift || e.KeyCode == Keys.Down)
                {
                    if (m_CkBox.CheckState == CheckState.Indeterminate)
                        m_CkBox.CheckState = CheckState.Unchecked;
                    if (null != evt_TopCkBoxChecked)
                        evt_TopCkBoxChecked(m_CkBox.Checked);
                }
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_KeyDown", excep);
            }
        }
        /// <summary>
        /// Fires on release of Up while Shift is held, with the same normalization and report.
        /// </summary>
        private void m_CkBox_KeyUp(object sender, KeyEventArgs e)
        {
            try
            {
                if (e.Shift && e.KeyCode == Keys.Up)
                {
                    if (m_CkBox.CheckState == CheckState.Indeterminate)
                        m_CkBox.CheckState = CheckState.Unchecked;
                    if (null != evt_TopCkBoxChecked)
                        evt_TopCkBoxChecked(m_CkBox.Checked);
                }
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_KeyUp", excep);
            }
        }

        /// <summary>
        /// Applies the header checkbox to every cache row. Checked sets every "Select All" to
        /// _checked. Unchecked or Indeterminate sets every row to _unchecked and clears f_MailObj.
        /// </summary>
        private void m_CkBox_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!ProcessChkedChange)
                {
                    ProcessChkedChange = true;
                    return;
                }
                if (m_CkBox.CheckState == CheckState.Checked)
                {
                    if (sysDataGridViewMails.m_dtCacheSource != null)
                    {
                        for (int i = 0; i < sysDataGridViewMails.m_dtCacheSource.Rows.Count; i++)
                        {
                            sysDataGridViewMails.m_dtCacheSource.Rows[i]["Select All"] = Resources._checked;
                            // Overwritten on each pass, so after the loop f_MailObj holds the
                            // "Tag" of the last cache row. With an empty cache it keeps its old
                            // value.
                            f_MailObj = sysDataGridViewMails.m_dtCacheSource.Rows[i]["Tag"];
                            RowIndex = 0;
                        }
                    }
                }
                else
                {
                    if (sysDataGridViewMails.m_dtCacheSource != null)
                    {
                        for (int i = 0; i < sysDataGridViewMails.m_dtCacheSource.Rows.Count; i++)
                        {
                            sysDataGridViewMails.m_dtCacheSource.Rows[i]["Select All"] = Resources._unchecked;
                            f_MailObj =null;
                        }
                    }
                }
                // Repaints so the changed images in the cache source show.
                sysDataGridViewMails.Refresh();
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_CheckedChanged", excep);
            }
        }

        /// <summary>
        /// Overload that works only on a block of added rows and writes Boolean values rather than
        /// images. For example, RowIndex 5 and RowCount 3 update rows 5, 6 and 7.
        /// </summary>
        private void m_CkBox_CheckedChanged(Object sender, DataGridViewRowsAddedEventArgs e)
        {
            try
            {
                if (!ProcessChkedChange)
                {
                    ProcessChkedChange = true;
                    return;
                }
                if (m_CkBox.CheckState == CheckState.Checked)
                {
                    if (sysDataGridViewMails.m_dtCacheSource != null)
                    {
                        for (int i = e.RowIndex; !(i > (e.RowIndex + e.RowCount - 1)); i++)
                            sysDataGridViewMails.m_dtCacheSource.Rows[i]["Select All"] = true;
                    }
                    RowIndex = 0;
                }
                else
                {
                    if (sysDataGridViewMails.m_dtCacheSource != null)
                    {
                        for (int i = e.RowIndex; !(i > (e.RowIndex + e.RowCount - 1)); i++)
                            sysDataGridViewMails.m_dtCacheSource.Rows[i]["Select All"] = false;
                    }
                }
                sysDataGridViewMails.Refresh();
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "m_CkBox_CheckedChanged", excep);
            }
        }

        private void sysDataGridViewMails_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
        }
        /// <summary>
        /// Walks the added row range and, for rows whose "Type" is "Mail", reads the "Deleted"
        /// flag. The (Boolean) cast throws on DBNull, and that exception is logged.
        /// </summary>
        private void mark_deleted_item_red(DataGridViewRowsAddedEventArgs e)
        {
            string strMethodName = "mark_deleted_item_red";
            try
            {
                for (int i = e.RowIndex; !(i > (e.RowIndex + e.RowCount - 1)); i++)
                {
                    if (sysDataGridViewMails.m_dtCacheSource.Rows[i]["Type"].ToString() == "Mail")
                    {
                        if ((Boolean)sysDataGridViewMails.m_dtCacheSource.Rows[i]["Deleted"])
                        {
                        }
                    }
                }
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, strMethodName, excep);
            }
        }
        /// <summary>
        /// Disposes the table kept from the constructor and the grid created in Load. Each is
        /// checked for null because Load may not have run.
        /// </summary>
        protected void  DisposeMembers()
        {
            try
            {
                if (null != m_DataTable)
                    m_DataTable.Dispose();
                if (null != sysDataGridViewMails) sysDataGridViewMails.Dispose();
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "  DisposeMembers", excep);
            }
        }

        /// <summary>
        /// Raises the export event with f_MailObj and the last clicked row and column. After
        /// check-all, these are the last row's "Tag" and row 0.
        /// </summary>
        private void sysBtnExport_Click(object sender, EventArgs e)
        {
            string strMethodName = "sysBtnExport_Click";
            try
            {
                if (null != eve_del_Export_From_Grid)
                    eve_del_Export_From_Grid(f_MailObj,RowIndex,ColumnIndex);
            }
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, strMethodName, excep);
            }
        }

        /// <summary>
        /// Designer components are released only when disposing. DisposeMembers runs on both paths
        /// inside its own try, so a failure there is logged and base.Dispose still runs.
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
            catch (Exception excep)
            {
                MainUserControl.LogError(CLASS_NAME, "  Dispose", excep);
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel_Main = new System.Windows.Forms.TableLayoutPanel();
            this.panel_Section = new System.Windows.Forms.Panel();
            this.sysTableLayoutPanel1 = new GalneVan.Tools.SysTableLayout.SysTableLayoutPanel();
            this.sysBtnExport = new GalneVan.Tools.SysButton.SysButton();
            this.label_SectionName = new System.Windows.Forms.Label();
            this.pictureBox_SectionIcon = new System.Windows.Forms.PictureBox();
            this.panel_MailControl = new System.Windows.Forms.Panel();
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
            this.tableLayoutPanel_Main.Controls.Add(this.panel_MailControl, 0, 1);
            this.tableLayoutPanel_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel_Main.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel_Main.Margin = new System.Windows.Forms.Padding(0);
            this.tableLayoutPanel_Main.Name = "tableLayoutPanel_Main";
            this.tableLayoutPanel_Main.RowCount = 2;
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 8F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 92F));
            this.tableLayoutPanel_Main.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel_Main.Size = new System.Drawing.Size(448, 377);
            this.tableLayoutPanel_Main.TabIndex = 0;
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
            this.panel_Section.Paint += new System.Windows.Forms.PaintEventHandler(this.panel_Section_Paint);
            // 
            // sysTableLayoutPanel1
            // 
            this.sysTableLayoutPanel1.ColumnCount = 3;
            this.sysTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.sysTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 85.8156F));
            this.sysTableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 14.1844F));
            this.sysTableLayoutPanel1.Controls.Add(this.sysBtnExport, 2, 0);
            this.sysTableLayoutPanel1.Controls.Add(this.label_SectionName, 1, 0);
            this.sysTableLayoutPanel1.Controls.Add(this.pictureBox_SectionIcon, 0, 0);
            this.sysTableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysTableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.sysTableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
            this.sysTableLayoutPanel1.Name = "sysTableLayoutPanel1";
            this.sysTableLayoutPanel1.RowCount = 1;
            this.sysTableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.sysTableLayoutPanel1.Size = new System.Drawing.Size(448, 30);
            this.sysTableLayoutPanel1.TabIndex = 2;
            // 
            // sysBtnExport
            // 
            this.sysBtnExport.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sysBtnExport.Enabled = false;
            this.sysBtnExport.FlatAppearance.BorderColor = System.Drawing.Color.LightSteelBlue;
            this.sysBtnExport.FlatAppearance.MouseDownBackColor = System.Drawing.Color.FromArgb(((int)(((byte)(64)))), ((int)(((byte)(0)))), ((int)(((byte)(64)))));
            this.sysBtnExport.FlatAppearance.MouseOverBackColor = System.Drawing.Color.Peru;
            this.sysBtnExport.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.sysBtnExport.Image = global::GalneVan.Widgets.SysMessagingPreviewList.Properties.Resources.file_convert;
            this.sysBtnExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.sysBtnExport.Location = new System.Drawing.Point(387, 0);
            this.sysBtnExport.Margin = new System.Windows.Forms.Padding(0);
            this.sysBtnExport.Name = "sysBtnExport";
            this.sysBtnExport.Size = new System.Drawing.Size(61, 30);
            this.sysBtnExport.TabIndex = 2;
            this.sysBtnExport.Text = "Export Selected";
            this.sysBtnExport.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.sysBtnExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.sysBtnExport.UseVisualStyleBackColor = true;
            this.sysBtnExport.Click += new System.EventHandler(this.sysBtnExport_Click);
            // 
            // label_SectionName
            // 
            this.label_SectionName.AutoSize = true;
            this.label_SectionName.Dock = System.Windows.Forms.DockStyle.Left;
            this.label_SectionName.Font = new System.Drawing.Font("Segoe UI", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label_SectionName.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(61)))), ((int)(((byte)(80)))), ((int)(((byte)(138)))));
            this.label_SectionName.Location = new System.Drawing.Point(23, 0);
            this.label_SectionName.Name = "label_SectionName";
            this.label_SectionName.Size = new System.Drawing.Size(44, 30);
            this.label_SectionName.TabIndex = 1;
            this.label_SectionName.Text = "Mail";
            this.label_SectionName.UseMnemonic = false;
            // 
            // pictureBox_SectionIcon
            // 
            this.pictureBox_SectionIcon.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox_SectionIcon.Image = global::GalneVan.Widgets.SysMessagingPreviewList.Properties.Resources.mail;
            this.pictureBox_SectionIcon.Location = new System.Drawing.Point(0, 0);
            this.pictureBox_SectionIcon.Margin = new System.Windows.Forms.Padding(0);
            this.pictureBox_SectionIcon.Name = "pictureBox_SectionIcon";
            this.pictureBox_SectionIcon.Size = new System.Drawing.Size(20, 30);
            this.pictureBox_SectionIcon.TabIndex = 0;
            this.pictureBox_SectionIcon.TabStop = false;
            // 
            // panel_MailControl
            // 
            this.panel_MailControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_MailControl.Location = new System.Drawing.Point(0, 30);
            this.panel_MailControl.Margin = new System.Windows.Forms.Padding(0);
            this.panel_MailControl.Name = "panel_MailControl";
            this.panel_MailControl.Size = new System.Drawing.Size(448, 347);
            this.panel_MailControl.TabIndex = 1;
            // 
            // MailsViewUserControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableLayoutPanel_Main);
            this.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "MailsViewUserControl";
            this.Size = new System.Drawing.Size(448, 377);
            this.Load += new System.EventHandler(this.MailsViewUserControl_Load);
            this.tableLayoutPanel_Main.ResumeLayout(false);
            this.panel_Section.ResumeLayout(false);
            this.sysTableLayoutPanel1.ResumeLayout(false);
            this.sysTableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox_SectionIcon)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Delegate types used with Invoke to re-run AssignDataTable on the UI thread.
        /// </summary>
        private delegate void m_AssignDataTable(DataTable p_Dt);
        /// <summary>
        /// Used by both clear methods to re-run themselves on the UI thread.
        /// </summary>
        private delegate void m_Clear();
        /// <summary>
        /// Used by UpdateMailsViewUserCtrl to re-run itself on the UI thread.
        /// </summary>
        private delegate void m_Refresh();

        #endregion
    }
}
