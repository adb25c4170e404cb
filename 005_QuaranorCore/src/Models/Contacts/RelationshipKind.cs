/*
 * Names how a related person connects to a contact, from family members through manager, assistant
 * and friend.
 */
namespace Quaranor.Core.Models.Contacts
{
    public enum RelationshipKind
    {
        Child,
        Parent,
        Brother,
        Sister,
        Mother,
        Father,
        Assistant,
        Manager,
        Partner,
        Friend,
        Spouse,
        DomesticPartner,
        Other
    }
}
