// Stand-in for DevComponents' SuperGridControl (DotNetBar SuperGrid), a commercial grid control. It holds
// the members that the widget calls: a primary grid panel with columns and rows, virtual rows (all of them
// loaded through LoadVirtualRow whenever the virtual row count is set), the active row, and the events the
// views subscribe to. It paints a header and the rows plainly: the background that GetRowStyle gives where
// no cell covers it, then each cell on white, its text in its TextColor or its image. A mouse click picks
// the cell under it, makes its row the active one and raises CellClick.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid.Style;

namespace DevComponents.DotNetBar.SuperGrid
{
    public class SuperGridControl : Control
    {
        private const int ROW_HEIGHT = 22;

        public SuperGridControl()
        {
            PrimaryGrid = new GridPanel(this);
            BackColor = Color.White;
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.ResizeRedraw, true);
        }

        public GridPanel PrimaryGrid { get; private set; }
        public GridRow ActiveRow { get; set; }

        public event EventHandler<GridCellClickEventArgs> CellClick;
        public event EventHandler<GridVirtualRowEventArgs> LoadVirtualRow;
        public event EventHandler<GridRowLoadedEventArgs> RowLoaded;
        public event EventHandler<GridRowAddedEventArgs> RowAdded;
        public event EventHandler<GridGetRowStyleEventArgs> GetRowStyle;
        public event EventHandler<GridPostRenderRowEventArgs> PostRenderRow;
        public event EventHandler<GridPostRenderCellEventArgs> PostRenderCell;

        internal void OnRowAdded(int p_intIndex)
        {
            RowAdded?.Invoke(this, new GridRowAddedEventArgs(p_intIndex));
        }

        internal void OnLoadVirtualRow(GridRow p_objRow, int p_intIndex)
        {
            LoadVirtualRow?.Invoke(this, new GridVirtualRowEventArgs(p_objRow, p_intIndex));
            RowLoaded?.Invoke(this, new GridRowLoadedEventArgs(p_objRow));
        }

