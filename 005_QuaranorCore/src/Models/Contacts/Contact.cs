/*
 * Address-book data models with no behaviour of their own. Contact holds the name parts, the image
 * fields and eight detail lists. Each detail type (Phone, Email and the rest) pairs a value with
 * an enum kind and sometimes a free-text label. ContactListItem is the light row used for list
 * screens and carries only an id, a name, one image URI and a section key.
 */
using System.Collections.Generic;
using System.IO;

namespace Quaranor.Core.Models.Contacts
{
    /// <summary>
    /// One address-book entry with everything loaded for it; photo streams only when asked for.
    /// </summary>
    public class Contact
    {
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public string Nickname { get; set; }
        public string Prefix { get; set; }
        public string FirstName { get; set; }
        public string MiddleName { get; set; }
        public string LastName { get; set; }
        public string Suffix { get; set; }
        /// <summary>
        /// HasImage is set on its own; nothing here keeps it consistent with the URIs or streams.
        /// </summary>
        public bool HasImage { get; set; }
        public string ImageOriginalUri { get; set; }
        public string ImageThumbnailUri { get; set; }
        /// <summary>
        /// Contact does not implement IDisposable, so nothing in this class closes these streams
        /// once they are set.
        /// </summary>
        public Stream ImageOriginalStream { get; set; }
        public Stream ImageThumbnailStream { get; set; }

        /// <summary>
        /// The detail lists are get-only and start empty, so on a new Contact they are never null.
        /// They cannot be swapped out, but their contents can still be changed through the list
        /// itself.
        /// </summary>
        public List<Phone> Phones { get; } = new List<Phone>();
        public List<Email> Emails { get; } = new List<Email>();
        public List<Note> Notes { get; } = new List<Note>();
        public List<Organization> Organizations { get; } = new List<Organization>();
        public List<Address> Addresses { get; } = new List<Address>();
        public List<InstantMessagingAccount> InstantMessagingAccounts { get; } = new List<InstantMessagingAccount>();
        public List<Website> Websites { get; } = new List<Website>();
        public List<Relationship> Relationships { get; } = new List<Relationship>();

        /// <summary>
        /// The Add methods only append to the matching list. They do not check for null or
        /// duplicates, so adding the same Phone twice stores it twice.
        /// </summary>
        public void AddPhone(Phone phone) => Phones.Add(phone);
        public void AddEmail(Email email) => Emails.Add(email);
        public void AddNote(Note note) => Notes.Add(note);
        public void AddOrganization(Organization organization) => Organizations.Add(organization);
        public void AddAddress(Address address) => Addresses.Add(address);
        public void AddInstantMessagingAccount(InstantMessagingAccount account) => InstantMessagingAccounts.Add(account);
        public void AddWebsite(Website website) => Websites.Add(website);
        public void AddRelationship(Relationship relationship) => Relationships.Add(relationship);
    }

    /// <summary>A row of the contact list: SectionKey is the name's first letter, or "#".</summary>
    public class ContactListItem
    {
        /// <summary>
        /// Holds only what a list row needs; load the full Contact by Id for the details.
        /// </summary>
        public string Id { get; set; }
        public string DisplayName { get; set; }
        public string ImageUri { get; set; }
        public string SectionKey { get; set; }
    }

    public class Phone
    {
        public string Number { get; set; }
        public PhoneKind Kind { get; set; }
        public string Label { get; set; }
    }

    public class Email
    {
        public string Address { get; set; }
        public EmailKind Kind { get; set; }
        public string Label { get; set; }
    }

    public class Address
    {
        public string FullAddress { get; set; }
        public AddressKind Kind { get; set; }
        public string Label { get; set; }
    }

    public class Organization
    {
        public string Name { get; set; }
        public string ContactTitle { get; set; }
        public OrganizationKind Kind { get; set; }
        public string Label { get; set; }
    }

    public class InstantMessagingAccount
    {
        public string Account { get; set; }
        public InstantMessagingService Service { get; set; }
        public string ServiceLabel { get; set; }
    }

    public class Website
    {
        public string Address { get; set; }
    }

    public class Note
    {
        public string Contents { get; set; }
    }

    public class Relationship
    {
        public string Name { get; set; }
        public RelationshipKind Kind { get; set; }
    }
}
