using System;
using System.Collections;
using System.Resources;

using Telbetra.Framework.ApplicationServices.Globalization;

namespace Telbetra.Framework.ApplicationServices.Resources
{
    /// <summary>
    /// Represents a set of Framework resources.
    /// </summary>
    public sealed class ResourceSet : System.Resources.ResourceSet
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceSet"/> class using the specified resource file.
        /// </summary>
        /// <param name="language">The culture language of the resource file.</param>
        /// <param name="module">The module of the resource file.</param>
        public ResourceSet(SpecialCulture language, ModuleKey module)
        {
            Reader = new ResourceReader(language, module);
            // Table is replaced before ReadResources runs, so the base class copies every string
            // from the reader into this cache.
            Table = new Hashtable(); // i.e. Cache
            // Read all resources
            ReadResources();
        }

        /// <summary>
        /// Gets the <see cref="ResourceReader"/> object that was passed to the
        /// constructor of the current <see cref="ResourceSet"/> object.
        /// </summary>
        private ResourceReader InternalReader
        {
            get { return (ResourceReader)Reader; }
        }

        /// <summary>
        /// Returns the type of the default resource set reader.
        /// </summary>
        /// <returns>the type of the default resource set reader.</returns>
        ///
        public override Type GetDefaultReader()
        {
            return typeof(ResourceReader);
        }

        /// <summary>
        /// Returns the type of the default resource writer.
        /// </summary>
        /// <returns>the type of the default resource writer.</returns>
        ///
        public override Type GetDefaultWriter()
        {
            return typeof(ResourceWriter);
        }

        /// <summary>
        /// Returns the value of the specified resource.
        /// </summary>
        /// <param name="name">The name of the resource to look for.</param>
        /// <returns>the value of the specified resource.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="name"/> is <b>null</b>.</exception>
        public override object GetObject(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            object result = null;

            // Is resource cached?
            if (!Table.ContainsKey(name))
            {
                result = InternalReader.File.LoadImage(name);
                // Loaded images are cached under the name as given, so the same image asked for
                // with different case is loaded and stored twice.
                Table[name] = result;
            }
            else result = Table[name];

            return result;
        }

        /// <summary>
        /// Returns the value of the specified resource. 
        /// </summary>
        /// <param name="name">The name of the resource to look for.</param>
        /// <param name="ignoreCase"><b>true</b> to ignore case during the lookup; <b>false</b> to regard case.</param>
        /// <returns>the value of the specified resource.</returns>
        public override object GetObject(string name, bool ignoreCase)
        {
            // ignoreCase is dropped, and the lookup is always the case-sensitive lookup of
            // GetObject(string).
            return GetObject(name);
        }
    }
}
