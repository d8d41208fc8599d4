/*
 * Represents a mandator as an upper-cased name, a description and a default flag, all set once
 * through validating private setters during construction. Names pass through one regular
 * expression, both in Validate and in the Name setter, so the name-taking constructors reject
 * invalid names. Clone and the copy constructor carry the three values over to a new instance.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Telbetra.Framework.Exchange;

namespace Telbetra.Framework.ApplicationServices
{
    public class Mandator : ICloneable
    {
        /// <summary>
        /// Muster für den Mandantnamen: mindestens ein Zeichen, keine Leer-, Klammer-, Trenn- und Sonderzeichen
        /// </summary>
        private const String Pattern = @"^[^\(\)\[\]\""\'\#\/\<\>\|\s\\\*\+\.\:\,\;\-\@\=]+$";

        public static readonly Mandator Empty = new Mandator();

        /// <summary>
        /// Returns true for null and for any instance whose name and description are both empty and
        /// whose default flag is false, such as Empty.
        /// </summary>
        public static Boolean IsNullOrEmpty(Mandator value)
        {
            Boolean result = true;
            if (value != null)
                if (!String.IsNullOrEmpty(value.Name) || !String.IsNullOrEmpty(value.Description) || value.IsDefault == true)
                    result = false;
            return result;
        }
        public static Boolean Validate(String name)
        {
            // Regex.IsMatch throws ArgumentNullException when name is null.
            return Regex.IsMatch(name, Pattern);
        }

        private String m_Name = String.Empty;
        public String Name
        {
            get
            {
                return m_Name;
            }
            private set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                if (!Validate(value))
                    throw new ArgumentException("Mandator name is invalid!");

                // Stored upper-cased with the invariant culture, so "mandant1" becomes "MANDANT1"
                // whatever the current culture is.
                m_Name = value.ToUpperInvariant();
            }
        }
        private String m_Description = String.Empty;
        public String Description
        {
            get
            {
                return m_Description;
            }
            private set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                    m_Description = value;
            }
        }
        private Boolean m_IsDefault;
        public Boolean IsDefault
        {
            get
            {
                return m_IsDefault;
            }
            private set
            {
                m_IsDefault = value;
            }
        }

        /// <summary>
        /// Used only for Empty; the setters are skipped, so name and description stay empty.
        /// </summary>
        private Mandator()
        {
        }
        /// <summary>
        /// Description stays empty and IsDefault stays false.
        /// </summary>
        public Mandator(String name)
        {
            this.Name = name;
        }
        public Mandator (String name, String description)
        {
            this.Name = name;
            this.Description = description;
        }
        public Mandator (String name, String description, Boolean isDefault)
        {
            this.Name = name;
            this.Description = description;
            this.IsDefault = isDefault;
        }
        public Mandator(Mandator other)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            // The name was checked when other was made; Empty's empty name is copied as it stands.
            this.m_Name = other.Name;
            this.Description = other.Description;
            this.IsDefault = other.IsDefault;
        }
        /// <summary>
        /// Produces name, description and default flag separated by "; ", for example "MANDANT1;
        /// Main; True".
        /// </summary>
        public override String ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(this.Name);
            sb.Append("; ");
            sb.Append(this.Description);
            sb.Append("; ");
            sb.Append(this.IsDefault.ToString(CultureInfo.InvariantCulture));
            return sb.ToString();
        }

        #region ICloneable Members
        public Object Clone()
        {
            // Goes through the copy constructor, so the clone keeps the source's name without
            // checking it again.
            return new Mandator(this);
        }
        #endregion
    }
}
