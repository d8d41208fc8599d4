using System;

namespace Telbetra.Framework.ApplicationServices
{
    /// <summary>
    /// Bit flags combinable with OR; DataSettings uses Attachment for admin module names.
    /// </summary>
    [Flags]
    public enum ModuleNameFlags
    {
        None            = 0,
        Library         = 0x01,
        Attachment      = 0x02,
        CpuArchitecture = 0x04
    }
}
