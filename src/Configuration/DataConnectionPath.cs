/*
 * Wraps a path text that may contain the placeholders <localmachine>, <currentuser> and <alluser>.
 * The text is stored as given, may be empty but never null, and equality and hashing use it
 * unresolved, so "<currentuser>\x" and the resolved "jdoe\x" are different paths. Resolve produces
 * the concrete path for the current machine and user on each call without changing the stored
 * text.
 */
using System;
using System.Text.RegularExpressions;

namespace Telbetra.Framework.ApplicationServices.Configuration
{
    public class DataConnectionPath : ICloneable, IEquatable<DataConnectionPath>
    {
        /// <summary>
        /// Created through the private constructor, so its path is String.Empty.
        /// </summary>
        public static readonly DataConnectionPath Empty = new DataConnectionPath();

        /// <summary>
        /// True for a null reference or an empty path text.
        /// </summary>
        public static bool IsNullOrEmpty(DataConnectionPath value)
        {
            bool result = true;

            if (value != null && !String.IsNullOrEmpty(value.Path))
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Same null rules as for DataConnectionKey: both null is equal, left null with right
        /// non-null is not.
        /// </summary>
        public static bool operator == (DataConnectionPath left, DataConnectionPath right)
        {
            bool result = false;

            if (object.ReferenceEquals(left, right))
            {
                result = true;
            }
            else if (((object)left) != null)
            {
                result = left.Equals(right);
            }

            return result;
        }

        public static bool operator != (DataConnectionPath left, DataConnectionPath right)
        {
            return !(left == right);
        }

        #region Member variables

        private string m_Path = String.Empty;

        #endregion

        #region DataConnectionPath members

        private DataConnectionPath()
        { 
        }

        /// <summary>
        /// A null path throws through the setter; an empty string is accepted and equals Empty by
        /// value.
        /// </summary>
        public DataConnectionPath(String path)
        {
            this.Path = path; 
        }

        public DataConnectionPath(DataConnectionPath other)
        {
            if (other == null) { throw new ArgumentNullException("other"); }

            this.Path = other.Path;
        }

        #endregion

        #region Properties

        public string Path
        {
            get { return m_Path; }
            private set
            {
                if (value == null) { throw new ArgumentNullException("value"); }

                m_Path = value;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Replaces machine name, then user name, then the common application data folder, each as
        /// a case-sensitive pattern; for example "\\&lt;localmachine&gt;\data" on machine "PC1"
        /// becomes "\\PC1\data".
        /// </summary>
        public String Resolve()
        {
            // resolving known path variables
            return Regex.Replace(
                Regex.Replace(
                    Regex.Replace(Path,
                    "<localmachine>",
                    System.Environment.MachineName),
                "<currentuser>",
                System.Environment.UserName),
               "<alluser>",
               System.Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
        }

        #endregion

        #region IEquatable<DataConnectionPath> Members

        /// <summary>
        /// Equality compares the path texts as they stand and unresolved.
        /// </summary>
        public bool Equals(DataConnectionPath other)
        {
            bool result = false;
            if ((object)other != null)
            {
                result = String.Equals(this.ToString(), other.ToString(), StringComparison.Ordinal);
            }
            return result;
        }

        #endregion

        #region Object overrides

        public override bool Equals(object obj)
        {
            bool result = false;

            if (obj != null && this.GetType() == obj.GetType())
            {
                result = this.Equals((DataConnectionPath)obj);
            }

            return result;
        }

        /// <summary>
        /// Hashes the raw path text, matching what Equals compares.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        public override string ToString()
        {
            return this.Path;
        }

        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return new DataConnectionPath(this);
        }

        #endregion
    }
}
