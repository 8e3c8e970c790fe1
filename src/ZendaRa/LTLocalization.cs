using System;
using System.Collections.Generic;
using ZendaRa.UI.TableData;

namespace ZendaRa
{
    /// <summary>
    /// Texts by key from the table Resources "Data/Localization".
    /// </summary>
    public static class LTLocalization
    {
        [Serializable]
        private class TextRow
        {
            public string key;
            public string text;
        }

        private static Dictionary<string, string> texts;

        /// <summary> The text for key, or the key itself when the table has none. </summary>
        public static string GetText(string key)
        {
            if (texts == null)
            {
                texts = new Dictionary<string, string>();
                foreach (TextRow row in TableReader.Load<TextRow>("Data/Localization"))
                {
                    texts[row.key] = row.text;
                }
            }
            string text;
            return texts.TryGetValue(key, out text) ? text : key;
        }
    }
}
