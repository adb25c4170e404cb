/*
 * Android address-book base that checks and requests only the Contacts permission and leaves every
 * read to a subclass. The permission methods each reduce the plugin's status to true only for
 * Granted.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Quaranor.Core.Contacts;
using Quaranor.Core.Models.Contacts;

namespace Quaranor.Core.Droid.Contacts
{
    /// <summary>
    /// Address book base: the contacts permission goes through the permissions plugin (the shared
    /// one when none is given); the platform supplies the reads.
    /// </summary>
    public abstract class BaseAddressBook : IAddressBook
    {
        private readonly IPermissions _permissions;

        protected BaseAddressBook(IPermissions permissions)
        {
            // Passing a plugin instance lets tests replace the permission prompts.
            _permissions = permissions ?? PermissionsImplementation.Current;
        }

        /// <summary>
        /// This method only reads the current status. Denied, Unknown or any other status gives
        /// false.
        /// </summary>
        public async Task<bool> HasPermission() => await _permissions.CheckPermissionStatusAsync(Permission.Contacts) == PermissionStatus.Granted;

        /// <summary>
        /// The plugin's result dictionary is indexed by Contacts, the one permission requested, and
        /// true comes only when that entry is Granted.
        /// </summary>
        public async Task<bool> RequestPermission() => (await _permissions.RequestPermissionsAsync(Permission.Contacts))[Permission.Contacts] == PermissionStatus.Granted;

        public abstract Task<Contact> Load(string id, bool loadPhotos = false);

        public abstract Task<IList<ContactListItem>> GetContacts(string query = null);

        public abstract Task<ICollection<string>> GetContactIds();

        public abstract Task<IList<ContactListItem>> GetContactsInList(ICollection<string> includedContactIds, string query = null);

        public abstract Task<IList<ContactListItem>> GetContactsNotInList(ICollection<string> excludedContactIds, string query = null);
    }
}
