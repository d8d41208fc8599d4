/*
 * Ties one file name in the program's base directory to a list of rules, runs each rule against
 * that file and gathers the results under the file name. A validator is built in one of two ways.
 * In code, each rule has already recorded its value from the file. From an exchange item, rule
 * objects are created by the name of their item and then filled from it. ToExchangeItem and
 * FromExchangeItem use the same item names, so a written validator reads back with its file name,
 * optional flag and rules in the same order.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

using Telbetra.Framework.Exchange;

namespace Telbetra.Framework.Validation.Files
{
    /// <summary>
    /// Validates one file of the program's base directory by its rules.
    /// </summary>
    public sealed class FileValidator : IExchangeable
    {
        private const String ItemName = "file_validator";
        private const String FileNameItem = "file_name";
        private const String IsOptionalItem = "is_optional";
        private const String RulesItem = "rules";

        private String m_FileName;
        private Boolean m_IsOptional;
        private readonly List<FileValidationRule> m_Rules = new List<FileValidationRule>();

        /// <summary>
        /// Initializes a validator of the file with the given rules; <c>null</c> rules are skipped.
        /// </summary>
        public FileValidator(String fileName, params FileValidationRule[] rules)
            : this(fileName, false)
        {
            // Chaining to the other constructor checks the file name first and leaves the file
            // required. A call whose rules are all null gives a validator whose Validate returns
            // an empty collection.
            foreach (FileValidationRule rule in rules)
            {
                if (rule != null)
                    this.m_Rules.Add(rule);
            }
        }

        /// <summary>
        /// Initializes a validator without rules.
        /// </summary>
        /// <param name="fileName">The name of the file in the program's base directory.</param>
        /// <param name="isOptional"><c>true</c> when the file may be missing.</param>
        public FileValidator(String fileName, Boolean isOptional)
        {
            if (fileName == null)
                throw new ArgumentNullException("fileName");

            this.m_FileName = fileName;
            this.m_IsOptional = isOptional;
        }

        public String FileName
        {
            get { return this.m_FileName; }
        }

        /// <summary>
        /// Checks the file by every rule; an optional file that is missing gives no results.
        /// </summary>
        public ValidationResultCollection Validate(ValidationResultFilter filter)
        {
            ValidationResultCollection result = new ValidationResultCollection(this.FileName);
            // Only an optional file may be missing without failing, and the empty collection it
            // returns counts as valid because All holds on no results. A required file that is
            // missing still reaches every rule, and each rule reports the read error as a failed
            // result.
            if (this.m_IsOptional && !File.Exists(FileValidationRule.GetPath(this.FileName)))
                return result;

            foreach (FileValidationRule rule in this.m_Rules)
                result.Add(rule.Validate(this.FileName));
            return result;
        }

        public void FromExchangeItem(ExchangeItem exchangeItem)
        {
            if (exchangeItem == null)
                throw new ArgumentNullException("exchangeItem");

            ExchangeItemDictionary dictionary = (ExchangeItemDictionary)exchangeItem;
            this.m_FileName = dictionary.GetItemAsString(FileNameItem);
            this.m_IsOptional = Boolean.Parse(dictionary.GetItemAsString(IsOptionalItem));
            // Clearing first stops a second read of the same validator from adding rules to those
            // already loaded.
            this.m_Rules.Clear();
            foreach (ExchangeItem item in dictionary.GetItemAsList(RulesItem))
            {
                // The item's name picks the rule class, which works because each rule writes its
                // dictionary under its own Name. The new rule then reads its recorded value, and
                // any further settings, from the same item.
                FileValidationRule rule = FileValidator.CreateRule(item.Name);
                rule.FromExchangeItem(item);
                this.m_Rules.Add(rule);
            }
        }

        public ExchangeItem ToExchangeItem()
        {
            ExchangeItemDictionary result = new ExchangeItemDictionary(ItemName);
            ExchangeItemList rules = new ExchangeItemList(RulesItem);
            result.Add(new ExchangeItemValue(FileNameItem, this.FileName));
            // Written with the invariant culture as "True" or "False", which Boolean.Parse in
            // FromExchangeItem reads back.
            result.Add(new ExchangeItemValue(IsOptionalItem, this.m_IsOptional.ToString(CultureInfo.InvariantCulture)));
            result.Add(rules);
            foreach (FileValidationRule rule in this.m_Rules)
                rules.Add(rule.ToExchangeItem());
            return result;
        }

        private static FileValidationRule CreateRule(String name)
        {
            switch (name)
            {
                case FileVersionValidationRule.RuleName:
                    return new FileVersionValidationRule();
                case StrongNameValidationRule.RuleName:
                    return new StrongNameValidationRule();
                case CertificationHashValidationRule.RuleName:
                    return new CertificationHashValidationRule();
                default:
                    // An item name that matches none of the three rule names stops the read with
                    // this exception.
                    throw new FormatException(String.Format(CultureInfo.InvariantCulture, "Unknown file validation rule '{0}'.", name));
            }
        }
    }
}
