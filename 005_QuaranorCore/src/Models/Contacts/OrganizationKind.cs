/*
 * Labels a contact's organization as work or other.
 */
namespace Quaranor.Core.Models.Contacts
{
    public enum OrganizationKind
    {
        Work,
        Other
    }
}
