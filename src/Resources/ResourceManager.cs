using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Reflection;
using System.Windows.Forms;

using Telbetra.Framework.ApplicationServices.Globalization;
using Telbetra.Framework.Interop.Krl32.DataTypes;

namespace Telbetra.Framework.ApplicationServices.Resources
{
    /// <summary>
    /// Represents a resource manager that provides convenient access to culture-specific resources at run time.
    /// </summary>
    public class ResourceManager : System.Resources.ResourceManager, IDisposable
    {
        /// <summary>
        /// Gets or sets the default managed resource manager.
        /// </summary>
        public static ResourceManager Default
        {
            // The default is created with ModuleKey.Empty at type initialisation, so it exists
            // before any caller sets one.
            get { return s_Default; }
            set { if (value == null) throw new ArgumentNullException("value"); s_Default = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ResourceManager"/> class for the specified module.
        /// </summary>
        /// <param name="module">The module the <see cref="ResourceManager"/> object looks up resources in.</param>
        /// <exception cref="ArgumentNullException"><paramref name="module"/> is <b>null</b>.</exception>
        public ResourceManager(ModuleKey module)
        {
            // Setup instance
            ResourceSets = new Hashtable();
            // The base class constructor with no arguments is used, so none of the base class's
            // assembly-based lookup is set up; everything goes through the overrides here.
            Module = module;
            // Disable case sensitive lookup
            IgnoreCase = true;
        }

        /// <summary>
        /// Releases the resources of the <see cref="ResourceManager"/> before it is reclaimed by garbage collection.
        /// </summary>
        ~ResourceManager()
        {
            Dispose(false);
        }

        /// <summary>
        /// Gets or sets a value indicating whether the resource lookup ignores case.
        /// </summary>
        /// <exception cref="ArgumentException">The value is <b>false</b>.</exception>
        public override bool IgnoreCase
        {
            get { return base.IgnoreCase; }
            set
            {
                // Only true is accepted, so IgnoreCase is always true after construction and the
                // case-sensitive branches below are never taken.
                if (!value) throw new ArgumentException("Case insensitive resource lookup is not supported.");
                base.IgnoreCase = value;
            }
        }

        /// <summary>
        /// Gets the type of the resource set the <b>ResourceManager</b> uses to construct a <see cref="ResourceSet"/> object.
        /// </summary>
        public override Type ResourceSetType { get { return typeof(ResourceSet); } }
        /// <summary>
        /// Gets the language of the currently loaded resources.
        /// </summary>
        public SpecialCulture Language { get { return SpecialCulture.GetSpecialCulture(StartInfo.Instance.Language); } }
        /// <summary>
        /// Gets the module the <see cref="ResourceManager"/> object looks up resources in.
        /// </summary>
        public ModuleKey Module { get { return m_Module; } private set { if (value == null) throw new ArgumentNullException("value"); m_Module = value; } }
        /// <summary>
        /// Gets a value indicating whether the <see cref="ResourceManager"/> is disposed.
        /// </summary>
        public bool IsDisposed { get { return m_IsDisposed; } private set { m_IsDisposed = value; } }

        /// <summary>
        /// Gets the value of the specified <see cref="ResourceManager.Resources.Default"/> resource.
        /// </summary>
        /// <param name="name">The name of the resource to get.</param>
        /// <returns>The value of the resource localized for <see cref="Language.Resources.Default"/> language.</returns>
        public override object GetObject(string name) { return GetObject(name, SpecialCulture.GetSpecialCulture(StartInfo.Instance.Language)); }
        /// <summary>
        /// Gets the value of the specified <see cref="ResourceManager.Resources.Default"/> resource.
        /// </summary>
        /// <param name="name">The name of the resource to get.</param>
        /// <param name="culture">A CultureInfo object that expresses the language for which to look up resources.</param>
        /// <returns>The value of the resource localized for the specified culture, using case-insensitive lookup.</returns>
        public override object GetObject(string name, CultureInfo culture) { return GetObject(name, SpecialCulture.GetSpecialCulture(culture)); }
        /// <summary>
        /// Gets the value of the specified <see cref="ResourceManager.Resources.Default"/> resource.
        /// </summary>
        /// <param name="name">The name of the resource whose value to get.</param>
        /// <param name="culture">The language for which retrieve the resource value.</param>
        /// <returns>An object.</returns>
        public object GetObject(string name, SpecialCulture culture)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (culture == null) throw new ArgumentNullException("culture");
            // Only the language from StartInfo is served; the comparison uses the != operator of
            // SpecialCulture, and any other culture throws instead of loading a second library.
            if (Language != culture) throw new InvalidOperationException("Multiple language resources are currently not supported.");
            return InternalGetResourceSet(culture, true, true).GetObject(name, IgnoreCase);
        }

        /// <summary>
        /// Gets the value of the specified <see cref="ResourceManager.Resources.Default"/> resource.
        /// </summary>
        /// <param name="name">The name of the resource to get.</param>
        /// <param name="args">An <b>Object</b> array containing zero or more objects to format.</param>
        /// <returns>The value of the resource localized for <see cref="Language.Resources.Default"/> language.</returns>
        public string GetString(string name, params string[] args)
        {
            string value = GetString(name, SpecialCulture.GetSpecialCulture(StartInfo.Instance.Language));
            if (value == null) return null;
            // Placeholders in the text are filled from args by String.Evaluate; a name with no
            // entry returns null without evaluating anything.
            return Telbetra.Framework.Interop.Krl32.DataTypes.String.Evaluate(value, args);
        }
        /// <summary>
        /// Gets the value of the specified <see cref="ResourceManager.Resources.Default"/> resource.
        /// </summary>
        /// <param name="name">The name of the resource to get.</param>
        /// <returns>The value of the resource localized for <see cref="Language.Resources.Default"/> language.</returns>
        public override string GetString(string name) { return GetString(name, SpecialCulture.GetSpecialCulture(StartInfo.Instance.Language)); }
        /// <summary>
        /// Gets the value of the specified string resource.
        /// </summary>
        /// <param name="name">The name of the resource to get.</param>
        /// <param name="culture">A CultureInfo object that expresses the language for which to look up resources.</param>
        /// <returns>The value of the resource localized for the specified culture, using case-insensitive lookup.</returns>
        public override string GetString(string name, CultureInfo culture) { return GetString(name, SpecialCulture.GetSpecialCulture(culture)); }
        /// <summary>
        /// Gets the value of the specified string resource.
        /// </summary>
        /// <param name="name">The name of the resource to get.</param>
        /// <param name="culture">The language for which retrieve the resource value.</param>
        /// <returns>A string value.</returns>
        public string GetString(string name, SpecialCulture culture)
        {
            if (name == null) throw new ArgumentNullException("name");
            if (culture == null) throw new ArgumentNullException("culture");
            if (Language != culture) throw new InvalidOperationException("Multiple language resources are currently not supported.");
            return InternalGetResourceSet(culture, true, true).GetString(name, IgnoreCase);
        }

        /// <summary>
        /// Gets the resource set for a particular culture.
        /// </summary>
        /// <param name="culture">The culture whose resources are to be retrieved.</param>
        /// <param name="createIfNotExists"><b>true</b> to load the resource set if it has not been loaded yet; otherwise, <b>false</b>.</param>
        /// <param name="tryParents"><b>true</b> to use resource fallback to load an appropriate resource if the resource set cannot be found; <b>false</b> to bypass resource fallback.</param>
        /// <returns>The resource set for the specified culture.</returns>
        public override System.Resources.ResourceSet GetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            return GetResourceSet(SpecialCulture.GetSpecialCulture(culture), createIfNotExists, tryParents);
        }
        /// <summary>
        /// Gets the resource set for a specific language.
        /// </summary>
        /// <param name="culture">The language whose resource set is to be retrieved.</param>
        /// <param name="createIfNotExists"><b>true</b> to load the resource set if it has not been loaded yet; otherwise, <b>false</b>.</param>
        /// <param name="tryParents"><b>true</b> to use resource fallback to load an appropriate resource if the resource set cannot be found; <b>false</b> to bypass resource fallback.</param>
        /// <returns>The resource set for the specified language.</returns>
        public System.Resources.ResourceSet GetResourceSet(SpecialCulture culture, bool createIfNotExists, bool tryParents)
        {
            return InternalGetResourceSet(culture, createIfNotExists, tryParents);
        }

