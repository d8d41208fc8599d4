using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace Telbetra.Framework.Net
{
    /// <summary>
    /// An IPv4 address and port, written as "a.b.c.d:port".
    /// </summary>
    public class IPv4EndPoint : IPEndPoint
    {
        private static readonly Regex s_Pattern = new Regex(@"^\s*(?<address>\d{1,3}(\.\d{1,3}){3}):(?<port>\d{1,5})\s*$");

        public IPv4EndPoint(Int64 address, Int32 port)
            : base(address, port)
        {
        }

        private IPv4EndPoint(IPAddress address, Int32 port)
            : base(address, port)
        {
        }

        /// <summary>
        /// Converts a text "a.b.c.d:port"; returns <c>false</c> and leaves <paramref name="result"/> as it is for empty or malformed text.
        /// </summary>
        public static Boolean TryParse(String value, ref IPv4EndPoint result)
        {
            Match match = s_Pattern.Match(value ?? String.Empty);
            IPAddress address;
            Int32 port;
            if (!match.Success
                || !IPAddress.TryParse(match.Groups["address"].Value, out address)
                || !Int32.TryParse(match.Groups["port"].Value, NumberStyles.None, CultureInfo.InvariantCulture, out port)
                || port > IPEndPoint.MaxPort)
                return false;

            result = new IPv4EndPoint(address, port);
            return true;
        }
    }
}
