/*
 * Declares the contract between a host and a reader plug-in. The host gets a reader from the
 * plug-in's IReaderFactory2 by passing source and destination paths in a CreateParam, then drives
 * it through Scan and the Get calls. The events carry mailboxes, folders, items, progress and
 * folder completion, each typed by a delegate from TORTEZA.Reader. The list calls return only a
 * uint, never items, while the single-item Get calls return the item itself. Serialize and
 * DeSerialize take a file path and report success as a bool.
 */
using System;
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader.Reader2
{
    /// <summary>
    /// A reader plug-in: scans its source file and raises what it finds
    /// </summary>
    public interface IReader2
    {
        event CalendarFound eventCalendarFound;
        event ContactFound eventContactFound;
        event TaskFound eventTaskFound;
        event NoteFound eventNoteFound;
        event JournalFound eventJournalFound;
        event DistributionListFound eventDistListFound;
        event MailboxFound eGetMailbox;
        event FolderFound eGetFolder;
        event MailFound eGetMail;
        event AttachmentFound eGetAttachment;
        event UpdatePercentage eGetPercentage;
        event FolderItemsCompletion eFolderItemsCompletion;

        /// <summary>
        /// The settable m_ReaderGuid property and the GetReaderGuid method are separate members,
        /// and nothing here ties them together, so whether they agree is up to each implementation.
        /// </summary>
        Guid m_ReaderGuid { get; set; }
        string m_strDestFolderPath { get; set; }
        string m_strSrcFilePath { get; set; }

        /// <summary>
        /// ScanParams and GetParams declare no members. The overloads with and without GetParams,
        /// for GetFolderItems, GetMailList and GetMail, therefore differ only in what an
        /// implementation makes of the extra argument.
        /// </summary>
        bool Scan(ScanParams p_objScanParams);
        uint GetAllMailBoxes();
        uint GetAllFolders(MailboxID p_objMailBoxId);
        uint GetFolderItems(GetParams p_objGetParams, FolderID p_objFolderIds);
        uint GetFolderItems(FolderID p_objFolderIds);
        uint GetContactList(GetParams p_objGetParams, ContactID[] p_objContactIDs);
        uint GetCalendarList(GetParams p_objGetParams, AppointmentID[] p_objCalendarIDs);
        uint GetNoteList(GetParams p_objGetParams, NoteID[] p_objNotesIDs);
        uint GetTaskList(GetParams p_objGetParams, TaskID[] p_objTaskIDs);
        uint GetJournalList(GetParams p_objGetParams, JournalID[] p_objJournalIDs);
        uint GetMailList(GetParams p_objGetParams, MailID[] p_objMailId);
        uint GetMailList(MailID[] p_objMailId);
        uint GetDistributionItemsList(GetParams p_objGetParams, DistributionListID[] p_objMailId);
        ContactItem GetContact(GetParams p_objGetParams, ContactID p_objContactID);
        AppointmentItem GetCalendar(GetParams p_objGetParams, AppointmentID p_objCalendarID);
        NoteItem GetNote(GetParams p_objGetParams, NoteID p_objNoteID);
        TaskItem GetTask(GetParams p_objGetParams, TaskID p_objTaskID);
        JournalItem GetJournal(GetParams p_objGetParams, JournalID p_objJournalID);
        DistListItem GetDistributionList(GetParams p_objGetParams, DistributionListID p_objDistributionListID);
        Mail GetMail(GetParams p_objGetParams, MailID p_objMailId);
        Mail GetMail(MailID p_objMailId);
        Attachment GetAttachment(AttachmentID p_objAttachmentID);
        uint GetAttachmentsFromAttachmentIds(AttachmentID[] p_objAttachmentIds);
        bool StopProcess();
        void Reset();
        Guid GetReaderGuid();
        string GetReaderSubType();
        bool Serialize(string p_strSerialiseFilePath);
        bool DeSerialize(string p_strDeSerialiseFilePath);
    }

    /// <summary>
    /// The factory class that a reader plug-in holds and its host finds
    /// </summary>
    public abstract class IReaderFactory2
    {
        /// <summary>
        /// Creates the reader for the given source, or null where it reads no such file
        /// </summary>
        public abstract IReader2 CreateInstance(CreateParam p_objCreateInstanceParams, string p_strkey);
    }

    /// <summary>
    /// What a reader is created for
    /// </summary>
    public class CreateParam
    {
        /// <summary>
        /// Both paths are plain public fields with no checks. The factory receives them as given,
        /// together with a separate key string.
        /// </summary>
        public string m_strSourcePath;
        public string m_strDestinationPath;
    }
}
