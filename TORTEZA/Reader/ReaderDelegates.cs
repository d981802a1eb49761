/*
 * Declares the delegate types behind IReader2's events: one per kind of mailbox, folder or item a
 * reader reports, each taking that object, plus UpdatePercentage with a plain int and
 * FolderItemsCompletion with the finished folder's FolderID. GetParams and ScanParams are option
 * classes that declare no members.
 */
using TORTEZA.SysMessagingItems;

namespace TORTEZA.Reader
{
    public delegate void CalendarFound(AppointmentItem p_objAppointment);
    public delegate void ContactFound(ContactItem p_objContact);
    public delegate void TaskFound(TaskItem p_objTask);
    public delegate void NoteFound(NoteItem p_objNote);
    public delegate void JournalFound(JournalItem p_objJournal);
    public delegate void DistributionListFound(DistListItem p_objDistList);
    public delegate void MailboxFound(Mailbox p_objMailbox);
    public delegate void FolderFound(Folder p_objFolder);
    public delegate void MailFound(Mail p_objMail);
    public delegate void AttachmentFound(Attachment p_objAttachment);
    public delegate void UpdatePercentage(int p_intPercentage);
    public delegate void FolderItemsCompletion(FolderID p_objFolderID);

    /// <summary>
    /// Options of a reader's Get calls
    /// </summary>
    public class GetParams
    {
    }

    /// <summary>
    /// Options of a reader's Scan
    /// </summary>
    public class ScanParams
    {
    }
}
