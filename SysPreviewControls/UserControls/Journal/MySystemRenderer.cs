/*
 * Renders tool strips in the system style but without drawing their border.
 */
namespace SysPreviewControls.UserControls.Journal
{
    using System.Windows.Forms;
    public class MySystemRenderer : ToolStripSystemRenderer
    {
        public MySystemRenderer()
        {
        }
        /// <summary>
        /// The empty body replaces the base class's border painting, so nothing is drawn.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
