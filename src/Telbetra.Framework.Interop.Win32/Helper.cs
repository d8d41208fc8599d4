using System;
using System.Windows.Forms;

namespace Telbetra.Framework.Interop.Win32
{
    /// <summary>
    /// Window helpers.
    /// </summary>
    public static class Helper
    {
        /// <summary>
        /// Brings the form with that handle to the front and activates it.
        /// </summary>
        public static void SetForegroundWindowForced(IntPtr handle)
        {
            Form form = Control.FromHandle(handle) as Form;
            if (form == null)
                return;

            form.BringToFront();
            form.Activate();
        }
    }
}