        /// <summary>
        /// Gets the resource set for a particular culture.
        /// </summary>
        /// <param name="culture">The culture whose resources to load.</param>
        /// <param name="createIfNotExists"><b>true</b> to load the resource set if it has not been loaded yet; otherwise, <b>false</b>.</param>
        /// <param name="tryParents"><b>true</b> to use resource fallback to load an appropriate resource if the resource set cannot be found; <b>false</b> to bypass resource fallback.</param>
        /// <returns>The resource set for the specified culture.</returns>
        protected override System.Resources.ResourceSet InternalGetResourceSet(CultureInfo culture, bool createIfNotExists, bool tryParents)
        {
            if (culture == null) throw new ArgumentNullException("culture");
            // The cache is keyed by culture. When createIfNotExists is false, this returns null
            // for a culture that has not been loaded, and tryParents is ignored.
            var resourceSet = (ResourceSet)ResourceSets[culture];
            if (resourceSet == null && createIfNotExists)
            {
                // Load resource
                resourceSet = new ResourceSet((SpecialCulture)culture, Module);
                // Add to cache
                ResourceSets[culture] = resourceSet;
            }
            return resourceSet;
        }

        /// <summary>
        /// Returns a description for this <see cref="ResourceManager"/>.
        /// </summary>
        /// <returns>An object that represents the description for this <see cref="ResourceManager"/>.</returns>
        public override string ToString()
        {
            return ResourceFile.GetFileName(Language, Module);
        }

