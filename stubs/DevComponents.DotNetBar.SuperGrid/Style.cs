// Stand-in for the style classes of DevComponents' SuperGrid (DotNetBar): only the colours that the
// widget sets, which the SuperGridControl stand-in applies when it paints.
using System.Drawing;

namespace DevComponents.DotNetBar.SuperGrid.Style
{
    /// <summary>
    /// A background: Color1, or a vertical gradient from Color1 to Color2
    /// </summary>
    public class Background
    {
        public Color Color1 { get; set; }
        public Color Color2 { get; set; }
    }

    public class RowVisualStyle
    {
        public Background Background { get; } = new Background();
    }

    public class CellVisualStyle
    {
        public Color TextColor { get; set; }
    }

    /// <summary>
    /// A cell's styles; Styles[0] is its default style
    /// </summary>
    public class CellVisualStyles
    {
        public CellVisualStyle[] Styles { get; } = { new CellVisualStyle() };
    }
}
