/*
 * Carries the validation result of one file with the filter used; SystemValidator passes it to its
 * Validated handlers after each file.
 */
using System;
using System.Globalization;
using System.Text;
using Telbetra.Framework.Validation;

namespace Telbetra.Framework.ApplicationServices
{
    public sealed class SystemValidationEventArgs : EventArgs
    {
        private ValidationResultCollection m_Result;
        private ValidationResultFilter m_Filter;

        /// <summary>
        /// Result must not be null; any filter value is accepted.
        /// </summary>
        public SystemValidationEventArgs(ValidationResultCollection result, ValidationResultFilter filter)
        {
            this.Result = result;
            this.Filter = filter;
        }

        public ValidationResultCollection Result
        {
            get
            {
                return m_Result;
            }
            private set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                m_Result = value;
            }
        }
        public ValidationResultFilter Filter
        {
            get
            {
                return m_Filter;
            }
            private set
            {
                m_Filter = value;
            }
        }

        public override string ToString()
        {
            // Formats the filter, the number of entries in the result and the result's Item,
            // separated by "; ".
            StringBuilder sb = new StringBuilder();
            sb.Append(this.Filter.ToString());
            sb.Append("; ");
            sb.Append(this.Result.Count.ToString(CultureInfo.InvariantCulture));
            sb.Append("; ");
            sb.Append(this.Result.Item);
            return sb.ToString();
        }
    }

}
