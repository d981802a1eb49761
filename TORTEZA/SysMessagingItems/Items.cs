namespace TORTEZA.SysMessagingItems
{
    // The other items and ids that the reader interface names; the contact readers hold none of them.

    public class Mail : GenericMessageItem { }
    public class MailID { }
    public class Attachment { }
    public class AttachmentID { }
    public class AppointmentItem : GenericMessageItem { }
    public class AppointmentID { }
    public class TaskItem : GenericMessageItem { }
    public class TaskID { }
    public class NoteItem : GenericMessageItem { }
    public class NoteID { }
    public class JournalItem : GenericMessageItem { }
    public class JournalID { }
    public class DistListItem : GenericMessageItem { }
    public class DistributionListID { }
}