        /// <summary>
        /// Returns the file name for the resources of a particular culture.
        /// </summary>
        /// <param name="culture">The culture whose resources you want to load.</param>
        /// <returns><paramref name="culture"/> object.</returns>
        protected override string GetResourceFileName(CultureInfo culture)
        {
            return ResourceFile.GetFileName(SpecialCulture.GetSpecialCulture(culture), Module);
        }
        /// <summary>
        /// Returns the file name for the resources of a particular culture.
        /// </summary>
        /// <param name="culture">The culture whose resources you want to load.</param>
        /// <returns><paramref name="culture"/> object.</returns>
        private string GetResourceFileName(SpecialCulture culture)
        {
            return ResourceFile.GetFileName(culture, Module);
        }

        /// <summary>
        /// Releases all resources used by the <see cref="ResourceManager"/> instance.
        /// </summary>
        public void Dispose()
        {
            GC.SuppressFinalize(this);
            Dispose(true);
        }
        /// <summary>
        /// Releases the unmanaged resources used by the <see cref="ResourceManager"/> instance 
        /// and optionally releases the managed resources. 
        /// </summary>
        /// <param name="disposing"><b>true</b> to release both managed and unmanaged resources; otherwise, <b>false</b>.</param>
        private void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // The cached resource sets close their open libraries.
                if (disposing)
                {
                    foreach (ResourceSet resourceSet in ResourceSets.Values) resourceSet.Close();
                    ResourceSets.Clear();
                }
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Applies all text and bitmap resources that were requested for the specified
        /// component to the specified components.
        /// </summary>
        /// <param name="value">The object that owns this resource file.</param>
        /// <exception cref="ArgumentNullException"><paramref name="value"/> is <b>null</b>.</exception>
        public void ApplyResources(Control value)
        {
            if (value == null) throw new ArgumentNullException("value");
            // The control's current Text is used as the resource key, so a caption set in the
            // designer is replaced by its translation.
            ApplyResources(value, value.Text, SpecialCulture.GetSpecialCulture(StartInfo.Instance.Language));
        }
        /// <summary>
        /// Applies all text and bitmap resources that were requested for the specified
        /// component to the specified components.
        /// </summary>
        /// <param name="value">The object that owns this resource file.</param>
        /// <param name="key">The base name of the resources the <b>ResourceManager</b> should apply to the component <i>value</i>.</param>
        public void ApplyResources(object value, string key)
        {
            ApplyResources(value, key, SpecialCulture.GetSpecialCulture(StartInfo.Instance.Language));
        }
        /// <summary>
        /// Applies all text and bitmap resources that were requested for the specified
        /// component to the specified components.
        /// </summary>
        /// <param name="value">The object that owns this resource file.</param>
        /// <param name="key">The base name of the resources the <b>ResourceManager</b> should apply to the component <i>value</i>.</param>
        /// <param name="culture">A string that describes the language of the resources.</param>
        private void ApplyResources(object value, string key, string culture)
        {
            ApplyResources(value, key, SpecialCulture.GetSpecialCulture(culture));
        }
        /// <summary>
        /// Applies all text and bitmap resources that were requested for the specified
        /// component to the specified components.
        /// </summary>
        /// <param name="value">The object that owns this resource file.</param>
        /// <param name="key">The base name of the resources the <b>ResourceManager</b> should apply to the component <i>value</i>.</param>
        /// <param name="culture">The language of the resources.</param>
        /// <exception cref="ArgumentNullException">
        /// <para><paramref name="value"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="key"/> is <b>null</b>.</para>
        /// <para>-or-</para>
        /// <para><paramref name="culture"/> is <b>null</b>.</para>
        /// </exception>
        /// <exception cref="InvalidOperationException"><paramref name="culture"/> doesn't match the <see cref="Language"/> property.</exception>
        private void ApplyResources(object value, string key, SpecialCulture culture)
        {
            if (value == null) throw new ArgumentNullException("value");
            if (key == null) throw new ArgumentNullException("key");
            if (culture == null) throw new ArgumentNullException("culture");

            // Bind flags to use for the reflection.
            const BindingFlags FLAGS = BindingFlags.Instance | BindingFlags.Public | BindingFlags.GetProperty;
            // Get resource set
            ResourceSet resourceSet = (ResourceSet)GetResourceSet(culture, true, true);

            // Update case-insensitive resource lookup flags
            BindingFlags lookupFlags = FLAGS;
            if (IgnoreCase) lookupFlags |= BindingFlags.IgnoreCase;

            bool designMode = false;
            {
                // Check design mode
                IComponent component = value as IComponent;
                if (component != null)
                {
                    ISite site = component.Site;
                    // At design time values are set through TypeDescriptor, so the designer sees
                    // the change and can record it; at run time plain reflection is used.
                    if (site != null && site.DesignMode) designMode = true;
                }
            }

            // Apply resources to properties
            string name = string.Empty;
            const string PROPERTY = "Text";
            foreach (DictionaryEntry item in resourceSet)
            {
                name = (string)item.Key;
                // Use case-insensitive lookup
                if (IgnoreCase)
                {
                    // Compare name
                    if (!string.Equals(name, key, StringComparison.OrdinalIgnoreCase)) continue;
                }
                // Use case-sensitive lookup
                else
                {
                    // Compare name
                    if (!string.Equals(name, key, StringComparison.Ordinal)) continue;
                }

                if (designMode)
                {
                    // Use TypeDescriptors
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(value).Find(PROPERTY, IgnoreCase);
                    // Values are assigned only when the property is writable and the value is null
                    // or fits the property's type, so a value of the wrong type is skipped
                    // silently.
                    if (pd != null && !pd.IsReadOnly && (item.Value == null || pd.PropertyType.IsInstanceOfType(item.Value)))
                    {
                        pd.SetValue(value, item.Value);
                    }
                }
                else 
                {
                    // Handle Property
                    PropertyInfo pInfo = null;
                    Type type = value.GetType();
                    try
                    {
                        // Retrieve property data
                        pInfo = type.GetProperty(PROPERTY, lookupFlags);
                    }
                    catch (AmbiguousMatchException)
                    {
                        // Property is hidden by a new modifier
                        Type endType = typeof(object);
                        do
                        {
                            pInfo = type.GetProperty(PROPERTY, lookupFlags | BindingFlags.DeclaredOnly);
                            // The walk stops before System.Object, and pInfo stays null if no
                            // class declares Text.
                            type = type.BaseType;
                        } while (pInfo == null && type != null && type != endType);
                    }
                    // Try to set value
                    if (pInfo != null && pInfo.CanWrite && (item.Value == null || pInfo.PropertyType.IsInstanceOfType(item.Value)))
                    {
                        pInfo.SetValue(value, item.Value, null);
                    }
                }
            }
        }

        // Fields
        #pragma warning disable IDE0044
        private ModuleKey m_Module;
        private bool m_IsDisposed;
        #pragma warning restore IDE0044

        // Default resource manager.
        private static ResourceManager s_Default = new ResourceManager(ModuleKey.Empty);
    }
}
