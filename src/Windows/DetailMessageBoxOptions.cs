/*
 * Combinable flags for a detail message box; None is zero, and StartExpanded uses bit 0x100,
 * separate from NoReport at 0x0001.
 */
using System;
using System.Windows.Forms;

namespace Telbetra.Framework.ApplicationServices.Windows
{
    [Flags]
    public enum DetailMessageBoxOptions
    {
        None        = 0x0000,

        NoReport    = 0x0001,

        StartExpanded = 0x100,
    }
}
