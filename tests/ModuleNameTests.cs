/*
 * Checks how ModuleName splits a file name into a base name and flag suffixes, how it formats the
 * name back, and that Parse, the constructor and TryParse agree. The cases show a trailing "32"
 * setting CpuArchitecture, "U" setting Attachment and a dll extension setting Library. A "D"
 * before the extension is kept only in DebugName and dropped from FullName and ReleaseName. The
 * last test names the running modules.
 */
using System;
using System.Reflection;
using Telbetra.Framework.ApplicationServices;
using Xunit;

namespace Telbetra.Framework.ApplicationServices.Tests
{
    public class ModuleNameTests
    {
        [Fact]
        public void ParseReadsNameAndFlagsAndFormatsThem()
        {
            ModuleName name = ModuleName.Parse("Core32UD.dll");

            Assert.Equal("Core", name.Name);
            Assert.Equal(ModuleNameFlags.Library | ModuleNameFlags.Attachment | ModuleNameFlags.CpuArchitecture, name.Flags);
            Assert.Equal("Core32U.dll", name.FullName);
            Assert.Equal("Core32U.dll", name.ReleaseName);
            Assert.Equal("Core32UD.dll", name.DebugName);
            // The format letters build the name up step by step: N gives the base name, C adds the
            // architecture suffix, A adds the attachment suffix and F adds the extension; the
            // unknown "x" gives the base name.
            Assert.Equal("Core", name.ToString("N"));
            Assert.Equal("Core32", name.ToString("C"));
            Assert.Equal("Core32U", name.ToString("A"));
            Assert.Equal("Core32U.dll", name.ToString("F"));
            Assert.Equal("Core", name.ToString("x"));
        }

        [Theory]
        [InlineData("Core.exe", "Core", ModuleNameFlags.None, "Core.exe")]
        [InlineData("Core32.exe", "Core", ModuleNameFlags.CpuArchitecture, "Core32.exe")]
        [InlineData("CoreU", "Core", ModuleNameFlags.Attachment, "CoreU.exe")]
        [InlineData("CORE.DLL", "CORE", ModuleNameFlags.Library, "CORE.dll")]
        [InlineData("Menu.exe", "Menu", ModuleNameFlags.None, "Menu.exe")]
        [InlineData("32U.dll", "32", ModuleNameFlags.Attachment | ModuleNameFlags.Library, "32U.dll")]
        public void ParseConstructorAndTryParseAgreeOnEverySuffix(String text, String expectedName, ModuleNameFlags expectedFlags, String expectedFullName)
        {
            ModuleName tried;
            Assert.True(ModuleName.TryParse(text, out tried));

            foreach (ModuleName name in new ModuleName[] { ModuleName.Parse(text), new ModuleName(text), tried })
            {
                Assert.Equal(expectedName, name.Name);
                Assert.Equal(expectedFlags, name.Flags);
                Assert.Equal(expectedFullName, name.FullName);
            }
        }

        [Fact]
        public void EmptyNamesAreRefused()
        {
            ModuleName result;
            Assert.False(ModuleName.TryParse(String.Empty, out result));
            Assert.Throws<FormatException>(() => ModuleName.Parse(String.Empty));
            Assert.True(ModuleName.IsNullOrEmpty(ModuleName.Empty));
            // A clone of Empty still counts as empty, so IsNullOrEmpty compares by value rather
            // than by reference to Empty.
            Assert.True(ModuleName.IsNullOrEmpty((ModuleName)ModuleName.Empty.Clone()));
            Assert.False(ModuleName.IsNullOrEmpty(new ModuleName("Core", ModuleNameFlags.Library)));
        }

        [Fact]
        public void NamesTheEntryExecutingAndCallingModules()
        {
            // These names hold only under the xunit console runner; the calling module is this
            // test assembly itself.
            Assert.Equal("xunit.console", ModuleName.GetEntryModule().Name);
            Assert.Equal("Telbetra.Framework.ApplicationServices", ModuleName.GetExecutingModule().Name);
            Assert.Equal(Assembly.GetExecutingAssembly().GetName().Name, ModuleName.GetCallingModule().Name);
        }
    }
}
