/*
 * Exposes the running app's version and build strings.
 */
namespace Quaranor.Core.App
{
    public interface IApp
    {
        string Version { get; }

        string Build { get; }
    }
}
