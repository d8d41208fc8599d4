using Telbetra.Framework.ApplicationServices.Globalization;
using Telbetra.Framework.Interop.Win32;
using Telbetra.Framework.IO;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

namespace Telbetra.Framework.ApplicationServices.Resources
{
    /// <summary>
    /// Represents a resource file.
    /// </summary>
    public sealed class ResourceFile : Disposable
    {
        // Fields
        #pragma warning disable IDE0044
        private SpecialCulture m_Language;
        private ModuleKey m_Module;
        private string m_FileName;
        private IntPtr m_Handle = IntPtr.Zero;
        #pragma warning restore IDE0044

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceFile"/> class using the specified resource file.
        /// </summary>
        /// <param name="language">The culture language of the resource file.</param>
        /// <param name="module">The module of the resource file.</param>
        public ResourceFile(SpecialCulture language, ModuleKey module)
        {
            // The setters call CheckDispose and reject null, so order matters: FileName is derived
            // from Language and Module, and the handle is loaded only after FileName has passed
            // its existence check.
            Language = language;
            Module = module;
            FileName = Path.Combine(Paths.GetDirectory(ApplicationDirectory.Startup), GetFileName(language, module));
            // The library is mapped without resolving its imports or running its entry point,
            // since only its resource sections are read; a zero handle makes the Handle setter
            // throw a ResourceException.
            Handle = Kernel32.LoadLibraryEx(FileName, IntPtr.Zero, LoadLibraryFlags.DONT_RESOLVE_DLL_REFERENCES);
        }

        /// <summary>
        /// Gets the culture language of the resource file.
        /// </summary>
        public SpecialCulture Language
        {
            get { CheckDispose(); return m_Language; }
            private set
            {
                CheckDispose();
                if (value == null) throw new ArgumentNullException("value");
                m_Language = value;
            }
        }

        /// <summary>
        /// Gets the module of the resource file.
        /// </summary>
        public ModuleKey Module
        {
            get { CheckDispose(); return m_Module; }
            private set
            {
                CheckDispose();
                if (value == null) throw new ArgumentNullException("value");
                m_Module = value;
            }
        }

        /// <summary>
        /// Gets the file name of the resource file.
        /// </summary>
        public string FileName
        {
            get { CheckDispose(); return m_FileName; }
            private set
            {
                CheckDispose();
                if (value == null) throw new ArgumentNullException("value");
                // The constructor names the library in the startup directory, as Find does.
                if (!File.Exists(value)) throw new FileNotFoundException("Resource file doesn't exist.", value);
                m_FileName = value;
            }
        }

        /// <summary>
        /// Gets the handle of the resource file.
        /// </summary>
        public IntPtr Handle
        {
            get { CheckDispose(); return m_Handle; }
            private set
            {
                CheckDispose();
                // A zero handle never reaches the field, so OnDispose only ever frees a handle
                // that was actually loaded.
                if (value == IntPtr.Zero) throw new ResourceException("Cannot load resource file.", FileName);
                m_Handle = value;
            }
        }

        /// <summary>
        /// Returns the file name of the resource file.
        /// </summary>
        /// <returns>the file name of the resource file.</returns>
        public override string ToString()
        {
            CheckDispose();
            return FileName;
        }

        /// <summary>
        /// Releases the file lock.
        /// </summary>
        /// <seealso cref="ResourceFile.Dispose"/>
        public void Close()
        {
            base.Dispose();
        }

        /// <summary>
        /// Called if the object should be disposed in the <see cref="ResourceFile.Dispose"/> method.
        /// </summary>
        /// <param name="disposing">The object is called within the <see cref="ResourceFile.Dispose()"/> method.</param>
        protected override void OnDispose(bool disposing)
        {
            // Handle is read through its getter, which calls CheckDispose; this must run before
            // the base class marks the object disposed, or the getter would throw here.
            Kernel32.FreeLibrary(Handle);
        }