        /// <summary>
        /// The indexes of the visible columns, in order
        /// </summary>
        private int[] VisibleColumns()
        {
            return Enumerable.Range(0, PrimaryGrid.Columns.Count).Where(i => PrimaryGrid.Columns[i].Visible).ToArray();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            const TextFormatFlags FLAGS = TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine;
            int[] intColumns = VisibleColumns();
            int x = 0;
            foreach (int intColumn in intColumns)
            {
                GridColumn objColumn = PrimaryGrid.Columns[intColumn];
                Rectangle rcHeader = new Rectangle(x, 0, objColumn.Width, ROW_HEIGHT);
                e.Graphics.FillRectangle(SystemBrushes.Control, rcHeader);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, rcHeader);
                TextRenderer.DrawText(e.Graphics, objColumn.HeaderText, Font, rcHeader, ForeColor, FLAGS);
                x += objColumn.Width;
            }
            // Rows are painted from the top with no scrolling, so rows past the control's height
            // are never shown or clickable, unlike SuperGrid, which scrolls.
            for (int intRow = 0; intRow < PrimaryGrid.Rows.Count; intRow++)
            {
                GridRow objRow = PrimaryGrid.Rows[intRow];
                Rectangle rcRow = new Rectangle(0, ROW_HEIGHT * (intRow + 1), Width, ROW_HEIGHT);
                GridGetRowStyleEventArgs objStyle = new GridGetRowStyleEventArgs(objRow);
                GetRowStyle?.Invoke(this, objStyle);
                Background objBackground = objStyle.Style.Background;
                if (!objBackground.Color1.IsEmpty)
                {
                    Color clrTo = objBackground.Color2.IsEmpty ? objBackground.Color1 : objBackground.Color2;
                    using (Brush objBrush = new LinearGradientBrush(rcRow, objBackground.Color1, clrTo, 90f))
                        e.Graphics.FillRectangle(objBrush, rcRow);
                }
                x = 0;
                foreach (int intColumn in intColumns)
                {
                    GridColumn objColumn = PrimaryGrid.Columns[intColumn];
                    GridCell objCell = objRow.Cells[intColumn];
                    Rectangle rcCell = new Rectangle(x, rcRow.Y, objColumn.Width, ROW_HEIGHT);
                    e.Graphics.FillRectangle(Brushes.White, rcCell);
                    Image objImage = objCell.Value as Image;
                    if (objImage != null)
                        e.Graphics.DrawImage(objImage, rcCell.X + (rcCell.Width - objImage.Width) / 2, rcCell.Y + (rcCell.Height - objImage.Height) / 2, objImage.Width, objImage.Height);
                    else
                    {
                        Color clrText = objCell.CellStyles.Styles[0].TextColor;
                        TextRenderer.DrawText(e.Graphics, Convert.ToString(objCell.Value), Font, rcCell, clrText.IsEmpty ? ForeColor : clrText, FLAGS);
                    }
                    PostRenderCell?.Invoke(this, new GridPostRenderCellEventArgs(e.Graphics, objCell, rcCell));
                    x += objColumn.Width;
                }
                e.Graphics.DrawLine(Pens.Gainsboro, 0, rcRow.Bottom - 1, Width, rcRow.Bottom - 1);
                PostRenderRow?.Invoke(this, new GridPostRenderRowEventArgs(e.Graphics, objRow, rcRow));
            }
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            int intRow = e.Y / ROW_HEIGHT - 1;
            if (intRow < 0 || intRow >= PrimaryGrid.Rows.Count)
                return;
            int x = 0;
            foreach (int intColumn in VisibleColumns())
            {
                x += PrimaryGrid.Columns[intColumn].Width;
                if (e.X < x)
                {
                    ActiveRow = PrimaryGrid.Rows[intRow];
                    CellClick?.Invoke(this, new GridCellClickEventArgs(ActiveRow.Cells[intColumn], e));
                    return;
                }
            }
        }
    }

    public class GridPanel
    {
        internal GridPanel(SuperGridControl p_objGrid)
        {
            SuperGrid = p_objGrid;
            Columns = new List<GridColumn>();
            Rows = new GridRowCollection(this);
        }

        /// <summary>
        /// Nothing reads this value, and this stub never draws row headers; SuperGrid draws them
        /// when the property is true.
        /// </summary>
        public bool ShowRowHeaders { get; set; }
        public List<GridColumn> Columns { get; private set; }
        public GridRowCollection Rows { get; private set; }

        internal SuperGridControl SuperGrid { get; private set; }

        /// <summary>
        /// Sets the number of virtual rows, then loads each through LoadVirtualRow
        /// </summary>
        public int VirtualRowCount
        {
            get { return Rows.Count; }
            set
            {
                while (Rows.Count > value)
                    Rows.RemoveAt(Rows.Count - 1);
                while (Rows.Count < value)
                    Rows.Add(new GridRow());
                // Every row is loaded here at once, each time the count is set. SuperGrid itself
                // raises LoadVirtualRow for rows as they are needed for display, so handlers in
                // this stub see every index up front.
                for (int i = 0; i < Rows.Count; i++)
                    SuperGrid.OnLoadVirtualRow(Rows[i], i);
                SuperGrid.Invalidate();
            }
        }
    }

    public class GridRowCollection : Collection<GridRow>
    {
        private readonly GridPanel m_objPanel;

        internal GridRowCollection(GridPanel p_objPanel)
        {
            m_objPanel = p_objPanel;
        }

        /// <summary>
        /// Adds a row with a cell for each column
        /// </summary>
        protected override void InsertItem(int index, GridRow item)
        {
            item.GridPanel = m_objPanel;
            for (int i = item.Cells.Count; i < m_objPanel.Columns.Count; i++)
                item.Cells.Add(new GridCell(item, i));
            base.InsertItem(index, item);
            m_objPanel.SuperGrid.OnRowAdded(index);
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            m_objPanel.SuperGrid.Invalidate();
        }
    }

    public class GridColumn
    {
        public GridColumn()
        {
            Width = 100;
            Visible = true;
        }

        public string Name { get; set; }
        public string HeaderText { get; set; }
        public int Width { get; set; }
        public bool Visible { get; set; }
    }

    public class GridRow
    {
        public GridRow()
        {
            Cells = new List<GridCell>();
        }

        public List<GridCell> Cells { get; private set; }
        public GridPanel GridPanel { get; internal set; }

        public int RowIndex
        {
            get { return GridPanel == null ? -1 : GridPanel.Rows.IndexOf(this); }
        }
    }

    public class GridCell
    {
        internal GridCell(GridRow p_objRow, int p_intColumnIndex)
        {
            GridRow = p_objRow;
            ColumnIndex = p_intColumnIndex;
            CellStyles = new CellVisualStyles();
        }

        public object Value { get; set; }
        public GridRow GridRow { get; private set; }
        public int ColumnIndex { get; private set; }
        public CellVisualStyles CellStyles { get; private set; }

        public int RowIndex
        {
            get { return GridRow.RowIndex; }
        }
    }
}
