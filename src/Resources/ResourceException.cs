/*
 * Exception for resource problems that can carry the name of the resource file involved. The file
 * name is set only by constructors. It survives serialization because GetObjectData writes it and
 * the protected constructor reads it back under the same key.
 */
using System;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Telbetra.Framework.ApplicationServices.Resources {

    [Serializable]
    public class ResourceException : Exception {
        #region Eigenschaften

        /// <summary>
        /// Stays empty unless a constructor with a resourceFile argument was used; a null
        /// resourceFile makes that constructor throw ArgumentNullException.
        /// </summary>
        public string ResourceFile {
            get { return m_ResourceFile; }
            private set {
                if(value == null) { throw new ArgumentNullException("value"); }
                m_ResourceFile = value;
            }
        }
        #endregion
        #region Attribute

        private string m_ResourceFile = String.Empty;
        #endregion
        #region Konstruktoren

        public ResourceException() : base() {}

        public ResourceException(string message) : base(message) {}

        public ResourceException(string message, Exception innerException) : base(message, innerException) {}

        public ResourceException(string message, string resourceFile) : base(message) {
            ResourceFile = resourceFile;
        }

        public ResourceException(string message, string resourceFile, Exception innerException) : base(message, innerException) {
            ResourceFile = resourceFile;
        }
        #endregion
        #region Zum Serialisieren

        /// <summary>
        /// Runs during deserialization; the "ResourceFile" key must match the one written in
        /// GetObjectData, or reading the value fails.
        /// </summary>
        protected ResourceException(SerializationInfo info, StreamingContext context) : base(info, context) {
            if(info == null) { throw new ArgumentNullException("info"); }
            ResourceFile = info.GetString("ResourceFile");
        }

        [SecurityPermission(SecurityAction.Demand, Flags = SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context) {
            if(info == null) { throw new ArgumentNullException("info"); }

            // The base state is written first, so the message and inner exception travel along
            // with the file name.
            base.GetObjectData(info, context);
            info.AddValue("ResourceFile", ResourceFile);
        }
        #endregion
    }
}
