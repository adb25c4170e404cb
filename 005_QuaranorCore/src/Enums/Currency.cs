/*
 * Names currencies by unit, such as baht, dollar, euro and yen.
 */
namespace Quaranor.Core.Enums
{
    public enum Currency
    {
        Baht,
        Dollar,
        Euro,
        Leu,
        Piso,
        Pound,
        Ringgit,
        Rupiah,
        Won,
        Yen
    }
}
