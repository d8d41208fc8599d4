using System;

namespace Telbetra.Framework.Exchange
{
    /// <summary>
    /// A named text value.
    /// </summary>
    public sealed class ExchangeItemValue : ExchangeItem
    {
        private readonly String m_Value;

        /// <summary>
        /// The value must not be null. An empty string is allowed and is written as an empty
        /// element.
        /// </summary>
        public ExchangeItemValue(String name, String value)
            : base(name)
        {
            if (value == null)
                throw new ArgumentNullException("value");

            this.m_Value = value;
        }

        public String Value
        {
            get { return this.m_Value; }
        }
    }
}
