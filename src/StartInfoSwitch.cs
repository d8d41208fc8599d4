/*
 * Describes one command-line switch of StartInfo: a regular expression that finds it, a
 * description for error messages and the switch name used when writing it out. GetValue and
 * TryGetValue run the expression against a command line and cut the value out of the first match;
 * they differ only in how a missing required switch is reported.
 */
using System;
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Diagnostics.CodeAnalysis;
using Telbetra.Framework.Exchange;
using Telbetra.Framework.IO;
using Telbetra.Framework;

namespace Telbetra.Framework.ApplicationServices
{
    internal class StartInfoSwitch
    {
        /// <summary>
        /// Switches made with this constructor are optional.
        /// </summary>
        public StartInfoSwitch(String pattern, String description, String argument)
            : this(pattern, description, argument, false)
        {
        }

        private String m_Pattern = String.Empty;
        public String Pattern
        {
            get
            {
                return this.m_Pattern;
            }
            private set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                this.m_Pattern = value;
            }
        }
        private String m_Description = String.Empty;
        public String Description
        {
            get
            {
                return this.m_Description;
            }
            private set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                this.m_Description = value;
            }
        }
        private String m_Argument = String.Empty;
        public String Argument
        {
            get
            {
                return this.m_Argument;
            }
            private set
            {
                // Null throws ArgumentNullException before the empty check, so only "" reaches the
                // ArgumentException.
                if (value == null)
                    throw new ArgumentNullException("value");

                if (String.IsNullOrEmpty(value))
                    throw new ArgumentException("The parameter is empty.", "value");

                this.m_Argument = value;
            }
        }
        private Boolean m_IsRequired;
        public Boolean IsRequired
        {
            get
            {
                return this.m_IsRequired;
            }
            private set
            {
                this.m_IsRequired = value;
            }
        }

        public StartInfoSwitch(String pattern, String description, String argument, Boolean isRequired)
        {
            this.Pattern = pattern;
            this.Description = description;
            this.Argument = argument;
            this.IsRequired = isRequired;
        }

        public String GetValue(String commandLine)
        {
            String result = String.Empty;

            // The pattern is compiled on every call, so an invalid expression throws
            // ArgumentException here rather than in the constructor.
            Regex patternRegex = new Regex(this.Pattern);
            Match match = patternRegex.Match(commandLine);
            if (match.Success)
            {
                // Takes the text from the first colon and trims spaces, quotes, tabs, newlines,
                // braces, apostrophes and colons from both ends; for example /K_LangKey : " en "
                // gives "en", and a braced GUID loses its braces.
                result = match.Value.Substring(match.Value.IndexOf(':')).Trim(new Char[] { ' ', '"', '\t', '\n', '{', '}', '\'', ':' });
            }
            else if (this.IsRequired)
                throw new ArgumentException(String.Format(CultureInfo.InvariantCulture, "Invalid command line argument. Switch: '{0}', Description: '{1}', command line: '{2}'", this.Argument, this.Description, commandLine));
            // A missing optional switch returns an empty string.
            return result;
        }
        /// <summary>
        /// Same extraction as GetValue; returns false only when a required switch is missing, and
        /// result is then empty.
        /// </summary>
        public Boolean TryGetValue(String commandLine, out String result)
        {
            result = String.Empty;
            Boolean success = false;

            Regex patternRegex = new Regex(this.Pattern);
            Match match = patternRegex.Match(commandLine);
            if (match.Success)
            {
                result = match.Value.Substring(match.Value.IndexOf(':')).Trim(new Char[] { ' ', '"', '\t', '\n', '{', '}', '\'', ':' });
                success = true;
            }
            else if (!this.IsRequired)
                success = true;

            return success;
        }
        public override string ToString()
        {
            return this.Argument;
        }
    }

}
