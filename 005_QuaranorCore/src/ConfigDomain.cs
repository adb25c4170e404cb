namespace Quaranor.Core
{
    /// <summary>
    /// Quaranor is the zero value and so the default domain.
    /// </summary>
    public enum ConfigDomain
    {
        Quaranor,
        Ralvovia
    }
}
