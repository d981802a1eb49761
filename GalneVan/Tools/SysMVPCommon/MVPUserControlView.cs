using System;
using System.Windows.Forms;

namespace GalneVan.Tools.SysMVPCommon
{
    /// <summary>
    /// Base of the views of the model-view-presenter widgets
    /// </summary>
    public class MVPUserControlView : UserControl
    {
    }

    /// <summary>
    /// Names a view and the panel of the host where it is shown
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class NavigationInfoAttribute : Attribute
    {
        /// <summary>
        /// Read from a view class to learn its name and the host panel it is shown in. Both values
        /// are fixed at construction.
        /// </summary>
        public NavigationInfoAttribute(string p_strViewName, string p_strPanelName)
        {
            ViewName = p_strViewName;
            PanelName = p_strPanelName;
        }

        public string ViewName { get; private set; }
        public string PanelName { get; private set; }
    }
}
