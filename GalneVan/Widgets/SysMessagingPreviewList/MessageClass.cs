using System;
using System.Drawing;
using System.IO;

namespace GalneVan.Widgets.SysMessagingPreviewList
{
    /// <summary>
    /// The images, and the paths of the image files, that the widget's views show
    /// </summary>
    internal class MessageClass
    {
        /// <summary>
        /// Whether a view with nothing to preview shows the start page image rather than the no-preview one
        /// </summary>
        internal static bool IsStartImage = false;
        /// <summary>
        /// These fields are static, so every widget instance in the process shares one set; all
        /// start null.
        /// </summary>
        internal static Image bit_Image_HomePage = null;
        internal static string str_Image_HomePageFilePath = null;
        internal static string str_Image_NoPreviewAvailableFilePath = null;
        internal static Image StartImage = null;
        internal static Image PreviewImage = null;

        /// <summary>
        /// The checked image file, shipped beside the assembly: the lists tell a checked row by it
        /// </summary>
        internal static string SelectImagePath = Path.Combine(Path.GetDirectoryName(new Uri(typeof(MessageClass).Assembly.CodeBase).LocalPath), "Resources", "_checked.png");
    }
}
