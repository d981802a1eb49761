using System.Windows.Forms;

namespace GalneVan.Tools.SysButton
{
    /// <summary>
    /// The widgets' button
    /// </summary>
    public class SysButton : Button
    {
    }
}
