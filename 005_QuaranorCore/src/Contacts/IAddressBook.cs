/*
 * Gives async access to the device address book. It covers checking and requesting permission, and
 * loading one contact with or without photos. It also lists contact ids and contact list items,
 * filtered by an optional query and by inclusion in or exclusion from a given id set.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Quaranor.Core.Models.Contacts;

namespace Quaranor.Core.Contacts
{
    public interface IAddressBook
    {
        Task<Contact> Load( string id, bool loadPhotos = false );

        Task<bool> HasPermission();

        Task<bool> RequestPermission();

        Task<IList<ContactListItem>> GetContacts( string query = null );

        Task<ICollection<string>> GetContactIds();

        Task<IList<ContactListItem>> GetContactsInList( ICollection<string> includedContactIds, string query = null );

        Task<IList<ContactListItem>> GetContactsNotInList( ICollection<string> excludedContactIds, string query = null );
    }
}
