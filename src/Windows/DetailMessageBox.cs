/*
 * Static entry point for a modal message dialog that can show a collapsible block of detail lines.
 * Every overload fills in defaults (no details, Asterisk icon, no options, no help file) and ends
 * in the six-argument string overload. That overload builds a DetailMessageBoxDialog, shows it
 * modally and returns the button result. The string-array overloads first join their lines into
 * one message.
 */
using System;
using System.Text;
using System.Windows.Forms;

namespace Telbetra.Framework.ApplicationServices.Windows {

    #region Classes

    public static class DetailMessageBox {
        #region Member
        
        //
        // Siehe http://msdn.microsoft.com/de-de/library/system.windows.forms.messagebox.show(v=vs.80).aspx.
        //
        private static class Defaults {
            /// <summary>
            /// Applied only by the overloads that leave out the icon or the options.
            /// </summary>
            public const MessageBoxIcon Icon = MessageBoxIcon.Asterisk;
            public const DetailMessageBoxOptions Options = DetailMessageBoxOptions.None;
        }
        #endregion
        #region Methoden

        public static DialogResult Show(string caption, string message) {
            // An empty details array is passed rather than null, so the details text box starts
            // with no lines.
            return Show(caption, message, new string[] {}, Defaults.Icon, Defaults.Options);
        }
        public static DialogResult Show(string caption, string[] message) {
            return Show(caption, message, new string[] {}, Defaults.Icon, Defaults.Options);
        }
        public static DialogResult Show(string caption, string message, string[] details) {
            return Show(caption, message, details, Defaults.Icon, Defaults.Options);
        }
        public static DialogResult Show(string caption, string[] message, string[] details) {
            return Show(caption, message, details, Defaults.Icon, Defaults.Options);
        }
        public static DialogResult Show(string caption, string message, string[] details, MessageBoxIcon icon) {
            return Show(caption, message, details, icon, Defaults.Options);
        }
        public static DialogResult Show(string caption, string[] message, string[] details, MessageBoxIcon icon) {
            return Show(caption, message, details, icon, Defaults.Options);
        }
        public static DialogResult Show(string caption, string message, string[] details, MessageBoxIcon icon, DetailMessageBoxOptions options) {
            return Show(caption, message, details, icon, options, null);
        }
        public static DialogResult Show(string caption, string[] message, string[] details, MessageBoxIcon icon, DetailMessageBoxOptions options) {
            return Show(caption, message, details, icon, options, null);
        }
        /// <summary>
        /// A null helpFilePath leaves the dialog's Help button hidden, and a null message makes the
        /// dialog's Message setter throw. The using block disposes the form once ShowDialog has
        /// returned its result.
        /// </summary>
        public static DialogResult Show(string caption, string message, string[] details, MessageBoxIcon icon, DetailMessageBoxOptions options, string helpFilePath) {
            DialogResult result = DialogResult.None;
            using(DetailMessageBoxDialog dialog = new DetailMessageBoxDialog(message, icon, options, helpFilePath)) {
                dialog.Text = caption;
                dialog.Details.Lines = details;

                result = dialog.ShowDialog();
            }
            return result;
        }
        /// <summary>
        /// AppendLine ends every element with a newline, the last one included, so {"A", "B"}
        /// becomes A, newline, B, newline; an empty array yields an empty message.
        /// </summary>
        public static DialogResult Show(string caption, string[] message, string[] details, MessageBoxIcon icon, DetailMessageBoxOptions options, string helpFilePath) {
            if(message == null) { throw new ArgumentNullException("message"); }

            StringBuilder sb = new StringBuilder();
            foreach(string current in message) {
                sb.AppendLine(current);
            }

            return Show(caption, sb.ToString(), details, icon, options, helpFilePath);
        }
        #endregion
    }
    #endregion
}
