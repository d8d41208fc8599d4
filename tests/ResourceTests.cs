/*
 * Exercises the resource layer. SpecialCulture reads the language table, ResourceFile.Find picks a
 * library by language with fallbacks, ResourceFile loads strings, images and raw resources, and
 * ResourceManager serves the start language. Some tests copy a library under another module name
 * or change the working directory, and each restores what it changed in a finally block.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Telbetra.Framework.ApplicationServices.Globalization;
using Telbetra.Framework.ApplicationServices.Resources;
using Xunit;

namespace Telbetra.Framework.ApplicationServices.Tests
{
    /// <summary>
    /// Runs on the resource libraries res_deU.dll and res_enU.dll built into the startup directory.
    /// </summary>
    public class ResourceTests
    {
        /// <summary>
        /// Resolved once, because the expected results of Find are full paths built from it.
        /// </summary>
        private static readonly String Startup = Paths.GetDirectory(ApplicationDirectory.Startup);

        [Fact]
        public void SpecialCulturesComeFromTheLanguageTable()
        {
            // The full list puts the neutral cultures first and the regional ones, written
            // region-dash-language, after them; the second call keeps only the neutral ones.
            Assert.Equal(new[] { "de", "en", "AUT-de", "CHE-de", "DEU-de", "GBR-en", "USA-en" },
                SpecialCulture.GetSpecialCultures().Select(c => c.ToString()));
            Assert.Equal(new[] { "de", "en" }, SpecialCulture.GetSpecialCultures(SpecialCultureTypes.NeutralCultures).Select(c => c.ToString()));

            SpecialCulture culture = SpecialCulture.Parse("DEU-de");
            Assert.True(culture.IsRegional);
            Assert.Equal("DEU", culture.RegionName);
            // The regional "DEU-de" reports LCID 7, and GetSpecialCulture(9) gives "en"; 1036 has
            // no entry, so it throws below.
            Assert.Equal(7, culture.LCID);
            Assert.Equal("en", SpecialCulture.GetSpecialCulture(9).ToString());
            Assert.Equal("de", SpecialCulture.GetSpecialCulture(System.Globalization.CultureInfo.GetCultureInfo("de")).ToString());
            // From a regional culture, GetSupportedRegions lists every region of its language,
            // here GBR and USA for "USA-en".
            Assert.Equal(new[] { "GBR", "USA" }, SpecialCulture.GetSupportedRegions("USA-en"));
            Assert.True(SpecialCulture.IsSpecialCulture("CHE", "de"));
            Assert.False(SpecialCulture.IsSpecialCulture("fr"));

            SpecialCulture result;
            Assert.False(SpecialCulture.TryParse("FRA-fr", out result));
            Assert.Throws<ArgumentException>(() => SpecialCulture.Parse("FRA-fr"));
            // An unknown culture gives ArgumentException, while an underscore in place of the dash
            // gives FormatException, so the two errors tell a bad form from an unknown culture.
            Assert.Throws<FormatException>(() => SpecialCulture.Parse("DEU_de"));
            Assert.Throws<ArgumentException>(() => SpecialCulture.GetSpecialCulture(1036));
        }

        [Fact]
        public void FindFallsBackFromGermanToEnglishToAnyLanguage()
        {
            // Module keys match without regard to case; French has no library, so with fallback on
            // the German one is returned, and with fallback off the result is an empty string.
            Assert.Equal(Path.Combine(Startup, "res_deU.dll"), ResourceFile.Find("de", "kbs", true));
            Assert.Equal(Path.Combine(Startup, "res_deU.dll"), ResourceFile.Find("fr", "KBS", true));
            Assert.Equal(String.Empty, ResourceFile.Find("fr", "kbs", false));

            // A copy of the English library under the fibu file name leaves that module with only
            // an English library, so a German lookup must fall back to it.
            String english = Path.Combine(Startup, "resfibu_enU.dll");
            File.Copy(Path.Combine(Startup, "res_enU.dll"), english, true);
            try
            {
                Assert.Equal(english, ResourceFile.Find("de", "fibu", true));
                Assert.Equal(String.Empty, ResourceFile.Find("de", "fibu", false));
            }
            finally
            {
                File.Delete(english);
            }
        }

        [Fact]
        public void ResourceFileLoadsStringsImagesAndRawResources()
        {
            using (ResourceFile file = new ResourceFile(SpecialCulture.Parse("en"), new ModuleKey("kbs")))
            {
                Hashtable strings = file.LoadStrings();
                // The English kbs library holds five strings, and the keys are upper case, as in
                // "HILFE".
                Assert.Equal(5, strings.Count);
                Assert.Equal("Help", strings["HILFE"]);

                using (Bitmap image = (Bitmap)file.LoadImage("logo"))
                {
                    Assert.Equal(new Size(4, 3), image.Size);
                    // The logo is 4 by 3 pixels, blue at the top left and white at the top right.
                    Assert.Equal(Color.FromArgb(0, 0, 255).ToArgb(), image.GetPixel(0, 0).ToArgb());
                    Assert.Equal(Color.White.ToArgb(), image.GetPixel(3, 0).ToArgb());
                }

                // The first byte of the LANGUAGES resource is zero; a missing resource or image
                // raises ResourceException rather than returning null.
                Assert.Equal(0, file.LoadResource("LANGUAGES", "LANGUAGES")[0]);
                Assert.Throws<ResourceException>(() => file.LoadResource("KLAESTEXTE", "MISSING"));
                Assert.Throws<ResourceException>(() => file.LoadImage("missing"));
                // After Close, loads throw ObjectDisposedException, and the Dispose at the end of
                // the using block must not throw on the closed file.
                file.Close();
                Assert.Throws<ObjectDisposedException>(() => file.LoadStrings());
            }
            // The fibu copy is deleted again, so no fibu library exists and the constructor throws
            // FileNotFoundException.
            Assert.Throws<FileNotFoundException>(() => new ResourceFile(SpecialCulture.Parse("en"), new ModuleKey("fibu")));

            string current = Directory.GetCurrentDirectory();
            // Moving the working directory to the temp folder shows that the library is found
            // through the startup directory, not relative to the working directory.
            Directory.SetCurrentDirectory(Path.GetTempPath());
            try
            {
                using (ResourceFile file = new ResourceFile(SpecialCulture.Parse("de"), new ModuleKey("kbs")))
                    Assert.Equal("Hilfe", file.LoadStrings()["HILFE"]);
            }
            finally { Directory.SetCurrentDirectory(current); }
        }

        [Fact]
        public void ResourceManagerGivesTextsImagesAndCaptionsOfTheStartLanguageOnly()
        {
            // Without a culture argument the manager uses the start language, German here, as the
            // expected texts show.
            ResourceManager manager = new ResourceManager(new ModuleKey("kbs"));

            // GetString fills the arguments into the text, matches keys without regard to case,
            // and returns null for a missing key.
            Assert.Equal("Willkommen, Anna!", manager.GetString("SYS_WELCOME", "Anna"));
            Assert.Equal("Hilfe", manager.GetString("hilfe"));
            Assert.Null(manager.GetString("MISSING", "Anna"));
            // GetObject returns a string for a text key and an image for an image key; the caller
            // disposes the image.
            Assert.Equal("Details", manager.GetObject("SYS_VIEWDETAILS"));
            using (Image image = (Image)manager.GetObject("LOGO"))
                Assert.Equal(new Size(4, 3), image.Size);

            using (Button button = new Button { Text = "SYS_REPORT" })
            {
                // ApplyResources reads the control's Text as a key and replaces it with the
                // matching text.
                manager.ApplyResources(button);
                Assert.Equal("Melden", button.Text);
            }

            // Asking for any culture other than the start language throws
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() => manager.GetString("HILFE", SpecialCulture.Parse("en")));
            Assert.Throws<InvalidOperationException>(() => manager.GetObject("HILFE", SpecialCulture.Parse("en")));

            // A module without library fails, and its half-made reader is finalized without harm.
            Assert.Throws<FileNotFoundException>(() => new ResourceManager(new ModuleKey("fibu")).GetString("HILFE"));
            // The forced collection and the wait run the finalizer of the failed manager's reader,
            // so an error in that finalizer shows up within this test.
            GC.Collect();
            GC.WaitForPendingFinalizers();
        }
    }
}
