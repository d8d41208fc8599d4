/*
 * Resolves application and system directories on demand and caches each result in a private static
 * property, so the first non-empty lookup fixes the value for the rest of the process. Application
 * directories come from the folder of the process's executable, from the data configuration for
 * the current module key and mandator, or from the TEMP environment variable. System directories
 * come from the registry and from folders under Program Files. The two GetDirectory overloads are
 * the public entry points; the private helpers do the lookup, and the NETFX tools and Windows Kits
 * binaries helpers call back into GetDirectory for the directory they build on.
 */
using System;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices.ComTypes;
using Telbetra.Framework.IO;
using Microsoft.Win32;

namespace Telbetra.Framework.ApplicationServices
{
    public static class Paths
    {
        private static String Current
        {
            get
            {
                // Directory of the running process's main module, not the current working
                // directory.
                return System.IO.Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName);
            }
        }
        /// <summary>
        /// Caches for GetDirectory; null or empty means not yet resolved, so a lookup that yields
        /// an empty string is repeated on every call.
        /// </summary>
        private static String Fonts { get; set; }
        private static String Mandator { get; set; }
        private static String UserTemp { get; set; }
        private static String Temp { get; set; }
        private static String Startup { get; set; }
        private static String Resource { get; set; }
        private static String Log { get; set; }
        private static String MicrosoftSDK { get; set; }
        private static String MicrosoftSDKNetFxTools { get; set; }
        private static String WindowsKits { get; set; }
        private static String WindowsKitsBinaries { get; set; }

        private static String GetDataPath()
        {
            // Data path of the connection selected by the current module key and the mandator that
            // StartInfo parsed from the command line.
            return Configuration.DataConfiguration.GetSettings()
                .GetConnection((String)ApplicationProxy.Current.ModuleKey, StartInfo.Instance.Mandator)
                .DataPath
                .Resolve();
        }
        private static String GetMicrosoftSDKPath()
        {
            // The current user's entry is preferred; the machine-wide one is read only when the
            // user key or value is absent. An empty string is returned when neither exists.
            Object value = Registry.GetValue(@"HKEY_CURRENT_USER\Software\Microsoft\Microsoft SDKs\Windows", "CurrentInstallFolder", null);
            if (value == null)
                value = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\Microsoft\Microsoft SDKs\Windows", "CurrentInstallFolder", null);
            String result = String.Empty;
            if (value != null)
                result = value.ToString();
            return result;
        }
        private static String GetMicrosoftSDKNetFxToolsPath()
        {
            // Looks for a subfolder matching "NETFX * Tools" under the SDK's bin folder, where *
            // is a wildcard; the first entry returned is used when several match, and an empty
            // string when bin or any match is missing.
            String path = System.IO.Path.Combine(Paths.GetDirectory(SystemDirectory.MicrosoftSDK), "bin");
            String[] directories = System.IO.Directory.Exists(path) ? System.IO.Directory.GetDirectories(path, "NETFX * Tools") : new String[0];
            if (directories.Length > 0)
                path = directories[0];
            else
                path = String.Empty;
            return path;
        }
        private static String GetWindowsKitsPath()
        {
            // The Program Files (x86) location is checked first, so it wins when both folders
            // exist.
            String platformProgramFilesX86 = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Windows Kits");
            String platformProgramFiles = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "Windows Kits");
            String platformFolder = String.Empty;
            if (System.IO.Directory.Exists(platformProgramFilesX86))
                platformFolder = platformProgramFilesX86;
            else if (System.IO.Directory.Exists(platformProgramFiles))
                platformFolder = platformProgramFiles;

            // When neither folder exists, nothing is scanned and an empty string is returned.
            String[] kitDirectories = platformFolder.Length > 0 ? System.IO.Directory.GetDirectories(platformFolder) : new String[0];
            Version version = null;
            Version latestVersion = null;

            // Picks the highest subfolder name that Version.TryParse accepts. Version needs at
            // least major and minor parts, so with subfolders "8.0", "8.1" and "10" the "8.1"
            // folder is chosen, because "10" does not parse.
            foreach (String kitDirectory in kitDirectories)
            {
                if (Version.TryParse(System.IO.Path.GetFileName(kitDirectory), out version))
                    if (latestVersion == null || version > latestVersion)
                        latestVersion = version;
            }
            // If no subfolder name parses, the "Windows Kits" folder itself is returned.
            if (latestVersion != null)
                platformFolder = System.IO.Path.Combine(platformFolder, latestVersion.ToString());

