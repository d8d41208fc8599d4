/*
 * Keeps a list of FileValidator objects, one per checked file, and validates them in order,
 * raising Validated after each file. Create builds the list from file names on disk; Load and
 * Store read and write it as an exchange item in SystemValidation.dat inside a given folder, by
 * default with every byte inverted by XOR 0xFF. ToExchangeItem and FromExchangeItem set the stored
 * layout: a dictionary with version 1 holding a list named file_validators with one entry per
 * FileValidator.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text;
using Telbetra.Framework.Exchange;
using Telbetra.Framework.IO;
using Telbetra.Framework.Validation;
using Telbetra.Framework.Validation.Files;

namespace Telbetra.Framework.ApplicationServices
{
    public sealed class SystemValidator : IExchangeable
    {
        /// <summary>
        /// Überprüfungsdateiname
        /// </summary>
        public const String FileName = "SystemValidation.dat";

        /// <summary>
        /// Item names and version written by ToExchangeItem; FromExchangeItem reads only the list
        /// name.
        /// </summary>
        private static class ExchangeInfo
        {
            /// <summary>
            /// Version für spezielle Formatierung
            /// </summary>
            public const Int32 Version = 1;

            public const String SystemValidator = "systemvalidator";
            public const String FileValidators = "file_validators";
        }

        private List<FileValidator> m_FileValidators = new List<FileValidator>();

        public event EventHandler<SystemValidationEventArgs> Validated;

        /// <summary>
        /// Erstellt ein System-Überprüfungsobjekt.
        /// </summary>
        /// <param name="fileNames">Dateinamen für die Überprüfungsregeln</param>
        /// <returns>Überprüfungsobjekt</returns>
        public static SystemValidator Create(IEnumerable<String> fileNames)
        {
            if (fileNames == null)
                throw new ArgumentNullException("fileNames");

            SystemValidator result = new SystemValidator();
            StrongNameValidationRule strongNameRule = null;

            // Files are processed in order and the first failing file aborts creation with a
            // ValidationException naming that file, so no partial validator is returned.
            foreach (String fileName in fileNames)
            {
                try
                {
                    // The strong name rule is built only for assemblies and reset to null
                    // otherwise, so a rule from a previous file is never reused.
                    if (FileTools.IsAssembly(fileName))
                        strongNameRule = StrongNameValidationRule.Create(fileName, true);
                    else
                        strongNameRule = null;

                    // Only the file version, strong name and certification hash rules are set, the
                    // other slots get null, and the file is keyed by its name without directory.
                    result.FileValidators.Add(new FileValidator(
                        Path.GetFileName(fileName),
                        null,
                        null,
                        FileVersionValidationRule.Create(fileName),
                        null,
                        strongNameRule,
                        CertificationHashValidationRule.Create(fileName)));
                }
                catch (Exception ex)
                {
                    throw new ValidationException(String.Format(CultureInfo.InvariantCulture, "System Validator creation failed from file: '{0}'.", fileName), ex);
                }
            }
            return result;
        }
        public static SystemValidator Load(String path)
        {
            return SystemValidator.Load(path, true);
        }
        public static SystemValidator Load(String path, Boolean withEncryption)
        {
            // path is the folder; the file name is always SystemValidation.dat.
            String fileName = System.IO.Path.Combine(path, SystemValidator.FileName);

            ExchangeItem item = null;
            if (!withEncryption)
            {
                item = ExchangeItemWriter.WriteFile(fileName);
            }
            else
            {
                // Each byte is inverted with XOR 0xFF, which undoes Store's encoding; for example
                // 0x8C becomes 0x73, the letter 's'. The restored bytes are decoded as ASCII
                // before parsing.
                Byte[] data = System.IO.File.ReadAllBytes(fileName);
                for (Int32 i = 0; i < data.Length; i++)
                {
                    data[i] = (Byte)(data[i] ^ 0xFF);
                }
                item = ExchangeItemWriter.WriteString(System.Text.Encoding.ASCII.GetString(data));
            }
            // FromExchangeItem fills the new instance's empty list.
            SystemValidator result = new SystemValidator();
            result.FromExchangeItem(item);
            return result;
        }
        public static void Store(String path, SystemValidator validation)
        {
            SystemValidator.Store(path, validation, true);
        }
        public static void Store(String path, SystemValidator validation, Boolean withEncryption)
        {
            if (validation == null)
                throw new ArgumentNullException("validation");

            String fileName = System.IO.Path.Combine(path, SystemValidator.FileName);
            ExchangeItem item = validation.ToExchangeItem();
            if (!withEncryption)
            {
                ExchangeItemReader.ReadFile(item, fileName);
                return;
            }
            // The serialized text is turned into bytes one character at a time, each XORed with
            // 0xFF and cast to a byte, so 's' (0x73) is stored as 0x8C; File.WriteAllBytes
            // overwrites an existing file.
            String s = ExchangeItemReader.ReadString(item);
            List<Byte> data = new List<Byte>();
            foreach (Char c in s)
            {
                data.Add((Byte)(c ^ 0xFF));
            }
            System.IO.File.WriteAllBytes(fileName, data.ToArray());
        }

        private SystemValidator()
        {
        }

        /// <summary>
        /// Gibt die Dateiprüfliste zurück
        /// </summary>
        public List<FileValidator> FileValidators
        {
            // Returns the live list, so callers can add or remove validators directly, as Create
            // and FromExchangeItem do.
            get
            {
                return this.m_FileValidators;
            }
        }

        /// <summary>
        /// Prüft alle Dateien ohne Filter
        /// </summary>
        /// <returns>Prüfungsergebnis</returns>
        public ValidationResultCollection[] Validate()
        {
            return this.Validate(ValidationResultFilter.None);
        }
        /// <summary>
        /// Prüft alle Dateien mit Filter
        /// </summary>
        /// <param name="filter">Filter</param>
        /// <returns>Prüfungsergebnis</returns>
        public ValidationResultCollection[] Validate(ValidationResultFilter filter)
        {
            // Results come back in list order, one collection per file. Validated is raised after
            // each file before the next is checked, so an exception from a handler stops the
            // remaining checks.
            List<ValidationResultCollection> results = new List<ValidationResultCollection>();
            ValidationResultCollection validationResult = null;

            foreach (FileValidator fileValidator in this.FileValidators)
            {
                validationResult = fileValidator.Validate(filter);
                results.Add(validationResult);

                if (this.Validated != null)
                    this.Validated.Invoke(this, new SystemValidationEventArgs(validationResult, filter));
            }
            return results.ToArray();
        }

        #region IExchangeable Members
        /// <summary>
        /// Erstellt eine SystemValidator-Instanz aus einem Austauschobjekt (ExchangeItem)
        /// </summary>
        /// <param name="exchangeItem">Austauschobjekt</param>
        public void FromExchangeItem(ExchangeItem exchangeItem)
        {
            if (exchangeItem == null)
                throw new ArgumentNullException("exchangeItem");

            // Only a dictionary item is accepted; any other item type throws InvalidCastException,
            // and the item's name and version are not checked.
            ExchangeItemDictionary dictionary = exchangeItem as ExchangeItemDictionary;
            if (!(exchangeItem is ExchangeItemDictionary))
                throw new InvalidCastException("dictionary == null");
            
            // Clearing first makes loading replace rather than append; if an entry fails midway,
            // the list holds only the entries read before it.
            this.FileValidators.Clear();

            ExchangeItemList fileValidators = dictionary.GetItemAsList(ExchangeInfo.FileValidators);
            FileValidator fileValidator = null;
            foreach (ExchangeItem fileValidatorItem in fileValidators)
            {
                // A placeholder validator with an empty name is created and then filled from its
                // item.
                fileValidator = new FileValidator(String.Empty, false);
                fileValidator.FromExchangeItem(fileValidatorItem);
                this.FileValidators.Add(fileValidator);
            }
        }
        /// <summary>
        /// Erstellt ein Austauschobjekt (ExchangeItem) aus der SystemValidator-Instanz
        /// </summary>
        /// <returns>Austauschobjekt</returns>
        public ExchangeItem ToExchangeItem()
        {
            return this.ToExchangeItem(ExchangeInfo.SystemValidator);
        }
        /// <summary>
        /// Erstellt ein Austauschobjekt (ExchangeItem) mit Namen aus der SystemValidator-Instanz
        /// </summary>
        /// <param name="itemName">Name</param>
        /// <returns>Austauschobjekt</returns>
        public ExchangeItem ToExchangeItem(String itemName)
        {
            ExchangeItemDictionary result = new ExchangeItemDictionary(itemName);

            ExchangeItemList fileValidators = new ExchangeItemList(ExchangeInfo.FileValidators);
            result.Version = ExchangeInfo.Version;
            result.Add(fileValidators);

            // Validators are written in list order, the same order FromExchangeItem restores them
            // in.
            foreach (FileValidator fileValidator in FileValidators)
            {
                fileValidators.Add(fileValidator.ToExchangeItem());
            }
            return result;
        }
        #endregion
    }
}
