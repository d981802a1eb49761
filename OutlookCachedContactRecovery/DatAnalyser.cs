/*
 * Parses a binary .dat contact cache into an in-memory table of contacts and serves them to an
 * IReader2 host as one mailbox holding one contact folder. Scan runs ReadDatFile first, which
 * walks the file as a series of four-byte tags. Each tag is followed by a payload of fixed or
 * length-prefixed size, and the tag that closes a record turns the fields gathered so far into a
 * table row. Scan then raises the mailbox and folder events, and GetFolderItems or GetContact
 * later rebuild ContactItem objects from the rows. GetFolderItems depends on the folder that Scan
 * creates, and m_intContactIndex and m_StopFlag are static, so all instances share them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data;
using System.Collections;
using TORTEZA.SysMessagingItems;
using TORTEZA.MailExaminerCommon;
using log4net;
using TORTEZA.Reader;
using TORTEZA.Reader.Reader2;
using TORTEZA;

namespace OutlookCachedContactRecovery
{
   
    /// <summary>
    /// Stateful and single-use in practice: the parse position, the gathered field values and the
    /// record counters all live in instance fields that ReadDatFile advances.
    /// </summary>
    public class DatAnalyser : IReader2
    {
        #region "Variable declaration"


        /// <summary>
        /// Each field holds the last value read for its tag and keeps it across later tags; only
        /// the five fields stored in the table are cleared when a record closes.
        /// </summary>
        private string Nickname = "";
        private string DisplayName = "";
        private string ReceipentsDisplayName = "";
        private string TransmittableDisplayName = "";
        private string AccountName = "";
        private string SMTPAddress = "";
        private string EntryId = "";
        private string ReceipentsEntryId = "";
        private string InstanceKey = "";
        private string SearchKey = "";
        private string RecordKey = "";
        private string EmailAddress = "";
        private string AdressType = "";
        private string DropdownDisplayName = "";
        private string Providers = "";
        private int ObjectType;
        private int MailboxEnabledUsers;
        private long RecordWeight;
        private int ReceipentType;
        private int RecipientTrackStatusRecall;
        private int RecipientTrackStatusResponse;
        private int RecipientTrackStatusRead;
        private int RecipientTrackStatusDelivery;
        private int InternetEncoding;
        private int ResourceState;
        private int TrackStatus;
        private int ReceipentFlag;
        private int ReceipentOrder;
        private int DisplayType;
        private bool SendRichInfo;
        /// <summary>
        /// Number of closing records seen, whether or not their row could be added; ReadFolder
        /// reports it as the folder's item count.
        /// </summary>
        private int f_intTolCnt = 0;
        /// <summary>
        /// Static loop index that GetFolderItems advances and ProcesscontactItem reads to number
        /// each contact, so it is shared by every instance.
        /// </summary>
        private static int m_intContactIndex = 0;

        private bool m_bStopProcess = false;
        /// <summary>
        /// One row per parsed record, created in the constructor and filled by ReadDatFile; the
        /// ContactItemData column holds the record's "start,end" byte offsets.
        /// </summary>
        public System.Data.DataTable m_objContactDataTable = null;

        private Dictionary<string, ArrayList> m_strFolderId_ArrayList_ContactId = new Dictionary<string, ArrayList>();
        /// <summary>
        /// Maps the record ordinal as a string ("0", "1", ...) to a copy of that record's start and
        /// end offsets.
        /// </summary>
        private Dictionary<string,object> m_ContactId_ContactOffset = new Dictionary<string,object>();
        /// <summary>
        /// Contact ID to nickname, filled by GetFolderItems; the first nickname for an ID is kept.
        /// </summary>
        public Dictionary<string, string> DicItemInfo=null;
        /// <summary>
        /// Static, so StopProcess on any instance halts the parse loop of every instance until
        /// Reset clears it.
        /// </summary>
        internal static bool m_StopFlag;

        public static ILog m_objLogFile = LogManager.GetLogger("DAT Reader");

        /// <summary>
        /// Set by ReadFolder during Scan; GetFolderItems reads its FolderID, so Scan must run
        /// first.
        /// </summary>
        private Folder m_objFolder = null;
        private Mailbox m_objMailbox = null;

        private Guid m_MailReaderGuid;
        #endregion "Variable declaration"

        #region "Public Properties"
        /// <summary>
        /// Gets and Sets the Reader Identification Guid
        /// </summary>
        public System.Guid m_ReaderGuid
        {
            get { return m_MailReaderGuid; }

            set { m_MailReaderGuid = value; }
        }

        /// <summary>
        /// Gets and Sets the Destination Folder Path
        /// </summary>
        public string m_strDestFolderPath
        {
            get { return strDestFolderPath; }

            set { strDestFolderPath = value; }
        }

        /// <summary>
        /// Backing fields for the path properties; the constructor sets both.
        /// </summary>
        private string strDestFolderPath=string.Empty;
        /// <summary>
        /// Gets and Sets the Source File Path
        /// </summary>
        public string m_strSrcFilePath
        {
            get { return strSrcFilePath; }

            set { strSrcFilePath = value; }
        }

        private string strSrcFilePath = string.Empty;
        /// <summary>
        /// Running count of bytes consumed, raised by the requested size of every read even when
        /// fewer bytes remain; the parse loop stops once it reaches the file length.
        /// </summary>
        private long CoveredBytes = 0;
        /// <summary>
        /// Length prefix of the current string or binary payload, as read by ReadString and
        /// ReadHex.
        /// </summary>
        private int SizeOfData=0;
        /// <summary>
        /// The current tag in BitConverter.ToString form, four upper-case hex pairs joined by
        /// dashes, used as the switch key.
        /// </summary>
        private string IDString = "";
        /// <summary>
        /// Scratch buffer for skipped bytes, tags and payloads; its contents are overwritten by
        /// each read.
        /// </summary>
        private byte [] data;
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for this class
        /// takes source file name with path
        /// destination file name with path
        /// and a string as key
        /// the throws exception if key is null or empty
        /// </summary>
        /// <param name="p_strSourcePath"></param>
        /// <param name="p_strDestFolderPath"></param>
        /// <param name="p_strKey"></param>
        public DatAnalyser(string p_strSourcePath, string p_strDestFolderPath, string p_strKey)
        {
            // The key must be non-empty or construction fails with ArgumentNullException.
            if (string.IsNullOrEmpty(p_strKey))
                throw new ArgumentNullException(p_strKey);
            
            // A fresh Guid per instance; Scan writes it into the mailbox ID as the reader ID.
            m_ReaderGuid = Guid.NewGuid();
            m_strSrcFilePath = p_strSourcePath;
            m_strDestFolderPath = p_strDestFolderPath;
            DicItemInfo = new Dictionary<string, string>();
            // The table has to exist before ReadDatFile adds rows to it.
            InitializeContactDataTable();
        }
        #endregion

        #region IReader2 implementation
        /// <summary>
        /// Event raised when ever a Calendar is scanned
        /// </summary>
        public event CalendarFound eventCalendarFound;

        /// <summary>
        /// Event raised when ever a contact is scanned
        /// </summary>
        public event ContactFound eventContactFound;

        /// <summary>
        /// Event raised when ever a task is scanned
        /// </summary>
        public event TaskFound eventTaskFound;

        /// <summary>
        /// Event raised when ever a note is scanned
        /// </summary>
        public event NoteFound eventNoteFound;

        /// <summary>
        /// Event raised when ever a Journal is scanned
        /// </summary>
        public event JournalFound eventJournalFound;

        public event DistributionListFound eventDistListFound;

        /// <summary>
        /// Raised once by Scan with a mailbox named after the source file.
        /// </summary>
        public event MailboxFound eGetMailbox;

        /// <summary>
        /// Raised once through RaiseFolderFoundEvent when ReadFolder builds the single contact
        /// folder.
        /// </summary>
        public event FolderFound eGetFolder;

        public event MailFound eGetMail;

        public event AttachmentFound eGetAttachment;

        public event UpdatePercentage eGetPercentage;

        public event FolderItemsCompletion eFolderItemsCompletion;


        /// <summary>
        ///To read all the contacts in the DAT file and insert it in a Datatable at one shot.And process the dat file and retreive the contacts after user selects a folder
        /// </summary>
        /// <param name="f_strNK2FilePath"></param>
        /// <returns></returns>
        public bool ReadDatFile(string f_strNK2FilePath)
        {
            // FileShare.None blocks other opens of the file while it is parsed; a missing or
            // locked file throws here, outside the try, and Scan catches that and returns false.
            BinaryReader f_reader = new BinaryReader(new FileStream(@f_strNK2FilePath, FileMode.Open, FileAccess.Read, System.IO.FileShare.None));
            byte[] content = f_reader.ReadBytes((int)f_reader.BaseStream.Length);
            string Hexa = BitConverter.ToString(content);
            Hexa = Hexa.Replace("-", "");
            
            FileInfo f1 = new FileInfo(f_strNK2FilePath);
            long FileSize = f1.Length;
            bool flag=false;
            int count = 0; Offset Offsets = new Offset();
            
            // ReadBytes above left the stream at the end, so the position is rewound before the
            // tag walk starts.
            f_reader.BaseStream.Position = 0;
            // The first 20 bytes are skipped and the tag at offset 20 is read; CoveredBytes is set
            // to match.
            data = f_reader.ReadBytes(20);
            data = f_reader.ReadBytes(4);
            CoveredBytes += 24;
            IDString = BitConverter.ToString(data);

            try
            {
                //Edited to Suit Outlook 2013 Inbuilt Personal folder contact checking and  daily activity folder.
                
                if (IDString == "1F-00-01-60")  
                {
                    flag = true;
                    bool bflag = true;
                    // Each pass handles one tag and its payload and then reads the next tag, until
                    // the byte count reaches the file size or a stop is requested.
                    while (FileSize > CoveredBytes && !m_StopFlag)
                    {
                        switch (IDString)
                        {
                            case "1F-00-01-60":
                                // A record's start offset is taken from its Nickname tag: the
                                // first record uses a fixed 17, and later ones use CoveredBytes -
                                // 7 (three bytes before that tag), but only once after the
                                // previous record closed, so a repeated Nickname tag does not move
                                // it.
                                if (count == 0)
                                {
                                    Offsets.startOffset = 17;
                                }
                                else if (bflag)
                                {
                                    Offsets.startOffset = (int)CoveredBytes - 7;
                                    bflag = false;
                                }
                                // String payload: 12 skipped bytes, a four-byte length, then
                                // UTF-16 text of that length.
                                ReadString(ref Nickname, f_reader); break;
                            case "1F-00-20-3A":
                                ReadString(ref TransmittableDisplayName, f_reader); break;
                            case "1F-00-01-30":
                                ReadString(ref DisplayName, f_reader); break;
                            case "1F-00-FE-39":
                                ReadString(ref SMTPAddress, f_reader); break;
                            case "1F-00-00-3A":
                                ReadString(ref AccountName, f_reader); break;
                            case "1F-00-02-30":
                                ReadString(ref AdressType, f_reader); break;
                            case "1F-00-03-30":
                                ReadString(ref EmailAddress, f_reader); break;
                            case "1F-00-03-60":
                                ReadString(ref DropdownDisplayName, f_reader); break;
                            case "1F-00-F6-5F":
                                ReadString(ref ReceipentsDisplayName, f_reader); break;
                            case "02-01-F9-0F":
                                // Binary payloads share the string layout but are stored as
                                // undashed hex text.
                                ReadHex(ref RecordKey, f_reader); break;
                            case "02-01-FF-0F":
                                ReadHex(ref EntryId, f_reader); break;
                            case "02-01-F7-5F":
                                ReadHex(ref ReceipentsEntryId, f_reader); break;
                            case "02-01-0B-30":
                                ReadHex(ref SearchKey, f_reader); break;
                            case "02-01-F6-0F":
                                ReadHex(ref InstanceKey, f_reader); break;
                            case "02-01-01-3D":
                                ReadHex(ref Providers, f_reader); break;
                            // Payload ignored; the 12 bytes are skipped so the next tag lines up.
                            case "0B-00-02-60":
                                data = f_reader.ReadBytes(12);
                                CoveredBytes += 12;
                                break;
                            case "03-00-05-39":
                                // Integer payload: 4 skipped bytes, an Int32, 4 more skipped
                                // bytes.
                                ReadInt(ref DisplayType, f_reader); break;
                            case "0A-00-00-39":
                            case "0A-00-05-39":
                            case "0A-00-0F-0E":
                            case "0A-00-40-3A":
                            case "0A-00-FE-0F":
                            case "0A-00-F9-0F":
                            case "0A-00-FF-39":
                            case "0A-00-FE-39":
                            case "0A-00-00-3A":
                                // These tags carry 12 bytes that are skipped without being stored.
                                data = f_reader.ReadBytes(12);
                                CoveredBytes += 12;
                                break;
                            case "03-00-FE-0F":
                                ReadInt(ref ObjectType, f_reader); break;
                            case "03-00-00-39":
                                ReadInt(ref MailboxEnabledUsers, f_reader); break;
                            case "03-00-15-0C":
                                ReadInt(ref ReceipentType, f_reader); break;
                            case "03-00-EB-5F":
                                ReadInt(ref RecipientTrackStatusRecall, f_reader); break;
                            case "03-00-EF-5F":
                                ReadInt(ref RecipientTrackStatusResponse, f_reader); break;
                            case "03-00-F2-5F":
                                ReadInt(ref RecipientTrackStatusRead, f_reader); break;
                            case "03-00-F5-5F":
                                ReadInt(ref RecipientTrackStatusDelivery, f_reader); break;
                            case "03-00-DE-5F":
                                ReadInt(ref ResourceState, f_reader); break;
                            case "03-00-71-3A":
                                ReadInt(ref InternetEncoding, f_reader); break;
                            case "03-00-FF-5F":
                                ReadInt(ref TrackStatus, f_reader); break;
                            case "03-00-FD-5F":
                                ReadInt(ref ReceipentFlag, f_reader); break;
                            case "03-00-DF-5F":
                                ReadInt(ref ReceipentOrder, f_reader); break;
                            // Twelve bytes in all: 4 skipped, one boolean byte, 7 skipped.
                            case "0B-00-40-3A":
                                data = f_reader.ReadBytes(4);
                                CoveredBytes += 4;
                                SendRichInfo = f_reader.ReadBoolean();
                                CoveredBytes += 1;
                                data = f_reader.ReadBytes(7);
                                CoveredBytes += 7;
                                break;

                            // Closing tag: its 16-byte payload is consumed, and then the gathered
                            // fields become one row.
                            case "03-00-04-60":
                                data = f_reader.ReadBytes(4);
                                CoveredBytes += 4;
                                RecordWeight = f_reader.ReadInt32();
                                CoveredBytes += 4;
                                data = f_reader.ReadBytes(8);
                                CoveredBytes += 8;
                                f_intTolCnt++;
                                System.Data.DataRow dataRow = m_objContactDataTable.NewRow();
                                // If the closing tag started at byte P, CoveredBytes is now P +
                                // 20, so the end offset is P + 16; with a start of 17 and an end
                                // of 120 the row stores "17,120".
                                Offsets.endOffset = (int)CoveredBytes - 4;
                                String str = Offsets.startOffset.ToString() + ","+ Offsets.endOffset.ToString();
                                // Re-arms the start-offset capture for the next record's Nickname
                                // tag.
                                bflag = true;
                                // A copy is stored because Offsets is reused and overwritten by
                                // later records.
                                m_ContactId_ContactOffset.Add(count.ToString(), new Offset(Offsets));
                                count++;
                                dataRow["ContactItemData"] = str;
                                dataRow["Entry Id"] = EntryId;
                                dataRow["Display Name"] = DisplayName;
                                dataRow["Nick Name"] = Nickname;
                                dataRow["Email Address"] = EmailAddress;
                                dataRow["Dropdown Display Name"] = DropdownDisplayName;
                                // A row that fails to add is dropped, while count and the offset
                                // map still advance for it.
                                try { m_objContactDataTable.Rows.Add(dataRow); }
                                catch (Exception expVariable) { };
                                // Clearing these five keeps a later record that lacks one of them
                                // from inheriting the previous contact's value.
                                EntryId = DisplayName = Nickname = EmailAddress = DropdownDisplayName = "";

                                break;
                            // An unknown tag consumes only its own four bytes, so the next four
                            // bytes are read as a tag.
                            default: break;
                        }
                        // The next tag is read after every case, including unknown ones; at the
                        // end of the file ReadBytes returns fewer bytes and the loop condition
                        // ends the walk.
                        data = f_reader.ReadBytes(4);
                        CoveredBytes += 4;
                        IDString = BitConverter.ToString(data);

                    }

                }
                else
                {
                    // The file is tried with the first tag at offset 24.
                    data = f_reader.ReadBytes(4);
                    CoveredBytes += 4;
                    IDString = BitConverter.ToString(data);
                    if (IDString == "1F-00-01-60")
                    {
                        flag = true;
                        bool bflag = true;
                    // Same dispatch as the loop above; only the first record's fixed start offset
                    // differs.
                    while (FileSize > CoveredBytes && !m_StopFlag)
                    {
                        switch (IDString)
                        {
                            case "1F-00-01-60":
                                if (count == 0)
                                {
                                    // 21 is four more than the 17 used above, matching the extra
                                    // four-byte read before this branch.
                                    Offsets.startOffset = 21;
                                }
                                else if (bflag)
                                {
                                    Offsets.startOffset = (int)CoveredBytes - 7;
                                    bflag = false;
                                }
                                ReadString(ref Nickname, f_reader); break;
                            case "1F-00-20-3A":
                                ReadString(ref TransmittableDisplayName, f_reader); break;
                            case "1F-00-01-30":
                                ReadString(ref DisplayName, f_reader); break;
                            case "1F-00-FE-39":
                                ReadString(ref SMTPAddress, f_reader); break;
                            case "1F-00-00-3A":
                                ReadString(ref AccountName, f_reader); break;
                            case "1F-00-02-30":
                                ReadString(ref AdressType, f_reader); break;
                            case "1F-00-03-30":
                                ReadString(ref EmailAddress, f_reader); break;
                            case "1F-00-03-60":
                                ReadString(ref DropdownDisplayName, f_reader); break;
                            case "1F-00-F6-5F":
                                ReadString(ref ReceipentsDisplayName, f_reader); break;
                            case "02-01-F9-0F":
                                ReadHex(ref RecordKey, f_reader); break;
                            case "02-01-FF-0F":
                                ReadHex(ref EntryId, f_reader); break;
                            case "02-01-F7-5F":
                                ReadHex(ref ReceipentsEntryId, f_reader); break;
                            case "02-01-0B-30":
                                ReadHex(ref SearchKey, f_reader); break;
                            case "02-01-F6-0F":
                                ReadHex(ref InstanceKey, f_reader); break;
                            case "02-01-01-3D":
                                ReadHex(ref Providers, f_reader); break;
                            case "0B-00-02-60":
                                data = f_reader.ReadBytes(12);
                                CoveredBytes += 12;
                                break;
                            case "03-00-05-39":
                                ReadInt(ref DisplayType, f_reader); break;
                            case "0A-00-00-39":
                            case "0A-00-05-39":
                            case "0A-00-0F-0E":
                            case "0A-00-40-3A":
                            case "0A-00-FE-0F":
                            case "0A-00-F9-0F":
                            case "0A-00-FF-39":
                            case "0A-00-FE-39":
                            case "0A-00-00-3A":
                                data = f_reader.ReadBytes(12);
                                CoveredBytes += 12;
                                break;
                            case "03-00-FE-0F":
                                ReadInt(ref ObjectType, f_reader); break;
                            case "03-00-00-39":
                                ReadInt(ref MailboxEnabledUsers, f_reader); break;
                            case "03-00-15-0C":
                                ReadInt(ref ReceipentType, f_reader); break;
                            case "03-00-EB-5F":
                                ReadInt(ref RecipientTrackStatusRecall, f_reader); break;
                            case "03-00-EF-5F":
                                ReadInt(ref RecipientTrackStatusResponse, f_reader); break;
                            case "03-00-F2-5F":
                                ReadInt(ref RecipientTrackStatusRead, f_reader); break;
                            case "03-00-F5-5F":
                                ReadInt(ref RecipientTrackStatusDelivery, f_reader); break;
                            case "03-00-DE-5F":
                                ReadInt(ref ResourceState, f_reader); break;
                            case "03-00-71-3A":
                                ReadInt(ref InternetEncoding, f_reader); break;
                            case "03-00-FF-5F":
                                ReadInt(ref TrackStatus, f_reader); break;
                            case "03-00-FD-5F":
                                ReadInt(ref ReceipentFlag, f_reader); break;
                            case "03-00-DF-5F":
                                ReadInt(ref ReceipentOrder, f_reader); break;
                            case "0B-00-40-3A":
                                data = f_reader.ReadBytes(4);
                                CoveredBytes += 4;
                                SendRichInfo = f_reader.ReadBoolean();
                                CoveredBytes += 1;
                                data = f_reader.ReadBytes(7);
                                CoveredBytes += 7;
                                break;

                            case "03-00-04-60":
                                data = f_reader.ReadBytes(4);
                                CoveredBytes += 4;
                                RecordWeight = f_reader.ReadInt32();
                                CoveredBytes += 4;
                                data = f_reader.ReadBytes(8);
                                CoveredBytes += 8;
                                f_intTolCnt++;
                                System.Data.DataRow dataRow = m_objContactDataTable.NewRow();
                                Offsets.endOffset = (int)CoveredBytes - 4;
                                String str = Offsets.startOffset.ToString() + "," + Offsets.endOffset.ToString();
                                bflag = true;
                                m_ContactId_ContactOffset.Add(count.ToString(), new Offset(Offsets));
                                count++;
                                dataRow["ContactItemData"] = str;
                                dataRow["Entry Id"] = EntryId;
                                dataRow["Display Name"] = DisplayName;
                                dataRow["Nick Name"] = Nickname;
                                dataRow["Email Address"] = EmailAddress;
                                dataRow["Dropdown Display Name"] = DropdownDisplayName;
                                try { m_objContactDataTable.Rows.Add(dataRow); }
                                catch (Exception expVariable) { };
                                EntryId = DisplayName = Nickname = EmailAddress = DropdownDisplayName = "";

                                break;
                            default: break;
                        }
                        data = f_reader.ReadBytes(4);
                        CoveredBytes += 4;
                        IDString = BitConverter.ToString(data);

                    }
                }
                    else
                    {
                        // Neither offset held the starting tag, so nothing was parsed and the
                        // table stays empty.
                        flag = false;
                    }

                }
                
                // Reset so that ordinals start again at 0 on a later parse.
                count = 0;
                f_reader.Close();
                
                // True when a starting tag was found, whether or not any record closed.
                return flag;
            }
            catch (Exception exp)
            {
                // A short final payload makes ReadInt32 throw at the end of the stream; the reader
                // is closed and rows added before the failure stay in the table.
                f_reader.Close();
                m_objLogFile.Error("Error : class:DATScan ReadDatFile :" + exp.Message);
                // Still true if parsing had started, so Scan continues with the rows that were
                // read.
                return flag;
            }
        }
        
        /// <summary>
        /// To Read string values from the dat file
        /// </summary>
        /// <param name="info"></param>
        /// <param name="f_reader"></param>
        public void ReadString(ref string info,BinaryReader f_reader)
        {
            // Consumes 16 + SizeOfData bytes after the tag: 12 skipped, the length, then the text
            // decoded as UTF-16 little-endian.
            data = f_reader.ReadBytes(12);
            CoveredBytes += 12;
            SizeOfData = f_reader.ReadInt32();
            // Counted before the read, so a length larger than the bytes left still moves
            // CoveredBytes past the file size and ends the walk.
            CoveredBytes += (SizeOfData + 4);
            data = f_reader.ReadBytes(SizeOfData);
            info = (new UnicodeEncoding()).GetString(data); 
        }
        
        /// <summary>
        ///To read integer values from the dat file 
        /// </summary>
        /// <param name="Info"></param>
        /// <param name="f_reader"></param>
        public void ReadInt(ref int Info, BinaryReader f_reader)
        {
            data = f_reader.ReadBytes(4);
            CoveredBytes += 4;
            Info = f_reader.ReadInt32();
            CoveredBytes += 4;
            data = f_reader.ReadBytes(4);
            CoveredBytes += 4;
        }
        
        /// <summary>
        /// To read hex values from the dat file
        /// </summary>
        /// <param name="f_reader"></param>
        public void ReadHex(ref string Info, BinaryReader f_reader)
        {
            data = f_reader.ReadBytes(12);
            CoveredBytes += 12;
            SizeOfData = f_reader.ReadInt32();
            CoveredBytes += (SizeOfData+4);
            data = f_reader.ReadBytes(SizeOfData);
            Info = BitConverter.ToString(data);
            Info = Info.Replace("-", ""); 
        }   
        
        /// <summary>
        /// adding columns for a data table which contains contacts
        /// </summary>
        private void InitializeContactDataTable()
        {
            // Six string columns; ProcesscontactItem reads them back by these exact names.
            m_objContactDataTable = new System.Data.DataTable();
            m_objContactDataTable.Columns.Add("Entry Id");
            m_objContactDataTable.Columns.Add("Display Name");
            m_objContactDataTable.Columns.Add("Email Address");
            m_objContactDataTable.Columns.Add("Nick Name");
            m_objContactDataTable.Columns.Add("ContactItemData");
            m_objContactDataTable.Columns.Add("Dropdown Display Name");
        }
        
        #endregion


        /// <summary>
        /// Throws NotSupportedException; contacts are served through GetFolderItems and GetContact
        /// instead.
        /// </summary>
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
        /// Raises eventContactFound for every table row and returns how many were raised; an
        /// exception stops the loop, is logged, and the count reached so far is returned.
        /// </summary>
        public uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds)
        {
            ArrayList l_objContactId = null;
            ContactItem contact=null;
            AppointmentItem appt=null;
            uint fldrItemcount = 0;
            String methodName = "GetFolderItems";
            // The caller's FolderID is marked as a contact folder before any rows are read.
            p_objFolderIds.m_FolderType = (int)FolderType.ADR_FOLDER_C; 
            try
            {
                DataRow[] dritems = m_objContactDataTable.Select();
                
                // The static index drives the loop because ProcesscontactItem uses its value as
                // each contact's ID, so IDs equal row positions.
                for (m_intContactIndex = 0; m_intContactIndex < dritems.Length; m_intContactIndex++)
                {
                        contact = ProcesscontactItem(dritems[m_intContactIndex]);
                        // Relies on m_objFolder from Scan; without it this throws on the first row
                        // and the method returns 0.
                        contact.Contact_ID.m_objFolderID = m_objFolder.m_objFolderID;
                        // Only the first nickname per ID is kept.
                        if (!DicItemInfo.ContainsKey(contact.Contact_ID.strContactID))
                        {
                            DicItemInfo.Add(contact.Contact_ID.strContactID, dritems[m_intContactIndex]["Nick Name"].ToString());
                        }
                        if (eventContactFound != null)
                            eventContactFound(contact);
                        fldrItemcount++;
                }
                // Reset so that a later ProcesscontactItem call outside this loop numbers from 0.
                m_intContactIndex = 0;
            }
            catch (Exception expVariable)
            {
                m_objLogFile.Error("Error : class:DATScan " + methodName + " :" + expVariable.Message);
            }

                return fldrItemcount;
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

        /// <summary>
        /// The contact ID is the row position given out by GetFolderItems; a non-numeric ID makes
        /// Convert throw, and an ID past the last row throws IndexOutOfRangeException.
        /// </summary>
        public ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID)
        {
            ContactItem contact = null;
            System.Data.DataRow[] drItems = m_objContactDataTable.Select();
            int i = System.Convert.ToInt32(p_objContactID.strContactID);
                contact = ProcesscontactItem(drItems[i]);

            // Replaces the ID that ProcesscontactItem built from the static index with the
            // caller's own ID object.
            contact.Contact_ID = p_objContactID;

            return contact;
        }

        /// <summary>
        /// To return ContactItems objects
        /// </summary>
        /// <returns></returns>
        public ContactItem ProcesscontactItem(DataRow dataRow)
        {
            ContactItem item = null;
            try
            {
                item = new ContactItem();
                item.Contact_ID = new ContactID();
                // Uses the current static index, which is only meaningful inside the
                // GetFolderItems loop.
                item.Contact_ID.strContactID = m_intContactIndex.ToString();
                item.NickName = dataRow["Nick Name"].ToString();
                item.Email1Address = dataRow["Email Address"].ToString();
                item.Email1DisplayName = dataRow["Display Name"].ToString();
                item.ContactItemData = dataRow["ContactItemData"].ToString();
                // FirstName takes the Dropdown Display Name column.
                item.FirstName = dataRow["Dropdown Display Name"].ToString();
                // FileAs and FullName get the nickname up to its first '@', or the whole nickname
                // when it has no '@'; an empty nickname gives an empty name.
                String[] fileas = item.NickName.Split(new char[] { '@' });
                item.FileAs = fileas[0];
                item.FullName = fileas[0];
                #region Assign_Item_Type
                item.m_objIPMClassType = IPMClassType.DAT_CONTACT;
                #endregion Assign_Item_Type
            }
            catch (Exception expVar)
            {
                m_objLogFile.Error("Error : class:DATScan ProcesscontactItem :" + expVar.Message);
            }
            return item;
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

        /// <summary>
        /// Sets the static stop flag that the parse loops check before each tag and returns true.
        /// </summary>
        public bool StopProcess()
        {
            m_StopFlag = true;
            return m_StopFlag;
        }
        /// <summary>
        /// Clears both stop flags so that a later parse can run to the end.
        /// </summary>
        public void Reset()
        {
            m_bStopProcess = false;
            m_StopFlag = false;
        }

        /// <summary>
        /// Throws NotSupportedException; the Guid is available through m_ReaderGuid.
        /// </summary>
        public Guid GetReaderGuid()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// The order matters: the file is parsed first so that the item count is known, the mailbox
        /// is built and announced next, and then ReadFolder builds the folder that refers to it.
        /// </summary>
        public bool Scan(ScanParams p_objScanParams)
        {
            bool flag = true;
            try
            {
                // A file with no starting tag, or one that cannot be opened, ends the scan before
                // any event is raised.
                if (!ReadDatFile(m_strSrcFilePath))
                    return false;
                // The mailbox is named after the last path segment, splitting on both slash kinds;
                // "dir\\box.dat" gives "box.dat".
                String[] dirPath = m_strSrcFilePath.Split(new char[] { '\\', '/' });
                String folderpath = dirPath[(dirPath.Length) - 1];
                m_objMailbox = new Mailbox();
                m_objMailbox.m_objMailboxID = new MailboxID();
                m_objMailbox.m_objMailboxID.m_strReaderID = this.m_ReaderGuid.ToString();
                // A fresh mailbox ID is generated on each scan.
                m_objMailbox.m_objMailboxID.m_strMailboxID = Guid.NewGuid().ToString();
                m_objMailbox.m_strMailboxName = folderpath;
                if (eGetMailbox != null)
                    eGetMailbox(m_objMailbox);


                // ReadFolder's result becomes the scan result.
                if (ReadFolder(m_strSrcFilePath))
                    flag = true;
                else
                    flag = false;
            }
            catch (Exception exp)
            {
                m_objLogFile.Error("Error : class:DATScan Scan :" + exp.Message);
                flag = false;
            }
            return flag;
        }

        /// <summary>
        /// Reads the contact information including the name 
        /// </summary>
        private bool ReadFolder(string folderPath)
        {
            FolderID l_objFolderid = null;
            String[] dirPath = folderPath.Split(new char[] { '\\', '/' });
            // The folder takes the same file-name segment as the mailbox, and the full path as
            // m_folderPath.
            String folderpath=dirPath[(dirPath.Length) - 1];
            try
            {
                m_objFolder = new Folder();
                m_objFolder.m_objFolderID = new FolderID();
                m_objFolder.m_objFolderID.m_objMailboxId = m_objMailbox.m_objMailboxID;
                m_objFolder.m_objFolderID.m_strFolderID = Guid.NewGuid().ToString();
                m_objFolder.m_strFolderName = folderpath;
                m_objFolder.m_folderPath = folderPath;
                m_objFolder.m_strMailboxName = m_objMailbox.m_strMailboxName;
                m_objFolder.m_FolderType = FolderType.ADR_FOLDER_C;
                // The count of closed records from the last parse, including any whose row add
                // failed.
                m_objFolder.FolderItemCount = f_intTolCnt;
                RaiseFolderFoundEvent(m_objFolder);
                return true;
            }
            catch (Exception exp)
            {
                return false;
            }
        }
        /// <summary>
        /// Raises eGetFolder when anyone subscribes; it always returns true.
        /// </summary>
        private bool RaiseFolderFoundEvent(Folder f_objFolder)
        {
            if (eGetFolder != null)
                eGetFolder(f_objFolder);
            return true;
        }

        /// <summary>
        /// This overload and the remaining IReader2 members below throw NotSupportedException.
        /// </summary>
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
            throw new NotSupportedException();
        }

        public uint GetAllFolders(MailboxID p_objMailBoxId)
        {
            throw new NotSupportedException();
        }

        public string GetReaderSubType()
        {
            throw new NotSupportedException();
        }

        public bool Serialize(string p_strSerialiseFilePath)
        {
            throw new NotSupportedException();
        }

        public bool DeSerialize(string p_strDeSerialiseFilePath)
        {
            throw new NotSupportedException();
        }
    }
}
