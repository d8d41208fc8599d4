using System;

namespace Telbetra.Framework.Interop.Win32
{
    /// <summary>
    /// Flags of LoadLibraryEx.
    /// </summary>
    [Flags]
    public enum LoadLibraryFlags : uint
    {
        DONT_RESOLVE_DLL_REFERENCES = 0x00000001
    }
}
