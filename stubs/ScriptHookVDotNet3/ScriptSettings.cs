// Stand-in for the script host's INI reader (ScriptHookVDotNet v3).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace GTA
{
    public sealed class ScriptSettings
    {
        // "section]key" -> value, matched without regard to case
        private readonly Dictionary<string, string> _values = new Dictionary<string, string>(
            StringComparer.OrdinalIgnoreCase
        );

        public static ScriptSettings Load(string filename)
        {
            var settings = new ScriptSettings();
            if (!File.Exists(filename))
                return settings;

            string section = "";
            foreach (string rawLine in File.ReadAllLines(filename))
            {
                string line = rawLine.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    section = line.Substring(1, line.Length - 2).Trim();
                }
                else if (!line.StartsWith(";") && line.Contains("="))
                {
                    int separatorIndex = line.IndexOf('=');
                    string key = line.Substring(0, separatorIndex).Trim();
                    settings._values[section + "]" + key] = line.Substring(separatorIndex + 1).Trim();
                }
            }
            return settings;
        }

        /// <summary>
        /// Gives the value of a key, or defaultvalue where the key is missing or does not parse.
        /// Enum values are written by name.
        /// </summary>
        public T GetValue<T>(string section, string name, T defaultvalue)
        {
            if (!_values.TryGetValue(section + "]" + name, out string value))
                return defaultvalue;
            try
            {
                return typeof(T).IsEnum
                    ? (T)Enum.Parse(typeof(T), value, true)
                    : (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is OverflowException)
            {
                return defaultvalue;
            }
        }
    }
}
