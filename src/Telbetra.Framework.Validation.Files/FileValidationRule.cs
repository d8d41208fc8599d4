using System;
using System.Globalization;
using System.IO;

using Telbetra.Framework.Exchange;

namespace Telbetra.Framework.Validation.Files
{
    /// <summary>
    /// A rule that records a value of a file when created and later checks the file, found by its name in the
    /// program's base directory, against it.
    /// </summary>
    public abstract class FileValidationRule : IExchangeable
    {
        private const String ValueItem = "value";

        private String m_Value = String.Empty;

        /// <summary>
        /// Gets the name of the rule, which names its exchange item too.
        /// </summary>
        public abstract String Name { get; }

        /// <summary>
        /// Gets the value recorded from the file.
        /// </summary>
        public String Value
        {
            get { return this.m_Value; }
        }

        /// <summary>
        /// Records the value of the file.
        /// </summary>
        protected void Record(String fileName)
        {
            this.m_Value = this.ReadValue(fileName);
        }

        /// <summary>
        /// Reads the value of the file at <paramref name="path"/>.
        /// </summary>
        protected abstract String ReadValue(String path);

        /// <summary>
        /// Gives the path of the file of that name in the program's base directory.
        /// </summary>
        internal static String GetPath(String fileName)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName);
        }

        /// <summary>
        /// Checks the file against the recorded value; a file that is missing or cannot be read fails.
        /// </summary>
        public ValidationResult Validate(String fileName)
        {
            String path = FileValidationRule.GetPath(fileName);
            String value;
            try
            {
                value = this.ReadValue(path);
            }
            catch (Exception ex)
            {
                return new ValidationResult(this.Name, false, ex.Message);
            }
            if (value != this.Value)
                return new ValidationResult(this.Name, false, String.Format(CultureInfo.InvariantCulture, "Expected '{0}', found '{1}'.", this.Value, value));

            return new ValidationResult(this.Name, true, this.Value);
        }

        public virtual void FromExchangeItem(ExchangeItem exchangeItem)
        {
            if (exchangeItem == null)
                throw new ArgumentNullException("exchangeItem");

            this.m_Value = ((ExchangeItemDictionary)exchangeItem).GetItemAsString(ValueItem);
        }

        public virtual ExchangeItem ToExchangeItem()
        {
            ExchangeItemDictionary result = new ExchangeItemDictionary(this.Name);
            result.Add(new ExchangeItemValue(ValueItem, this.Value));
            return result;
        }
    }
}
