/*
 * Each property reads its PNG anew from the assembly's embedded resources through GetImage, so
 * every access builds a separate Bitmap that the caller holds and disposes.
 */
using System.Drawing;

namespace GalneVan.Widgets.SysMessagingPreviewList.Properties
{
    /// <summary>
    /// The widget's images, read from the PNG files embedded in the assembly
    /// </summary>
    internal class Resources
    {
        internal static Bitmap _checked
        {
            get { return GetImage("_checked.png"); }
        }

        internal static Bitmap _unchecked
        {
            get { return GetImage("_unchecked.png"); }
        }

        internal static Bitmap tasks
        {
            get { return GetImage("tasks.png"); }
        }

        internal static Bitmap file_convert
        {
            get { return GetImage("file_convert.png"); }
        }

        internal static Bitmap mail
        {
            get { return GetImage("mail.png"); }
        }

        private static Bitmap GetImage(string p_strName)
        {
            // The name must match the manifest resource name exactly; when nothing matches, the
            // stream is null and constructing the Bitmap throws.
            return new Bitmap(typeof(Resources).Assembly.GetManifestResourceStream(p_strName));
        }
    }
}
