using System;
using System.Windows.Forms;
using GalneVan.Widgets.SysMessagingPreviewList.TabPages.View;
using log4net;

namespace GalneVan.Widgets.SysMessagingPreviewList
{
    /// <summary>
    /// The widget: the list control that the host gives it, above the text and properties preview tabs
    /// </summary>
    public class MainUserControl : UserControl
    {
        private const string CLASS_NAME = "MainUserControl";
        private static readonly ILog m_objLogger = LogManager.GetLogger(CLASS_NAME);
        private readonly RTFView m_objRTFView = new RTFView();
        private readonly PropertiesView m_objPropertiesView = new PropertiesView();

        /// <param name="p_objListControl">the mails or tasks list</param>
        public MainUserControl(Control p_objListControl)
        {
            // Horizontal orientation stacks Panel1 above Panel2, so the list sits above the
            // preview tabs.
            SplitContainer objSplit = new SplitContainer { Dock = DockStyle.Fill, Orientation = Orientation.Horizontal };
            TabControl objTabs = new TabControl { Dock = DockStyle.Fill };
            objTabs.TabPages.Add("Text");
            objTabs.TabPages[0].Controls.Add(m_objRTFView);
            objTabs.TabPages.Add("Properties");
            objTabs.TabPages[1].Controls.Add(m_objPropertiesView);
            // This docks the host's own control, which changes its Dock setting for the caller
            // too.
            p_objListControl.Dock = DockStyle.Fill;
            objSplit.Panel1.Controls.Add(p_objListControl);
            objSplit.Panel2.Controls.Add(objTabs);
            Controls.Add(objSplit);
        }

        /// <summary>
        /// Previews the item that the list raised in both tabs
        /// </summary>
        public void PreviewItem(object p_objItem)
        {
            try
            {
                // If the text view throws, the properties view is not loaded for this item; the
                // error is only logged.
                m_objRTFView.LoadView(p_objItem);
                m_objPropertiesView.LoadViewDetails(p_objItem);
            }
            catch (Exception ex)
            {
                LogError(CLASS_NAME, "PreviewItem", ex);
            }
        }

        /// <summary>
        /// Logs an error of the widget's classes
        /// </summary>
        internal static void LogError(string p_strClassName, string p_strMethodName, Exception p_objException)
        {
            // Only the message is written, as "RTFView->LoadViewDetails :: message"; the stack
            // trace is not logged.
            m_objLogger.Error(p_strClassName + "->" + p_strMethodName + " :: " + p_objException.Message);
        }
    }
}
