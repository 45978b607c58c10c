using System;
using System.Collections.Generic;
using System.IO;

namespace DCS_100.Model
{
    /// <summary>
    /// Reads and writes key=value lines under [section] headers of an INI file.
    /// Section and key names are matched ignoring case.
    /// </summary>
    public class INITool
    {
        private readonly string _Path;

        public INITool(string path)
        {
            _Path = path;
        }

        /// <summary>
        /// The value, trimmed; "" when the file, section or key is missing.
        /// </summary>
        public string IniReadvalue(string section, string key)
        {
            if (!File.Exists(_Path))
            {
                return "";
            }
            string[] lines = File.ReadAllLines(_Path);
            int index = FindKey(lines, section, key, out _);
            return index < 0 ? "" : lines[index].Substring(lines[index].IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Replaces the key's line, or adds it at the end of its section, or adds the section.
        /// </summary>
        public void IniWritevalue(string section, string key, string value)
        {
            List<string> lines = File.Exists(_Path) ? new List<string>(File.ReadAllLines(_Path)) : new List<string>();
            string line = key + "=" + value;
            int index = FindKey(lines, section, key, out int end);
            if (index >= 0)
            {
                lines[index] = line;
            }
            else if (end >= 0)
            {
                lines.Insert(end, line);
            }
            else
            {
                lines.Add("[" + section + "]");
                lines.Add(line);
            }
            File.WriteAllLines(_Path, lines);
        }

        // Index of the key's line, or -1; end is the index after the section's last non-blank
        // line (-1 when there is no such section).
        private static int FindKey(IList<string> lines, string section, string key, out int end)
        {
            end = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string text = lines[i].Trim();
                if (text.StartsWith("[") && text.EndsWith("]"))
                {
                    inSection = string.Equals(text.Substring(1, text.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection)
                    {
                        end = i + 1;
                    }
                    continue;
                }
                if (!inSection || text.Length == 0)
                {
                    continue;
                }
                end = i + 1;
                int equals = text.IndexOf('=');
                if (equals > 0 && string.Equals(text.Substring(0, equals).Trim(), key, StringComparison.OrdinalIgnoreCase))
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
