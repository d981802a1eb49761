/*
 * Recovers contact entries from a binary file by finding a fixed byte pattern, parsing the
 * property records at each match and keeping accepted records as rows of a DataTable. ReadNK2File
 * drives the scan and calls RecoverContacts once per match through a shared BinaryReader; each
 * kept row's byte range is recorded under a running ID. The filled table then feeds the CSV, vCard
 * and Suggested Contacts exports, the filter in GetContacts, and the reader interface. On that
 * interface, Scan raises mailbox and folder events and GetFolderItems turns rows into ContactItem
 * objects. Scan state can be written with BinaryFormatter and read back through a binder that
 * admits only listed types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using log4net;
using log4net.Config;
using TORTEZA.Reader;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;
using TORTEZA.Reader.Reader2;

namespace OutlookCachedContactRecovery
{
    /// <summary>
    /// Each instance works on one source file, and ReadNK2File (directly or through Scan) must run
    /// first, because most exports, the filter and the reader methods read the rows it leaves in
    /// m_objContactDataTable.
    /// </summary>
    public class NK2Scan : IReader2
    {
        /// <summary>
        /// One logger shared by every instance; failures below are logged here rather than
        /// rethrown, so a false or null result is usually the only sign a caller gets.
        /// </summary>
        public static ILog m_objLogFile = LogManager.GetLogger("NK2 Reader");
        /// <summary>
        /// Holds the six string columns set up by InitializeContactDataTable, with one row per
        /// accepted record in file order; a row's index is the contact ID used by GetFolderItems
        /// and GetContact.
        /// </summary>
        public DataTable m_objContactDataTable;
        //To store Folder ID and List of its associated 
        private Dictionary<String, ArrayList> m_strFolderId_ArrayList_ContactId = new Dictionary<string, ArrayList>();
        /// <summary>
        /// Maps the running ID, as decimal text starting at "0", to the byte range of each accepted
        /// record; cleared at the start of each ReadNK2File.
        /// </summary>
        public Dictionary<String, Offset> m_ContactId_ContactOffset = new Dictionary<string, Offset>();
        /// <summary>
        /// Contact ID to nickname, filled by GetFolderItems and carried through Serialize and
        /// DeSerialize; the first nickname stored for an ID is kept.
        /// </summary>
        public Dictionary<string, string> DicItemInfo = null;

        /// <summary>
        /// Static, so StopProcess on any instance halts the scan loop of every instance; it stays
        /// set until Reset, and ReadNK2File does not clear it.
        /// </summary>
        internal static bool m_StopFlag = false;
        /// <summary>
        /// Opened by OpenFile and closed in ReadNK2File's finally block; RecoverContacts seeks and
        /// reads through it, so it is usable only while a scan runs.
        /// </summary>
        BinaryReader NK2File;
        bool m_bStopProcess;
        /// <summary>
        /// Static row cursor: GetFolderItems uses it as its loop index and ProcesscontactItem reads
        /// it to form the contact ID, so both must run together with nothing else moving it in
        /// between.
        /// </summary>
        static int m_intContactIndex = 0;
        bool IsDeSerialize = false;
        /// <summary>
        /// Number of pattern matches found in the file; it sizes progress and becomes
        /// FolderItemCount, and can be larger than the number of rows kept.
        /// </summary>
        int f_intTolCnt = 0;
        /// <summary>
        /// Static running key for m_ContactId_ContactOffset; it advances only when a record is
        /// accepted and goes back to 0 when ReadNK2File ends.
        /// </summary>
        static int ID = 0;
        int m_intNoOfRows;
        /// <summary>
        /// Per-record parse state written by RecoverContacts: property count, 32-bit tag with its
        /// split type and ID, reserved word, the 8-byte value field and the byte length of any
        /// trailing data.
        /// </summary>
        int m_intNoOfPro;
        int m_intProTag;
        int m_intProId;
        int m_intReservedData;
        int m_intByteSize;
        ushort m_intProType;
        long m_intValueUnion;
        bool m_blUnionFlag;
        public delegate void RecoverProgress(int Percentage);
        /// <summary>
        /// Raised only by ExportDataTableAsSuggCon, once per row, with the percentage of rows
        /// handled so far.
        /// </summary>
        public event RecoverProgress updateProgress;
        public delegate void NK2ExportProgress(int Percentage);
        /// <summary>
        /// Raised by the CSV and vCard exports with the percentage of rows written, and once more
        /// with 100 when they finish.
        /// </summary>
        public event NK2ExportProgress exportProgress;
        #region IReader2 reader event
        /// <summary>
        /// Of these reader events, only eventContactFound, eGetMailbox and eGetFolder are raised in
        /// this class.
        /// </summary>
        public event CalendarFound eventCalendarFound;
        public event ContactFound eventContactFound;
        public event TaskFound eventTaskFound;
        public event NoteFound eventNoteFound;
        public event JournalFound eventJournalFound;
        public event DistributionListFound eventDistListFound;
        public event TORTEZA.Reader.MailboxFound eGetMailbox;
        public event TORTEZA.Reader.FolderFound eGetFolder;
        public event TORTEZA.Reader.MailFound eGetMail;
        public event TORTEZA.Reader.AttachmentFound eGetAttachment;
        public event TORTEZA.Reader.UpdatePercentage eGetPercentage;
        public event TORTEZA.Reader.FolderItemsCompletion eFolderItemsCompletion;

        #endregion
        /// <summary>
        /// Reused for every record: RecoverContacts sets its start and end, then stores a new
        /// Offset built from it.
        /// </summary>
        Offset offset = new Offset();
        /// <summary>
        /// Set during Scan by ReadFolder and RaiseMailBoxFoundEvent; GetFolderItems and
        /// SerilizeData use them, so those calls must come after Scan.
        /// </summary>
        Folder m_objFolder = null;
        Mailbox m_objMailbox = null;
        Guid m_MailReaderGuid;

        public Guid m_ReaderGuid
        {
            get { return m_MailReaderGuid; }
            set { m_MailReaderGuid = value; }
        }
        string strDestFolderPath = string.Empty;
        public string m_strDestFolderPath
        {
            get { return strDestFolderPath; }
            set { strDestFolderPath = value; }
        }
        string strSrcFilePath = string.Empty;
        public string m_strSrcFilePath
        {
            get { return strSrcFilePath; }
            set { strSrcFilePath = value; }
        }
        string m_StrFileName = string.Empty;
        /// <summary>
        /// NK2Scan constructor
        /// </summary>
        /// <param name="p_strSourcePath">Source path for nick name file name</param>
        /// <param name="p_strDestFolderPath">target folder to save the result</param>
        /// <param name="p_strKey">Key for scanning</param>
        public NK2Scan(string p_strSourcePath, string p_strDestFolderPath, string p_strKey)
        {
            //To configure the log file
            XmlConfigurator.Configure();

            // The key must be non-empty, or construction fails with ArgumentNullException; the key
            // is not used otherwise.
            if (string.IsNullOrEmpty(p_strKey))
                throw new ArgumentNullException(p_strKey);
            // Clears the parse state that RecoverContacts rewrites for each record.
            m_intNoOfRows = 0;
            m_intNoOfPro = 0;
            m_intProTag = 0;
            m_intReservedData = 0;
            m_intValueUnion = 0;
            m_intByteSize = 0;
            m_blUnionFlag = false;

            //Genarate new GUID
            m_ReaderGuid = Guid.NewGuid();
            m_strSrcFilePath = p_strSourcePath;
            m_strDestFolderPath = p_strDestFolderPath;
            DicItemInfo = new Dictionary<string, string>();
            // The file name is the last segment after a backslash or slash, e.g. "a\b/c.dat" gives
            // "c.dat"; it is written out with the scan state.
            string[] strTemp = m_strSrcFilePath.Split('\\', '/');
            m_StrFileName = strTemp[strTemp.Length - 1];
            //Initilize the dataTable
            InitializeContactDataTable();
        }

        /// <summary>
        /// Parses one candidate record at a pattern match whose byte position is f_intOffset, and
        /// adds a row when it looks complete. The 4 bytes before the match hold the property count,
        /// and the match itself begins the first property record. Returns true to go on scanning,
        /// both when a row is added and when the candidate is skipped; returns false only when a
        /// seek or read fails, which ends the whole scan. The path and hex-text arguments are not
        /// read.
        /// </summary>
        public bool RecoverContacts(uint f_intOffset, string f_strNK2FilePath, string f_strFileData)
        {
            int len = 0;
            // Steps back over the count field, e.g. a match at byte 104 seeks to byte 100.
            f_intOffset -= 4;
            try
            {
                NK2File.BaseStream.Seek(f_intOffset, SeekOrigin.Begin);
                // len follows the absolute stream position as bytes are read, so at the end it is
                // the record's end position, not its length; startOffset becomes one past the
                // count field's first byte, e.g. 101.
                offset.startOffset = len = (int)f_intOffset;
                offset.startOffset++;
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("Error : class:NK2Scan RecoverContacts :" + pException.Message);
                return false;
            }
            try
            {
                m_intNoOfPro = NK2File.ReadInt32();
                len += 4;
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("Error : class:NK2Scan RecoverContacts :" + pException.Message);
                return false;
            }
            // A count above 50 marks the match as not being a record; returning true skips it, and
            // the scan moves on to the next match.
            if (m_intNoOfPro > 50)
            {
                return true;
            }
            int tag = 0;
            int type = 0;
            int indicator = 0;
            string Value = "";
            string EntryId = "";
            string DisplayName = "";
            string NickName = "";
            string EmailAddress = "";
            string store = "";
            string folder = "";
            string message = "";
            string AddrType = "";
            string instant = "";
            string Storage = "";
            string DisplayDropdown = "";
            string Additional = "";
            int inc = 0;

            // Each property record starts with a 16-byte header (32-bit tag, 32-bit reserved word,
            // 8-byte value field); string and binary types then carry more data, read in the
            // switch below.
            while (inc < m_intNoOfPro)
            {
                m_blUnionFlag = false;
                Value = "";
                try
                {
                    m_intProTag = NK2File.ReadInt32();
                    len += 4;
                    // Low 16 bits of the tag give the value type and the high 16 bits give the
                    // property ID, e.g. tag 0x30010003 gives type 0x0003 and ID 0x3001; IDs of
                    // 0x8000 and up come out negative from the signed shift and fall to the
                    // default case.
                    m_intProType = (ushort)m_intProTag;
                    m_intProId = m_intProTag >> 16;
                    m_intReservedData = NK2File.ReadInt32();
                    len += 4;
                    m_intValueUnion = NK2File.ReadInt64();
                    len += 8;
                }
                catch (Exception pException)
                {
                    m_objLogFile.Error("Error : class:NK2Scan RecoverContacts :" + pException.Message);
                    return false;
                }
                try
                {
                    // Fixed-size types take their text from the 8-byte value field. String and
                    // binary types read a 32-bit byte count and then that many bytes, and CLSID
                    // reads 16 bytes. Each read adds to len so it stays in step with the reader.
                    switch (m_intProType)
                    {
                        case HeaderConstants.PT_UNSPECIFIED:
                            Value = "Unspecified";
                            break;
                        case HeaderConstants.PT_NULL:
                            Value = "null";
                            break;
                        case HeaderConstants.PT_I2:
                            Value = ((short)(m_intValueUnion)).ToString();
                            m_blUnionFlag = true;
                            break;
                        case HeaderConstants.PT_LONG:
                            Value = m_intValueUnion.ToString();
                            m_blUnionFlag = true;
                            break;
                        case HeaderConstants.PT_R4:
                            Value = ((float)(m_intValueUnion)).ToString();
                            m_blUnionFlag = true;
                            break;
                        case HeaderConstants.PT_DOUBLE:
                            Value = ((double)(m_intValueUnion)).ToString();
                            m_blUnionFlag = true;
                            break;
                        case HeaderConstants.PT_BOOLEAN:
                            Value
                                = ((ushort)(m_intValueUnion)) == 0 ? "false" : "true";
                            m_blUnionFlag = true;
                            break;
                        case HeaderConstants.PT_SYSTIME:
                            Value = ((ulong)(m_intValueUnion)).ToString();
                            m_blUnionFlag = true;
                            break;
                        case HeaderConstants.PT_I8:
                            Value = m_intValueUnion.ToString();
                            m_blUnionFlag = true;
                            break;
                        case HeaderConstants.PT_STRING8:
                            m_intByteSize = NK2File.ReadInt32();
                            len += 4;
                            byte[] strString8 = NK2File.ReadBytes(m_intByteSize);
                            len += m_intByteSize;
                            // ASCII decoding turns every byte above 127 into '?'.
                            Value = new ASCIIEncoding().GetString(strString8);
                            break;
                        case HeaderConstants.PT_UNICODE:
                            m_intByteSize = NK2File.ReadInt32();
                            len += 4;
                            byte[] strUnicode = NK2File.ReadBytes(m_intByteSize);
                            len += m_intByteSize;
                            // Decoded as UTF-16 little-endian; trailing NUL characters in the data
                            // stay in Value, and the vCard export trims them while the CSV export
                            // does not.
                            Value = new UnicodeEncoding().GetString(strUnicode);
                            break;
                        case HeaderConstants.PT_CLSID:
                            byte[] strClsid = NK2File.ReadBytes(16);
                            len += 16;
                            Value = strClsid.ToString();
                            break;
                        case HeaderConstants.PT_BINARY:
                            m_intByteSize = NK2File.ReadInt32();
                            len += 4;
                            byte[] strBinary = NK2File.ReadBytes(m_intByteSize);
                            len += m_intByteSize;
                            Value = new ASCIIEncoding().GetString(strBinary);
                            break;
                        // This continue applies to the while loop, so an error-typed property is
                        // counted by inc but skips the ID switch and adds nothing to indicator.
                        case HeaderConstants.PT_ERROR:
                            inc++;
                            continue;

                        default:
                            break;
                    }
                    // Maps property IDs onto the fields that are kept; every branch, default
                    // included, adds one to indicator, so indicator ends as the number of
                    // non-error properties.
                    switch (m_intProId)
                    {
                        case 0x6001:
                            NickName = Value;
                            indicator++;
                            break;
                        case 0x0FFF:
                            EntryId = Value;
                            indicator++;
                            break;
                        case 0x3001:
                            DisplayName = Value;
                            indicator++;
                            break;
                        case 0x3003:
                            EmailAddress = Value;
                            indicator++;
                            break;
                        case 0x3002:
                            store = Value;
                            indicator++;
                            break;
                        case 0x300B:
                            folder = Value;
                            indicator++;
                            break;
                        case 0x0FFE:
                            if (Value.CompareTo("0x00000006") == 0 || Value.CompareTo("6") == 0)
                            {
                                AddrType = "MAPI_MAILUSER";
                            }
                            else if (Value.CompareTo("0x00000008") == 0 || Value.CompareTo("8") == 0)
                            {
                                AddrType = "MAPI_DISTLIST";
                            }
                            if (tag == 0)
                            {
                                indicator++;
                                type = 1;
                            }
                            break;
                        case 0x3900:
                            string strDisplayType = Value;

                            switch (strDisplayType)
                            {
                                case "0x00000000":
                                case "0":
                                    Storage = "DT_MAILUSER";
                                    break;

                                case "0x00000001":
                                case "1":
                                    Storage = "DT_DISTLIST";
                                    break;

                                case "0x00000002":
                                case "2":
                                    Storage = "DT_FORUM";
                                    break;

                                case "0x00000003":
                                case "3":
                                    Storage = "DT_AGENT";
                                    break;

                                case "0x00000004":
                                case "4":
                                    Storage = "DT_ORGANIZATION";
                                    break;

                                case "0x00000005":
                                case "5":
                                    Storage = "DT_PRIVATE_DISTLIST";
                                    break;

                                case "0x00000006":
                                case "6":
                                    Storage = "DT_REMOTE_MAILUSER";
                                    break;

                                default:
                                    break;
                            }

                            indicator++;
                            break;
                        case 0x6003:
                            DisplayDropdown = Value;
                            indicator++;
                            break;
                        case 0x39FE:
                            instant = Value;
                            indicator++;
                            break;
                        case 0x6002:
                            message = Value;
                            indicator++;
                            break;
                        case 0x6004:
                            Additional = Value;
                            indicator++;
                            break;
                        default:
                            indicator++;
                            break;
                    }
                }
                catch (Exception pException)
                {
                    m_objLogFile.Error("Error : class:NK2Scan RecoverContacts :" + pException.Message);
                    return false;
                }
            inc++;
            }
            // To verify there exists no collapsed Entries from our Signature
            string data = "";
            // ContactItemData holds "start,end", e.g. "101,160" for a match at byte 104 whose last
            // property ends at stream position 160.
            uint temp1 = f_intOffset + 1;
            data = temp1.ToString() + "," + len.ToString();
            // Records with fewer than 12 non-error properties get no row and no offset entry, and
            // the scan continues.
            if (indicator < 12)
            {
                return true;
            }
            DataRow dataRow = m_objContactDataTable.NewRow();
            dataRow["ContactItemData"] = data;
            dataRow["Entry Id"] = EntryId;
            dataRow["Display Name"] = DisplayName;
            dataRow["Nick Name"] = NickName;
            dataRow["Email Address"] = EmailAddress;
            dataRow["Dropdown Display Name"] = DisplayDropdown;

            try
            {
                // A failed Add is only logged; the offset entry below is still stored under the
                // next ID.
                m_objContactDataTable.Rows.Add(dataRow);
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("Error : Adding row to dataTable :class:NK2Scan RecoverContacts" + pException.Message);
            }
            offset.endOffset = len;
            // The key is ID before the increment, so the first accepted record is "0"; while no
            // row Add fails, each key equals its row's index.
            m_ContactId_ContactOffset.Add(ID.ToString(), new Offset(offset));
            ID++;
            return true;
        }

        /// <summary>
        /// Create dataTable object for contact record 
        /// </summary>
        private void InitializeContactDataTable()
        {
            //Create columns 
            m_objContactDataTable = new DataTable();
            // Columns.Add with only a name makes string columns; these names are the keys every
            // other method reads rows by, so renaming one means changing all its uses.
            m_objContactDataTable.Columns.Add("Entry Id");
            m_objContactDataTable.Columns.Add("Display Name");
            m_objContactDataTable.Columns.Add("Email Address");
            m_objContactDataTable.Columns.Add("Nick Name");
            m_objContactDataTable.Columns.Add("ContactItemData");
            m_objContactDataTable.Columns.Add("Dropdown Display Name");


        }

        /// <summary>
        /// Scans the whole file for the pattern and returns the filled table, or null when the file
        /// cannot be opened or an exception escapes. Rows and offsets from an earlier scan are
        /// cleared first. A stop request or a false result from RecoverContacts ends the loop
        /// early, and the rows found up to then are still returned.
        /// </summary>
        public DataTable ReadNK2File(string f_strNK2FilePath)
        {
            bool ret = true;
            uint intOffset = 0;
            int cnt = 0;
            int percentage = 0;
            try
            {
                // OpenFile returns false only for an empty path; a missing file throws instead,
                // lands in the catch below and gives null.
                if (!OpenFile(f_strNK2FilePath))
                    return null;
                m_objContactDataTable.Rows.Clear();
                m_ContactId_ContactOffset.Clear();
                f_intTolCnt = 0;
                // The whole file is loaded. BitConverter.ToString gives text such as "AB-CD", and
                // removing the dashes leaves two uppercase hex digits per byte, so byte n starts
                // at character 2n.
                byte[] data = NK2File.ReadBytes((int)NK2File.BaseStream.Length);
                string fileData = BitConverter.ToString(data);
                fileData = fileData.Replace("-", "");
                int temp = 0;
                // The first pass only counts matches, for progress and FolderItemCount; after each
                // hit the search start moves 2 characters on.
                while (temp != -1)
                {
                    temp = fileData.IndexOf("1F000160", temp);
                    if (temp != -1)
                    {
                        f_intTolCnt++;
                        temp = temp + 2;
                    }
                }
                temp = 0;
                // The second pass visits the same matches and checks m_StopFlag before each one,
                // so StopProcess takes effect between records.
                while (temp != -1 && !m_StopFlag)
                {
                    percentage = ((cnt++) * 100) / Math.Max(f_intTolCnt, 1);
                    temp = fileData.IndexOf("1F000160", temp);
                    if (temp != -1)
                    {
                        // Converts the character index to a byte position; for an even index
                        // integer division drops the +1, e.g. index 208 gives byte 104.
                        intOffset = (uint)(temp + 1);
                        intOffset = intOffset / 2;
                        temp = temp + 2;
                        ret = RecoverContacts(intOffset, f_strNK2FilePath, fileData);
                        if (!ret)
                        {
                            break;
                        }
                    }
                }
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("Error :Exception scanning file" + pException.Message);
                return null;
            }
            finally
            {
                // The reader is closed and ID reset even when the scan fails, so offset keys start
                // again at "0" on the next scan.
                if (NK2File != null)
                    NK2File.Close();
                ID = 0;
            }
            if (f_intTolCnt == (cnt - 1))
                ret = true;
            return m_objContactDataTable;
        }
        /// <summary>
        /// Export a dataTable object to csv file
        /// </summary>
        /// <param name="f_strDestPath">File path to save the result</param>
        /// <returns>True->Success, False->Fail</returns>
        public bool ExportNK2AsCSV(string f_strDestPath)
        {
            try
            {
                // Exports the current scan's rows; an exception from the export is logged here and
                // returned as false.
                bool bRet = exportDataTableToCSV(m_objContactDataTable, f_strDestPath);
                m_objLogFile.Info("export : file " + f_strDestPath + "export successfully as CSV");
                return bRet;
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("Error : Exception exporting file " + f_strDestPath + "As CSV");
                return false;
            }
        }
        /// <summary>
        /// Export a dataTable object to vcard file
        /// </summary>
        /// <param name="f_strDestPath">Folder path to save the result</param>
        /// <returns>True->Success, False->Fail</returns>
        public bool ExportNK2AsVCard(string f_strDestPath)
        {
            try
            {
                bool bRet = exportDataTableToVCard(m_objContactDataTable, f_strDestPath);
                m_objLogFile.Info("export : file " + f_strDestPath + "export successfully as VCard");
                return bRet;
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("Error : Exception exporting file " + f_strDestPath + "As VCard");
                return false;
            }
        }
        /// <summary>
        /// Export a datatable object with contact record to csv file 
        /// </summary>
        /// <param name="f_objContactDataTable">DataTable object with contact record</param>
        /// <param name="p_strDestPath">File path to save the result</param>
        /// <returns>True->Success, False->Fail</returns>
        public bool exportDataTableToCSV(DataTable f_objContactDataTable, string p_strDestPath)
        {
            int iNoOfContacts = 0;
            int percentage = 0;
            int ColCount = -1;
            bool[] bSkipCol = null;
            string strValuetoWrite = "";
            StreamWriter streamWriter = null;

            // Only an empty path is refused here; a null path makes the StreamWriter constructor
            // throw, and the outer catch turns that into false.
            if (f_objContactDataTable == null || p_strDestPath == string.Empty)
                return false;
            try
            {
                // StreamWriter creates or overwrites the file and writes UTF-8.
                streamWriter = new StreamWriter(p_strDestPath);
                if (streamWriter == null)
                    return false;

                //write the headers in the first line
                ColCount = f_objContactDataTable.Columns.Count;
                // With no columns the file is left empty and the export still returns true.
                if (ColCount > 0)
                {
                    // All flags start false and nothing here sets them, so every column is
                    // written, in the header and in each row.
                    bSkipCol = new bool[ColCount];

                    for (int nCol = 0; nCol < ColCount; ++nCol)
                    {
                        if (bSkipCol[nCol] == false)
                        {
                            // Writing a DataColumn writes its ColumnName, so the header holds the
                            // column names in table order; names are not passed through
                            // removeInvalidCharacters.
                            streamWriter.Write(f_objContactDataTable.Columns[nCol]);
                            if (nCol < ColCount - 1)
                            {
                                streamWriter.Write(",");
                            }
                        }
                    }
                    streamWriter.Write(streamWriter.NewLine);
                }
                else
                    return true;

                //Write the rows
                foreach (DataRow dataRow in f_objContactDataTable.Rows)
                {
                    try
                    {
                        for (int nCol = 0; nCol < ColCount; ++nCol)
                        {
                            if (bSkipCol[nCol] == false)
                            {
                                // A DBNull cell writes nothing but the following comma is still
                                // written, so every line keeps ColCount - 1 separators.
                                strValuetoWrite = "";
                                //If a dataRow does not have value, it is reurned as DBNull.Value
                                //Convert.ToString(DBNull.Value) returns an empty string
                                //but checking for that value before converting to string is faster
                                if (!Convert.IsDBNull(dataRow[nCol]))
                                {
                                    strValuetoWrite = dataRow[nCol].ToString();
                                    //Ensure that the value to be written to the csv has no invalid characters
                                    removeInvalidCharacters(ref strValuetoWrite);
                                    streamWriter.Write(strValuetoWrite);
                                }
                                if (nCol < ColCount - 1)
                                {
                                    streamWriter.Write(",");
                                }
                            }
                        }
                        //write new line char after each row
                        streamWriter.Write(streamWriter.NewLine);

                    }
                    catch (Exception pException)
                    {
                        // A failing row is logged and the loop goes on with the next row; whatever
                        // part of the line was already written stays in the file.
                        m_objLogFile.Error("exportDataTableToCSV: Exception exporting contacts:" + iNoOfContacts + "; Exception 1: " + pException.Message);                        
                    }
                    iNoOfContacts++;
                    // Rows.Count is at least 1 inside this loop, so there is no division by zero;
                    // e.g. 3 rows report 33, 66 and 100.
                    percentage = (iNoOfContacts * 100) / f_objContactDataTable.Rows.Count;
                    if (exportProgress != null)
                        exportProgress(percentage);
                }
                //Close the file
                streamWriter.Close();
                // The file is closed, and so flushed, before the final 100 is reported; the
                // finally block closes it again, which StreamWriter allows.
                percentage = 100;
                if (exportProgress != null)
                    exportProgress(percentage);
                return true;
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("exportDataTableToCSV: Exception exporting contacts:" + iNoOfContacts + "; Exception 2: " + pException.Message);
                return false;
            }
            finally
            {
                if (streamWriter != null)
                    streamWriter.Close();
            }
        }

        /// <summary>
        /// Writes one vCard 2.1 file per row into the folder p_strDestPath, named
        /// Recovered_Contact_1.vcf, Recovered_Contact_2.vcf and so on in row order, overwriting
        /// files of the same name. A row that fails is logged and makes the result false, but later
        /// rows are still written.
        /// </summary>
        private bool exportDataTableToVCard(DataTable p_dataTableObj, string p_strDestPath)
        {
            int inc = 0;
            int percentage = 0;
            int lastPercentage = 0;
            bool bRet = true;
            if (p_dataTableObj == null || p_strDestPath == string.Empty)
                return false;
            string temp = "";
            string data = "";
            try
            {
                foreach (DataRow row in p_dataTableObj.Rows)
                {
                    try
                    {
                        data = "BEGIN:VCARD";
                        data = data + System.Environment.NewLine + "VERSION:2.1";

                        // The emptiness test uses the untrimmed text, so a value made only of NUL
                        // characters passes it and gives a field with an empty value.
                        if (row["Display Name"].ToString() != "")
                        {
                            temp = row["Display Name"].ToString().TrimEnd('\0');
                            // The CHARSET and ENCODING parameters match EncodeQuotedPrintable,
                            // which turns the text into UTF-8 bytes with quoted-printable escapes.
                            data = data + System.Environment.NewLine + "FN;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:" + EncodeQuotedPrintable(temp);
                        }
                        if (row["Email Address"].ToString() != "")
                        {
                            temp = row["Email Address"].ToString().TrimEnd('\0');
                            data = data + System.Environment.NewLine + "EMAIL;PREF;INTERNET;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:" + EncodeQuotedPrintable(temp);
                        }
                        if (row["Nick Name"].ToString() != "")
                        {
                            temp = row["Nick Name"].ToString().TrimEnd('\0');
                            data = data + System.Environment.NewLine + "NICKNAME;CHARSET=UTF-8;ENCODING=QUOTED-PRINTABLE:" + EncodeQuotedPrintable(temp);
                        }
                        // inc is the 1-based row number used for both progress and the file name.
                        inc++;
                        percentage = (inc * 100) / p_dataTableObj.Rows.Count;
                        // Progress is raised only after it has grown by at least 5 points since
                        // the last report, e.g. with 40 rows the reports are 5, 10, 15 and so on.
                        if ((exportProgress != null) && ((percentage - lastPercentage) >= 5))
                        {
                            exportProgress(percentage);
                            lastPercentage = percentage;
                        }
                        data = data + System.Environment.NewLine + "END:VCARD";
                        data = data + System.Environment.NewLine;

                        // A false result from SaveVCard has already been logged there and only
                        // clears bRet here.
                        if (!SaveVCard(Path.Combine(p_strDestPath, "Recovered_Contact_" + inc + ".vcf"), data))
                            bRet = false;
                        data = "";
                    }
                    catch (Exception pException)
                    {
                        m_objLogFile.Fatal("exportDataTableToVCARD: Exception exporting contacts no:" + inc + "; Exception 1: " + pException.Message);
                        bRet = false;
                    }
                }
            }
            catch (Exception pException)
            {
                m_objLogFile.Fatal("exportDataTableToVCARD: Exception exporting contacts no:" + pException.Message);
                bRet = false;
            }

            //to update the progress bar with the remaining percentage
            percentage = 100;
            // 100 is reported even when rows failed or the table was empty.
            if (exportProgress != null)
                exportProgress(percentage);
            return bRet;
        }

        /// <summary>
        /// Encodes a value as quoted-printable UTF-8, as the vCard lines that carry it say
        /// </summary>
        /// <param name="p_strValue"></param>
        /// <returns></returns>
        private static string EncodeQuotedPrintable(string p_strValue)
        {
            StringBuilder sb = new StringBuilder();
            byte[] bytes = Encoding.UTF8.GetBytes(p_strValue);
            for (int i = 0; i < bytes.Length; i++)
            {
                // Printable ASCII from 33 to 126 passes through, except '='; a space passes unless
                // it is the last byte. Everything else becomes '=' plus two uppercase hex digits:
                // '=', control characters, a final space and each byte of a multi-byte UTF-8
                // character. E.g. "é =" is bytes C3 A9 20 3D and comes out as "=C3=A9 =3D", and "a
                // " becomes "a=20".
                if ((bytes[i] > 32 && bytes[i] < 127 && bytes[i] != '=') || (bytes[i] == 32 && i < bytes.Length - 1))
                    sb.Append((char)bytes[i]);
                else
                    sb.Append('=').Append(bytes[i].ToString("X2"));
            }
            // No soft line breaks are added, so a long value stays on one vCard line.
            return sb.ToString();
        }

        /// <summary>
        /// Save a VCard contact file format 
        /// </summary>
        /// <param name="strDestination"></param>
        /// <param name="data"></param>
        /// <returns></returns>
        private bool SaveVCard(string strDestination, string data)
        {

            try
            {
                // File.Create replaces an existing file of the same name.
                FileStream fileStream = File.Create(strDestination);
                // ASCII is enough here because the quoted-printable values and the vCard keywords
                // contain only ASCII characters.
                TextWriter textWriter = new StreamWriter(fileStream, System.Text.Encoding.ASCII);
                textWriter.Write(data);
                textWriter.Close();
                fileStream.Close();
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("Couldn't create file " + strDestination + " Exception : " + pException.Message);
                return false;
            }
            return true;
        }

        private static void removeInvalidCharacters(ref string f_strTempValue)
        {
            try
            {
                // The full newline sequence is replaced first, so where Environment.NewLine is
                // "\r\n" the pair becomes one ';' rather than " ;"; e.g. "a,b\r\nc" ends as
                // "a;b;c".
                if (f_strTempValue.Contains(Environment.NewLine))
                    f_strTempValue = f_strTempValue.Replace(Environment.NewLine, ";");
                if (f_strTempValue.Contains("\n")) f_strTempValue = f_strTempValue.Replace("\n", ";");
                if (f_strTempValue.Contains("\r")) f_strTempValue = f_strTempValue.Replace("\r", " ");
                // Quotes and apostrophes become backticks and commas become ';', so no field needs
                // quoting and every comma in a line is a separator.
                if (f_strTempValue.Contains("\"")) f_strTempValue = f_strTempValue.Replace("\"", "`");
                if (f_strTempValue.Contains("'")) f_strTempValue = f_strTempValue.Replace("'", "`");
                if (f_strTempValue.Contains(",")) f_strTempValue = f_strTempValue.Replace(",", ";");

            }
            catch (Exception pException)
            { }

        }

        /// <summary>
        /// Function to open NK2 file
        /// </summary>
        /// <param name="f_strFile">NK2 file path</param>
        /// <returns>True -> Success, False -> Failure</returns>
        public bool OpenFile(string f_strFile)
        {
            // A null path passes the first comparison without throwing, since string == handles
            // null, and is refused like an empty one.
            if (f_strFile == "" || f_strFile == null || f_strFile.Length <= 0)
            {
                m_objLogFile.Error("Error :open file :" + f_strFile);
                return false;
            }
            // The FileStream constructor throws for a file it cannot open instead of returning
            // null, so callers must catch; the reader is read-only and stays in NK2File until
            // ReadNK2File closes it.
            NK2File = new BinaryReader(new FileStream(f_strFile, FileMode.Open, FileAccess.Read));

            if (NK2File == null)
            {
                m_objLogFile.Error("Error :open file :" + f_strFile);
                return false;
            }
            // An empty file is only logged; true is still returned, and the scan then finds no
            // matches.
            if (NK2File.BaseStream.Length == 0)
            {
                m_objLogFile.Error("Error :open file : File size 0" + f_strFile);
            }
            m_objLogFile.Info("Open : File" + f_strFile + "opened successfully");
            return true;
        }

        #region Additional methods

        /// <summary>
        /// Get ContactItems(s) based on the given filters
        /// </summary>
        /// <param name="p_strFirstNameFilter"></param>
        /// <param name="p_strAllFieldFilter"></param>
        /// <returns></returns>
        public DataTable GetContacts(string p_strFirstNameFilter, string p_strAllFieldFilter)
        {
            //Constructing expression to filter
            string strFilterExpn = String.Empty;
            // Returned as is, with no columns and no rows, when neither filter is usable, e.g.
            // both empty, or both set to ordinary text.
            DataTable contactsTable = new DataTable();
            // Only the all-field filter is set: it is matched as a substring of the nickname, the
            // display name or the email address.
            if ((p_strFirstNameFilter == null || p_strFirstNameFilter == String.Empty)
                && (p_strAllFieldFilter != null && p_strAllFieldFilter != String.Empty) && p_strAllFieldFilter != "#ALL#")
            {
                // Filter text is escaped so that quotes and LIKE wildcards in it match literally;
                // e.g. "ab" gives "[Nick Name] LIKE '%ab%' OR [Display Name] LIKE '%ab%' OR [Email
                // Address] LIKE '%ab%'".
                string strAllFieldFilter = EscapeLikeValue(p_strAllFieldFilter);
                strFilterExpn = "[Nick Name] LIKE '%" + strAllFieldFilter + "%' OR ";
                strFilterExpn += "[Display Name] LIKE '%" + strAllFieldFilter + "%' OR ";
                strFilterExpn += "[Email Address] LIKE '%" + strAllFieldFilter + "%'";
            }
            else if (p_strFirstNameFilter != null && p_strFirstNameFilter != String.Empty
                && (p_strAllFieldFilter == null || p_strAllFieldFilter == String.Empty) && p_strFirstNameFilter != "#ALL#")
            {
                // To fix the issues wherein filter process is working wrongly. The server returns the alphabets in the selection string.
                // Thus process splits the string into each alphabet and then looks for the entries which has display name starting with the alphabet
                char[] strContactAlphabets = p_strFirstNameFilter.ToCharArray();
                // Each character becomes its own prefix test and the tests are ORed, e.g. "AB"
                // gives "[Display Name] LIKE 'A%' OR [Display Name] LIKE 'B%'".
                for (Int32 i = 0; i < strContactAlphabets.Length; i++)
                {
                    strFilterExpn += "[Display Name] LIKE '" + EscapeLikeValue(strContactAlphabets[i].ToString()) + "%'";
                    if (i < strContactAlphabets.Length - 1)
                        strFilterExpn += " OR ";
                }

            }
            else if (p_strFirstNameFilter == "#ALL#" || p_strAllFieldFilter == "#ALL#") strFilterExpn = "";
            else return contactsTable;
            // When either filter is "#ALL#" the expression stays empty, and Select with an empty
            // filter returns every row.
            try
            {
                contactsTable = new DataTable();
                if (m_objContactDataTable != null)
                    contactsTable = m_objContactDataTable.Clone();
                contactsTable.Rows.Clear();
                if (m_objContactDataTable != null && m_objContactDataTable.Rows != null)
                {
                    //Sort the records before presenting to the UI
                    DataRow[] foundRow = m_objContactDataTable.Select(strFilterExpn, "[Display Name] ASC");
                    foreach (DataRow drow in foundRow)
                    {
                        contactsTable.ImportRow(drow);
                    }
                }
                return contactsTable;
            }
            catch (Exception pException)
            {
                m_objLogFile.Fatal("GetContacts: Exception getting contacts for filter:" + strFilterExpn + "; Exception : " + pException.Message);
                contactsTable = null;
                return contactsTable;
            }
        }

        /// <summary>
        /// Escapes a value for use inside a LIKE pattern of a DataTable filter expression
        /// </summary>
        /// <param name="p_strValue"></param>
        /// <returns></returns>
        private static string EscapeLikeValue(string p_strValue)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char ch in p_strValue)
            {
                // Inside a LIKE pattern '*', '%', '[' and ']' are special, so each is wrapped in
                // brackets to stand for itself; a single quote is doubled so it stays inside the
                // quoted literal. E.g. "50%'s" becomes "50[%]''s".
                if (ch == '*' || ch == '%' || ch == '[' || ch == ']')
                    sb.Append('[').Append(ch).Append(']');
                else if (ch == '\'')
                    sb.Append("''");
                else
                    sb.Append(ch);
            }
            return sb.ToString();
        }


        /// <summary>
        /// Export contacts as Outlook legacy suggested contact list
        /// </summary>
        /// <returns></returns>
        public bool exportAsSuggCon()
        {
            try
            {
                // Sends the current scan's rows; an exception from the export is logged here and
                // returned as false.
                bool bRet = ExportDataTableAsSuggCon(m_objContactDataTable);
                m_objLogFile.Info("export : dataTable exported successfully as Suggested Contacts");
                return bRet;
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("Error : Exception exporting file  As Suggested Contacts");
                return false;
            }
        }

        /// <summary>
        /// Function to export DataTable to Suggested Contacts folder.
        /// </summary>
        /// <param name="f_objContactDataTable"></param>
        /// <returns></returns>
        public bool ExportDataTableAsSuggCon(DataTable f_objContactDataTable)
        {
            Redemption.RDOSession rdoSession = null;
            Redemption.RDOFolder suggFolder = null;
            Redemption.RDOStore rdoStore = null;
            Redemption.RDOContactItem rdoContactItem = null;

            Redemption.RDOItems Items = null;
            int pCnt;
            int percent;
            try
            {
             rdoSession = new Redemption.RDOSession();
            // Uses a Redemption RDOSession logged on with an empty profile name and opens the
            // Suggested Contacts folder of the default store; any failure here returns false
            // before a row is touched.
            rdoSession.Logon("", null, null, null, null, null);
            rdoStore = rdoSession.Stores.DefaultStore;
                suggFolder = rdoStore.GetDefaultFolder(Redemption.rdoDefaultFolders.olFolderSuggestedContacts);
                Items = suggFolder.Items;
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("Error : LogOn session class:NK2Scan, ExportDataTableAsSuggCon");
                return false;
            }
            pCnt = 0;
            percent = 0;

            foreach (DataRow dataRow in f_objContactDataTable.Rows)
            {
                try
                {
                    pCnt++;
                    // Progress counts every row, including rows skipped for having neither a
                    // display name nor an email, and is raised through updateProgress, not
                    // exportProgress.
                    percent = (pCnt * 100) / f_objContactDataTable.Rows.Count;
                    // A row is saved when it has a display name or an email; FullName and FileAs
                    // both take the display name, and the dropdown display name becomes
                    // Email1DisplayName.
                    if (dataRow["Display Name"].ToString() != "" || dataRow["Email Address"].ToString() != "")
                    {
                        rdoContactItem = Items.Add(suggFolder.DefaultItemType) as Redemption.RDOContactItem;
                       
                        rdoContactItem.FullName = dataRow["Display Name"].ToString();
                        rdoContactItem.FileAs = dataRow["Display Name"].ToString();
                        rdoContactItem.Email1Address = dataRow["Email Address"].ToString();
                        rdoContactItem.Email1DisplayName = dataRow["Dropdown Display Name"].ToString();
                        rdoContactItem.NickName = dataRow["Nick Name"].ToString();

                        // Each item is saved as soon as it is filled, so items saved before a
                        // failing row stay in the folder.
                        rdoContactItem.Save();
                    }
                    // Added the below NULL check for each function, to update the progress bar
                    if(updateProgress != null)
                        updateProgress(percent);
                }
                catch (Exception pException)
                {
                    m_objLogFile.Error("Error : Exporting data rows");
                    // The first failing row logs off and ends the export with false; the rows
                    // after it are not tried.
                    rdoSession.Logoff();
                    return false;
                }
            }
            // An empty table saves nothing, raises no progress and still returns true.
            rdoSession.Logoff();
            return true;
        }

        #endregion

        #region COMMON_READER_INTERFACE

        #region IReader methods
        public uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs)
        {
            throw new NotSupportedException();
        }
        public uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs)
        {
            throw new NotSupportedException();
        }
        public uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs)
        {
            throw new NotSupportedException();
        }
        public uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs)
        {
            throw new NotSupportedException();
        }
        public uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs)
        {
            throw new NotSupportedException();
        }

        public uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId)
        {
            throw new NotSupportedException();
        }
        public uint GetDistributionItemsList(GetParams p_objGetParams, DistributionListID[] p_objMailId)
        {

            throw new NotSupportedException();
        }

        /// <summary>
        /// To retrieve all contacts from NK2 file and bind to the contact object
        /// </summary>
        /// <param name="p_objGetParams"></param>
        /// <param name="p_objFolderIds"></param>
        /// <returns></returns>
        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            ContactItem objContactItem = null;
            uint uiItemCount = 0;
            // The passed folder ID is only marked as a contact folder; the contacts are linked to
            // m_objFolder, which Scan sets.
            p_objFolderIds.m_FolderType = (int)FolderType.cFolderContact;

            try
            {
                // Select() with no filter returns rows in table order, so a row's index here is
                // the contact ID that GetContact later parses back.
                DataRow[] Dt_row = m_objContactDataTable.Select();
                // The static m_intContactIndex serves as the loop variable because
                // ProcesscontactItem reads it to build strContactID; e.g. the third row gets ID
                // "2".
                for (m_intContactIndex = 0; m_intContactIndex < Dt_row.Length; m_intContactIndex++)
                {
                    objContactItem = ProcesscontactItem(Dt_row[m_intContactIndex]);
                    // m_objFolder is null until Scan runs; the resulting exception is caught
                    // below, and the count of contacts raised so far is returned.
                    objContactItem.Contact_ID.m_objFolderID = m_objFolder.m_objFolderID;
                    // DicItemInfo keeps the first nickname stored for an ID, so a repeated call
                    // adds nothing new.
                    if (!DicItemInfo.ContainsKey(objContactItem.Contact_ID.strContactID))
                    {
                        DicItemInfo.Add(objContactItem.Contact_ID.strContactID, Dt_row[m_intContactIndex]["Nick Name"].ToString());
                    }

                    if (eventContactFound != null)
                        eventContactFound(objContactItem);
                    uiItemCount++;
                }
                // The index is left at 0 after a full pass; an exception skips this reset.
                m_intContactIndex = 0;
            }
            catch (Exception pException)
            {
                m_objLogFile.Error("Error : class:NK2Scan GetFolderItems :" + pException.Message);
            }
            return uiItemCount;
        }
        public ContactItem GetContactItemFromSysContactId(ContactID p_objContactID)
        {
            ContactItem objContactItem = null;
            string strSysMsgItemID = null;


            try
            {
                strSysMsgItemID = p_objContactID.GetUniqueID();
            }
            catch (Exception pException)
            {
            }
            return objContactItem;
        }
        public JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID)
        {
            throw new NotSupportedException();
        }
        public NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID)
        {
            throw new NotSupportedException();
        }
        public TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID)
        {
            throw new NotSupportedException();
        }
        public ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID)
        {
            ContactItem objContactItem = null;
            DataRow[] Dt_row = m_objContactDataTable.Select();
            // strContactID must be the decimal row index that GetFolderItems gave out; non-numeric
            // text or an index past the last row throws, and nothing here catches it.
            int i = Convert.ToInt32(p_objContactID.strContactID);
            objContactItem = ProcesscontactItem(Dt_row[i]);
            // ProcesscontactItem built the ID from the static index, not from i, so the caller's
            // ID is put back.
            objContactItem.Contact_ID = p_objContactID;
            return objContactItem;
        }
        /// <summary>
        /// To read the content from the datatable for contact item  based on item data 
        /// </summary>
        /// <param name="dataRow"></param>
        /// <returns>Contact Item</returns>
        public ContactItem ProcesscontactItem(DataRow dataRow)
        {
            ContactItem objContactItem = null;
            try
            {
                objContactItem = new ContactItem();
                objContactItem.Contact_ID = new ContactID();
                // The ID comes from the static m_intContactIndex, so it names the right row only
                // when the caller has set that index to this row.
                objContactItem.Contact_ID.strContactID = m_intContactIndex.ToString();
                objContactItem.NickName = dataRow["Nick Name"].ToString();
                objContactItem.Email1Address = dataRow["Email Address"].ToString();
                // Columns map across by name: the scan's display name fills Email1DisplayName and
                // the dropdown display name fills FirstName.
                objContactItem.Email1DisplayName = dataRow["Display Name"].ToString();
                objContactItem.FirstName = dataRow["Dropdown Display Name"].ToString();
                objContactItem.ContactItemData = dataRow["ContactItemData"].ToString();
                string[] tmpStr = { " " };
                // FileAs and FullName take the nickname up to the first '@'; a nickname with no
                // '@' is used whole, and an empty one gives empty names.
                tmpStr = objContactItem.NickName.Split('@');
                if (tmpStr[0] != null)
                {
                    objContactItem.FileAs = tmpStr[0];
                    objContactItem.FullName = tmpStr[0];
                }
                else
                {
                    tmpStr = objContactItem.Email1DisplayName.Split('@');
                    if (tmpStr[0] != null)
                    {
                        objContactItem.FileAs = tmpStr[0];
                        objContactItem.FullName = tmpStr[0];
                    }
                }
                objContactItem.m_objIPMClassType = IPMClassType.cIPM_Contact;
            }
            catch (Exception pException)
            {
                // After an exception the partly filled item is returned, or null if construction
                // itself failed.
                m_objLogFile.Error("Error : class:NK2Scan ProcesscontactItem :" + pException.Message);
            }
            return objContactItem;
        }
        public AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID)
        {
            throw new NotSupportedException();
        }
        public DistListItem GetDistributionList(GetParams p_objGetParams, DistributionListID p_objDistributionListID)
        {

            throw new NotSupportedException();
        }
        public Mail GetMail(GetParams p_objGetParams, MailID p_objMailId)
        {
            throw new NotSupportedException();
        }

        public bool StopProcess()
        {
            // Sets the static flag, so scans on every instance stop before their next match;
            // always returns true.
            m_StopFlag = true;
            return m_StopFlag;
        }

        public void Reset()
        {
            // Must be called before a new scan that follows StopProcess, or ReadNK2File's second
            // pass ends at once and returns an empty table.
            m_bStopProcess = false;
            m_StopFlag = false;
        }

        public Guid GetReaderGuid()
        {
            throw new NotSupportedException();
        }
        public bool Scan(ScanParams p_objScanParams)
        {
            bool result = true;
            try
            {
                // The order matters: ReadNK2File fills the table and the match count,
                // RaiseMailBoxFoundEvent sets m_objMailbox, and ReadFolder needs both to build
                // m_objFolder. The scan parameters are not read.
                if (ReadNK2File(m_strSrcFilePath) == null)
                    return false;
                RaiseMailBoxFoundEvent();
                if (ReadFolder(m_strSrcFilePath))
                    result = true;
                else
                    result = false;
            }
            catch(Exception eObj)
            {
                m_objLogFile.Error("Error : class:NK2Scan Scan :" + eObj.Message);
                result = false;
            }
            return result;

        }

       

        protected void RaiseMailBoxFoundEvent()
        {
            string[] strTemp1 = m_strSrcFilePath.Split('\\', '/');
            string strNK2FileName = strTemp1[strTemp1.Length - 1];
            // The mailbox is named after the last path segment of the source file.
            m_objMailbox = new TORTEZA.SysMessagingItems.Mailbox();
            m_objMailbox.m_objMailboxID = new TORTEZA.SysMessagingItems.MailboxID();
            m_objMailbox.m_objMailboxID.m_strReaderID = m_ReaderGuid.ToString();
            // A new mailbox GUID is made on each call, so every call, including those from
            // GetAllMailBoxes, reports a different mailbox ID for the same file.
            m_objMailbox.m_objMailboxID.m_strMailboxID = Guid.NewGuid().ToString();
            m_objMailbox.m_strMailboxName = strNK2FileName;

            if (eGetMailbox != null)
                eGetMailbox(m_objMailbox);

        }

        /// <summary>
        /// To create a folder structure to store the messages
        /// </summary>
        /// <param name="folderPath"></param>  
        private bool ReadFolder(string folderPath)
        {
            string[] strTemp1 = folderPath.Split('\\', '/');
            string strNK2FileName = strTemp1[strTemp1.Length - 1];
            try
            {

                m_objFolder = new TORTEZA.SysMessagingItems.Folder();
                m_objFolder.m_objFolderID = new TORTEZA.SysMessagingItems.FolderID();
                // m_objMailbox must already be set; if it is null, the exception is swallowed and
                // false is returned with no folder event.
                m_objFolder.m_objFolderID.m_objMailboxId = m_objMailbox.m_objMailboxID;
                m_objFolder.m_objFolderID.m_strFolderID = Guid.NewGuid().ToString();
                m_objFolder.m_strFolderName = strNK2FileName;
                m_objFolder.m_folderPath = folderPath;
                m_objFolder.m_strMailboxName = m_objMailbox.m_strMailboxName;
                m_objFolder.m_FolderType = FolderType.cFolderContact;
                // The item count is the number of pattern matches, not the number of rows kept.
                m_objFolder.FolderItemCount = f_intTolCnt;
                RaiseFolderFoundEvent(m_objFolder);
                return true;

            }
            catch (Exception pException)
            {
                return false;
            }
        }
        private bool RaiseFolderFoundEvent(Folder f_objFolder)
        {
            if (eGetFolder != null)
                eGetFolder(f_objFolder);

            return true;
        }

        private string createMD5Hash(string input)
        {

            StringBuilder sb = new StringBuilder();
            try
            {
                // Use input string to calculate MD5 hash
                System.Security.Cryptography.MD5 md5 = System.Security.Cryptography.MD5.Create();
                // ASCII encoding turns each non-ASCII character into '?' before hashing, so
                // strings that differ only in such characters give the same hash.
                byte[] inputBytes = System.Text.Encoding.ASCII.GetBytes(input);
                byte[] hash = md5.ComputeHash(inputBytes);
                // Convert the byte array to hexadecimal string

                for (int i = 0; i < hash.Length; i++)
                {
                    // The result is 32 uppercase hex digits, or empty text if hashing failed.
                    sb.Append(hash[i].ToString("X2"));
                }
                inputBytes = null;
                hash = null;
            }
            catch (Exception pException)
            { }
            return sb.ToString();
        }
        #endregion

        public Mail GetMail(MailID p_objMailId)
        {
            throw new NotSupportedException();
        }

        public uint GetMailList(MailID[] p_objMailId)
        {
            throw new NotSupportedException();
        }

        public uint GetFolderItems(FolderID p_objFolderIds)
        {
            throw new NotSupportedException();
        }

        public Attachment GetAttachment(AttachmentID p_objAttachmentID)
        {
            throw new NotSupportedException();
        }

        public uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds)
        {
            throw new NotSupportedException();
        }

        public uint GetAllMailBoxes()
        {
            m_bStopProcess = false;
            uint uiItemCount = 0;

            try
            {

                // Raises one mailbox for the source file and counts it; m_objMailbox is replaced
                // on each call.
                RaiseMailBoxFoundEvent();
                uiItemCount++;

            }
            catch (Exception pException)
            {
            }
            return uiItemCount;
        }

        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            throw new NotSupportedException();
        }

        public string GetReaderSubType()
        {
            string strReaderType = null;
            try
            {
            }
            catch (Exception pException)
            {
                m_objLogFile.Fatal(pException.Message);
                m_objLogFile.Fatal(pException.StackTrace);
            }

            return strReaderType;
        }

        public bool Serialize(string p_strSerialiseFilePath)
        {
            bool bRet = false;
            try
            {
                // SerilizeData catches its own errors, so the caller sees failure as false rather
                // than as an exception.
                bRet = SerilizeData(p_strSerialiseFilePath);
            }
            catch (Exception pException)
            {
            }
            return bRet;
        }

        protected bool SerilizeData(string p_strSerilizeFilePath)
        {
            FileStream fileStream = null;
            BinaryFormatter binformatter = null;
            bool bRet = false;
            try
            {
                // FileMode.Create truncates an existing file, so a failure partway through leaves
                // an incomplete file where the old one was.
                fileStream = new FileStream(p_strSerilizeFilePath, FileMode.Create, FileAccess.Write);
                binformatter = new BinaryFormatter();

                // The write order is the read order in DeSerilizeData, which reads back the first
                // seven values; adding or reordering a value means changing both. m_objMailbox and
                // m_objFolder must exist here, so Scan has to run first.
                binformatter.Serialize(fileStream, m_MailReaderGuid);
                binformatter.Serialize(fileStream, DicItemInfo);
                binformatter.Serialize(fileStream, m_objContactDataTable);
                binformatter.Serialize(fileStream, strDestFolderPath);
                binformatter.Serialize(fileStream, m_objMailbox.m_objMailboxID);
                binformatter.Serialize(fileStream, m_StrFileName);
                binformatter.Serialize(fileStream, m_bStopProcess);
                binformatter.Serialize(fileStream, m_objFolder.FolderItemCount);
                SerializeFoldersWithNullGenericObjReferences(ref fileStream, ref binformatter);
                bRet = true;
            }
            catch (Exception pException)
            {
                m_objLogFile.Fatal(pException.Message);
                m_objLogFile.Fatal(pException.StackTrace);
            }
            finally
            {
                if (fileStream != null)
                {
                    fileStream.Close();
                    fileStream = null;
                }
            }

            return bRet;
        }

        private void SerializeFoldersWithNullGenericObjReferences(ref FileStream p_fileStream, ref BinaryFormatter p_binformatter)
        {
            
            int njCount = 0;
            // Builds one Folder per counted match, each carrying m_objFolder's folder ID, mailbox
            // name, parent ID and folder name.
            Folder[] objArrFolders = new Folder[m_objFolder.FolderItemCount];
            for (njCount = 0; njCount < m_objFolder.FolderItemCount; njCount++)
            {
                
                objArrFolders[njCount] = new Folder();
                objArrFolders[njCount] = new Folder(m_objFolder.m_objFolderID, m_objFolder.m_strMailboxName, m_objFolder.m_parentFolderID, m_objFolder.m_strFolderName);

            }
            // This array is the last object in the stream, and DeSerilizeData does not read it.
            p_binformatter.Serialize(p_fileStream, objArrFolders);
        }
        public void GetOffset(string id, out int startOffset, out int endOffset)
        {
            startOffset = 0;
            endOffset = 0;
            Offset offset;
            // id is the running key from RecoverContacts, e.g. "0" for the first accepted record;
            // its start is one past the count field's first byte and its end is the stream
            // position after the last property.
            m_ContactId_ContactOffset.TryGetValue(id, out offset);
            startOffset = offset.startOffset;
            endOffset = offset.endOffset;
        }

        public bool DeSerialize(string p_strDeSerialiseFilePath)
        {
            bool bRet = false;
            try
            {
                // IsDeSerialize is set whenever DeSerilizeData returns, whatever its result,
                // because that method catches its own errors.
                bRet = DeSerilizeData(p_strDeSerialiseFilePath);
                IsDeSerialize = true;
            }
            catch (Exception pException)
            {
            }
            return bRet;
        }

        /// <summary>
        /// To deserialize data from serialized object
        /// </summary>
        /// <param name="p_strDeSerilizeFilePath"></param>
        /// <returns></returns>
        protected bool DeSerilizeData(string p_strDeSerilizeFilePath)
        {
            FileStream fileStream = null;
            BinaryFormatter binformatter = null;
            bool bRet = false;
            try
            {

                fileStream = new FileStream(p_strDeSerilizeFilePath, FileMode.Open, FileAccess.Read);
                binformatter = new BinaryFormatter();
                // The binder limits what Deserialize may construct to the types listed in
                // ScanDataBinder; any other type raises SerializationException, which is logged
                // and gives false.
                binformatter.Binder = new ScanDataBinder();
                // Values must be read in exactly the order SerilizeData wrote them.
                m_MailReaderGuid = (Guid)binformatter.Deserialize(fileStream);
                DicItemInfo = (Dictionary<string, string>)binformatter.Deserialize(fileStream);
                m_objContactDataTable = (DataTable)binformatter.Deserialize(fileStream);
                strDestFolderPath = (String)binformatter.Deserialize(fileStream);
                // A new Mailbox is made when none exists so the saved mailbox ID has somewhere to
                // go; m_objFolder and the offset map are not restored.
                if (m_objMailbox == null)
                    m_objMailbox = new Mailbox();
                m_objMailbox.m_objMailboxID = (MailboxID)binformatter.Deserialize(fileStream);
                m_StrFileName = (String)binformatter.Deserialize(fileStream);
                m_bStopProcess = (bool)binformatter.Deserialize(fileStream);
                bRet = true;
            }
            catch (Exception pException)
            {
                m_objLogFile.Fatal(pException.Message);
                m_objLogFile.Fatal(pException.StackTrace);
            }
            finally
            {
                if (fileStream != null)
                    fileStream.Close();
            }
            return bRet;
        }

        /// <summary>
        /// Lets the deserializer make only the types that SerilizeData writes
        /// </summary>
        private sealed class ScanDataBinder : SerializationBinder
        {
            /// <summary>
            /// Holds the types SerilizeData writes plus those a Dictionary&lt;string, string&gt;
            /// brings into the stream, namely its default string comparer and its KeyValuePair
            /// entries.
            /// </summary>
            private static readonly Type[] m_objAllowedTypes = { typeof(Guid), typeof(bool), typeof(DataTable), typeof(Version),
                typeof(MailboxID), typeof(Dictionary<string, string>), EqualityComparer<string>.Default.GetType(), typeof(KeyValuePair<string, string>) };

            public override Type BindToType(string p_strAssemblyName, string p_strTypeName)
            {
                foreach (Type objType in m_objAllowedTypes)
                {
                    // Matching uses the full type name alone and ignores the assembly name; e.g.
                    // "System.Guid" maps to typeof(Guid).
                    if (objType.FullName == p_strTypeName)
                        return objType;
                }
                // Any other name stops deserialization with this exception.
                throw new SerializationException("Type not allowed in a saved scan: " + p_strTypeName);
            }
        }
        #endregion
    }
}
