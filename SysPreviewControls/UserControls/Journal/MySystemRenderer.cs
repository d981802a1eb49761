namespace SysPreviewControls.UserControls.Journal
{
    using System.Windows.Forms;
    using System.Runtime.CompilerServices;
    public class MySystemRenderer : ToolStripSystemRenderer
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MySystemRenderer()
        {
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }
    }
}
