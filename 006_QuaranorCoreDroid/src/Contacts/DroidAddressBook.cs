/*
 * Reads the Android contacts provider through a ContentResolver and turns its rows into the core
 * Contact and ContactListItem models. List queries run on a worker thread and keep only contacts
 * in visible groups. They can narrow by a substring of the display name and by lookup keys split
 * on '.', and they build section keys for an alphabetical list. Loading one contact first queries
 * the lookup URI for a single Contacts row. ContactHelper then queries the Data table for every
 * row under that lookup key and sends each row, by MIME type, into names, phones, emails,
 * addresses and other details. Photo streams are opened only on request, and every cursor opened
 * here is closed in a finally block.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Android.Content.Res;
using Android.Database;
using Android.Net;
using Android.Provider;
using Quaranor.Core.Contacts;
using Quaranor.Core.Models.Contacts;

namespace Quaranor.Core.Droid.Contacts
{
    /// <summary>
    /// Each public query method moves its cursor work onto Task.Run, so callers on the UI thread
    /// are not blocked by provider I/O.
    /// </summary>
    public class DroidAddressBook : BaseAddressBook
    {
        /// <summary>
        /// GetContacts reads these columns by index, so their order matters: 0 is the lookup key
        /// used as the item id, 1 is the display name and 2 is the thumbnail URI. Reordering them
        /// breaks the list items.
        /// </summary>
        private static readonly string[] Projection = {
            ContactsContract.Contacts.InterfaceConsts.LookupKey,
            ContactsContract.Contacts.InterfaceConsts.DisplayName,
            ContactsContract.Contacts.InterfaceConsts.PhotoThumbnailUri
        };

        /// <summary>
        /// Both values come once from the same Context in the constructor. The resolver serves
        /// every query, and the Resources supply the localized type labels used in ContactHelper.
        /// </summary>
        private readonly ContentResolver _content;
        private readonly Resources       _resources;

        /// <summary>
        /// When no context is passed, the Application resolved through InjectorHelper is used
        /// instead. The base constructor receives null.
        /// </summary>
        public DroidAddressBook(Context context = null) : base(null) {
            Context c = context ?? InjectorHelper.Get<Application>();
            _content = c.ContentResolver;
            _resources = c.Resources;
        }

        /// <summary>
        /// Turns ids that hold several dot-separated parts into one flat collection of parts, so
        /// the list filters compare single parts. For example, ["a.b", "c"] becomes ["a", "b",
        /// "c"]. Membership checks on the returned List are linear.
        /// </summary>
        private static ICollection<string> SplitIds(IEnumerable<string> contactIds)
        {
            return contactIds.SelectMany(id => id.Split('.')).ToList();
        }

        /// <summary>
        /// Returns null when the lookup URI matches no row or when the provider throws Java
        /// IllegalArgumentException. A null or blank id throws inside Task.Run, so that exception
        /// surfaces when the returned task is awaited.
        /// </summary>
        public async override Task<Contact> Load(string id, bool loadPhotos = false)
        {
            return await Task.Run(() => {
                if (id == null) {
                    throw new ArgumentNullException("id");
                } else if (id.Trim() == string.Empty) {
                    throw new ArgumentException("Invalid ID", "id");
                }

                // The id is appended as a path segment to the lookup content URI, so it is read as
                // a lookup key, not as a row number.
                Android.Net.Uri contactUri = ContactsContract.Contacts.ContentLookupUri
                    .BuildUpon()
                    .AppendPath(id)
                    .Build();
                ICursor cursor = null;
                try {
                    // A null projection returns all columns. ContactHelper.GetContact needs this
                    // because it reads the full photo URI, which Projection does not include.
                    cursor = _content.Query(contactUri, null, null, null, null);
                    // Only the first matching row is used. GetContact then runs a second query for
                    // the detail rows, so loading one contact costs two provider round trips.
                    Contact contact = cursor.MoveToNext() ? ContactHelper.GetContact(_content, _resources, cursor) : null;
                    // Streams are opened only when the caller asks for them and GetContact found a
                    // photo or thumbnail URI. Neither stream is closed here; both are handed to
                    // the Contact.
                    if (contact is {HasImage: true} && loadPhotos) {
                        contact.ImageOriginalStream = LoadImageOriginalStream(id);
                        contact.ImageThumbnailStream = LoadImageThumbnailStream(id);
                    }
                    return contact;
                } catch (Java.Lang.IllegalArgumentException) {
                    return null;
                } finally {
                    if (cursor != null) {
                        cursor.Close();
                        cursor.Dispose();
                    }
                }
            });
        }

        /// <summary>
        /// Passing a null filter keeps every visible contact, narrowed only by the optional name
        /// query.
        /// </summary>
        public override Task<IList<ContactListItem>> GetContacts(string query = null)
        {
            return GetContacts(query, null);
        }

        /// <summary>
        /// Returns the lookup keys of contacts in visible groups, in provider order. The result is
        /// an empty list when the cursor is null or has no rows.
        /// </summary>
        public override Task<ICollection<string>> GetContactIds()
        {
            return Task.Run<ICollection<string>>(() => {
                ICursor cursor = null;
                try {
                    cursor = _content.Query(ContactsContract.Contacts.ContentUri,
                        new[] { ContactsContract.Contacts.InterfaceConsts.LookupKey },
                        ContactsContract.Contacts.InterfaceConsts.InVisibleGroup + "=1", null, null);
                    if ((cursor != null) && cursor.MoveToFirst()) {
                        // The list is pre-sized to the row count. The loop walks from the first
                        // row until IsAfterLast, reading each row once.
                        ICollection<string> ids = new List<string>(cursor.Count);
                        while (!cursor.IsAfterLast) {
                            ids.Add(cursor.GetString(0));
                            cursor.MoveToNext();
                        }

                        return ids;
                    }
                } finally {
                    if (cursor != null) {
                        cursor.Close();
                        cursor.Dispose();
                    }
                }

                return new List<string>(0);
            });
        }

        public async override Task<IList<ContactListItem>> GetContactsInList(ICollection<string> includedContactIds, string query = null)
        {
            // Returns at once without querying, because an empty include list can match nothing.
            if (includedContactIds.Count == 0) {
                return new List<ContactListItem>(0);
            }
            // Row ids are split on '.' later, and every part must be in this set. A row "a.b" is
            // kept only if both "a" and "b" were supplied, either as separate ids or inside a
            // combined one.
            ICollection<string> splitIncludedContactIds = SplitIds(includedContactIds);

            return await GetContacts(query, id => splitIncludedContactIds.Contains(id));
        }

        public async override Task<IList<ContactListItem>> GetContactsNotInList(ICollection<string> excludedContactIds, string query = null)
        {
            // A row is dropped if any of its dot-separated parts appears here, because All needs
            // every part to be absent. With an empty exclude set, every row passes.
            ICollection<string> splitExcludedContactIds = SplitIds(excludedContactIds);

            return await GetContacts(query, id => !splitExcludedContactIds.Contains(id));
        }

        /// <summary>
        /// Builds the selection and queries Contacts sorted by display name with the localized
        /// collation. It then applies the optional id filter to each row and turns the rows that
        /// pass into ContactListItem objects.
        /// </summary>
        private Task<IList<ContactListItem>> GetContacts(string query, Func<string, bool> filter)
        {
            return Task.Run<IList<ContactListItem>>(() => {
                StringBuilder selection = new StringBuilder();
                List<string> selectionArgs = new List<string>();
                selection.Append(ContactsContract.Contacts.InterfaceConsts.InVisibleGroup).Append("=1");
                // The search text is a bound argument, not spliced into the SQL. Wrapping it in %
                // lets LIKE match it anywhere in the name, so "an" matches "Dan" and "Brian". LIKE
                // wildcard characters inside the query still act as wildcards.
                if (!string.IsNullOrEmpty(query)) {
                    selection.Append(" AND ").Append(ContactsContract.Contacts.InterfaceConsts.DisplayName)
                        .Append(" LIKE ?");
                    selectionArgs.Add("%" + query + "%");
                }

                ICursor cursor = null;
                try {
                    cursor = _content.Query(ContactsContract.Contacts.ContentUri, Projection, selection.ToString(),
                        selectionArgs.ToArray(), ContactsContract.Contacts.InterfaceConsts.DisplayName + " COLLATE LOCALIZED ASC");
                    if ((cursor != null) && cursor.MoveToFirst()) {
                        // The capacity is the unfiltered row count, so it can be larger than the
                        // final count when the filter drops rows.
                        IList<ContactListItem> results = new List<ContactListItem>(cursor.Count);
                        while (!cursor.IsAfterLast) {
                            string      id      = cursor.GetString(0);
                            // Every dot-separated part of the row's lookup key must pass the
                            // filter. With a null filter, every row passes.
                            if (filter == null || id.Split('.').All(filter)) {
                                string      name    = cursor.GetString(1);
                                // The section key is the first character, upper-cased with the
                                // invariant culture, so "zoe" gives "Z". A null, empty or
                                // whitespace-only name gets "#".
                                string      section = string.IsNullOrWhiteSpace(name) ? "#" : name.Substring(0, 1).ToUpperInvariant();
                                results.Add(new ContactListItem {Id = id,
                                                                 DisplayName = name,
                                                                 ImageUri = cursor.GetString(2),
                                                                 SectionKey = section});
                            }
                            cursor.MoveToNext();
                        }

                        return results;
                    }
                } finally {
                    if (cursor != null) {
                        cursor.Close();
                        cursor.Dispose();
                    }
                }

                return new List<ContactListItem>(0);
            });
        }

        /// <summary>
        /// Asks for the high-resolution photo by passing preferHighRes as true.
        /// </summary>
        private Stream LoadImageOriginalStream(string id)
        {
            return GetImageStream(id, true);
        }

        /// <summary>
        /// Asks for the smaller photo by passing preferHighRes as false.
        /// </summary>
        private Stream LoadImageThumbnailStream(string id)
        {
            return GetImageStream(id, false);
        }

        /// <summary>
        /// Rebuilds the same lookup URI as Load. Any exception while resolving or opening the photo
        /// becomes null, so a failing photo never fails the whole Load.
        /// </summary>
        private Stream GetImageStream(string id, bool preferHighRes)
        {
            try {
                Android.Net.Uri contactUri = ContactsContract.Contacts.ContentLookupUri.BuildUpon().
                    AppendPath(id).
                    Build();
                return ContactsContract.Contacts.OpenContactPhotoInputStream(_content, contactUri, preferHighRes);
            } catch (Exception) {
                return null;
            }
        }
    }

    /// <summary>
    /// Turns a Contacts cursor row and its Data rows into a Contact. All members are static, and
    /// the cursor extension methods are private, so they apply only inside this class.
    /// </summary>
    internal static class ContactHelper
    {
        /// <summary>
        /// The cursor must sit on a Contacts row that has the lookup key, display name, photo URI
        /// and thumbnail URI columns, as Load's null projection provides. The cursor is neither
        /// moved nor closed here.
        /// </summary>
        internal static Contact GetContact(ContentResolver content, Resources resources, ICursor cursor) {

            string recordId = cursor.GetString(cursor.GetColumnIndex(ContactsContract.Contacts.InterfaceConsts.LookupKey));

            Contact contact = new Contact
            {
                Id = recordId,
                DisplayName = cursor.GetString(ContactsContract.Contacts.InterfaceConsts.DisplayName),
                ImageOriginalUri = cursor.GetString(ContactsContract.Contacts.InterfaceConsts.PhotoUri),
                ImageThumbnailUri = cursor.GetString(ContactsContract.Contacts.InterfaceConsts.PhotoThumbnailUri)
            };
            // HasImage is true when either URI is non-empty, and this is the flag that decides
            // whether Load opens photo streams.
            contact.HasImage = !string.IsNullOrEmpty(contact.ImageOriginalUri) || !string.IsNullOrEmpty(contact.ImageThumbnailUri);
            // Runs its own Data query keyed by the lookup key, using the same resolver.
            FillContactExtras(content, resources, recordId, contact);

            return contact;
        }

        private static void FillContactExtras(ContentResolver content, Resources resources, string recordId, Contact contact)
        {
            ICursor query = null;
            try {
                // Binds the lookup key as an argument and returns every data row of every kind for
                // that key, in provider order.
                query = content.Query(ContactsContract.Data.ContentUri, null, "lookup = ?", new [] { recordId }, null);

                // A null cursor leaves the contact with only the fields set in GetContact. The
                // finally block still runs, and the null-conditional Close handles the null.
                if (query == null) {
                    return;
                }

                while (query.MoveToNext())
                {
                    FillContactWithRow(resources, contact, query);
                }
            } finally {
                query?.Close();
            }
        }

        /// <summary>
        /// Rows with a null or unlisted MIME type are ignored. Nickname and structured-name rows
        /// overwrite fields, so when several exist the last one read wins. Phones, emails, notes,
        /// organizations, addresses, IM accounts, websites and relations instead add up through the
        /// Add methods.
        /// </summary>
        private static void FillContactWithRow(Resources resources, Contact contact, ICursor c)
        {
            string mimeType = c.GetString(c.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Mimetype));
            if (mimeType == null)
                return;

            switch (mimeType) {
                case ContactsContract.CommonDataKinds.Nickname.ContentItemType:
                    contact.Nickname = c.GetString(c.GetColumnIndex(ContactsContract.CommonDataKinds.Nickname.InterfaceConsts.Name));
                    break;
                case ContactsContract.CommonDataKinds.StructuredName.ContentItemType:
                    contact.Prefix = c.GetString(ContactsContract.CommonDataKinds.StructuredName.InterfaceConsts.Prefix);
                    contact.FirstName = c.GetString(ContactsContract.CommonDataKinds.StructuredName.InterfaceConsts.GivenName);
                    contact.MiddleName = c.GetString(ContactsContract.CommonDataKinds.StructuredName.InterfaceConsts.MiddleName);
                    contact.LastName = c.GetString(ContactsContract.CommonDataKinds.StructuredName.InterfaceConsts.FamilyName);
                    contact.Suffix = c.GetString(ContactsContract.CommonDataKinds.StructuredName.InterfaceConsts.Suffix);
                    break;
                case ContactsContract.CommonDataKinds.Phone.ContentItemType:
                    contact.AddPhone(GetPhone(c, resources));
                    break;
                case ContactsContract.CommonDataKinds.Email.ContentItemType:
                    contact.AddEmail(GetEmail(c, resources));
                    break;
                case ContactsContract.CommonDataKinds.Note.ContentItemType:
                    contact.AddNote(GetNote(c));
                    break;
                case ContactsContract.CommonDataKinds.Organization.ContentItemType:
                    contact.AddOrganization(GetOrganization(c, resources));
                    break;
                case ContactsContract.CommonDataKinds.StructuredPostal.ContentItemType:
                    contact.AddAddress(GetAddress(c, resources));
                    break;
                case ContactsContract.CommonDataKinds.Im.ContentItemType:
                    contact.AddInstantMessagingAccount(GetImAccount(c, resources));
                    break;
                case ContactsContract.CommonDataKinds.Website.ContentItemType:
                    contact.AddWebsite(GetWebsite(c));
                    break;
                case ContactsContract.CommonDataKinds.Relation.ContentItemType:
                    contact.AddRelationship(GetRelationship(c));
                    break;
            }
        }

        private static Note GetNote(ICursor c)
        {
            return new Note {
                                Contents = c.GetString(ContactsContract.CommonDataKinds.Note.InterfaceConsts.NoteColumnName),
                            };
        }

        /// <summary>
        /// Father, Mother and Parent stay separate kinds, as do Brother and Sister; none of them
        /// are merged.
        /// </summary>
        private static Relationship GetRelationship(ICursor c)
        {
            Relationship relation = new Relationship {
                                                    Name = c.GetString(ContactsContract.CommonDataKinds.Relation.InterfaceConsts.Name)
                                                };

            // Data2 holds the relation type; any value not mapped below becomes Other.
            RelationDataKind kind = (RelationDataKind) c.GetInt(c.GetColumnIndex(ContactsContract.Data.InterfaceConsts.Data2));
            switch (kind) {
                case RelationDataKind.Assistant:
                    relation.Kind = RelationshipKind.Assistant;
                    break;
                case RelationDataKind.Child:
                    relation.Kind = RelationshipKind.Child;
                    break;
                case RelationDataKind.DomesticPartner:
                    relation.Kind = RelationshipKind.DomesticPartner;
                    break;
                case RelationDataKind.Father:
                    relation.Kind = RelationshipKind.Father;
                    break;
                case RelationDataKind.Friend:
                    relation.Kind = RelationshipKind.Friend;
                    break;
                case RelationDataKind.Manager:
                    relation.Kind = RelationshipKind.Manager;
                    break;
                case RelationDataKind.Mother:
                    relation.Kind = RelationshipKind.Mother;
                    break;
                case RelationDataKind.Parent:
                    relation.Kind = RelationshipKind.Parent;
                    break;
                case RelationDataKind.Partner:
                    relation.Kind = RelationshipKind.Partner;
                    break;
                case RelationDataKind.Sister:
                    relation.Kind = RelationshipKind.Sister;
                    break;
                case RelationDataKind.Spouse:
                    relation.Kind = RelationshipKind.Spouse;
                    break;
                case RelationDataKind.Brother:
                    relation.Kind = RelationshipKind.Brother;
                    break;
                default:
                    relation.Kind = RelationshipKind.Other;
                    break;
            }

            return relation;
        }

        /// <summary>
        /// The service comes from the protocol code. For a Custom protocol the label is the user's
        /// own protocol text; otherwise it is the platform's localized protocol name from
        /// resources, with an empty string passed as the fallback label.
        /// </summary>
        private static InstantMessagingAccount GetImAccount(ICursor c, Resources resources)
        {
            var im = new InstantMessagingAccount {
                                                     Account = c.GetString(ContactsContract.CommonDataKinds.Im.InterfaceConsts.Data)
                                                 };

            IMProtocolDataKind protocolKind = (IMProtocolDataKind) c.GetInt(c.GetColumnIndex(ContactsContract.CommonDataKinds.Im.InterfaceConsts.Protocol));
            im.Service = protocolKind.ToInstantMessagingService();
            im.ServiceLabel = (protocolKind != IMProtocolDataKind.Custom)
                ? ContactsContract.CommonDataKinds.Im.GetProtocolLabel(resources, protocolKind, string.Empty)
                : c.GetString(ContactsContract.CommonDataKinds.Im.InterfaceConsts.CustomProtocol);

            return im;
        }

        /// <summary>
        /// The Type column sets Kind. Label is the user-entered Label column only for Custom, and
        /// otherwise the localized type name from resources. FullAddress is the provider's
        /// formatted address, not its separate parts.
        /// </summary>
        private static Address GetAddress(ICursor c, Resources resources)
        {
            var address = new Address {FullAddress = c.GetString(ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.FormattedAddress)};

            var addressKind = (AddressDataKind) c.GetInt(c.GetColumnIndex(ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.Type));
            address.Kind = addressKind.ToAddressKind();
            address.Label = (addressKind != AddressDataKind.Custom)
                ? ContactsContract.CommonDataKinds.StructuredPostal.GetTypeLabel(resources, addressKind, string.Empty)
                : c.GetString(ContactsContract.CommonDataKinds.StructuredPostal.InterfaceConsts.Label);

            return address;
        }

        /// <summary>
        /// A type the mapper does not know still gets the platform's localized label, even though
        /// its Kind becomes Custom. Only the Custom type reads the user-entered label.
        /// </summary>
        private static Phone GetPhone(ICursor c, Resources resources)
        {
            var phone = new Phone {Number = c.GetString(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Number)};

            var phoneKind = (PhoneDataKind) c.GetInt(c.GetColumnIndex(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Type));
            phone.Kind = phoneKind.ToPhoneKind();
            phone.Label = (phoneKind != PhoneDataKind.Custom)
                ? ContactsContract.CommonDataKinds.Phone.GetTypeLabel(resources, phoneKind, string.Empty)
                : c.GetString(ContactsContract.CommonDataKinds.Phone.InterfaceConsts.Label);

            return phone;
        }

        /// <summary>
        /// Follows the same Kind and Label rule as phones. The address text comes from the Email
        /// Address column.
        /// </summary>
        private static Email GetEmail(ICursor c, Resources resources)
        {
            var email = new Email {Address = c.GetString(ContactsContract.CommonDataKinds.Email.InterfaceConsts.Address)};

            var emailKind = (EmailDataKind) c.GetInt(c.GetColumnIndex(ContactsContract.CommonDataKinds.Email.InterfaceConsts.Type));
            email.Kind = emailKind.ToEmailKind();
            email.Label = (emailKind != EmailDataKind.Custom)
                ? ContactsContract.CommonDataKinds.Email.GetTypeLabel(resources, emailKind, string.Empty)
                : c.GetString(ContactsContract.CommonDataKinds.Email.InterfaceConsts.Label);

            return email;
        }

        /// <summary>
        /// Company and title come from the same data row. The kind is reduced to Work or Other,
        /// while Label keeps the platform or custom wording.
        /// </summary>
        private static Organization GetOrganization(ICursor c, Resources resources)
        {
            var contactOrg = new Organization {
                                                  Name         = c.GetString(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.Company),
                                                  ContactTitle = c.GetString(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.Title),
                                              };

            var organizationKind = (OrganizationDataKind)c.GetInt(c.GetColumnIndex(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.Type));
            contactOrg.Kind = organizationKind.ToOrganizationKind();
            contactOrg.Label = (organizationKind != OrganizationDataKind.Custom)
                ? ContactsContract.CommonDataKinds.Organization.GetTypeLabel(resources, organizationKind, string.Empty)
                : c.GetString(ContactsContract.CommonDataKinds.Organization.InterfaceConsts.Label);

            return contactOrg;
        }

        private static Website GetWebsite(ICursor c)
        {
            return new Website {
                                   Address = c.GetString(ContactsContract.CommonDataKinds.Website.InterfaceConsts.Url),
                               };
        }


        /// <summary>
        /// Takes a column name instead of an index and looks the index up with GetColumnIndex on
        /// every call, so per-row calls repeat that lookup.
        /// </summary>
        private static string GetString(this ICursor c, string colName)
        {
            return c.GetString(c.GetColumnIndex(colName));
        }

        /// <summary>
        /// Only Home and Work have their own kinds. Every other type, including the platform's
        /// Other, maps to Custom.
        /// </summary>
        private static AddressKind ToAddressKind(this AddressDataKind addressKind)
        {
            switch (addressKind) {
                case AddressDataKind.Home:
                    return AddressKind.Home;
                case AddressDataKind.Work:
                    return AddressKind.Work;
                default:
                    return AddressKind.Custom;
            }
        }

        /// <summary>
        /// Uses the same rule as addresses: Home and Work map directly, and anything else becomes
        /// Custom.
        /// </summary>
        private static EmailKind ToEmailKind(this EmailDataKind emailKind)
        {
            switch (emailKind) {
                case EmailDataKind.Home:
                    return EmailKind.Home;
                case EmailDataKind.Work:
                    return EmailKind.Work;
                default:
                    return EmailKind.Custom;
            }
        }

        /// <summary>
        /// Pager and WorkPager both become Pager, so the difference survives only in the label set
        /// by GetPhone. Any type not listed becomes Custom.
        /// </summary>
        private static PhoneKind ToPhoneKind(this PhoneDataKind phoneKind)
        {
            switch (phoneKind) {
                case PhoneDataKind.Home:
                    return PhoneKind.Home;
                case PhoneDataKind.Mobile:
                    return PhoneKind.Mobile;
                case PhoneDataKind.Work:
                    return PhoneKind.Work;
                case PhoneDataKind.FaxHome:
                    return PhoneKind.HomeFax;
                case PhoneDataKind.FaxWork:
                    return PhoneKind.WorkFax;
                case PhoneDataKind.Pager:
                case PhoneDataKind.WorkPager:
                    return PhoneKind.Pager;
                default:
                    return PhoneKind.Custom;
            }
        }

        private static OrganizationKind ToOrganizationKind(this OrganizationDataKind organizationKind)
        {
            // Only Work has its own kind; every other type becomes Other.
            return organizationKind == OrganizationDataKind.Work ? OrganizationKind.Work : OrganizationKind.Other;
        }

        /// <summary>
        /// GoogleTalk maps to Google. Custom and any protocol not listed become Other, and
        /// GetImAccount keeps its name in ServiceLabel.
        /// </summary>
        private static InstantMessagingService ToInstantMessagingService(this IMProtocolDataKind protocolKind)
        {
            switch (protocolKind) {
                case IMProtocolDataKind.Aim:
                    return InstantMessagingService.Aim;
                case IMProtocolDataKind.Msn:
                    return InstantMessagingService.Msn;
                case IMProtocolDataKind.Yahoo:
                    return InstantMessagingService.Yahoo;
                case IMProtocolDataKind.Skype:
                    return InstantMessagingService.Skype;
                case IMProtocolDataKind.GoogleTalk:
                    return InstantMessagingService.Google;
                case IMProtocolDataKind.Qq:
                    return InstantMessagingService.QQ;
                case IMProtocolDataKind.Icq:
                    return InstantMessagingService.Icq;
                case IMProtocolDataKind.Jabber:
                    return InstantMessagingService.Jabber;
                default:
                    return InstantMessagingService.Other;
            }
        }
    }
}
