/*
 * Base of every exchange item: it holds a name, fixed at construction and never null, which
 * ExchangeItemReader writes as the name attribute.
 */
using System;

namespace Telbetra.Framework.Exchange
{
    /// <summary>
    /// A named item of exchanged data.
    /// </summary>
    public abstract class ExchangeItem
    {
        private readonly String m_Name;

        protected ExchangeItem(String name)
        {
            if (name == null)
                throw new ArgumentNullException("name");

            this.m_Name = name;
        }

        public String Name
        {
            get { return this.m_Name; }
        }
    }
}
