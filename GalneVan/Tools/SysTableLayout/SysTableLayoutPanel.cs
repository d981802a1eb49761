using System.Windows.Forms;

namespace GalneVan.Tools.SysTableLayout
{
    /// <summary>
    /// The widgets' table layout panel
    /// </summary>
    public class SysTableLayoutPanel : TableLayoutPanel
    {
    }
}
