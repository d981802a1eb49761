// Stand-in for the event arguments of DevComponents' SuperGrid (DotNetBar): what the SuperGridControl
// stand-in hands its handlers.
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.SuperGrid.Style;

namespace DevComponents.DotNetBar.SuperGrid
{
    public class GridEventArgs : EventArgs
    {
    }

    public class GridColumnHeaderClickEventArgs : GridEventArgs
    {
    }

    public class GridCellClickEventArgs : GridEventArgs
    {
        public GridCellClickEventArgs(GridCell p_objCell, MouseEventArgs p_objMouseEventArgs)
        {
            GridCell = p_objCell;
            MouseEventArgs = p_objMouseEventArgs;
        }

        public GridCell GridCell { get; private set; }
        public MouseEventArgs MouseEventArgs { get; private set; }
    }

    public class GridVirtualRowEventArgs : GridEventArgs
    {
        public GridVirtualRowEventArgs(GridRow p_objRow, int p_intIndex)
        {
            GridRow = p_objRow;
            Index = p_intIndex;
        }

        public GridRow GridRow { get; private set; }
        public int Index { get; private set; }
    }

    public class GridRowLoadedEventArgs : GridEventArgs
    {
        public GridRowLoadedEventArgs(GridRow p_objRow)
        {
            GridRow = p_objRow;
        }

        public GridRow GridRow { get; private set; }
    }

    public class GridRowAddedEventArgs : GridEventArgs
    {
        public GridRowAddedEventArgs(int p_intIndex)
        {
            Index = p_intIndex;
        }

        public int Index { get; private set; }
    }

    public class GridGetRowStyleEventArgs : GridEventArgs
    {
        public GridGetRowStyleEventArgs(GridRow p_objRow)
        {
            GridRow = p_objRow;
            Style = new RowVisualStyle();
        }

        public GridRow GridRow { get; private set; }
        public RowVisualStyle Style { get; private set; }
    }

    public class GridPostRenderRowEventArgs : GridEventArgs
    {
        public GridPostRenderRowEventArgs(Graphics p_objGraphics, GridRow p_objRow, Rectangle p_rcBounds)
        {
            Graphics = p_objGraphics;
            GridRow = p_objRow;
            Bounds = p_rcBounds;
        }

        public Graphics Graphics { get; private set; }
        public GridRow GridRow { get; private set; }
        public Rectangle Bounds { get; private set; }
    }

    public class GridPostRenderCellEventArgs : GridEventArgs
    {
        public GridPostRenderCellEventArgs(Graphics p_objGraphics, GridCell p_objCell, Rectangle p_rcBounds)
        {
            Graphics = p_objGraphics;
            GridCell = p_objCell;
            Bounds = p_rcBounds;
        }

        public Graphics Graphics { get; private set; }
        public GridCell GridCell { get; private set; }
        public Rectangle Bounds { get; private set; }
    }
}
