/*
 * Checks three small framework helpers through what they return: VersionInfo parsing and
 * part-by-part comparison, IPv4EndPoint parsing and formatting round trips, and numbered
 * placeholder filling in KrlString.Evaluate. The tests share no state.
 */
using System;
using Telbetra.Framework.Net;
using Xunit;

using KrlString = Telbetra.Framework.Interop.Krl32.DataTypes.String;

namespace Telbetra.Framework.ApplicationServices.Tests
{
    public class FrameworkTests
    {
        [Fact]
        public void VersionInfoParsesAndComparesPartByPart()
        {
            VersionInfo version = VersionInfo.Parse("7.15.5.56");

            Assert.True(version >= new VersionInfo(7, 15, 5, 0));
            Assert.True(version <= new VersionInfo(7, 16, 0, 0));
            Assert.False(version >= new VersionInfo(7, 15, 6, 0));
            Assert.True(VersionInfo.Parse("7.15") <= new VersionInfo(7, 15, 0, 0));
            Assert.True(VersionInfo.Parse("7.15") >= new VersionInfo(7, 15, 0, 0));
            // Passing true as the second argument makes Parse throw FormatException for a
            // three-part text.
            Assert.Throws<FormatException>(() => VersionInfo.Parse("7.15.5", true));
            Assert.Throws<FormatException>(() => VersionInfo.Parse("seven"));
        }

        [Fact]
        public void IPv4EndPointsReadBackWhatTheyWrite()
        {
            IPv4EndPoint endPoint = null;
            Assert.True(IPv4EndPoint.TryParse("192.168.10.20:8700", ref endPoint));
            Assert.Equal("192.168.10.20:8700", endPoint.ToString());

            IPv4EndPoint again = null;
            Assert.True(IPv4EndPoint.TryParse(endPoint.ToString(), ref again));
            Assert.Equal(endPoint, again);
            Assert.Equal("0.0.0.0:0", new IPv4EndPoint(0L, 0).ToString());

            // Each malformed text covers one case: null, empty, only three octets, an octet above
            // 255, no port, and a port above 65535; a failed TryParse must leave the ref argument
            // pointing to the same object.
            foreach (String malformed in new String[] { null, "", "192.168.10:8700", "192.168.10.300:80", "10.0.0.1", "10.0.0.1:70000" })
            {
                IPv4EndPoint unchanged = endPoint;
                Assert.False(IPv4EndPoint.TryParse(malformed, ref unchanged));
                Assert.Same(endPoint, unchanged);
            }
        }

        [Fact]
        public void EvaluateFillsNumberedPlaceholders()
        {
            // %1 appears twice and both places get the first argument; an extra argument with no
            // placeholder is ignored.
            Assert.Equal("Copy a.txt to b.txt, a.txt stays", KrlString.Evaluate("Copy %1 to %2, %1 stays", "a.txt", "b.txt"));
            Assert.Equal("No placeholders", KrlString.Evaluate("No placeholders", "x"));
        }
    }
}
