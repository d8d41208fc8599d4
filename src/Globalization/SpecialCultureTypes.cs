namespace Telbetra.Framework.ApplicationServices.Globalization
{
    /// <summary>
    /// Selects all, regional or neutral cultures; AllCultures is zero.
    /// </summary>
    public enum SpecialCultureTypes
    {
        AllCultures = 0,
        RegionalCultures,
        NeutralCultures
    }
}
