namespace Telbetra.Framework.ApplicationServices.Configuration
{
    /// <summary>
    /// Describes a database's location; DataSettings uses Unknown when no name matches.
    /// </summary>
    public enum DatabaseLocation
    {
        Unknown,
        LocalEngine,
        LocalServer,
        NetworkServer
    }
}
