/*
 * Labels a contact email as home, work or custom.
 */
namespace Quaranor.Core.Models.Contacts
{
    public enum EmailKind
    {
        Home,
        Work,
        Custom,
    }
}
