/*
 * Holds one recovered contact as a flat set of settable properties, nearly all strings, which a
 * reader fills and a writer reads. Nothing here validates the values or links them to each other.
 * The kind of item comes from the inherited m_objIPMClassType. Its identity comes from Contact_ID,
 * whose GetUniqueID joins the folder id and the contact id with an underscore.
 */
using System;
using System.Collections.Generic;

namespace TORTEZA.SysMessagingItems
{
    /// <summary>
    /// A contact recovered by a reader, with the fields that the writers export
    /// </summary>
    public class ContactItem : GenericMessageItem
    {
        /// <summary>
        /// For folder id "F7" and contact id "42", GetUniqueID gives "F7_42". A ContactID with no
        /// FolderID gives "_42", and a null contact id gives "F7_", because concatenation treats
        /// null as empty.
        /// </summary>
        public ContactID Contact_ID { get; set; }
        /// <summary>
        /// "start,end": the contact's byte range in its source file
        /// </summary>
        public string ContactItemData { get; set; }
        public string NickName { get; set; }
        public string FileAs { get; set; }
        public string FullName { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Title { get; set; }
        public string Spouse { get; set; }
        public string JobTitle { get; set; }
        public string CompanyName { get; set; }
        public string Companies { get; set; }
        public string Department { get; set; }
        public string OfficeLocation { get; set; }
        /// <summary>
        /// Gender is a plain int with no enumeration behind it, so any value is accepted; it is 0
        /// until set.
        /// </summary>
        public int Gender { get; set; }
        /// <summary>
        /// Birthday and Anniversary are non-nullable DateTime values, so a contact that never had
        /// one holds DateTime.MinValue rather than null. A writer can tell "unset" from a real date
        /// only by comparing against that value.
        /// </summary>
        public DateTime Birthday { get; set; }
        public DateTime Anniversary { get; set; }
        public string Email1Address { get; set; }
        public string Email1DisplayName { get; set; }
        public string Email2Address { get; set; }
        public string Email3Address { get; set; }
        public string Fax1EmailAddress { get; set; }
        public string Fax2EmailAddress { get; set; }
        public string Fax3EmailAddress { get; set; }
        public string HomeTelephoneNumber { get; set; }
        public string HomeFaxNumber { get; set; }
        public string BusinessTelephoneNumber { get; set; }
        public string BusinessFaxNumber { get; set; }
        public string MobileTelephoneNumber { get; set; }
        public string PagerNumber { get; set; }
        public string HomeAddress { get; set; }
        public string HomeAddressCity { get; set; }
        public string HomeAddressState { get; set; }
        public string HomeAddressCountry { get; set; }
        public string HomeAddressPostalCode { get; set; }
        public string BusinessAddress { get; set; }
        public string BusinessAddressCity { get; set; }
        public string BusinessAddressState { get; set; }
        public string BusinessAddressCountry { get; set; }
        public string BusinessAddressPostalCode { get; set; }
        public string WebPage { get; set; }
        public string PersonalHomePage { get; set; }
        public string BusinessHomePage { get; set; }
        public string EntryID { get; set; }
        /// <summary>
        /// HTMLBody and RTFBody are independent strings; nothing keeps one in step with the other.
        /// </summary>
        public string HTMLBody { get; set; }
        public string RTFBody { get; set; }
        public bool IsDeleted { get; set; }
        public string OrganizationalIDNumber { get; set; }
        public string NetMeetingAlias { get; set; }
        public string NetMeetingServer { get; set; }
        public string ReceivedByEntryID { get; set; }
        public string ReferredBy { get; set; }
        public string ReplyRecipientNames { get; set; }
        public string SenderEmailType { get; set; }
        public string SenderEntryID { get; set; }
        public string SenderName { get; set; }
        public string SentOnBehalfOfEmailAddress { get; set; }
        public string SentOnBehalfOfEmailType { get; set; }
        public string SentOnBehalfOfEntryID { get; set; }
        public string SentOnBehalfOfName { get; set; }
        public string UserCertificate { get; set; }
        public string UserDefined { get; set; }
        public bool AlternateRecipientAllowed { get; set; }
        public string CustomerID { get; set; }
        public string Contacts { get; set; }
        public string Language { get; set; }
        /// <summary>
        /// UserProperties is null until someone assigns a list, so code that adds to it has to
        /// create the list first.
        /// </summary>
        public List<string> UserProperties { get; set; }
    }
}
