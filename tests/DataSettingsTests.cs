/*
 * Tests reading and writing the data configuration. Each test gets its own temporary directory
 * holding a db.ini with two mandators, sections for several modules and one section for a mandator
 * that is not listed; the directory is deleted afterwards. The tests check parsing of version,
 * culture, mandators, modules and connections, redirection to the default mandator, refresh, and
 * writing back through Apply, including its refusal of a changed file. They also check the
 * case-insensitive, layout-keeping reading and writing of the initialization file itself.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Telbetra.Framework.ApplicationServices.Configuration;
using Telbetra.Framework.IO;
using Xunit;

namespace Telbetra.Framework.ApplicationServices.Tests
{
    public class DataSettingsTests : IDisposable
    {
        /// <summary>
        /// Section names mix case, as in "[kbs@a1]" and "[KBS@B2]", to show that modules and
        /// mandators match regardless of case. "[lohn@C3]" names a mandator missing from MANDANTEN.
        /// </summary>
        internal const String DbIni =
            "[version]\nversionproductid=7.15\nversionident=Test\ndatalang=de\ndatacountry=AUT\ndefaultmandant=A1\n\n" +
            "[MANDANTEN]\nA1=Head office\nB2=Branch\n\n" +
            "[kbs@a1]\nlocation=NetworkServer\ndriver=SQL Server\ndatabase=KBS_A1\ndatabasefile=<alluser>\\A1.mdf\n" +
            "servername=<localmachine>\\SQL\ndatapath=/data/a1\ntrustedconnection=1\nredirecttodefaultmandator=0\n" +
            "additionals=x=1\nadditionalconnectionparam=\ncollation=databasedefault\nadminexe=Admin32U\nconnectionid=kbs\n" +
            "serviceconnection=10.0.0.5:8700\n\n" +
            "[KBS@B2]\ndatabase=ignored\ndatapath=/data/b2\nredirecttodefaultmandator=1\n\n" +
            "[fibu@b2]\ndatabase=FIBU_B2\ndatapath=/data/fibu\nadminexe=Fibu\n\n" +
            "[lohn@C3]\ndatabase=not a mandator\n";

        /// <summary>
        /// A fresh directory name for each test instance keeps repeated or parallel runs from
        /// sharing a db.ini.
        /// </summary>
        private readonly String m_Directory = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));

        public DataSettingsTests()
        {
            Directory.CreateDirectory(this.m_Directory);
            File.WriteAllText(this.DbIniPath, DbIni);
        }

        private String DbIniPath
        {
            get { return Path.Combine(this.m_Directory, "db.ini"); }
        }

        public void Dispose()
        {
            Directory.Delete(this.m_Directory, true);
        }

        [Fact]
        public void GetSettingsReadsVersionMandatorsModulesAndConnections()
        {
            IDataSettings settings = DataConfiguration.GetSettings(this.m_Directory);

            Assert.Equal("7.15", settings.VersionProductId);
            Assert.Equal("AUT-de", settings.Culture.ToString());
            // Mandators come from the MANDANTEN section, so C3 is absent.
            Assert.Equal(new[] { "A1", "B2" }, settings.GetMandators().Select(m => m.Name).OrderBy(n => n));
            // Modules come only from sections of listed mandators and are upper-cased, so "lohn"
            // does not appear.
            Assert.Equal(new[] { "FIBU", "KBS" }, settings.GetModules().Select(m => m.Value).OrderBy(n => n));

            DataConnection a1 = settings.GetConnection("kbs", "a1");
            Assert.Equal("KBS_A1", a1.DatabaseName.Path);
            Assert.Equal(DatabaseLocation.NetworkServer, a1.Location);
            Assert.True(a1.TrustedConnection);
            Assert.Equal("x=1", a1.Additionals);
            Assert.Equal("10.0.0.5:8700", a1.ServiceConnection.ToString());
            // The admin program name gets ".exe" added.
            Assert.Equal("Admin32U.exe", a1.AdministrationModule.FullName);

            // Redirected: the default mandator's values, but its own data path.
            DataConnection b2 = settings.GetConnection("KBS", "B2");
            // B2 sets redirecttodefaultmandator=1, so its database comes from the default mandator
            // A1 and its own "ignored" value goes unused.
            Assert.True(b2.IsRedirected);
            Assert.Equal("KBS_A1", b2.DatabaseName.Path);
            Assert.Equal("/data/b2", b2.DataPath.Path);
            Assert.Equal("/data/a1", b2.BaseDataPath.Path);

            DataConnection fibu = settings.GetConnections(new Mandator("b2")).Single(c => c.Key.Module == new ModuleKey("fibu"));
            // Keys absent from a section give defaults: an Unknown location and a zero service
            // endpoint.
            Assert.Equal(DatabaseLocation.Unknown, fibu.Location);
            Assert.Equal("0.0.0.0:0", fibu.ServiceConnection.ToString());
            // C3 has a section but is no mandator, so its connection is not found.
            Assert.Throws<KeyNotFoundException>(() => settings.GetConnection("lohn", "C3"));

            // Sections whose names share a hash code here stay two connections, and a Refresh without a default
            // mandator forgets the old one, as a fresh read does, so a redirected connection has none to read.
            Assert.Equal("M61828@A1".GetHashCode(), "M64573@A1".GetHashCode());
            // The rewritten file drops defaultmandant and adds the two sections whose names
            // collide, both under A1.
            File.WriteAllText(this.DbIniPath, DbIni.Replace("defaultmandant=A1\n", String.Empty) + "[M61828@A1]\ndatabase=first\nadminexe=A\ndatapath=/d\n[M64573@A1]\ndatabase=second\nadminexe=A\ndatapath=/d\n");
            settings.Refresh();
            Assert.Equal("first", settings.GetConnection("M61828", "A1").DatabaseName.Path);
            Assert.Equal("second", settings.GetConnection("M64573", "A1").DatabaseName.Path);
            // The failure here is an ArgumentException, not the KeyNotFoundException an unknown
            // mandator gives.
            Assert.Throws<ArgumentException>(() => settings.GetConnection("KBS", "B2"));
        }

        [Fact]
        public void ApplyWritesChangesBackAndRefusesAFileChangedMeanwhile()
        {
            IDataSettings settings = DataConfiguration.GetSettings(this.m_Directory);
            DataConnection connection = settings.GetConnection("kbs", "a1");
            connection.DatabaseName = new DataConnectionPath("KBS_NEW");
            settings.SetConnection(connection);
            // Apply writes the changed connection to db.ini, and a fresh read then shows the new
            // database name.
            settings.Apply();

            IDataSettings reread = DataConfiguration.GetSettings(this.m_Directory);
            DataConnection changed = reread.GetConnection("kbs", "a1");
            Assert.Equal("KBS_NEW", changed.DatabaseName.Path);
            // Values that were not edited, namely the service connection, B2's redirection and the
            // culture, survive the write.
            Assert.Equal("10.0.0.5:8700", changed.ServiceConnection.ToString());
            Assert.True(reread.GetConnection("kbs", "b2").IsRedirected);
            Assert.Equal("AUT-de", reread.Culture.ToString());

            File.AppendAllText(this.DbIniPath, "; changed by someone else\n");
            // The append changes the content and the moved write time changes the timestamp, so
            // the file differs from the one read whichever of the two Apply checks, and Apply
            // refuses to overwrite it.
            File.SetLastWriteTime(this.DbIniPath, DateTime.Now.AddMinutes(1));
            Assert.Throws<InvalidOperationException>(() => reread.Apply());

            File.Delete(this.DbIniPath);
            // Without db.ini the settings cannot be read at all.
            Assert.Throws<FileNotFoundException>(() => DataConfiguration.GetSettings(this.m_Directory));
        }

        [Fact]
        public void InitializationFileIgnoresCaseAndKeepsOtherLines()
        {
            String file = Path.Combine(this.m_Directory, "test.ini");
            // The file has a comment, spaces around a value, a blank line and two sections, to
            // test what reading trims and what writing keeps.
            File.WriteAllText(file, "; comment\n[First]\nKey = Value \nOther=1\n\n[Second]\nKey=2\n");

            // Section and key names match regardless of case, and the value is trimmed of
            // surrounding spaces.
            Assert.Equal("Value", InitializationFile.ReadString(file, "FIRST", "key"));
            // A missing key reads as an empty string.
            Assert.Equal(String.Empty, InitializationFile.ReadString(file, "First", "Missing"));
            // A missing section gives the supplied fallback.
            Assert.Equal("fallback", InitializationFile.ReadString(file, "Third", "Key", "fallback"));
            Assert.Equal(2, InitializationFile.ReadInt32(file, "second", "KEY"));
            // "Value" is not a number, so ReadInt32 gives 0.
            Assert.Equal(0, InitializationFile.ReadInt32(file, "First", "Key"));
            Assert.Equal(new[] { "First", "Second" }, InitializationFile.ReadSections(file));
            Assert.Equal(new[] { "Key", "Other" }, InitializationFile.ReadSection(file, "first").Select(p => p.Key));

            // Writing replaces only the text after the equals sign, keeping "Key =" as written. A
            // new key goes to the end of its section, before the blank line, and a new section
            // goes to the end of the file.
            InitializationFile.WriteString(file, "first", "KEY", "New");
            InitializationFile.WriteInt32(file, "First", "Added", 3);
            InitializationFile.WriteString(file, "Third", "Key", "x");

            // After writing, lines end with Environment.NewLine, which the expected text accounts
            // for by replacing each "\n".
            Assert.Equal("; comment\n[First]\nKey =New\nOther=1\nAdded=3\n\n[Second]\nKey=2\n[Third]\nKey=x\n".Replace("\n", Environment.NewLine),
                File.ReadAllText(file, System.Text.Encoding.ASCII));
        }
    }
}
