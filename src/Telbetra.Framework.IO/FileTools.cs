using System;
using System.IO;
using System.Reflection;

namespace Telbetra.Framework.IO
{
    /// <summary>
    /// File helpers.
    /// </summary>
    public static class FileTools
    {
        /// <summary>
        /// Tells whether the file is a managed assembly.
        /// </summary>
        public static Boolean IsAssembly(String fileName)
        {
            try
            {
                AssemblyName.GetAssemblyName(fileName);
                return true;
            }
            catch (BadImageFormatException)
            {
                return false;
            }
        }
    }
}
