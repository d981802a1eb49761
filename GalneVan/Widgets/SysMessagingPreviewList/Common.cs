using System.Collections.Generic;

namespace GalneVan.Widgets.SysMessagingPreviewList
{
    /// <summary>
    /// What the lists share
    /// </summary>
    internal class Common
    {
        /// <summary>
        /// The shortcut keys, by key code
        /// </summary>
        internal Dictionary<int, string> m_strShortcutKeys;
    }

    /// <summary>
    /// Fetches the widget's localised resources
    /// </summary>
    internal class ResourceFetcher
    {
        /// <summary>
        /// One shared instance. Its dictionary starts empty and nothing here fills it, so shortcut
        /// lookups find no key.
        /// </summary>
        internal static readonly ResourceFetcher LocalManager = new ResourceFetcher();

        /// <summary>
        /// The shortcut keys, by key code; none are set
        /// </summary>
        internal Dictionary<int, string> m_dictShortcutKeys = new Dictionary<int, string>();
    }
}
