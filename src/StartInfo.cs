/*
 * Holds the start parameters of the process: user id and name, mandator, language, exclusive mode,
 * process chain and parent window handle. Each value is read from a command-line switch of the
 * form /Name:"value", with one StartInfoSwitch per parameter supplying the regular expression and
 * the switch name. The static constructor registers New, which parses Environment.CommandLine, as
 * the Singleton factory, and values missing from the command line keep the field defaults.
 * ToString writes the parameters back in the same switch form, and TryParse is the form of Parse
 * that does not throw on null or empty input.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using Telbetra.Framework;
using Telbetra.Framework.Exchange;
using Telbetra.Framework.IO;

namespace Telbetra.Framework.ApplicationServices
{
	public class StartInfo : Singleton<StartInfo>, ICloneable
    {
        /// <summary>
        /// Defaults used whenever a switch is absent or a constructor does not set the value: user
        /// 10, user name SADMIN, mandator "default", language "de", no exclusive mode,
        /// ProcessChain.Empty and a zero window handle.
        /// </summary>
        private long m_UserId = 10;
        private bool m_ExclusiveMode;
        private string m_Mandator = "default";
        private ProcessChain m_ProcessChain = ProcessChain.Empty;
        private string m_UserName = "SADMIN";
        private string m_Language = "de";
        private IntPtr m_ParentWindow = IntPtr.Zero;
        /// <summary>
        /// Used by Parse and TryParse so that only switches present in the text overwrite the
        /// defaults.
        /// </summary>
        private StartInfo()
        {
        }
        public StartInfo(bool exclusiveMode, Int64 userId, ProcessChain processChain, String mandator, String userName, String language)
            : this(exclusiveMode, userId, processChain, mandator, userName, language, IntPtr.Zero)
        {        
        }
		public StartInfo(bool exclusiveMode, Int64 userId, ProcessChain processChain, String mandator, String userName, String language, System.IntPtr parentWindow)
		{
            this.ExclusiveMode = exclusiveMode;
            this.UserId = userId;
			this.ProcessChain = processChain;
            this.Mandator = mandator;
            this.UserName = userName;
            this.Language = language;
            this.ParentWindow = parentWindow;
		}
		/// <summary>
		/// This overload and the next leave ExclusiveMode false and Mandator and Language at their
		/// defaults.
		/// </summary>
		public StartInfo(Int64 userId, ProcessChain processChain, String userName)
            : this(userId, processChain, userName, IntPtr.Zero)
		{
		}
        public StartInfo(Int64 userId, ProcessChain processChain, String userName, System.IntPtr parentWindow)
        {
            this.UserId = userId;
            this.ProcessChain = processChain;
            this.UserName = userName;
            this.ParentWindow = parentWindow;
        }

        /// <summary>
        /// Copies all seven values; Clone relies on it.
        /// </summary>
        public StartInfo(StartInfo other)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            this.ExclusiveMode = other.ExclusiveMode;
            this.UserId = other.UserId;
            this.ProcessChain = other.ProcessChain;
            this.Mandator = other.Mandator;
            this.UserName = other.UserName;
            this.Language = other.Language;
            this.ParentWindow = other.ParentWindow;
        }

		public bool ExclusiveMode
		{
			get { return this.m_ExclusiveMode; }
			private set { this.m_ExclusiveMode = value; }
		}
		public Int64 UserId
		{
			get { return this.m_UserId; }
			private set { this.m_UserId = value; }
        }
        public ProcessChain ProcessChain
        {
            get { return this.m_ProcessChain; }
            private set { this.m_ProcessChain = value; }
        }
        public String Mandator
        {
            get { return this.m_Mandator; }
            private set { this.m_Mandator = value; }
        }
        public String UserName
        {
            get { return this.m_UserName; }
            private set { this.m_UserName = value; }
        }
        public String Language
        {
            get { return this.m_Language; }
            private set { this.m_Language = value; }
        }
        public IntPtr ParentWindow
        {
            get { return this.m_ParentWindow; }
            private set { this.m_ParentWindow = value; }
        }

        /// <summary>
        /// Each pattern matches the switch name case-insensitively, optional whitespace around the
        /// colon, and a value in double quotes; here the value must be a GUID of 8-4-4-4-12 hex
        /// digits in braces. The second constructor argument names the parameter in error messages,
        /// the third is the switch name ToString writes.
        /// </summary>
        private static StartInfoSwitch s_ProcessChainSwitch = new StartInfoSwitch(@"(?i:/K_Ver)\s*:\s*\""{1}\s*\{[0-9A-Fa-f]{8}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{4}-[0-9A-Fa-f]{12}\}\s*\""{1}",
            "ProcessChain", "/K_Ver");
        /// <summary>
        /// Up to 20 digits with an optional sign. The pattern needs the colon right after the name
        /// and optional whitespace, so it does not match /K_UserName.
        /// </summary>
        private static StartInfoSwitch s_UserIdSwitch = new StartInfoSwitch(@"(?i:/K_User)\s*:\s*\""{1}\s*[\-\+]?[0-9]{1,20}\s*\""{1}",
            "UserId", "/K_User");
        /// <summary>
        /// Only a single 0 or 1 is accepted.
        /// </summary>
        private static StartInfoSwitch s_ExclusiveModeSwitch = new StartInfoSwitch(@"(?i:/K_Admin)\s*:\s*\""{1}\s*[01]{1}\s*\""{1}",
            "ExclusiveMode", "/K_ADMIN");
        /// <summary>
        /// Any text without a double quote; surrounding whitespace is removed later by
        /// StartInfoSwitch's trimming.
        /// </summary>
        private static StartInfoSwitch s_MandatorSwitch = new StartInfoSwitch(@"(?i:/K_Mandant)\s*:\s*\""{1}\s*[^\""]+\s*\""{1}",
            "Mandator", "/K_MANDANT");
        private static StartInfoSwitch s_UserNameSwitch = new StartInfoSwitch(@"(?i:/K_UserName)\s*:\s*\""{1}\s*[\w_0-9]+\s*\""{1}",
            "UserName", "/K_USERNAME");
        /// <summary>
        /// Exactly two ASCII letters, for example "en".
        /// </summary>
        private static StartInfoSwitch s_LanguageSwitch = new StartInfoSwitch(@"(?i:/K_LangKey)\s*:\s*\""{1}\s*[a-zA-Z]{2}\s*\""{1}",
            "Language", "/K_LANGKEY");
        /// <summary>
        /// Either 0x followed by 1 to 8 hex digits, or 1 to 10 decimal digits; the lookahead sends
        /// only values starting with 0x (any letter case) to the hex branch.
        /// </summary>
        private static StartInfoSwitch s_ParentWindowSwitch = new StartInfoSwitch(@"(?i:/K_HWnd)\s*:\s*\""{1}\s*(?i:(?=0x)0x[a-fA-F0-9]{1,8}|[0-9]{1,10})\s*\""{1}",
            "ParentWindow", "/K_HWND");
        private static StartInfoSwitch ProcessChainSwitch
        {
            get { return StartInfo.s_ProcessChainSwitch; }
            set { StartInfo.s_ProcessChainSwitch = value; }
        }
        private static StartInfoSwitch UserIdSwitch
        {
            get { return StartInfo.s_UserIdSwitch; }
            set { StartInfo.s_UserIdSwitch = value; }
        }
        private static StartInfoSwitch ExclusiveModeSwitch
        {
            get { return StartInfo.s_ExclusiveModeSwitch; }
            set { StartInfo.s_ExclusiveModeSwitch = value; }
        }
        private static StartInfoSwitch MandatorSwitch
        {
            get { return StartInfo.s_MandatorSwitch; }
            set { StartInfo.s_MandatorSwitch = value; }
        }
        private static StartInfoSwitch UserNameSwitch
        {
            get { return StartInfo.s_UserNameSwitch; }
            set { StartInfo.s_UserNameSwitch = value; }
        }
        private static StartInfoSwitch LanguageSwitch
        {
            get { return StartInfo.s_LanguageSwitch; }
            set { StartInfo.s_LanguageSwitch = value; }
        }
        private static StartInfoSwitch ParentWindowSwitch
        {
            get { return StartInfo.s_ParentWindowSwitch; }
            set { StartInfo.s_ParentWindowSwitch = value; }
        }

        static StartInfo()
        {
            // Registers New as the factory used for the singleton instance.
            Singleton<StartInfo>.Factory = New;
        }

        private static StartInfo New(params Object[] args)
        {
            // The factory arguments are ignored; the result always comes from the current
            // process's command line.
            return StartInfo.Parse(System.Environment.CommandLine);
        }

		public static StartInfo Parse(String value)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            // Every switch is searched in the whole string; an absent switch yields an empty
            // string and leaves the default in place, and when a switch occurs twice the first
            // match wins.
            String mandatorValue = StartInfo.MandatorSwitch.GetValue(value);
            String userNameValue = StartInfo.UserNameSwitch.GetValue(value);
            String languageValue = StartInfo.LanguageSwitch.GetValue(value);
            String exclusiveModeValue = StartInfo.ExclusiveModeSwitch.GetValue(value);
            String userIdValue = StartInfo.UserIdSwitch.GetValue(value);
            String processChainValue = StartInfo.ProcessChainSwitch.GetValue(value);
            String parentWindowValue = StartInfo.ParentWindowSwitch.GetValue(value);

            StartInfo result = new StartInfo();
            if (!String.IsNullOrEmpty(mandatorValue))
                result.Mandator = mandatorValue;
            if (!String.IsNullOrEmpty(userNameValue))
                result.UserName = userNameValue;
            if (!String.IsNullOrEmpty(languageValue))
                result.Language = languageValue;
            // Any value other than "1" leaves ExclusiveMode false; with this pattern only "0" is
            // the other case.
            if (!String.IsNullOrEmpty(exclusiveModeValue))
                if (exclusiveModeValue == "1")
                    result.ExclusiveMode = true;
            // The pattern allows up to 20 digits, so a value outside the Int64 range throws
            // OverflowException here.
            if (!String.IsNullOrEmpty(userIdValue))
                result.UserId = Convert.ToInt64(userIdValue, CultureInfo.InvariantCulture);
            if (!String.IsNullOrEmpty(processChainValue))
                result.ProcessChain = new ProcessChain(processChainValue);
            // For example /K_HWnd:"0x1A2B" gives "0x1A2B", the prefix is cut and the hex digits
            // give 6699; "0xFFFFFFFF" parses to -1 because hex parsing fills all 32 bits. A
            // decimal value above 2147483647 throws OverflowException.
            if (!String.IsNullOrEmpty(parentWindowValue))
            {
                if (parentWindowValue.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) // hex
                    result.ParentWindow = new IntPtr(Int32.Parse(parentWindowValue.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                else // dec
                    result.ParentWindow = new IntPtr(Int32.Parse(parentWindowValue, CultureInfo.InvariantCulture));
            }
            return result;
        }
		/// <summary>
		/// Returns false with a null result for a null or empty string. Otherwise success only
		/// drops to false when a required switch is missing; none of these switches is built as
		/// required, so any non-empty string yields true, with the values converted as in Parse and
		/// a string without switches giving an all-default instance.
		/// </summary>
		public static Boolean TryParse(String value, out StartInfo result)
        {
            result = null;
            Boolean success = !String.IsNullOrEmpty(value);
 
            if (!String.IsNullOrEmpty(value))
            {
                String mandatorValue = String.Empty;
                String userNameValue = String.Empty;
                String languageValue = String.Empty;
                String exclusiveModeValue = String.Empty;
                String userIdValue = String.Empty;
                String processChainValue = String.Empty;
                String parentWindowValue = String.Empty;

                // The &= keeps success false once any lookup fails, while every lookup still runs.
                success &= StartInfo.MandatorSwitch.TryGetValue(value, out mandatorValue);
                success &= StartInfo.UserNameSwitch.TryGetValue(value, out userNameValue);
                success &= StartInfo.LanguageSwitch.TryGetValue(value, out languageValue);
                success &= StartInfo.ExclusiveModeSwitch.TryGetValue(value, out exclusiveModeValue);
                success &= StartInfo.UserIdSwitch.TryGetValue(value, out userIdValue);
                success &= StartInfo.ProcessChainSwitch.TryGetValue(value, out processChainValue);
                success &= StartInfo.ParentWindowSwitch.TryGetValue(value, out parentWindowValue);
               
                if (success)
                {
                    result = new StartInfo();
                    if (!String.IsNullOrEmpty(mandatorValue))
                        result.Mandator = mandatorValue;
                    if (!String.IsNullOrEmpty(userNameValue))
                        result.UserName = userNameValue;
                    if (!String.IsNullOrEmpty(languageValue))
                        result.Language = languageValue;
                    if (!String.IsNullOrEmpty(exclusiveModeValue))
                        if (exclusiveModeValue == "1")
                            result.ExclusiveMode = true;
                    if (!String.IsNullOrEmpty(userIdValue))
                        result.UserId = Convert.ToInt64(userIdValue, CultureInfo.InvariantCulture);
                    if (!String.IsNullOrEmpty(processChainValue))
                        result.ProcessChain = new ProcessChain(processChainValue);
                    if (!String.IsNullOrEmpty(parentWindowValue))
                    {
                        if (parentWindowValue.StartsWith("0x", StringComparison.OrdinalIgnoreCase)) // hex
                            result.ParentWindow = new IntPtr(Int32.Parse(parentWindowValue.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture));
                        else // dec
                            result.ParentWindow = new IntPtr(Int32.Parse(parentWindowValue, CultureInfo.InvariantCulture));
                    }
                }
            }
            return success;
        }

        /// <summary>
        /// Writes each parameter as name:"value", separated by spaces, in the order user name,
        /// exclusive mode, language, mandator, parent window, process chain, user id. With defaults
        /// the first parts read /K_USERNAME:"SADMIN" /K_ADMIN:"0" /K_LANGKEY:"de"
        /// /K_MANDANT:"default" /K_HWND:"0"; the patterns ignore case, so Parse finds these
        /// upper-case names again.
        /// </summary>
        public override String ToString()
        {
            StringBuilder result = new StringBuilder(256);
            result.Append(StartInfo.UserNameSwitch.Argument);
            result.Append(":\"");
            result.Append(this.UserName);
            result.Append("\" ");
            result.Append(StartInfo.ExclusiveModeSwitch.Argument);
            result.Append(":\"");
            if (this.ExclusiveMode)
                result.Append("1");
            else
                result.Append("0");
            result.Append("\" ");
            result.Append(StartInfo.LanguageSwitch.Argument);
            result.Append(":\"");
            result.Append(this.Language);
            result.Append("\" ");
            result.Append(StartInfo.MandatorSwitch.Argument);
            result.Append(":\"");
            result.Append(this.Mandator);
            result.Append("\" ");
            result.Append(StartInfo.ParentWindowSwitch.Argument);
            result.Append(":\"");
            // The handle is written in decimal; IntPtr.ToInt32 throws OverflowException in a
            // 64-bit process when the value does not fit in 32 bits.
            result.Append(this.ParentWindow.ToInt32().ToString(CultureInfo.InvariantCulture));
            result.Append("\" ");
            result.Append(StartInfo.ProcessChainSwitch.Argument);
            result.Append(":\"");
            result.Append(this.ProcessChain.ToString());
            result.Append("\" ");
            result.Append(StartInfo.UserIdSwitch.Argument);
            result.Append(":\"");
            result.Append(this.UserId.ToString(CultureInfo.InvariantCulture));
            result.Append("\"");
            return result.ToString();
        }
        public Object Clone()
        {
            // Returns a new StartInfo built by the copy constructor.
            return new StartInfo(this);
        }
	}

}