        /// <summary>
        /// Loads the specified resource.
        /// </summary>
        /// <param name="type">The type of the resource.</param>
        /// <param name="name">The name of the resource.</param>
        /// <returns>The Windows resource.</returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="type"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="name"/> is <b>null</b>.</para>
        /// </exception>
        /// <exception cref="ResourceException">The resource cannot be loaded or found.</exception>
        public byte[] LoadResource(string type, string name)
        {
            CheckDispose();
            if (type == null) throw new ArgumentNullException("type");
            if (name == null) throw new ArgumentNullException("name");

            byte[] result = null;

            // A missing resource is reported as an invalid resource file, so a missing image key
            // and a library in the wrong format look the same to callers.
            IntPtr resourceInfo = Kernel32.FindResource(Handle, type, name);
            if (resourceInfo == IntPtr.Zero) throw new ResourceException("File is not a valid resource file.", FileName);
            IntPtr resourceData = Kernel32.LoadResource(Handle, resourceInfo);
            // The size is taken before copying, so the buffer has exactly the resource's length,
            // and a resource of size zero gives an empty array.
            int resourceDataSize = Kernel32.SizeOfResource(Handle, resourceInfo);

            result = new byte[resourceDataSize];
            // LockResource returns a pointer into the mapped library, so the bytes are copied into
            // managed memory before FreeResource and before the library can be unloaded.
            try { Marshal.Copy(Kernel32.LockResource(resourceData), result, 0, resourceDataSize); }
            finally { Kernel32.FreeResource(resourceData); }

            return result;
        }

        /// <summary>
        /// Returns the image for the specified key.
        /// </summary>
        /// <param name="key">The key of an image you want to retrieve.</param>
        /// <returns>the image for the specified key.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="key"/> is <b>null</b>.</exception>
        /// <exception cref="FormatException">
        /// <para>the image cannot be loaded.</para>
        /// <para>-or-</para>
        /// <para>the resource version of the image isn't supported.</para>
        /// <para>-or-</para>
        /// <para>the image is not in a valid or supported format.</para>
        /// <para>-or-</para>
        /// <para>the image format isn't supported.</para>
        /// </exception>
        public Image LoadImage(string key)
        {
            CheckDispose();
            if (key == null) throw new ArgumentNullException("key");

            Image result = null;

            // Image names are stored upper case and passed as the resource type, with the fixed
            // image marker as the resource name; lookup therefore ignores the caller's case.
            byte[] imageData = LoadResource(key.ToUpperInvariant(), "KLAESIMAGE");
            using (ArchiveStream imageStream = new ArchiveStream(imageData))
            {
                // Stream header
                // ---
                // Type extension string: ".bmp"
                string extension = imageStream.ReadString();
                // The header starts with the original file extension; only extensions listed in
                // SupportedImages are accepted, compared without regard to case.
                if (!IsSupportedImage(extension)) throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid image extension '{0}'.", extension));

                // Resource version: 1
                byte version = imageStream.ReadByte();
                // Images use header version 1, while the string table uses version 0; the two
                // checks are separate on purpose.
                if (version != 1) throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid resource version '{0}'.", version.ToString(CultureInfo.InvariantCulture)));

                // Stream data
                // ---
                using (ArchiveStream dataStream = imageStream.ReadStream())
                {
                    // Type signature: "@dib"
                    string signature = Encoding.ASCII.GetString(dataStream.ReadBytes(4));

                    // Check header
                    if (!signature.Equals("@dib", StringComparison.OrdinalIgnoreCase)) throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid image format '{0}'.", signature));

                    // Load image
                    result = LoadBitmap(dataStream);
                }
            }

            return result;
        }

        /// <summary>
        /// The data stream is positioned just after the four-byte signature; the version byte comes
        /// next and the remaining bytes are handed to GDI+ as is.
        /// </summary>
        private static Image LoadBitmap(ArchiveStream stream)
        {
            // Image version: 1
            byte version = stream.ReadByte();
            if (version != 1) throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid image version '{0}'.", version.ToString(CultureInfo.InvariantCulture)));

            // Image.FromStream needs its stream to stay open for the life of the image, and the
            // caller disposes the stream once this method returns, so the image gets a copy.
            MemoryStream copy = new MemoryStream();
            stream.CopyTo(copy);
            copy.Position = 0;
            return Image.FromStream(copy);
        }

        /// <summary>
        /// Loads all the main strings.
        /// </summary>
        /// <returns>The hash table that contains all strings.</returns>
        public Hashtable LoadStrings()
        {
            CheckDispose();

            byte[] stringData = LoadResource("KLAESTEXTE", "KLAESTEXTE");
            Hashtable table = null;
            using (ArchiveStream stringStream = new ArchiveStream(stringData))
            {
                // Resource version: 0
                byte version = stringStream.ReadByte();
                // The string table format is a version byte of 0, then an Int32 count, then count
                // pairs of key and value strings.
                if (version != 0) throw new FormatException(string.Format(CultureInfo.InvariantCulture, "Invalid resource version '{0}'.", version.ToString(CultureInfo.InvariantCulture)));

                int count = stringStream.ReadInt32();
                // The capacity is about 15 percent above the count to leave room in the table, for
                // example 1000 entries give an initial capacity of 1150.
                table = new Hashtable((int)(count * 1.15));
                string key = string.Empty;
                string value = string.Empty;
                for (int i = 0; i < count; i++)
                {
                    key = stringStream.ReadString();
                    value = stringStream.ReadString();
                    // Hashtable.Add throws on a duplicate key, so one repeated key in the library
                    // makes the whole table fail to load.
                    table.Add(key, value);
                }
            }

            return table;
        }

