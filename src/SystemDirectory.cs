namespace Telbetra.Framework.ApplicationServices
{
    /// <summary>
    /// Names Microsoft SDK and Windows Kits directories and their tool folders.
    /// </summary>
    public enum SystemDirectory
    {
        MicrosoftSDK,
        MicrosoftSDKNetFxTools,
        WindowsKits,
        WindowsKitsBinaries
    }
}
