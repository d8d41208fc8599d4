using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Telbetra.Framework.Validation
{
    /// <summary>
    /// The results of the rules of one validated item.
    /// </summary>
    public sealed class ValidationResultCollection : IEnumerable<ValidationResult>
    {
        private readonly String m_Item;
        private readonly List<ValidationResult> m_Results = new List<ValidationResult>();

        public ValidationResultCollection(String item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            this.m_Item = item;
        }

        /// <summary>
        /// Gets the name of the validated item.
        /// </summary>
        public String Item
        {
            get { return this.m_Item; }
        }

        public Int32 Count
        {
            get { return this.m_Results.Count; }
        }

        /// <summary>
        /// Gets a value indicating whether every result is valid.
        /// </summary>
        public Boolean IsValid
        {
            get { return this.m_Results.All(result => result.IsValid); }
        }

        public void Add(ValidationResult result)
        {
            if (result == null)
                throw new ArgumentNullException("result");

            this.m_Results.Add(result);
        }

        public IEnumerator<ValidationResult> GetEnumerator()
        {
            return this.m_Results.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
