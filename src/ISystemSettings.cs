namespace Telbetra.Framework.ApplicationServices
{
    /// <summary>
    /// Supplies the active mandator and the array of all mandators.
    /// </summary>
    public interface ISystemSettings
    {
        Mandator GetActiveMandator();
        Mandator[] GetMandators();
    }
}