        // Supported image extensions.
        private static string[] SupportedImages = new string[] { ".bmp" };

        /// <summary>
        /// Returns the file name of the specified resource file.
        /// </summary>
        /// <param name="language">The culture language of the resource file.</param>
        /// <param name="module">The module of the resource file.</param>
        /// <returns>the file name of the specified resource file.</returns>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="language"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="module"/> is <b>null</b>.</para>
        /// </exception>
        public static string GetFileName(SpecialCulture language, ModuleKey module)
        {
            if (language == null) throw new ArgumentNullException("language");
            if (module == null) throw new ArgumentNullException("module");
            return GetFileName(language.TwoLetterISOLanguageName, module.ToString());
        }

        /// <summary>
        /// The name is "res" + module + "_" + language + "U.dll", and the module part is left out
        /// for the module "kbs". For example "de" with "kbs" gives "res_deU.dll", and "de" with
        /// "fibu" gives "resfibu_deU.dll".
        /// </summary>
        public static string GetFileName(string language, string module)
        {
            if (language == null) throw new ArgumentNullException("language");
            if (module == null) throw new ArgumentNullException("module");

            StringBuilder result = new StringBuilder(20);
            result.Append("res");
            // The "kbs" module is the base module, and its library has no module part in its name.
            if (!string.Equals(module, "kbs", StringComparison.InvariantCultureIgnoreCase)) result.Append(module);
            result.Append("_");
            result.Append(language);
            result.Append("U");
            result.Append(".dll");
            return result.ToString();

        }

        public static string Find(SpecialCulture language, bool fallback)
        {
            if (language == null) throw new ArgumentNullException("language");
            return Find(language.TwoLetterISOLanguageName, fallback);
        }

        /// <summary>
        /// Passing "*" as the module makes GetFileName build a wildcard pattern, so any module's
        /// library for the language matches.
        /// </summary>
        public static string Find(string language, bool fallback)
        {
            return Find(language, "*", fallback);
        }

        public static string Find(SpecialCulture language, ModuleKey module, bool fallback)
        {
            if (language == null) throw new ArgumentNullException("language");
            if (module == null) throw new ArgumentNullException("module");
            return Find(language.TwoLetterISOLanguageName, module.ToString(), fallback);
        }

        /// <summary>
        /// Returns the full path of the first match in the startup directory, or an empty string if
        /// nothing is found; it never returns null.
        /// </summary>
        public static string Find(string language, string module, bool fallback)
        {
            if (language == null) throw new ArgumentNullException("language");
            if (module == null) throw new ArgumentNullException("module");

            string result = string.Empty;
            string directory = Paths.GetDirectory(ApplicationDirectory.Startup);
            string name = GetFileName(language, module);

            // Find resource file name
            string[] resource = Directory.GetFiles(directory, name, SearchOption.TopDirectoryOnly);
            // Fallback languages are tried only when the exact language has no file, in the order
            // GetFallbackLanguages returns them, and the first hit wins.
            if (resource.Length == 0 && fallback)
            {
                string[] paths;
                foreach (string filename in ResourceFallback.GetFallback(language).GetFallbackLanguages())
                {
                    paths = Directory.GetFiles(directory, GetFileName(filename, module), SearchOption.TopDirectoryOnly);
                    // When a wildcard module is used, the first file Directory.GetFiles returns is
                    // taken, and that order is not guaranteed.
                    if (paths.Length > 0) { result = paths[0]; break; }
                }
            }
            else if (resource.Length > 0) result = resource[0];
            return result;
        }

        private static bool IsSupportedImage(string extension)
        {
            if (extension == null) throw new ArgumentNullException("extension");
            bool found = false;

            for (int i = 0; i < SupportedImages.Length; i++)
            {
                if (SupportedImages[i].Equals(extension, StringComparison.OrdinalIgnoreCase)) { found = true; break; }
            }

            return found;
        }
    }
}
