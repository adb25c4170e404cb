/*
 * Setters that override app state from the Calabash test tooling: sync waiting, remote lead count,
 * session service outage and address book contacts.
 */
using System.Collections.Generic;
using Quaranor.Core.Models.Contacts;

namespace Quaranor.Core.Calabash
{
    public interface IBackDoorUtil
    {
        void SetIsSyncWaiting( bool isSyncWaiting );

        void SetRemoteLeadCount( int remoteLeadCount );

        void SetSessionServiceIsDown( bool isDown );

        void SetAddressBookContacts( IList<Contact> contacts );
    }
}
