/*
 * Checks the small value types used for configuration and start data: ModuleKey, ProcessChain,
 * Mandator, User, DatabaseLogin and DataConnectionPath. The tests cover how these types normalise
 * their text, compare with ==, format with ToString and report an empty value.
 */
using System;
using Telbetra.Framework.ApplicationServices;
using Telbetra.Framework.ApplicationServices.Configuration;
using Xunit;

namespace Telbetra.Framework.ApplicationServices.Tests
{
    public class ValueKeyTests
    {
        [Fact]
        public void ModuleKeysCompareWithoutRegardToCase()
        {
            ModuleKey key;
            Assert.True(ModuleKey.TryParse("fibu", out key));

            // The key is stored upper case, so equality and hash code ignore case.
            Assert.Equal("FIBU", key.Value);
            Assert.True(key == new ModuleKey("FiBu"));
            Assert.Equal(new ModuleKey("FIBU").GetHashCode(), key.GetHashCode());
            Assert.False(ModuleKey.TryParse(String.Empty, out key));
            // Parse accepts an empty text and returns an empty key, where TryParse returns false
            // for the same text.
            Assert.True(ModuleKey.IsNullOrEmpty(ModuleKey.Parse(String.Empty)));
        }

        [Fact]
        public void ProcessChainsAreGuidsWrittenUpperCaseInBraces()
        {
            Guid guid = new Guid("0a1b2c3d-4e5f-6071-8293-a4b5c6d7e8f9");
            // A lower-case GUID without braces is accepted, and ToString writes it upper case in
            // braces.
            ProcessChain chain = new ProcessChain(guid.ToString());

            Assert.Equal("{0A1B2C3D-4E5F-6071-8293-A4B5C6D7E8F9}", chain.ToString());
            Assert.True(chain == new ProcessChain(guid));
            // The empty GUID makes an empty chain.
            Assert.True(ProcessChain.IsNullOrEmpty(new ProcessChain(Guid.Empty)));
            Assert.Throws<FormatException>(() => new ProcessChain("not a guid"));
        }

        [Fact]
        public void MandatorNamesAreValidatedAndUpperCased()
        {
            Mandator mandator = new Mandator("a1", "Example Ltd.", true);

            // The name is upper-cased, and ToString joins name, description and flag with "; ".
            Assert.Equal("A1; Example Ltd.; True", mandator.ToString());
            // A space or "@" makes a name invalid: Validate returns false and the constructor
            // throws ArgumentException.
            Assert.False(Mandator.Validate("A 1"));
            Assert.Throws<ArgumentException>(() => new Mandator("a@b"));
            Assert.True(Mandator.IsNullOrEmpty(Mandator.Empty));
            Assert.True(Mandator.IsNullOrEmpty((Mandator)Mandator.Empty.Clone()));
        }

        [Fact]
        public void UsersAndDatabaseLoginsRefuseMissingNames()
        {
            Assert.Equal("MM", new User("MM", "Max Muster", true).ToString());
            Assert.Throws<ArgumentNullException>(() => new User(null, "Max Muster"));
            // ToString shows "<password>" in place of the password.
            Assert.Equal("AppSqlUser; <password>; False", DatabaseLogin.GetDefault().ToString());
            Assert.Throws<ArgumentNullException>(() => new DatabaseLogin("sa", null));
        }

        [Fact]
        public void ConnectionPathsResolveEachPlaceholder()
        {
            // <alluser> becomes the common application data folder, and placeholders match only in
            // lower case, so the last <LOCALMACHINE> is left as it is.
            DataConnectionPath path = new DataConnectionPath(@"<localmachine>\<currentuser>\<alluser>\<LOCALMACHINE>");

            String expected = Environment.MachineName + @"\" + Environment.UserName + @"\"
                + Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData) + @"\<LOCALMACHINE>";
            Assert.Equal(expected, path.Resolve());
            // Two paths made from the same text are equal with ==.
            Assert.True(path == new DataConnectionPath(path.Path));
            Assert.True(DataConnectionPath.IsNullOrEmpty(DataConnectionPath.Empty));
        }
    }
}
