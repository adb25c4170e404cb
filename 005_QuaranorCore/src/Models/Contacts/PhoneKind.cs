/*
 * Labels a contact phone number, including fax, pager and mobile.
 */
namespace Quaranor.Core.Models.Contacts
{
    public enum PhoneKind
    {
        Home,
        HomeFax,
        Work,
        WorkFax,
        Pager,
        Mobile,
        Custom
    }
}
