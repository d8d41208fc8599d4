/*
 * Ordered container of child items: ExchangeItemReader walks them in insertion order, and
 * ExchangeItemWriter fills them from child elements.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Telbetra.Framework.Exchange
{
    /// <summary>
    /// A named list of items.
    /// </summary>
    public class ExchangeItemList : ExchangeItem, IEnumerable<ExchangeItem>
    {
        private readonly List<ExchangeItem> m_Items = new List<ExchangeItem>();

        public ExchangeItemList(String name)
            : base(name)
        {
        }

        public void Add(ExchangeItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            // Duplicate names are accepted; ExchangeItemDictionary lookups then return the first
            // item with that name.
            this.m_Items.Add(item);
        }

        public IEnumerator<ExchangeItem> GetEnumerator()
        {
            return this.m_Items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
