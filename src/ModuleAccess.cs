namespace Telbetra.Framework.ApplicationServices
{
    /// <summary>
    /// Access levels a module can have: none, disabled, or full.
    /// </summary>
    public enum ModuleAccess
    {
        None,
        Disabled,
        Full
    }
}
