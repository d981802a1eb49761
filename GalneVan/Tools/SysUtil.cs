using System.Windows.Forms;

namespace GalneVan.Tools
{
    /// <summary>
    /// The buttons an alert offers
    /// </summary>
    public enum Choice
    {
        /// <summary>
        /// These values equal MessageBoxButtons and MessageBoxIcon members, so ShowAlert can cast
        /// straight to them.
        /// </summary>
        OK = MessageBoxButtons.OK
    }

    /// <summary>
    /// The icon an alert shows
    /// </summary>
    public enum IconType
    {
        Error = MessageBoxIcon.Error
    }

    public static class SysUtil
    {
        /// <summary>
        /// Shows an alert to the user
        /// </summary>
        /// <param name="p_strOwner">who raises the alert</param>
        /// <param name="p_strTitle">the alert's title</param>
        /// <param name="p_strText">the alert's text</param>
        /// <param name="p_objChoice">the buttons it offers</param>
        /// <param name="p_objIconType">the icon it shows</param>
        public static void ShowAlert(string p_strOwner, string p_strTitle, string p_strText, Choice p_objChoice, IconType p_objIconType)
        {
            // p_strOwner is never shown. Only the text, title, buttons and icon reach the message
            // box.
            MessageBox.Show(p_strText, p_strTitle, (MessageBoxButtons)p_objChoice, (MessageBoxIcon)p_objIconType);
        }
    }
}
