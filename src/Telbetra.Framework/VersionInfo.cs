using System;
using System.Globalization;

namespace Telbetra.Framework
{
    /// <summary>
    /// Represents a version number of major, minor, build and revision; missing parts count as 0.
    /// </summary>
    public sealed class VersionInfo
    {
        private readonly Int32[] m_Parts;

        public VersionInfo(Int32 major, Int32 minor, Int32 build, Int32 revision)
        {
            this.m_Parts = new Int32[] { major, minor, build, revision };
        }

        public static VersionInfo Parse(String value)
        {
            return VersionInfo.Parse(value, false);
        }

        /// <summary>
        /// Converts a text such as "7.15.5.56" to a <see cref="VersionInfo"/>.
        /// </summary>
        /// <exception cref="FormatException"><paramref name="value"/> is no version, or has not four parts although <paramref name="fourDigitsRequired"/> is set.</exception>
        public static VersionInfo Parse(String value, Boolean fourDigitsRequired)
        {
            Version version;
            if (value == null || !Version.TryParse(value, out version) || (fourDigitsRequired && version.Revision < 0))
                throw new FormatException(String.Format(CultureInfo.InvariantCulture, "'{0}' is not a valid version.", value));

            return new VersionInfo(version.Major, version.Minor, Math.Max(version.Build, 0), Math.Max(version.Revision, 0));
        }

        private static Int32 Compare(VersionInfo left, VersionInfo right)
        {
            for (Int32 i = 0; i < left.m_Parts.Length; i++)
            {
                if (left.m_Parts[i] != right.m_Parts[i])
                    return left.m_Parts[i].CompareTo(right.m_Parts[i]);
            }
            return 0;
        }

        public static Boolean operator >=(VersionInfo left, VersionInfo right)
        {
            return VersionInfo.Compare(left, right) >= 0;
        }

        public static Boolean operator <=(VersionInfo left, VersionInfo right)
        {
            return VersionInfo.Compare(left, right) <= 0;
        }
    }
}
