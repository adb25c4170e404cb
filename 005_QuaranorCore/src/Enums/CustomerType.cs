/*
 * Customer categories; All is the zero value and therefore the default.
 */
namespace Quaranor.Core.Enums
{
    public enum CustomerType
    {
        All,
        Lead,
        Pc,
        Associate
    }
}
