namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// Identifies a contact within the folder a reader raised
    /// </summary>
    public class ContactID
    {
        public string strContactID;
        public FolderID m_objFolderID;

        /// <summary>
        /// The contact's id, unique across folders
        /// </summary>
        /// <returns>folder id and contact id</returns>
        public string GetUniqueID()
        {
            return (m_objFolderID == null ? string.Empty : m_objFolderID.m_strFolderID) + "_" + strContactID;
        }
    }
}
