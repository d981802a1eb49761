namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Base of every item that a reader recovers and a writer exports
    /// </summary>
    public class GenericMessageItem
    {
        /// <summary>
        /// The kind of item (contact, DAT contact, ...)
        /// </summary>
        public IPMClassType m_objIPMClassType;
    }

    /// <summary>
    /// The kinds of item that a reader recovers
    /// </summary>
    public enum IPMClassType
    {
        cIPM_Contact,
        DAT_CONTACT
    }
}
