/*
 * Platform-invoke declarations for kernel32.dll. They cover the private profile (INI) readers and
 * the functions that load a library without resolving its imports, find, load, size, lock and free
 * one of its resources. Ansi marshaling passes strings in the system code page.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Telbetra.Framework.Interop.Win32
{
    /// <summary>
    /// Functions of kernel32.dll.
    /// </summary>
    public static class Kernel32
    {
        private const String Library = "kernel32.dll";

        [DllImport(Library, CharSet = CharSet.Ansi)]
        public static extern Int32 GetPrivateProfileString(String section, String key, String defaultValue, StringBuilder buffer, Int32 size, String fileName);

        [DllImport(Library, CharSet = CharSet.Ansi)]
        public static extern Int32 GetPrivateProfileInt(String section, String key, Int32 defaultValue, String fileName);

        /// <summary>
        /// SetLastError lets a caller read the failure reason through Marshal.GetLastWin32Error
        /// after a zero handle.
        /// </summary>
        [DllImport(Library, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr LoadLibraryEx(String fileName, IntPtr file, LoadLibraryFlags flags);

        /// <summary>
        /// The native BOOL is four bytes, so it is marshaled explicitly as UnmanagedType.Bool.
        /// </summary>
        [DllImport(Library, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern Boolean FreeLibrary(IntPtr module);

        [DllImport(Library, CharSet = CharSet.Ansi, SetLastError = true)]
        public static extern IntPtr FindResource(IntPtr module, String name, String type);

        [DllImport(Library, SetLastError = true)]
        public static extern IntPtr LoadResource(IntPtr module, IntPtr resourceInfo);

        /// <summary>
        /// The export is spelled SizeofResource, so EntryPoint maps the differently cased managed
        /// name onto it.
        /// </summary>
        [DllImport(Library, EntryPoint = "SizeofResource", SetLastError = true)]
        public static extern Int32 SizeOfResource(IntPtr module, IntPtr resourceInfo);

        [DllImport(Library)]
        public static extern IntPtr LockResource(IntPtr resourceData);

        [DllImport(Library)]
        [return: MarshalAs(UnmanagedType.Bool)]
        public static extern Boolean FreeResource(IntPtr resourceData);
    }
}