            return platformFolder;
        }
        private static String GetWindowsKitsBinariesPath()
        {
            String wk = System.IO.Path.Combine(Paths.GetDirectory(SystemDirectory.WindowsKits), "bin");
            String wkx86 = System.IO.Path.Combine(wk, "x86");
            String wkx64 = System.IO.Path.Combine(wk, "x64");
            // Prefers x86 binaries over x64; if neither exists, the bin folder itself is returned
            // whether or not it exists.
            if (System.IO.Directory.Exists(wkx86))
                wk = wkx86;
            else if (System.IO.Directory.Exists(wkx64))
                wk = wkx64;
            return wk;
        }
        private static String GetTempPath()
        {
            Configuration.IDataSettings settings = Configuration.DataConfiguration.GetSettings();
            // Builds %TEMP%\Telbetra\<product id>\<mandator>\<module key>\<process chain>, so each
            // mandator, module and process chain gets its own folder. Path.Combine throws
            // ArgumentNullException if TEMP is not set for the process or any other part is null.
            return System.IO.Path.Combine(
                        System.IO.Path.Combine(
                            System.IO.Path.Combine(
                                System.IO.Path.Combine(
                                    System.IO.Path.Combine(
                                        Environment.GetEnvironmentVariable("TEMP", EnvironmentVariableTarget.Process),
                                        "Telbetra"
                                            ),
                                    settings.VersionProductId
                                    ),
                                StartInfo.Instance.Mandator
                                ),
                            (String)ApplicationProxy.Current.ModuleKey),
                        StartInfo.Instance.ProcessChain.ToString()
                    );
        }
        public static String GetDirectory(ApplicationDirectory directory)
        {
            // An enum value without a case returns an empty string and caches nothing.
            String result = String.Empty;
            switch (directory)
            {
                case ApplicationDirectory.Fonts:
                    if (String.IsNullOrEmpty(Paths.Fonts))
                        Paths.Fonts = System.IO.Path.Combine(Paths.Current, "Fonts");
                    result = Paths.Fonts;
                    break;
                case ApplicationDirectory.Mandator:
                    // Mandator and UserTemp each call GetDataPath on their own first use, so the
                    // configuration is read once for each.
                    if (String.IsNullOrEmpty(Paths.Mandator))
                        Paths.Mandator = GetDataPath();
                    result = Paths.Mandator;
                    break;
                case ApplicationDirectory.UserTemp:
                    if (String.IsNullOrEmpty(Paths.UserTemp))
                        Paths.UserTemp = System.IO.Path.Combine(GetDataPath(), "UserTemp");
                    result = Paths.UserTemp;
                    break;
                case ApplicationDirectory.Temp:
                    if (String.IsNullOrEmpty(Paths.Temp))
                        Paths.Temp = GetTempPath();
                    result = Paths.Temp;
                    break;
                case ApplicationDirectory.Startup:
                    // Same value as Current, cached so the process module is not queried again.
                    if (String.IsNullOrEmpty(Paths.Startup))
                        Paths.Startup = Paths.Current;
                    result = Paths.Startup;
                    break;
                case ApplicationDirectory.Resource:
                    if (String.IsNullOrEmpty(Paths.Resource))
                        Paths.Resource = System.IO.Path.Combine(Paths.Current, "res");
                    result = Paths.Resource;
                    break;
                case ApplicationDirectory.Log:
                    if (String.IsNullOrEmpty(Paths.Log))
                        Paths.Log = System.IO.Path.Combine(Paths.Current, "logs");
                    result = Paths.Log;
                    break;
            }
            return result;
        }
        public static String GetDirectory(SystemDirectory directory)
        {
            String result = String.Empty;
            switch (directory)
            {
                case SystemDirectory.MicrosoftSDK:
                    if (String.IsNullOrEmpty(Paths.MicrosoftSDK))
                        Paths.MicrosoftSDK = GetMicrosoftSDKPath();
                    result = Paths.MicrosoftSDK;
                    break;
                // Resolving this entry first resolves and caches MicrosoftSDK through
                // GetDirectory.
                case SystemDirectory.MicrosoftSDKNetFxTools:
                    if (String.IsNullOrEmpty(Paths.MicrosoftSDKNetFxTools))
                        Paths.MicrosoftSDKNetFxTools = GetMicrosoftSDKNetFxToolsPath();
                    result = Paths.MicrosoftSDKNetFxTools;
                    break;
                case SystemDirectory.WindowsKits:
                    if (String.IsNullOrEmpty(Paths.WindowsKits))
                        Paths.WindowsKits = GetWindowsKitsPath();
                    result = Paths.WindowsKits;
                    break;
                // Resolving this entry first resolves and caches WindowsKits through GetDirectory.
                case SystemDirectory.WindowsKitsBinaries:
                    if (String.IsNullOrEmpty(Paths.WindowsKitsBinaries))
                        Paths.WindowsKitsBinaries = GetWindowsKitsBinariesPath();
                    result = Paths.WindowsKitsBinaries;
                    break;
            }
            return result;
        }
    }
}
