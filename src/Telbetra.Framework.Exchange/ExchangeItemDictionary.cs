using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace Telbetra.Framework.Exchange
{
    /// <summary>
    /// A named, versioned set of items found by their names.
    /// </summary>
    public sealed class ExchangeItemDictionary : ExchangeItemList
    {
        public ExchangeItemDictionary(String name)
            : base(name)
        {
        }

        /// <summary>
        /// Gets or sets the version of the format of the items.
        /// </summary>
        public Int32 Version { get; set; }

        /// <exception cref="KeyNotFoundException">No item has that name.</exception>
        /// <exception cref="InvalidCastException">The item is no <see cref="ExchangeItemList"/>.</exception>
        public ExchangeItemList GetItemAsList(String name)
        {
            return (ExchangeItemList)this.GetItem(name);
        }

        /// <exception cref="KeyNotFoundException">No item has that name.</exception>
        /// <exception cref="InvalidCastException">The item is no <see cref="ExchangeItemValue"/>.</exception>
        public String GetItemAsString(String name)
        {
            return ((ExchangeItemValue)this.GetItem(name)).Value;
        }

        private ExchangeItem GetItem(String name)
        {
            ExchangeItem item = this.FirstOrDefault(i => i.Name == name);
            if (item == null)
                throw new KeyNotFoundException(String.Format(CultureInfo.InvariantCulture, "The exchange item '{0}' has no item '{1}'.", this.Name, name));

            return item;
        }
    }
}
