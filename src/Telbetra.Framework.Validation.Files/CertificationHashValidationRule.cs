/*
 * Supplies the SHA-256 digest of a file's bytes as the value a FileValidationRule reads. Create
 * builds a rule and records the given file.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace Telbetra.Framework.Validation.Files
{
    /// <summary>
    /// Checks the content of a file by its SHA-256 hash.
    /// </summary>
    public sealed class CertificationHashValidationRule : FileValidationRule
    {
        internal const String RuleName = "certification_hash";

        /// <summary>
        /// Internal, so code outside the assembly obtains rules through Create.
        /// </summary>
        internal CertificationHashValidationRule()
        {
        }

        /// <exception cref="FileNotFoundException">The file is missing.</exception>
        public static CertificationHashValidationRule Create(String fileName)
        {
            CertificationHashValidationRule result = new CertificationHashValidationRule();
            result.Record(fileName);
            return result;
        }

        public override String Name
        {
            get { return RuleName; }
        }

        protected override String ReadValue(String path)
        {
            using (SHA256 sha = SHA256.Create())
            {
                // The hex form drops dashes; for example, bytes 0A FF give "0A-FF", then "0AFF". A
                // full digest becomes 64 uppercase hex characters.
                return BitConverter.ToString(sha.ComputeHash(File.ReadAllBytes(path))).Replace("-", String.Empty);
            }
        }
    }
}
