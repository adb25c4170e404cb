namespace Quaranor.Core
{
    /// <summary>
    /// Sizes run small to extra large, so comparing values orders them by size.
    /// </summary>
    public enum DeviceScreenSize
    {
        S, //small
        M, //medium
        L, //large
        Xl, //XL
    }
}
