/*
 * Records an assembly's full name, with or without its version, and later compares the file's
 * current full name with it as text. The include-version flag belongs to the rule's state and to
 * its exchange item, because ReadValue consults it on every read, both when recording and when
 * validating.
 */
using System;
using System.Globalization;
using System.Reflection;

using Telbetra.Framework.Exchange;

namespace Telbetra.Framework.Validation.Files
{
    /// <summary>
    /// Checks the strong name of an assembly: its name, culture and public key token, and its version when asked.
    /// </summary>
    public sealed class StrongNameValidationRule : FileValidationRule
    {
        internal const String RuleName = "strong_name";
        private const String IncludeVersionItem = "include_version";

        private Boolean m_IncludeVersion;

        internal StrongNameValidationRule()
        {
        }

        /// <exception cref="BadImageFormatException">The file is no assembly.</exception>
        public static StrongNameValidationRule Create(String fileName, Boolean includeVersion)
        {
            StrongNameValidationRule result = new StrongNameValidationRule();
            // The flag must be set before Record, since Record calls ReadValue, which reads it.
            result.m_IncludeVersion = includeVersion;
            result.Record(fileName);
            return result;
        }

        public override String Name
        {
            get { return RuleName; }
        }

        protected override String ReadValue(String path)
        {
            AssemblyName name = AssemblyName.GetAssemblyName(path);
            if (!this.m_IncludeVersion)
                name.Version = null;
            return name.FullName;
        }

        public override void FromExchangeItem(ExchangeItem exchangeItem)
        {
            base.FromExchangeItem(exchangeItem);
            // A value that is not Boolean text makes Boolean.Parse throw here, after the base
            // class has already taken the recorded value.
            this.m_IncludeVersion = Boolean.Parse(((ExchangeItemDictionary)exchangeItem).GetItemAsString(IncludeVersionItem));
        }

        public override ExchangeItem ToExchangeItem()
        {
            ExchangeItemDictionary result = (ExchangeItemDictionary)base.ToExchangeItem();
            result.Add(new ExchangeItemValue(IncludeVersionItem, this.m_IncludeVersion.ToString(CultureInfo.InvariantCulture)));
            return result;
        }
    }
}
