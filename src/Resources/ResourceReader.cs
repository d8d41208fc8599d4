using System;
using System.Collections;
using System.Resources;

using Telbetra.Framework.ApplicationServices.Globalization;

namespace Telbetra.Framework.ApplicationServices.Resources
{
    /// <summary>
    /// Represents a resource reader, which reads resources from the file with the well-known name and format.
    /// </summary>
    /// <remarks><seealso cref="ResourceFile"/> stores all string resources in one large indexed list.
    /// On the other hand <see cref="ResourceReader"/> will starting reading the indexed list top-down each time <see cref="Reload"/> has been called.
    /// Due to the much slower reading perfomance of this class <see cref="ResourceSet"/> will cache all resources internally.
    /// </remarks>
    public sealed class ResourceReader : Disposable, IResourceReader
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceReader"/> class using the specified resource file.
        /// </summary>
        /// <param name="language">The culture language of the resource file.</param>
        /// <param name="module">The module of the resource file.</param>
        public ResourceReader(SpecialCulture language, ModuleKey module)
        {
            // The resource library is opened here, so constructing a reader throws if the file is
            // missing or cannot be loaded.
            File = new ResourceFile(language, module);
        }

        /// <summary>
        /// Gets the resource file of the ResourceReader class. 
        /// </summary>
        ///  <returns>Returns the resource file of the ResourceReader class.</returns>
        public ResourceFile File { get { CheckDispose(); return m_File; } private set { CheckDispose(); if (value == null) throw new ArgumentNullException("value"); m_File = value; } }
        /// <summary>
        /// Gets a value indicating whether the <see cref="ResourceReader"/> has loaded all resources.
        /// </summary>
        public bool IsLoaded { get { CheckDispose(); return m_IsLoaded; } private set { CheckDispose(); m_IsLoaded = value; } }
        private Hashtable Strings { get { CheckDispose(); return m_Strings; } set { CheckDispose(); if (value == null) throw new ArgumentNullException("value"); m_Strings = value; } }

        /// <summary>
        /// Returns a dictionary enumerator of the resources.
        /// </summary>
        /// <returns>A dictionary enumerator of the resources.</returns>
        public IDictionaryEnumerator GetEnumerator()
        {
            CheckDispose();
            // Load resources
            if (!IsLoaded) Reload();
            // Get enumerator
            return Strings.GetEnumerator();
        }
        IEnumerator IEnumerable.GetEnumerator()
        {
            CheckDispose();
            // Load resources
            if (!IsLoaded) Reload();
            // Get enumerator
            return Strings.GetEnumerator();
        }

        private void Reload()
        {
            CheckDispose();
            IsLoaded = false;
            // Load string table from library
            Strings = File.LoadStrings();
            IsLoaded = true;
        }

        /// <summary>
        /// Releases all resources used by the <see cref="ResourceReader"/>.
        /// </summary>
        public void Close()
        {
            base.Dispose();
        }
        /// <summary>
        /// Called if the object should be disposed in the <see cref="ResourceReader.Dispose"/> method.
        /// </summary>
        /// <param name="disposing">The object is called within the <see cref="ResourceReader.Dispose"/> method.</param>
        protected override void OnDispose(bool disposing)
        {
            // The reader owns its ResourceFile and frees the native library here; the field is
            // cleared directly because the File setter rejects null. From the finalizer the file
            // frees itself, and it is missing when the constructor failed.
            if (disposing) { File.Dispose(); m_File = null; }
        }

        #pragma warning disable IDE0044
        private ResourceFile m_File;
        private bool m_IsLoaded;
        private Hashtable m_Strings;
        #pragma warning restore IDE0044
    }
}
