/*
 * Enumerates proxy kinds: none, a WPF proxy, or a Forms proxy.
 */
namespace Telbetra.Framework.ApplicationServices
{
    public enum ApplicationProxyType
    {
        None,
        Wpf,
        Forms
    }
}
