using System;
using System.Resources;

namespace Telbetra.Framework.ApplicationServices.Resources
{
    /// <summary>
    /// Represents a resource writer, which writes resources to the file.
    /// </summary>
    public sealed class ResourceWriter : Disposable, IResourceWriter
    {
        /// <summary>
        /// Adds a byte array resource to the list of resources to be written to the resource file.
        /// </summary>
        /// <param name="name">The name of the resource in the resource file.</param>
        /// <param name="value">The byte array to add as a resource to the resource file.</param>
        /// <exception cref="NotSupportedException">Writing to resource file isn't supported.</exception>
        public void AddResource(string name, byte[] value)
        {
            throw new NotSupportedException("Writing to resource file isn't supported.");
        }

        /// <summary>
        /// Adds an object resource to the list of resources to be written to the resource file.
        /// </summary>
        /// <param name="name">The name of the resource to add to the resource file.</param>
        /// <param name="value">The object to add to the resource file.</param>
        /// <exception cref="NotSupportedException">Writing to resource file isn't supported.</exception>
        public void AddResource(string name, object value)
        {
            throw new NotSupportedException("Writing to resource file isn't supported.");
        }

        /// <summary>
        /// Adds a string resource to the list of resources to be written to the resource file.
        /// </summary>
        /// <param name="name">The name of the resource to add to the resource file.</param>
        /// <param name="value">The string to add to the resource file.</param>
        /// <exception cref="NotSupportedException">Writing to resource file isn't supported.</exception>
        public void AddResource(string name, string value)
        {
            throw new NotSupportedException("Writing to resource file isn't supported.");
        }

        /// <summary>
        /// Closes the underlying resource file,.
        /// </summary>
        /// <exception cref="NotSupportedException">Writing to resource file isn't supported.</exception>
        public void Close()
        {
            // Close throws too, so code that closes every writer it is handed fails on this type;
            // Dispose is the call that does nothing.
            throw new NotSupportedException("Writing to resource file isn't supported.");
        }

        /// <summary>
        /// Generates the resource file.
        /// </summary>
        /// <exception cref="NotSupportedException">Writing to resource file isn't supported.</exception>
        public void Generate()
        {
            throw new NotSupportedException("Writing to resource file isn't supported.");
        }

        /// <summary>
        /// Called if the object should be disposed in the <see cref="ResourceWriter.Dispose"/> method.
        /// </summary>
        /// <param name="disposing">The object is called within the <see cref="ResourceWriter.Dispose"/> method.</param>
        protected override void OnDispose(bool disposing)
        {
        }
    }
}
