using System;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A folder of a mailbox, as a reader raises it
    /// </summary>
    [Serializable]
    public class Folder
    {
        public FolderID m_objFolderID;
        public FolderID m_parentFolderID;
        public string m_strFolderName;
        public string m_folderPath;
        public string m_strMailboxName;
        public FolderType m_FolderType;
        public int FolderItemCount;

        public Folder()
        {
        }

        public Folder(FolderID p_objFolderID, string p_strMailboxName, FolderID p_objParentFolderID, string p_strFolderName)
        {
            m_objFolderID = p_objFolderID;
            m_strMailboxName = p_strMailboxName;
            m_parentFolderID = p_objParentFolderID;
            m_strFolderName = p_strFolderName;
        }
    }

    /// <summary>
    /// Identifies a folder within its mailbox
    /// </summary>
    [Serializable]
    public class FolderID
    {
        public MailboxID m_objMailboxId;
        public string m_strFolderID;
        public int m_FolderType;
    }

    /// <summary>
    /// The kinds of folder
    /// </summary>
    public enum FolderType
    {
        cFolderContact = 0x00000007,
        ADR_FOLDER_C = cFolderContact
    }

    /// <summary>
    /// A mailbox (a source file), as a reader raises it
    /// </summary>
    public class Mailbox
    {
        public MailboxID m_objMailboxID;
        public string m_strMailboxName;
    }

    /// <summary>
    /// Identifies a mailbox and the reader that found it
    /// </summary>
    [Serializable]
    public class MailboxID
    {
        public string m_strReaderID;
        public string m_strMailboxID;
    }
}
