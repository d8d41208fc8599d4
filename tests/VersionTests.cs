/*
 * Checks CommonFeature and ProductVersion, which read System.ini in the base directory and
 * productversion.ini in the resource folder. The tests write these files, and Dispose deletes them
 * after every test. Without System.ini, feature availability depends only on the version passed:
 * 7.15.5 passes and 7.15.6 does not.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Xunit;

namespace Telbetra.Framework.ApplicationServices.Tests
{
    /// <summary>
    /// Reads System.ini and res/productversion.ini that each test writes into the startup directory.
    /// </summary>
    public class VersionTests : IDisposable
    {
        private static readonly String SystemIni = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "System.ini");
        private static readonly String ProductVersionIni = Path.Combine(Paths.GetDirectory(ApplicationDirectory.Resource), "productversion.ini");

        public void Dispose()
        {
            File.Delete(SystemIni);
            File.Delete(ProductVersionIni);
        }

        [Fact]
        public void CommonFeatureIsActiveForTheProductVersionOrWhenSwitchedOn()
        {
            Assert.True(CommonFeature.IsAvailableForVersion(7, 15, 5, false, "Feature"));
            Assert.False(CommonFeature.IsAvailableForVersion(7, 15, 6, false, "Feature"));

            // Section and key names match without regard to case; "1" turns a feature on even for
            // a later version, while "0" or a missing key leaves it off.
            File.WriteAllText(SystemIni, "[commonfeatures]\nfeature=1\nOther=0\n");
            Assert.True(CommonFeature.IsAvailableForVersion(7, 16, 0, false, "FEATURE"));
            Assert.False(CommonFeature.IsAvailableForVersion(7, 16, 0, false, "Other"));
            Assert.False(CommonFeature.IsAvailableForVersion(7, 16, 0, false, "Missing"));

            // ActivateAllCommonFeaturesForVersion turns on every feature for versions up to the
            // one given: 7.16.2 passes and 7.16.3 does not.
            File.WriteAllText(SystemIni, "[CommonFeatures]\nActivateAllCommonFeaturesForVersion=7.16.2.0\n");
            Assert.True(CommonFeature.IsAvailableForVersion(7, 16, 2, false, "Other"));
            Assert.False(CommonFeature.IsAvailableForVersion(7, 16, 3, false, "Other"));

            // A version of fewer than four parts is refused, so the feature stays off.
            File.WriteAllText(SystemIni, "[CommonFeatures]\nActivateAllCommonFeaturesForVersion=7.16\nOther=1\n");
            Assert.False(CommonFeature.IsAvailableForVersion(7, 16, 0, false, "Other"));
        }

        [Fact]
        public void ProductVersionReadsCompleteVersionAndLastHotfix()
        {
            // Without productversion.ini the hotfix status is -1, and the version text is the
            // application's product version alone.
            Assert.Equal(-1, ProductVersion.GetHotfixStatus());
            Assert.Equal(Application.ProductVersion, ProductVersion.GetWithHotfixNo());

            // The resource folder may not exist yet, so it is created before the file is written.
            Directory.CreateDirectory(Path.GetDirectoryName(ProductVersionIni));
            File.WriteAllText(ProductVersionIni, "[ProductVersion]\nComplete=7.15.5.56\nLastFixesInstalled=4\n");

            Assert.Equal(new Version(7, 15, 5, 56), ProductVersion.GetComplete());
            Assert.Equal(4, ProductVersion.GetHotfixStatus());
            // With LastFixesInstalled=4, the hotfix number is appended after a dash.
            Assert.Equal(Application.ProductVersion + "-4", ProductVersion.GetWithHotfixNo());
        }
    }
}
