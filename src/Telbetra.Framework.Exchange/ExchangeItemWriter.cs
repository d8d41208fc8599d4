/*
 * Rebuilds an item tree from exchange XML, the inverse of ExchangeItemReader. Both entry points
 * load an XmlDocument and hand its root element to a recursive Write. Write maps value, list and
 * dictionary elements back to items.
 */
using System;
using System.Globalization;
using System.Xml;

namespace Telbetra.Framework.Exchange
{
    /// <summary>
    /// Writes the XML text made by <see cref="ExchangeItemReader"/> into an <see cref="ExchangeItem"/>.
    /// </summary>
    public static class ExchangeItemWriter
    {
        /// <exception cref="XmlException">The text is no exchange XML.</exception>
        public static ExchangeItem WriteString(String text)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(text);
            return ExchangeItemWriter.Write(document.DocumentElement);
        }

        /// <exception cref="XmlException">The file holds no exchange XML.</exception>
        public static ExchangeItem WriteFile(String path)
        {
            XmlDocument document = new XmlDocument();
            document.Load(path);
            return ExchangeItemWriter.Write(document.DocumentElement);
        }

        private static ExchangeItem Write(XmlElement element)
        {
            String name = element.GetAttribute("name");
            ExchangeItemList list;
            switch (element.Name)
            {
                case "value":
                    // InnerText joins all descendant text, so a value element yields its text
                    // content.
                    return new ExchangeItemValue(name, element.InnerText);
                case "list":
                    list = new ExchangeItemList(name);
                    break;
                case "dictionary":
                    // A missing or non-integer version attribute makes Int32.Parse throw
                    // FormatException rather than XmlException.
                    list = new ExchangeItemDictionary(name) { Version = Int32.Parse(element.GetAttribute("version"), CultureInfo.InvariantCulture) };
                    break;
                default:
                    // Any element name other than value, list or dictionary stops the whole read.
                    throw new XmlException(String.Format(CultureInfo.InvariantCulture, "Unknown exchange element '{0}'.", element.Name));
            }
            foreach (XmlNode child in element.ChildNodes)
            {
                // Only element children become items; other nodes, such as comments, are skipped.
                if (child is XmlElement)
                    list.Add(ExchangeItemWriter.Write((XmlElement)child));
            }
            return list;
        }
    }
}
