namespace Telbetra.Framework.Text
{
    /// <summary>
    /// Collation of a database; DatabaseDefault keeps the server's own.
    /// </summary>
    public enum Collation
    {
        DatabaseDefault
    }
}
