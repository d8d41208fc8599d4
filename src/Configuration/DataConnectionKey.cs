/*
 * Identifies a data connection by a module and a mandator, both required to be non-null and
 * non-empty and fixed after construction because the setters are private. Equality, hashing and
 * the text form all go through the single string "module@mandator", so two keys built from
 * different object instances are equal whenever their texts match, which lets the key serve in
 * dictionaries. Clone and the copy constructor produce a new key over the same module and mandator
 * instances.
 */
using System;
using System.Linq;
using System.Text;
using Telbetra.Framework.ApplicationServices;

namespace Telbetra.Framework.ApplicationServices.Configuration
{
    public sealed class DataConnectionKey : ICloneable, IEquatable<DataConnectionKey>
    {
        /// <summary>
        /// Two null operands are equal through ReferenceEquals; a null left operand with a non-null
        /// right gives false; otherwise Equals compares the texts.
        /// </summary>
        public static bool operator ==(DataConnectionKey left, DataConnectionKey right)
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

        public static bool operator !=(DataConnectionKey left, DataConnectionKey right)
        {
            return !(left == right);
        }

        #region Member variables

        /// <summary>
        /// These defaults are always replaced, because every constructor assigns both parts through
        /// setters that reject empty values.
        /// </summary>
        private ModuleKey m_Module = ModuleKey.Empty;
        private Mandator m_Mandator = Mandator.Empty;

        #endregion

        #region DataConnectionKey members

        /// <summary>
        /// Wraps plain strings; the setters still throw if the wrapped module or mandator counts as
        /// empty.
        /// </summary>
        internal DataConnectionKey(string module, string mandator)
        {
            this.Module = new ModuleKey(module);
            this.Mandator = new Mandator(mandator);
        }

        public DataConnectionKey(ModuleKey module, Mandator mandator)
        {
            this.Module = module;
            this.Mandator = mandator;
        }

        /// <summary>
        /// Copies references, so the new key shares the same ModuleKey and Mandator objects as the
        /// source.
        /// </summary>
        public DataConnectionKey(DataConnectionKey other)
        {
            if (other == null) { throw new ArgumentNullException("other"); }

            this.Module = other.Module;
            this.Mandator = other.Mandator;
        }

        #endregion

        #region Properties

        public ModuleKey Module
        {
            get { return m_Module; }
            private set
            {
                if (value == null) { throw new ArgumentNullException("value"); }

                if (ModuleKey.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("The module must not be empty.");
                }

                m_Module = value; 
            }
        }

        public Mandator Mandator
        {
            get { return m_Mandator; }
            private set
            {
                if (value == null) { throw new ArgumentNullException("value"); }

                if (Mandator.IsNullOrEmpty(value))
                {
                    throw new ArgumentException("The mandator must not be empty.");
                }

                m_Mandator = value; 
            }
        }

        #endregion

        #region IEquatable<DataConnectionKey> Members

        /// <summary>
        /// Equality compares the text forms, so two keys are equal when both give the same
        /// "module@mandator" string.
        /// </summary>
        public bool Equals(DataConnectionKey other)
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

        /// <summary>
        /// Requires the exact runtime type before delegating to the typed Equals.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;

            if (obj != null && this.GetType() == obj.GetType())
            {
                result = this.Equals((DataConnectionKey)obj);
            }

            return result;
        }

        /// <summary>
        /// Hashes the same text that Equals compares, so equal keys always hash alike.
        /// </summary>
        public override int GetHashCode()
        {
            return this.ToString().GetHashCode();
        }

        /// <summary>
        /// Builds the text with exact capacity, for example module "sales" and mandator "M1" give
        /// "sales@M1" (capacity 5 + 2 + 1 = 8); the mandator name keeps its case, so comparison
        /// stays case-sensitive.
        /// </summary>
        public override string ToString()
        {
            StringBuilder builder = new StringBuilder(this.m_Module.Value.Length + this.Mandator.Name.Length + 1);

            // DataConnectionKey format: '<name>@<mandator>'
            builder.Append(this.m_Module.Value);
            builder.Append("@");
            builder.Append(this.Mandator.Name);

            return builder.ToString();
        }
        #endregion

        #region ICloneable Members

        public object Clone()
        {
            return new DataConnectionKey(this);
        }

        #endregion
    }
}
