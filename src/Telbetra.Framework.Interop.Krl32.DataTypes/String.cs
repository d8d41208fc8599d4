using System.Text.RegularExpressions;

namespace Telbetra.Framework.Interop.Krl32.DataTypes
{
    /// <summary>
    /// Text helpers of the native string type.
    /// </summary>
    public static class String
    {
        private static readonly Regex s_Placeholder = new Regex(@"%(?<index>[1-9][0-9]{0,8})");

        /// <summary>
        /// Replaces %1, %2, … by args[0], args[1], …; a placeholder without argument stays as it is.
        /// </summary>
        public static string Evaluate(string text, params string[] args)
        {
            if (text == null)
                throw new System.ArgumentNullException("text");
            if (args == null || args.Length == 0)
                return text;

            return s_Placeholder.Replace(text, match =>
            {
                int index = int.Parse(match.Groups["index"].Value, System.Globalization.CultureInfo.InvariantCulture) - 1;
                return index < args.Length ? args[index] : match.Value;
            });
        }
    }
}
