using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace Telbetra.Framework.IO
{
    /// <summary>
    /// Reads and writes INI files as Windows does: section and key names compare without regard to case,
    /// and a write keeps every other line of the file.
    /// </summary>
    public static class InitializationFile
    {
        public static String ReadString(String file, String section, String key)
        {
            return InitializationFile.ReadString(file, section, key, String.Empty);
        }

        public static String ReadString(String file, String section, String key, String defaultValue)
        {
            foreach (KeyValuePair<String, String> item in InitializationFile.ReadSection(file, section))
            {
                if (String.Equals(item.Key, key, StringComparison.OrdinalIgnoreCase))
                    return item.Value;
            }
            return defaultValue;
        }

        /// <summary>
        /// Returns 0 when the key is missing or holds no integer.
        /// </summary>
        public static Int32 ReadInt32(String file, String section, String key)
        {
            Int32 result;
            Int32.TryParse(InitializationFile.ReadString(file, section, key), NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
            return result;
        }

        /// <summary>
        /// Returns the section names in file order.
        /// </summary>
        public static String[] ReadSections(String file)
        {
            List<String> sections = new List<String>();
            String name;
            foreach (String line in InitializationFile.ReadLines(file))
            {
                if (InitializationFile.TryGetSectionName(line, out name))
                    sections.Add(name);
            }
            return sections.ToArray();
        }

        /// <summary>
        /// Returns the key/value pairs of the section in file order.
        /// </summary>
        public static KeyValuePair<String, String>[] ReadSection(String file, String section)
        {
            List<KeyValuePair<String, String>> items = new List<KeyValuePair<String, String>>();
            String[] lines = InitializationFile.ReadLines(file);
            Int32 start, end;
            InitializationFile.FindSection(lines, section, out start, out end);
            String key;
            for (Int32 i = start + 1; start >= 0 && i < end; i++)
            {
                if (InitializationFile.TryGetKey(lines[i], out key))
                    items.Add(new KeyValuePair<String, String>(key, lines[i].Substring(lines[i].IndexOf('=') + 1).Trim()));
            }
            return items.ToArray();
        }

        /// <summary>
        /// Replaces the value of the key in place, or adds the key, and the section when missing.
        /// </summary>
        public static void WriteString(String file, String section, String key, String value)
        {
            List<String> lines = new List<String>(InitializationFile.ReadLines(file));
            String entry = key + "=" + value;
            Int32 start, end;
            InitializationFile.FindSection(lines.ToArray(), section, out start, out end);
            if (start < 0)
            {
                lines.Add("[" + section + "]");
                lines.Add(entry);
            }
            else
            {
                String name;
                Int32 index = lines.FindIndex(start + 1, end - start - 1, line =>
                    InitializationFile.TryGetKey(line, out name) && String.Equals(name, key, StringComparison.OrdinalIgnoreCase));
                if (index >= 0)
                {
                    lines[index] = lines[index].Substring(0, lines[index].IndexOf('=') + 1) + value;
                }
                else
                {
                    // After the last line of the section that is not empty.
                    while (end > start + 1 && String.IsNullOrWhiteSpace(lines[end - 1]))
                        end--;
                    lines.Insert(end, entry);
                }
            }
            // Written without a byte order mark, which the native INI reading would take for text.
            File.WriteAllBytes(file, Encoding.Default.GetBytes(String.Join(Environment.NewLine, lines) + Environment.NewLine));
        }

        public static void WriteInt32(String file, String section, String key, Int32 value)
        {
            InitializationFile.WriteString(file, section, key, value.ToString(CultureInfo.InvariantCulture));
        }

        private static String[] ReadLines(String file)
        {
            return File.Exists(file) ? File.ReadAllLines(file, Encoding.Default) : new String[0];
        }

        /// <summary>
        /// Gives the key of a "key=value" line that is no comment.
        /// </summary>
        private static Boolean TryGetKey(String line, out String key)
        {
            Int32 separator = line.IndexOf('=');
            key = separator > 0 && !line.TrimStart().StartsWith(";", StringComparison.Ordinal) ? line.Substring(0, separator).Trim() : null;
            return key != null;
        }

        private static Boolean TryGetSectionName(String line, out String name)
        {
            String text = line.Trim();
            name = null;
            if (text.StartsWith("[", StringComparison.Ordinal) && text.IndexOf(']') > 0)
                name = text.Substring(1, text.IndexOf(']') - 1).Trim();
            return name != null;
        }

        /// <summary>
        /// Gives the line of the first section of that name, or -1, and the line after its last one.
        /// </summary>
        private static void FindSection(String[] lines, String section, out Int32 start, out Int32 end)
        {
            start = -1;
            end = lines.Length;
            String name;
            for (Int32 i = 0; i < lines.Length; i++)
            {
                if (!InitializationFile.TryGetSectionName(lines[i], out name))
                    continue;
                if (start >= 0)
                {
                    end = i;
                    return;
                }
                if (String.Equals(name, section, StringComparison.OrdinalIgnoreCase))
                    start = i;
            }
        }
    }
}
