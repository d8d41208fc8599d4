/*
 * Checks SystemValidator, which records a set of files and later checks them again. Create builds
 * the record from file paths, Store writes it to a folder with or without encryption, and Load
 * reads it back. Validate returns one result collection per file and raises Validated for each.
 * The constructor writes fresh files for every test and Dispose removes them, so one test's
 * changes don't reach the next.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telbetra.Framework.Validation;
using Xunit;

namespace Telbetra.Framework.ApplicationServices.Tests
{
    /// <summary>
    /// Validates files of its own in the program's base directory, where the validator looks them up.
    /// </summary>
    public class SystemValidatorTests : IDisposable
    {
        private static readonly String BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
        /// <summary>
        /// A random folder for the stored record; Dispose deletes it with its contents.
        /// </summary>
        private readonly String m_Store = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        private readonly String[] m_Files = new String[]
        {
            Path.Combine(BaseDirectory, "validated-\u00e4.txt"),
            Path.Combine(BaseDirectory, "validated.bin"),
            Path.Combine(BaseDirectory, "Validated.Library.dll"),
        };

        public SystemValidatorTests()
        {
            Directory.CreateDirectory(this.m_Store);
            File.WriteAllText(this.m_Files[0], "Gr\u00fc\u00dfe");
            File.WriteAllBytes(this.m_Files[1], new Byte[] { 0, 1, 2, 255 });
            File.Copy(typeof(SystemValidator).Assembly.Location, this.m_Files[2], true);
        }

        public void Dispose()
        {
            Directory.Delete(this.m_Store, true);
            foreach (String file in this.m_Files)
                File.Delete(file);
        }

        private static List<String> Validate(SystemValidator validator)
        {
            List<String> raised = new List<String>();
            // Validated must be raised once per result collection, in the same order, with text of
            // the form "None; count; item"; the helper then returns the names of the files that
            // failed.
            validator.Validated += (sender, e) => raised.Add(e.ToString());
            ValidationResultCollection[] results = validator.Validate();
            Assert.Equal(results.Select(r => "None; " + r.Count + "; " + r.Item), raised);
            return results.Where(r => !r.IsValid).Select(r => r.Item).ToList();
        }

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void StoredRecordValidatesTheFilesAfterLoading(Boolean withEncryption)
        {
            SystemValidator.Store(this.m_Store, SystemValidator.Create(this.m_Files), withEncryption);

            Byte[] stored = File.ReadAllBytes(Path.Combine(this.m_Store, SystemValidator.FileName));
            // Without encryption the name "validated.bin" can be read as ASCII in the stored
            // bytes; with encryption it cannot.
            Assert.Equal(withEncryption, !System.Text.Encoding.ASCII.GetString(stored).Contains("validated.bin"));

            SystemValidator loaded = SystemValidator.Load(this.m_Store, withEncryption);
            // The loaded record keeps bare file names, in the order they were given to Create.
            Assert.Equal(new[] { "validated-\u00e4.txt", "validated.bin", "Validated.Library.dll" }, loaded.FileValidators.Select(v => v.FileName));
            Assert.Empty(Validate(loaded));
            // The number of results per file differs: two each for the text and binary files and
            // three for the library.
            Assert.Equal(new[] { 2, 2, 3 }, loaded.Validate().Select(r => r.Count));
        }

        [Fact]
        public void ChangedAndMissingFilesFail()
        {
            SystemValidator validator = SystemValidator.Create(this.m_Files);

            // Changing one file and deleting another after Create makes exactly those two fail,
            // while the binary file still passes.
            File.AppendAllText(this.m_Files[0], "!");
            File.Delete(this.m_Files[2]);
            Assert.Equal(new[] { "validated-\u00e4.txt", "Validated.Library.dll" }, Validate(validator));

            ValidationResultCollection deleted = validator.Validate().Last();
            // For the deleted file, every result in its collection is invalid.
            Assert.True(deleted.All(r => !r.IsValid));

            String missing = Path.Combine(BaseDirectory, "missing.txt");
            // Create itself throws for a file that does not exist and puts the path in the
            // message.
            ValidationException exception = Assert.Throws<ValidationException>(() => SystemValidator.Create(new[] { missing }));
            Assert.Contains(missing, exception.Message);
        }
    }
}
