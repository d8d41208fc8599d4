/*
 * Checks how Paths resolves program and system directories. Program folders sit under the startup
 * directory, the SDK folder is read from a registry value under the current user, and Windows Kits
 * folders are found by looking on disk. The second test changes the registry and the file system,
 * and its finally block puts both back.
 */
using System;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Telbetra.Framework.ApplicationServices.Tests
{
    public class PathsTests
    {
        /// <summary>
        /// The trailing separator is trimmed because GetDirectory is expected to return names
        /// without one.
        /// </summary>
        private static readonly String Startup = AppDomain.CurrentDomain.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar);

        [Fact]
        public void ProgramDirectoriesLieInTheStartupDirectory()
        {
            // The startup directory is that of the process's main module, the copy of the runtime beside the tests.
            Assert.Equal(Startup, Paths.GetDirectory(ApplicationDirectory.Startup));
            // Resource, font and log folders are fixed subfolders of the startup directory, with
            // exactly this casing.
            Assert.Equal(Path.Combine(Startup, "res"), Paths.GetDirectory(ApplicationDirectory.Resource));
            Assert.Equal(Path.Combine(Startup, "Fonts"), Paths.GetDirectory(ApplicationDirectory.Fonts));
            Assert.Equal(Path.Combine(Startup, "logs"), Paths.GetDirectory(ApplicationDirectory.Log));
        }

        [Fact]
        public void SdkFolderComesFromTheRegistryAndWindowsKitsFromDisk()
        {
            const String SdkKey = @"HKEY_CURRENT_USER\Software\Microsoft\Microsoft SDKs\Windows";
            // A random folder under the temp path gives the registry value a target that no other
            // run uses.
            String sdk = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            String tools = Path.Combine(sdk, "bin", "NETFX 4.8 Tools");
            // The current value is kept so that the finally block can restore it, or delete the
            // value if there was none.
            Object previous = Registry.GetValue(SdkKey, "CurrentInstallFolder", null);
            Registry.SetValue(SdkKey, "CurrentInstallFolder", sdk);

            // Under Mono the program files folders are empty names, so the kits are looked for in the working directory.
            String kits = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Windows Kits");
            // The test stops at once if a Windows Kits folder already exists, because the finally
            // block would delete it.
            Assert.False(Directory.Exists(kits), "This test makes and deletes its own Windows Kits folder.");
            try
            {
                // A missing tools folder and missing kits give empty names.
                Assert.Equal(sdk, Paths.GetDirectory(SystemDirectory.MicrosoftSDK));
                Assert.Equal(String.Empty, Paths.GetDirectory(SystemDirectory.MicrosoftSDKNetFxTools));
                Assert.Equal(String.Empty, Paths.GetDirectory(SystemDirectory.WindowsKits));

                Directory.CreateDirectory(tools);
                // With folders 8.1, 10.0.19041.0 and tools present, WindowsKits is expected to
                // resolve to 10.0.19041.0 and WindowsKitsBinaries to its bin\x64 subfolder.
                Directory.CreateDirectory(Path.Combine(kits, "8.1"));
                Directory.CreateDirectory(Path.Combine(kits, "10.0.19041.0", "bin", "x64"));
                Directory.CreateDirectory(Path.Combine(kits, "tools"));
                Assert.Equal(tools, Paths.GetDirectory(SystemDirectory.MicrosoftSDKNetFxTools));
                Assert.Equal(Path.Combine(kits, "10.0.19041.0"), Paths.GetDirectory(SystemDirectory.WindowsKits));
                Assert.Equal(Path.Combine(kits, "10.0.19041.0", "bin", "x64"), Paths.GetDirectory(SystemDirectory.WindowsKitsBinaries));
            }
            finally
            {
                // A null previous value means the registry value did not exist before, so it is
                // deleted rather than set.
                if (previous != null)
                    Registry.SetValue(SdkKey, "CurrentInstallFolder", previous);
                else
                    Registry.CurrentUser.OpenSubKey(@"Software\Microsoft\Microsoft SDKs\Windows", true).DeleteValue("CurrentInstallFolder");
                if (Directory.Exists(sdk))
                    Directory.Delete(sdk, true);
                if (Directory.Exists(kits))
                    Directory.Delete(kits, true);
            }
        }
    }
}
