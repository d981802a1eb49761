// Stand-in for Redemption, the library through which the reader reaches Outlook's stores. There is no
// Outlook here: the default store keeps its folders as folders on disk, under REDEMPTION_STORE where that
// environment variable is set, else under <local application data>/Redemption. Save() of an item writes it
// into its folder as one text file, a "Field: value" line for each field set.
using System;
using System.IO;
using System.Text;

namespace Redemption
{
    public enum rdoDefaultFolders
    {
        olFolderSuggestedContacts = 30
    }

    public class RDOSession
    {
        public RDOStores Stores { get; private set; }

        public void Logon(object ProfileName, object Password, object ShowDialog, object NewSession, object ParentWindowHandle, object NoMail)
        {
            string strRoot = Environment.GetEnvironmentVariable("REDEMPTION_STORE");
            if (string.IsNullOrEmpty(strRoot))
                strRoot = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Redemption");
            Stores = new RDOStores { DefaultStore = new RDOStore(strRoot) };
        }

        public void Logoff()
        {
            Stores = null;
        }
    }

    public class RDOStores
    {
        public RDOStore DefaultStore { get; internal set; }
    }

    public class RDOStore
    {
        private readonly string m_strRoot;

        internal RDOStore(string p_strRoot)
        {
            m_strRoot = p_strRoot;
        }

        public RDOFolder GetDefaultFolder(rdoDefaultFolders p_objFolder)
        {
            string strPath = Path.Combine(m_strRoot, p_objFolder == rdoDefaultFolders.olFolderSuggestedContacts ? "Suggested Contacts" : p_objFolder.ToString());
            Directory.CreateDirectory(strPath);
            return new RDOFolder(strPath);
        }
    }

    public class RDOFolder
    {
        public RDOItems Items { get; private set; }

        /// <summary>
        /// olContactItem: the Suggested Contacts folder holds contacts
        /// </summary>
        public int DefaultItemType { get { return 2; } }

        internal RDOFolder(string p_strPath)
        {
            Items = new RDOItems(p_strPath);
        }
    }

    public class RDOItems
    {
        private readonly string m_strFolderPath;

        internal RDOItems(string p_strFolderPath)
        {
            m_strFolderPath = p_strFolderPath;
        }

        public object Add(object p_objType)
        {
            return new RDOContactItem(m_strFolderPath);
        }
    }

    public class RDOContactItem
    {
        private readonly string m_strFolderPath;
        private string m_strFileName;

        public string FullName { get; set; }
        public string FileAs { get; set; }
        public string Email1Address { get; set; }
        public string Email1DisplayName { get; set; }
        public string NickName { get; set; }

        internal RDOContactItem(string p_strFolderPath)
        {
            m_strFolderPath = p_strFolderPath;
        }

        public void Save()
        {
            if (m_strFileName == null)
                m_strFileName = Guid.NewGuid().ToString("N") + ".contact";
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("FullName: " + FullName);
            sb.AppendLine("FileAs: " + FileAs);
            sb.AppendLine("Email1Address: " + Email1Address);
            sb.AppendLine("Email1DisplayName: " + Email1DisplayName);
            sb.AppendLine("NickName: " + NickName);
            File.WriteAllText(Path.Combine(m_strFolderPath, m_strFileName), sb.ToString());
        }
    }
}
