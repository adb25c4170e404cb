namespace Quaranor.Core
{
    /// <summary>
    /// Resolving a localizer sets the app's culture; it has no members of its own.
    /// </summary>
    public interface ILocalizer
    {
    }
}
