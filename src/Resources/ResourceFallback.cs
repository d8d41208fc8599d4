/*
 * Maps a language code to one of three fixed instances, each holding an ordered list of other
 * language codes: "de" leads to "en" then "*", "en" to "de" then "*", and any other code to "de"
 * then "en". The instances are built once as static fields through the private constructor, so
 * GetFallback only chooses among them and never creates a new one.
 */
using System;

namespace Telbetra.Framework.ApplicationServices.Resources {

    public sealed class ResourceFallback  {
        #region Variablen

        public static ResourceFallback German {
            get { return s_German; }
        }
        private static ResourceFallback s_German = new ResourceFallback("de", new string[] {"en", "*"});
        public static ResourceFallback English {
            get { return s_English; }
        }
        private static ResourceFallback s_English = new ResourceFallback("en", new string[] {"de", "*"});
        public static ResourceFallback Other {
            get { return s_Other; }
        }
        private static ResourceFallback s_Other = new ResourceFallback("*", new string[] {"de", "en"});
        #endregion
        #region Member

        private string[] m_FallbackLanguages;
        #endregion
        #region Methoden

        /// <summary>
        /// The comparison ignores case, so "DE" and "De" both give German; every other code, the
        /// empty string included, gives Other, whose Language is "*". Null throws.
        /// </summary>
        public static ResourceFallback GetFallback(string language) {
            if(language == null) { throw new ArgumentNullException("language"); }

            ResourceFallback result = null;

            if(String.Equals(language, "de", StringComparison.OrdinalIgnoreCase)) {
                result = German;
            }else if(String.Equals(language, "en", StringComparison.OrdinalIgnoreCase)) {
                result = English;
            }else {
                result = Other;
            }

            return result;
        }
        #endregion
        #region Konstruktoren

        private ResourceFallback(string language, string[] fallbackLanguages) {
            Language = language;
            SetFallbackLanguages(fallbackLanguages);
        }
        #endregion
        #region Eigenschaften

        public string Language {
            get { return m_Language; }
            private set {
                if(value == null) { throw new ArgumentNullException("value"); }
                m_Language = value;
            }
        }
        private string m_Language = String.Empty;

        private void SetFallbackLanguages(string[] value) {
            if(value == null) { throw new ArgumentNullException("value"); }
            m_FallbackLanguages = value;
        }
        #endregion
        #region Methoden

        /// <summary>
        /// Returns the stored array itself, in priority order; for example GetFallback("en") yields
        /// {"de", "*"}.
        /// </summary>
        public string[] GetFallbackLanguages() {
            return m_FallbackLanguages;
        }
        #endregion
        #region Überschriebene Methoden

        /// <summary>
        /// Gives the code this instance stands for, e.g. "de", or "*" for the catch-all instance.
        /// </summary>
        public override String ToString() {
            return Language;
        }
        #endregion
    }
}
