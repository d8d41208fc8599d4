using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

using Telbetra.Framework.Interop.Win32;
using Telbetra.Framework.IO;

namespace Telbetra.Framework.Interop.Globalization
{
    /// <summary>
    /// A language of the language table in a resource library, with its locale id and regions.
    /// </summary>
    public sealed class LanguageInfo
    {
        private const String ResourceName = "LANGUAGES";

        private readonly String m_Language;
        private readonly Int32 m_LCID;
        private readonly String[] m_Regions;

        private LanguageInfo(String language, Int32 lcid, String[] regions)
        {
            this.m_Language = language;
            this.m_LCID = lcid;
            this.m_Regions = regions;
        }

        /// <summary>
        /// Gets the two-letter language code.
        /// </summary>
        public String Language
        {
            get { return this.m_Language; }
        }

        public Int32 LCID
        {
            get { return this.m_LCID; }
        }

        /// <summary>
        /// Returns the three-letter codes of the regions of the language.
        /// </summary>
        public String[] GetRegions()
        {
            return this.m_Regions;
        }

        /// <summary>
        /// Reads the language table of a resource library: a version byte 0, an Int32 count, then per language
        /// its code, Int32 LCID, Int32 region count and region codes.
        /// </summary>
        /// <exception cref="FileNotFoundException">The library cannot be loaded.</exception>
        /// <exception cref="FormatException">The library has no language table of version 0.</exception>
        public static LanguageInfo[] GetLanguages(String resourceLibraryPath)
        {
            if (resourceLibraryPath == null)
                throw new ArgumentNullException("resourceLibraryPath");

            IntPtr module = Kernel32.LoadLibraryEx(resourceLibraryPath, IntPtr.Zero, LoadLibraryFlags.DONT_RESOLVE_DLL_REFERENCES);
            if (module == IntPtr.Zero)
                throw new FileNotFoundException("Resource library cannot be loaded.", resourceLibraryPath);

            Byte[] data;
            try
            {
                IntPtr info = Kernel32.FindResource(module, ResourceName, ResourceName);
                if (info == IntPtr.Zero)
                    throw new FormatException(String.Format(CultureInfo.InvariantCulture, "'{0}' has no language table.", resourceLibraryPath));
                IntPtr resource = Kernel32.LoadResource(module, info);
                data = new Byte[Kernel32.SizeOfResource(module, info)];
                Marshal.Copy(Kernel32.LockResource(resource), data, 0, data.Length);
                Kernel32.FreeResource(resource);
            }
            finally
            {
                Kernel32.FreeLibrary(module);
            }

            using (ArchiveStream stream = new ArchiveStream(data))
            {
                Byte version = stream.ReadByte();
                if (version != 0)
                    throw new FormatException(String.Format(CultureInfo.InvariantCulture, "Invalid language table version '{0}'.", version));

                LanguageInfo[] languages = new LanguageInfo[stream.ReadInt32()];
                for (Int32 i = 0; i < languages.Length; i++)
                {
                    String language = stream.ReadString();
                    Int32 lcid = stream.ReadInt32();
                    String[] regions = new String[stream.ReadInt32()];
                    for (Int32 j = 0; j < regions.Length; j++)
                        regions[j] = stream.ReadString();
                    languages[i] = new LanguageInfo(language, lcid, regions);
                }
                return languages;
            }
        }
    }
}
