using System;
using System.Diagnostics;

namespace Telbetra.Framework.Validation.Files
{
    /// <summary>
    /// Checks the file version of a file.
    /// </summary>
    public sealed class FileVersionValidationRule : FileValidationRule
    {
        internal const String RuleName = "file_version";

        internal FileVersionValidationRule()
        {
        }

        /// <exception cref="System.IO.FileNotFoundException">The file is missing.</exception>
        public static FileVersionValidationRule Create(String fileName)
        {
            FileVersionValidationRule result = new FileVersionValidationRule();
            result.Record(fileName);
            return result;
        }

        public override String Name
        {
            get { return RuleName; }
        }

        protected override String ReadValue(String path)
        {
            // A file without a file version gives an empty string instead of null, so it matches
            // another file without one.
            return FileVersionInfo.GetVersionInfo(path).FileVersion ?? String.Empty;
        }
    }
}
