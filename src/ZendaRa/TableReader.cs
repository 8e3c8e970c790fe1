using System;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa.UI.TableData
{
    /// <summary>
    /// Reads a table TextAsset shaped {"rows":[ {...}, ... ]} into its rows.
    /// </summary>
    public static class TableReader
    {
        [Serializable]
        private class Table<T>
        {
            public List<T> rows;
        }

        public static List<T> Load<T>(string resourcePath)
        {
            TextAsset asset = Resources.Load<TextAsset>(resourcePath);
            return JsonUtility.FromJson<Table<T>>(asset.text).rows;
        }
    }
}
