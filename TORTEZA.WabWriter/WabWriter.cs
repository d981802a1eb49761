/*
 * Exports contact items into a single WAB address-book file through the WABLib COM wrapper, acting
 * as an IWriter. AddFolder must run first: its first successful call creates the destination
 * folder if needed, picks a timestamped file name that does not exist yet, and creates that file
 * empty, and later calls change nothing. AddItem then opens that file for each contact. It fills
 * in a missing name or e-mail address with a numbered placeholder, makes the address and name
 * unique within the file, creates the entry, copies the contact's fields onto it, and closes the
 * file and releases the COM object. The placeholder counters live on the instance, so their
 * numbering runs across every item given to one writer.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using WABLib;
using TORTEZA.SysMessagingItems;
using TORTEZA.Writer;

namespace TORTEZA.WabWriter
{
    internal class WabWriter : IWriter
    {

        #region Private Member Variables

        /// <summary>
        /// Identity of this writer, fixed at construction and returned by GetWriterID; each
        /// instance gets a fresh one.
        /// </summary>
        Guid m_guid;
        /// <summary>
        /// Folder given to the constructor; AddFolder creates it if it does not exist.
        /// </summary>
        private string m_DestinationFolderPath=null;
        /// <summary>
        /// Full path of the .wab file that every AddItem call opens; it stays null until AddFolder
        /// reaches the file-naming step.
        /// </summary>
        private string m_DestinationFilePath=null;
        
        /// <summary>
        /// Set only after the file has been created. Once it is true, later AddFolder calls keep
        /// the same file. A failed attempt leaves it false, so the next call tries again.
        /// </summary>
        private bool m_FolderAdded = false;
        /// <summary>
        /// Last number used for an 'UnknownE-mail' placeholder address. It is incremented before
        /// use, so the first placeholder is 'UnknownE-mail1'. AddItem gives the number back when no
        /// entry was added.
        /// </summary>
        private int Emailcounter = 0;
        /// <summary>
        /// Same scheme as Emailcounter, used for 'UnknownName' placeholder names.
        /// </summary>
        private int NameCounter = 0;
        #endregion
        /// <summary>
        /// constructor : Assigns the guid to writer and stores the destination folder
        /// </summary>
        /// <param name="p_DestinationFolderPath">path to destination location</param>
        public WabWriter(string p_DestinationFolderPath)
        {
            m_guid = Guid.NewGuid();
            // The folder is only stored here; nothing touches the disk until AddFolder runs.
            m_DestinationFolderPath = p_DestinationFolderPath;
        }
        #region Event Declaration
        public event ExportDriveFull OnExportDriveFull;

        public event ExportFailure OnExportFailure;

        public event ExportSuccess OnExportSuccess;

        public event ExportFileNameChanged onExportFileNameChanged;

        #endregion Event Declaration

        #region IWriter Interface Members

        public bool DiskFullContinue
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// creates a new wab file in the destination folder.
        /// contacts are stored in the form of wab file
        /// </summary>
        /// <param name="p_objFolder">source folder</param>
        /// <returns>always true</returns>
        public bool AddFolder(Folder p_objFolder)
        {
            bool ReturnValue = false;
            try
            {
                // Only the first successful call does any work, so the whole export goes into one
                // file whatever folder is passed later.
                if(!m_FolderAdded)
                {
                    // CreateDirectory also makes any missing parent folders; a failure here lands
                    // in the outer catch and is logged.
                    if (!Directory.Exists(m_DestinationFolderPath))
                    {
                        Directory.CreateDirectory(m_DestinationFolderPath);

                    }
                    try
                    {
                        // hh is the 12-hour clock, so runs twelve hours apart at the same clock
                        // reading produce the same stamp; the suffix loop below keeps their files
                        // apart. The format already uses hyphens inside the date and the time, and
                        // replacing the single space joins the two with one more hyphen, so the
                        // name contains no spaces.
                        string strTimeStamp = DateTime.Now.ToString("dd-MM-yyyy hh-mm-ss");
                        strTimeStamp = strTimeStamp.Replace(" ", "-");
                        m_DestinationFilePath = Path.Combine(m_DestinationFolderPath, "OutlookContacts-" + strTimeStamp + ".wab");
                        FileStream objFileStream;
                        // When the plain name is taken, the loop probes 'name(1).wab',
                        // 'name(2).wab' and so on until it finds a free name.
                        if (File.Exists(m_DestinationFilePath))
                        {
                            int counter = 1;
                            while (File.Exists(Path.Combine(m_DestinationFolderPath, "OutlookContacts-" + strTimeStamp + "(" + counter++ + ").wab"))) ;
                            // The post-increment in the probe loop leaves counter one past the
                            // free number, so it is stepped back here. For example, say the plain
                            // name and '(1)' exist. Probing '(1)' finds a file and leaves counter
                            // at 2. Probing '(2)' finds nothing and leaves counter at 3, ending
                            // the loop. Subtracting one gives 2, so the file becomes '...(2).wab'.
                            m_DestinationFilePath = Path.Combine(m_DestinationFolderPath, "OutlookContacts-" + strTimeStamp + "(" + (counter -= 1) + ").wab");

                        }
                        // File.Create makes an empty file and returns an open stream. Closing the
                        // stream at once releases the handle, so later opens of the file are not
                        // blocked by it.
                        objFileStream = File.Create(m_DestinationFilePath);
                        if (objFileStream != null)
                            objFileStream.Close();
                        objFileStream = null;
                        ReturnValue = true;
                        m_FolderAdded = true;
                    }
                    catch (Exception exc)
                    {
                        // Naming or creation failures are logged here and leave m_FolderAdded
                        // false.
                        ReturnValue = false;
                        MessageClass.ObjLogger.Error("WabWriter->AddFolder :: " + exc.Message);
                        MessageClass.ObjLogger.Error("WabWriter->AddFolder :: " + exc.StackTrace);
                    }
                }
            }
            catch (Exception exc)
            {
                MessageClass.ObjLogger.Error("WabWriter->AddFolder :: " + exc.Message);
                MessageClass.ObjLogger.Error("WabWriter->AddFolder :: " + exc.StackTrace);
            }
            return true;
        }

        public bool AddFolderItems(Folder p_objFolder, CreateParams[] p_objParams)
        {
            throw new NotImplementedException();
           
        }

        public bool AddFolderItems(Folder p_objFolder, GenericMessageItem[] p_objItems)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Writes one contact as a new entry in the file chosen by AddFolder, opening and closing
        /// the file on every call. It returns false for a non-contact item, when Open returns 0, or
        /// when creating the entry throws. Once the entry is created the result is true, even if
        /// copying the fields later throws, since that failure is only logged.
        /// </summary>
        public bool AddItem(Folder p_objFolder, CreateParams p_objParams)
        {
            // Created only for contact items and released after the fields are copied.
            wjwabClass objWAB = null;
            bool returnValue = false;
            try
            {
                // Items of any other type are skipped, and the result is false.
                if (p_objParams.objGenericMsgItem is ContactItem)
                {
                    objWAB = new wjwabClass();
                    // Open returning 0 is treated as failure; the path and the contact's FileAs
                    // are logged and nothing is written.
                    if (objWAB.Open(m_DestinationFilePath) == 0) // pass the path of your wab file
                    {
                        MessageClass.ObjLogger.Error("" + m_DestinationFilePath);
                        MessageClass.ObjLogger.Error("File Openning Fail." + (p_objParams.objGenericMsgItem as ContactItem).FileAs);
                        returnValue = false;
                    }
                    else
                    {
                        // Entry count before anything is added. It is compared with the count
                        // after the fields are written, to tell whether this call really added an
                        // entry.
                        Int16 CountBefore = objWAB.GetCount();
                        // ContactItem is used with 'as', so it is a reference type. The
                        // placeholder and suffixed addresses written to Email1Address below
                        // therefore change the caller's item too.
                        ContactItem objContact = (p_objParams.objGenericMsgItem as ContactItem);
                        // name starts as one space, and each part is appended after its own
                        // leading space. So FirstName 'Ann' and LastName 'Lee' give ' Ann Lee',
                        // with the leading space kept. A name still equal to ' ' means none of the
                        // three parts was present.
                        string name = " ";
                        if (!string.IsNullOrEmpty(objContact.FirstName))
                        {
                            name = name + objContact.FirstName;
                        }
                        if (!string.IsNullOrEmpty(objContact.MiddleName))
                        {
                            name = name + " " + objContact.MiddleName;
                        }
                        if (!string.IsNullOrEmpty(objContact.LastName))
                        {
                            name = name + " " + objContact.LastName;
                        }
                        // With no name parts, the name falls back to FileAs, which may itself be
                        // null or empty.
                        if (name == " ")
                        {
                            name =  objContact.FileAs;
                            
                        }
                        // A contact with no primary address gets a numbered placeholder, because
                        // the address is used below both to look up duplicates and to create the
                        // entry.
                        if (string.IsNullOrEmpty(objContact.Email1Address))
                        {
                            objContact.Email1Address = "UnknownE-mail" + ++Emailcounter;

                        }
                        // IsNullOrWhiteSpace also catches a null or blank FileAs from the fallback
                        // above, and a name built only from whitespace parts.
                        if (string.IsNullOrWhiteSpace(name))
                        {
                            name = "UnknownName" + ++NameCounter;

                        }

                        // Duplicate addresses are looked for only when the file already has
                        // entries.
                        if (objWAB.GetCount() > 0)
                        {
                            // SelectByEmail returning 1 is taken to mean the address is already in
                            // the file. The pre-increment loop then tries '(1)', '(2)' and so on,
                            // and keeps the first suffix that is not found. For example, if 'abc'
                            // and 'abc(1)' are found and 'abc(2)' is not, counter ends at 2 and
                            // the address becomes 'abc(2)'.
                            if (objWAB.SelectByEmail(objContact.Email1Address.ToString()) == 1)
                            {

                                int counter = 0;
                                while (objWAB.SelectByEmail(objContact.Email1Address.ToString() + "(" + ++counter + ")") == 1)
                                    ;
                                objContact.Email1Address = objContact.Email1Address.ToString() + "(" + counter + ")";
                            }

                        }
                        try
                        {
                            // CreateNew returning 0 is treated as a refusal. The name is then
                            // retried as 'name(1)', 'name(2)' and so on, with the same address,
                            // until a call returns nonzero.
                            if (objWAB.CreateNew(name, objContact.Email1Address.ToString()) == 0)
                            {
                                int counter = 0;
                                while (objWAB.CreateNew(name + "(" + ++counter + ")", objContact.Email1Address.ToString()) == 0)
                                {
                                    returnValue = true;
                                }
                            }

                        }
                        catch (Exception ex)
                        {
                            // A throw while creating the entry closes the file and ends the call
                            // with false before any field is written.
                            MessageClass.ObjLogger.Error("WabWriter->AddItem :: create contact" + ex.Message);
                            objWAB.Close();
                            return false;
                        }
                        // From here the item counts as exported; exceptions while copying fields
                        // are logged by the catch below and do not change this result.
                        returnValue = true;
                        try
                        {

                            // Each optional string field is copied only when it is non-empty,
                            // under the WAB key named in the call. Some keys differ from the
                            // contact property, such as LastName to Surname, MobileTelephoneNumber
                            // to CellPhone and BusinessHomePage to CompanyURL.
                            if (!string.IsNullOrEmpty(objContact.FirstName))
                            {
                                objWAB.SetValue("FirstName", objContact.FirstName.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.MiddleName))
                            {
                                objWAB.SetValue("MiddleName", objContact.MiddleName.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.LastName))
                            {
                                objWAB.SetValue("Surname", objContact.LastName.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.NickName))
                            {
                                objWAB.SetValue("NickName", objContact.NickName.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.FileAs))
                            {
                                // The value written under DisplayName is FileAs, not the built
                                // name that was passed to CreateNew.
                                objWAB.SetValue("DisplayName", objContact.FileAs.ToString());
                            }
                            Int16 CountLater;
                            if (!string.IsNullOrEmpty(objContact.CompanyName))
                            {
                                objWAB.SetValue("CompanyName", objContact.CompanyName.ToString());
                            }
                            // The contact's Title goes to the Initial key, and JobTitle goes to
                            // the Title key.
                            if (!string.IsNullOrEmpty(objContact.Title))
                            {
                                objWAB.SetValue("Initial", objContact.Title.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.Spouse))
                            {
                                objWAB.SetValue("Spouse", objContact.Spouse.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.JobTitle))
                            {
                                objWAB.SetValue("Title", objContact.JobTitle.ToString());
                            }
                           
                            // Gender is written for every contact as its ToString text, with no
                            // empty check.
                            objWAB.SetValue("Gender", objContact.Gender.ToString());
                            if (!string.IsNullOrEmpty(objContact.Department))
                            {
                                objWAB.SetValue("Department", objContact.Department.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.HomeTelephoneNumber))
                            {
                                objWAB.SetValue("HomePhone", objContact.HomeTelephoneNumber.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.HomeFaxNumber))
                            {
                                objWAB.SetValue("HomeFax", objContact.HomeFaxNumber.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.BusinessTelephoneNumber))
                            {
                                objWAB.SetValue("BusinessPhone", objContact.BusinessTelephoneNumber.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.BusinessFaxNumber))
                            {
                                objWAB.SetValue("BusinessFax", objContact.BusinessFaxNumber.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.MobileTelephoneNumber))
                            {
                                objWAB.SetValue("CellPhone", objContact.MobileTelephoneNumber.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.PagerNumber))
                            {
                                objWAB.SetValue("Pager", objContact.PagerNumber.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.HomeAddress))
                            {
                                objWAB.SetValue("HomeAddress", objContact.HomeAddress.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.HomeAddressCity))
                            {
                                objWAB.SetValue("HomeCity", objContact.HomeAddressCity.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.HomeAddressState))
                            {
                                objWAB.SetValue("HomeState", objContact.HomeAddressState.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.HomeAddressCountry))
                            {
                                objWAB.SetValue("HomeCountry", objContact.HomeAddressCountry.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.HomeAddressPostalCode))
                            {
                                objWAB.SetValue("HomePostal", objContact.HomeAddressPostalCode.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.BusinessAddress))
                            {
                                objWAB.SetValue("BusinessAddress", objContact.BusinessAddress.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.BusinessAddressCity))
                            {
                                objWAB.SetValue("BusinessCity", objContact.BusinessAddressCity.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.BusinessAddressCity))
                            {
                                objWAB.SetValue("BusinessCity", objContact.BusinessAddressCity.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.BusinessAddressState))
                            {
                                objWAB.SetValue("BusinessState", objContact.BusinessAddressState.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.BusinessAddressCountry))
                            {
                                objWAB.SetValue("BusinessCountry", objContact.BusinessAddressCountry.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.BusinessAddressPostalCode))
                            {
                                objWAB.SetValue("BusinessPostal", objContact.BusinessAddressPostalCode.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.OfficeLocation))
                            {
                                objWAB.SetValue("OfficeLocation", objContact.OfficeLocation.ToString());
                            }

                            // Email1Address can no longer be empty because of the placeholder
                            // step, so this write always runs once the code gets here.
                            if (!string.IsNullOrEmpty(objContact.Email1Address))
                            {
                                objWAB.SetValue("Email1Address", objContact.Email1Address.ToString());
                            }
                            // Email2, Email3 and the three fax addresses all use the same
                            // EmailAddress key, and are written in that order.
                            if (!string.IsNullOrEmpty(objContact.Email2Address))
                            {
                                objWAB.SetValue("EmailAddress", objContact.Email2Address.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.Email3Address))
                            {
                                objWAB.SetValue("EmailAddress", objContact.Email3Address.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.Fax1EmailAddress))
                            {
                                objWAB.SetValue("EmailAddress", objContact.Fax1EmailAddress.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.Fax2EmailAddress))
                            {
                                objWAB.SetValue("EmailAddress", objContact.Fax2EmailAddress.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.Fax3EmailAddress))
                            {
                                objWAB.SetValue("EmailAddress", objContact.Fax3EmailAddress.ToString());
                            }



                            if (!string.IsNullOrEmpty(objContact.WebPage))
                            {
                                objWAB.SetValue("WebPage", objContact.WebPage.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.PersonalHomePage))
                            {
                                objWAB.SetValue("PersonalPage", objContact.PersonalHomePage.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.BusinessHomePage))
                            {
                                objWAB.SetValue("CompanyURL", objContact.BusinessHomePage.ToString());
                            }
                            // The source item's EntryID is stored as text under the EntryID key.
                            if (!string.IsNullOrEmpty(objContact.EntryID))
                            {
                                objWAB.SetValue("EntryID", objContact.EntryID.ToString());
                            }


                            // HTMLBody and RTFBody both go to the Comment key; RTFBody is written
                            // later in the sequence.
                            if (!string.IsNullOrEmpty(objContact.HTMLBody))
                            {
                                objWAB.SetValue("Comment", objContact.HTMLBody.ToString());
                            }

                            // IsDeleted, like Gender and AlternateRecipientAllowed, is written as
                            // its ToString text for every contact.
                            objWAB.SetValue("IsDeleted", objContact.IsDeleted.ToString());
                            // From here on, each property is stored under a key equal to its own
                            // name, except RTFBody, which goes to Comment.
                            if (!string.IsNullOrEmpty(objContact.Companies))
                            {
                                objWAB.SetValue("Companies", objContact.Companies.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.OrganizationalIDNumber))
                            {
                                objWAB.SetValue("OrganizationalIDNumber", objContact.OrganizationalIDNumber.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.NetMeetingAlias))
                            {
                                objWAB.SetValue("NetMeetingAlias", objContact.NetMeetingAlias.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.NetMeetingServer))
                            {
                                objWAB.SetValue("NetMeetingServer", objContact.NetMeetingServer.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.ReceivedByEntryID))
                            {
                                objWAB.SetValue("ReceivedByEntryID", objContact.ReceivedByEntryID.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.ReferredBy))
                            {
                                objWAB.SetValue("ReferredBy", objContact.ReferredBy.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.ReplyRecipientNames))
                            {
                                objWAB.SetValue("ReplyRecipientNames", objContact.ReplyRecipientNames.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.RTFBody))
                            {
                                objWAB.SetValue("Comment", objContact.RTFBody.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.SenderEmailType))
                            {
                                objWAB.SetValue("SenderEmailType", objContact.SenderEmailType.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.SenderEntryID))
                            {
                                objWAB.SetValue("SenderEntryID", objContact.SenderEntryID.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.SenderName))
                            {
                                objWAB.SetValue("SenderName", objContact.SenderName.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.SentOnBehalfOfEmailAddress))
                            {
                                objWAB.SetValue("SentOnBehalfOfEmailAddress", objContact.SentOnBehalfOfEmailAddress.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.SentOnBehalfOfEmailType))
                            {
                                objWAB.SetValue("SentOnBehalfOfEmailType", objContact.SentOnBehalfOfEmailType.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.SentOnBehalfOfEntryID))
                            {
                                objWAB.SetValue("SentOnBehalfOfEntryID", objContact.SentOnBehalfOfEntryID.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.SentOnBehalfOfName))
                            {
                                objWAB.SetValue("SentOnBehalfOfName", objContact.SentOnBehalfOfName.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.UserCertificate))
                            {
                                objWAB.SetValue("UserCertificate", objContact.UserCertificate.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.UserDefined))
                            {
                                objWAB.SetValue("UserDefined", objContact.UserDefined.ToString());
                            }
                            objWAB.SetValue("AlternateRecipientAllowed", objContact.AlternateRecipientAllowed.ToString());
                            if (!string.IsNullOrEmpty(objContact.CustomerID))
                            {
                                objWAB.SetValue("CustomerID", objContact.CustomerID.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.Contacts))
                            {
                                objWAB.SetValue("Contacts", objContact.Contacts.ToString());
                            }
                            if (!string.IsNullOrEmpty(objContact.Language))
                            {
                                objWAB.SetValue("Language", objContact.Language.ToString());
                            }
                            // User properties become numbered keys starting at one: the first
                            // element goes to 'user1', the second to 'user2', and so on, each as
                            // its ToString text.
                            if (objContact.UserProperties!=null)
                            {
                                var myList = objContact.UserProperties;
                                for (int i = 0; i < myList.Count; i++)
                                {
                                    objWAB.SetValue("user"+(i+1), myList[i].ToString());
                                }
                            }

                            // Birthday and Anniversary are always written, formatted with colons
                            // as two-digit day, two-digit month and four-digit year.
                            objWAB.SetValue("Birthday", objContact.Birthday.ToString("dd:MM:yyyy"));

                            objWAB.SetValue("Anniversary", objContact.Anniversary.ToString("dd:MM:yyyy"));

                            CountLater = objWAB.GetCount();
                            // An unchanged count means no new entry stayed in the file, so any
                            // placeholder number taken in this call is given back for the next
                            // contact. For example, Emailcounter goes from 3 to 4 for
                            // 'UnknownE-mail4'. With no new entry it returns to 3, and the next
                            // contact again gets 'UnknownE-mail4'. StartsWith still matches after
                            // a '(n)' suffix has been added.
                            if (CountBefore == CountLater)
                            {
                                if (objContact.Email1Address.StartsWith("UnknownE-mail"))
                                {
                                    Emailcounter--;
                                }
                                if (name.StartsWith("UnknownName"))
                                {
                                    NameCounter--;
                                }

                            }

                            // The file is opened and closed for every contact, and the COM wrapper
                            // is released right after, so each call works with a new wjwabClass
                            // object.
                            objWAB.Close();
                            if (objWAB != null)
                            {
                                Marshal.ReleaseComObject(objWAB);
                                objWAB = null;
                            }

                        }
                        catch (Exception exc)
                        {
                            // Failures while copying fields are only logged; the method still
                            // returns true.
                            MessageClass.ObjLogger.Error("WabWriter->AddItem :: set properties" + exc.Message);
                        }
                    }
                }
                else
                {
                    returnValue = false;
                }
            }
            catch (Exception exc)
            {
                // Unexpected failures elsewhere, such as a null p_objParams, are logged with their
                // stack trace, and the method returns whatever returnValue held at that point.
                MessageClass.ObjLogger.Error("WabWriter->AddItem :: " + exc.Message);
                MessageClass.ObjLogger.Error("WabWriter->AddItem :: " + exc.StackTrace);
                
            }
            return returnValue;
        }

        /// <summary>
        /// Returns the Guid made in the constructor, so the value stays the same for the life of
        /// the writer.
        /// </summary>
        public Guid GetWriterID()
        {
            return m_guid;
        }

        /// <summary>
        /// Invokes the handler only when one is subscribed, since invoking an event with no
        /// subscribers would throw NullReferenceException.
        /// </summary>
        public void RaiseOnExportDriveFull()
        {
            if (OnExportDriveFull != null)
            {
                OnExportDriveFull();
            }
        }

        /// <summary>
        /// Passes p_Info on to subscribers, under the same null check as RaiseOnExportDriveFull.
        /// </summary>
        public void RaiseOnExportFailure(ItemInfo p_Info)
        {
            if (OnExportFailure != null)
            {
                OnExportFailure(p_Info);
            }
        }

        /// <summary>
        /// Passes p_Info on to subscribers, under the same null check as RaiseOnExportDriveFull.
        /// </summary>
        public void RaiseOnExportSuccess(ItemInfo p_Info)
        {
            if (OnExportSuccess != null)
            {
                OnExportSuccess(p_Info);
            }
        }

        public void RaiseOnFileNameChanged(ExportFileInfo p_objEptFileInfo)
        {
            throw new NotImplementedException();
        }

        public void Release()
        {
        }
        #endregion

    }
}
