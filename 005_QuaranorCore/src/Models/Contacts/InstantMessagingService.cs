/*
 * Names the instant messaging services a contact handle can belong to, including Other.
 */
namespace Quaranor.Core.Models.Contacts
{
    public enum InstantMessagingService
    {
        Aim,
        Msn,
        Yahoo,
        Icq,
        Jabber,
        Other,
        Skype,
        Facebook,
        Google,
        GaduGadu,
        QQ
    }
}
