/*
 * Represents an application user by short and long name, an administrator flag and a byte-sized
 * resource usage value. All four values are set only in constructors, so an instance never changes
 * after creation. The three shorter constructors chain into the full one with defaults of false
 * and 0, and Clone goes through the copy constructor.
 */
using System;

namespace Telbetra.Framework.ApplicationServices {
    #region Classes

    public class User : ICloneable {
        #region Attribute

        private bool m_IsAdmin = false;
        private string m_ShortName = String.Empty;
        private string m_LongName = String.Empty;
        private byte m_ResourceUsage = 0;

        #endregion
        #region Konstruktoren

        public User(string shortName, string longName) : this(shortName, longName, false, 0) {}
        public User(string shortName, string longName, bool isAdmin) : this(shortName, longName, isAdmin, 0) {}
        public User(string shortName, string longName, byte resourceUsage) : this(shortName, longName, false, resourceUsage) {}

        /// <summary>
        /// Null names reach the property setters and throw ArgumentNullException; empty strings are
        /// accepted.
        /// </summary>
        public User(string shortName, string longName, bool isAdmin, byte resourceUsage) {
            ShortName = shortName;
            LongName = longName;
            IsAdmin = isAdmin;
            ResourceUsage = resourceUsage;
        }

        /// <summary>
        /// Copies through the same setters as the full constructor, so a copy passes the same null
        /// checks as an original.
        /// </summary>
        public User(User other) {
            if(other == null) { throw new ArgumentNullException("other"); }

            ShortName = other.ShortName;
            LongName = other.LongName;
            IsAdmin = other.IsAdmin;
            ResourceUsage = other.ResourceUsage;
        }

        #endregion
        #region Eigenschaften

        public String ShortName {
            get { return m_ShortName; }
            private set {
                if(value == null) { throw new ArgumentNullException("value"); }
                m_ShortName = value;
            }
        }
        public String LongName {
            get { return m_LongName; }
            private set {
                if(value == null) { throw new ArgumentNullException("value"); }
                m_LongName = value;
            }
        }
        public bool IsAdmin {
            get { return m_IsAdmin; }
            private set { m_IsAdmin = value; }
        }
        /// <summary>
        /// Limited to 0 through 255 by the byte type.
        /// </summary>
        public byte ResourceUsage {
            get { return m_ResourceUsage; }
            private set { m_ResourceUsage = value; }
        }

        #endregion
        #region Methoden

        public override string ToString() {
            return ShortName;
        }
        #endregion
        #region ICloneable

        /// <summary>
        /// Returns a separate User with equal values; strings are immutable and the other fields
        /// are value types, so no state is shared that could later change.
        /// </summary>
        public object Clone() {
            return new User(this);
        }
        #endregion
    }
    #endregion
}
