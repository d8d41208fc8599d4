/*
 * Checks StartInfo, which reads program settings from a command line. Parse fills each property
 * from a /K_ switch with a quoted value, and ToString writes the settings back so that they can be
 * parsed again. Missing or malformed switches keep the defaults. The assembly attribute makes all
 * tests in this assembly run one after another.
 */
using System;
using Telbetra.Framework.ApplicationServices;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Telbetra.Framework.ApplicationServices.Tests
{
    public class StartInfoTests
    {
        private const String Chain = "{0A1B2C3D-4E5F-6071-8293-A4B5C6D7E8F9}";

        [Fact]
        public void ParseReadsEverySwitchAndToStringReadsBack()
        {
            // Switch names match without regard to case, as /k_langkey shows; "0x1A" is read as
            // hexadecimal, giving parent window 26, and "1" for K_ADMIN sets exclusive mode.
            StartInfo info = StartInfo.Parse("app.exe /K_UserName:\"MAIER\" /K_ADMIN:\"1\" /k_langkey:\"en\" /K_Mandant:\"A1\" /K_HWnd:\"0x1A\" /K_Ver:\"" + Chain + "\" /K_User:\"42\"");

            Assert.Equal("MAIER", info.UserName);
            Assert.True(info.ExclusiveMode);
            Assert.Equal("en", info.Language);
            Assert.Equal("A1", info.Mandator);
            Assert.Equal(new IntPtr(26), info.ParentWindow);
            Assert.Equal(new ProcessChain(Chain), info.ProcessChain);
            Assert.Equal(42L, info.UserId);

            // Parsing the written form again must give the same text, parent window and process
            // chain.
            StartInfo again = StartInfo.Parse(info.ToString());
            Assert.Equal(info.ToString(), again.ToString());
            Assert.Equal(info.ParentWindow, again.ParentWindow);
            Assert.Equal(info.ProcessChain, again.ProcessChain);
        }

        [Fact]
        public void MissingAndMalformedSwitchesKeepTheDefaults()
        {
            StartInfo result;
            // TryParse still succeeds with bad values: "12x" leaves the user id at its default 10,
            // the three-letter "deu" leaves the language at "de", and "2" does not set exclusive
            // mode.
            Assert.True(StartInfo.TryParse("app.exe /K_User:\"12x\" /K_LangKey:\"deu\" /K_Admin:\"2\"", out result));

            Assert.Equal(10L, result.UserId);
            Assert.Equal("de", result.Language);
            Assert.False(result.ExclusiveMode);
            Assert.Equal("default", result.Mandator);
            Assert.Equal("SADMIN", result.UserName);
            Assert.Equal(ProcessChain.Empty, result.ProcessChain);
            // An empty command line makes TryParse fail.
            Assert.False(StartInfo.TryParse(String.Empty, out result));
        }

        [Fact]
        public void InstanceIsTheOneSingletonMadeFromTheProcessCommandLine()
        {
            StartInfo instance = StartInfo.Instance;

            // Instance is the same object as the singleton base's instance, and it is built from
            // Environment.CommandLine.
            Assert.Same(instance, SingletonBase<StartInfo, Lazy<StartInfo>>.Instance);
            Assert.Equal(StartInfo.Parse(Environment.CommandLine).ToString(), instance.ToString());
        }
    }
}
