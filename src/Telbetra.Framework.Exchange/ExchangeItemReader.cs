/*
 * Serializes an item tree to indented XML. ReadString wraps a recursive Read that emits one
 * element per item, and ReadFile stores that text. Read tests for a dictionary before falling back
 * to list, because a dictionary is also an ExchangeItemList.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace Telbetra.Framework.Exchange
{
    /// <summary>
    /// Reads an <see cref="ExchangeItem"/> out into XML text of ASCII characters only.
    /// </summary>
    public static class ExchangeItemReader
    {
        public static String ReadString(ExchangeItem item)
        {
            if (item == null)
                throw new ArgumentNullException("item");

            // Characters beyond ASCII are written as character references.
            XmlWriterSettings settings = new XmlWriterSettings { Encoding = Encoding.ASCII, Indent = true };
            using (MemoryStream stream = new MemoryStream())
            {
                // The writer must be disposed before ToArray, so that its buffered output reaches
                // the stream; otherwise the text could be cut off.
                using (XmlWriter writer = XmlWriter.Create(stream, settings))
                {
                    ExchangeItemReader.Read(item, writer);
                }
                // Decoding as ASCII loses nothing, because the writer emitted only ASCII bytes.
                return Encoding.ASCII.GetString(stream.ToArray());
            }
        }

        public static void ReadFile(ExchangeItem item, String path)
        {
            File.WriteAllText(path, ExchangeItemReader.ReadString(item), Encoding.ASCII);
        }

        private static void Read(ExchangeItem item, XmlWriter writer)
        {
            ExchangeItemValue value = item as ExchangeItemValue;
            ExchangeItemDictionary dictionary = item as ExchangeItemDictionary;

            // Any item that is neither a value nor a dictionary is written as a list element.
            writer.WriteStartElement(value != null ? "value" : dictionary != null ? "dictionary" : "list");
            writer.WriteAttributeString("name", item.Name);
            if (value != null)
            {
                writer.WriteString(value.Value);
            }
            else
            {
                // The version attribute has to be written before the children, since XmlWriter
                // accepts attributes only before an element's content.
                if (dictionary != null)
                    writer.WriteAttributeString("version", dictionary.Version.ToString(CultureInfo.InvariantCulture));
                foreach (ExchangeItem child in (ExchangeItemList)item)
                    ExchangeItemReader.Read(child, writer);
            }
            writer.WriteEndElement();
        }
    }
}
