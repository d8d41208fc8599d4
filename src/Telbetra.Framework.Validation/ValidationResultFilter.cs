namespace Telbetra.Framework.Validation
{
    /// <summary>
    /// Which results a validation gives; None filters nothing out.
    /// </summary>
    public enum ValidationResultFilter
    {
        None
    }
}
