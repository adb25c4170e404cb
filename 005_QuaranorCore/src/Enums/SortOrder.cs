/*
 * Chooses whether contact names sort by first or last name first.
 */
namespace Quaranor.Core.Enums
{
    public enum SortOrder
    {
        FirstNameLastName,
        LastNameFirstName
    }
}
