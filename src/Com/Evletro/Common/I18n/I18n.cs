using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace Com.Evletro.Common.I18n
{
    /// <summary>The app's strings by key, read from one JSON object.</summary>
    public static class I18n
    {
        private static Dictionary<string, string> _strings = new Dictionary<string, string>();

        public static void Load(Stream json)
        {
            _strings = JsonSerializer.Deserialize<Dictionary<string, string>>(json);
        }

        /// <summary>The string for the key, or the key itself when the app has none.</summary>
        public static string Get(string key)
        {
            return _strings.TryGetValue(key, out string value) ? value : key;
        }
    }
}
