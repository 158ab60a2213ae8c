// Stand-in for the IAP inventory plug-in: the manager that keeps the player's currency balances.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Text;
using Digicrafts.IAP.Pro.Core;
using UnityEngine;

namespace Digicrafts.IAP.Pro
{
    /// <summary>
    /// Keeps the currency balances in <c>gamesave/data.dat</c> under the persistent data path:
    /// one BinaryFormatter-serialized string such as <c>coin=120;gem=0</c>. The file is read when
    /// the manager wakes (or on the first GetCurrency after a new manager was made) and written
    /// whenever a balance changes. Nothing here sells or grants currency.
    /// </summary>
    public class IAPInventoryManager : MonoBehaviour
    {
        private static IAPInventoryManager current;

        private Dictionary<string, IAPCurrency> currencies;

        private void Awake()
        {
            current = this;
            Load();
        }

        /// <summary>
        /// The currency with this id from the live manager (an id not in the file starts at 0),
        /// or null when there is no manager.
        /// </summary>
        public static IAPCurrency GetCurrency(string id)
        {
            if (id == null)
            {
                throw new ArgumentNullException("id");
            }
            if (id.Length == 0 || id.IndexOf('=') >= 0 || id.IndexOf(';') >= 0)
            {
                throw new ArgumentException("A currency id is not empty and has no '=' or ';'.", "id");
            }
            if (current == null)
            {
                current = FindObjectOfType<IAPInventoryManager>();
            }
            if (current == null)
            {
                Debug.LogWarning("No IAP inventory manager is loaded; currency " + id + " is unavailable.");
                return null;
            }
            return current.Currency(id);
        }

        private static string DataFile
        {
            get { return Path.Combine(Application.persistentDataPath, "gamesave", "data.dat"); }
        }

        private IAPCurrency Currency(string id)
        {
            if (currencies == null)
            {
                Load();
            }
            IAPCurrency currency;
            if (!currencies.TryGetValue(id, out currency))
            {
                currency = new IAPCurrency(this, id, 0);
                currencies.Add(id, currency);
            }
            return currency;
        }

        private void Load()
        {
            currencies = new Dictionary<string, IAPCurrency>();
            string text = ReadDataFile();
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            foreach (string entry in text.Split(';'))
            {
                if (entry.Length == 0)
                {
                    continue;
                }
                int separator = entry.IndexOf('=');
                int balance;
                if (separator <= 0
                    || !int.TryParse(entry.Substring(separator + 1), NumberStyles.None, CultureInfo.InvariantCulture, out balance))
                {
                    Debug.LogWarning("IAP data entry \"" + entry + "\" is not id=balance; skipped.");
                    continue;
                }
                string id = entry.Substring(0, separator);
                currencies[id] = new IAPCurrency(this, id, balance);
            }
        }

        private static string ReadDataFile()
        {
            string path = DataFile;
            if (!File.Exists(path))
            {
                return null;
            }
            try
            {
                using (FileStream stream = File.OpenRead(path))
                {
                    BinaryFormatter formatter = new BinaryFormatter();
                    formatter.Binder = new StringOnlyBinder();
                    string text = formatter.Deserialize(stream) as string;
                    if (text == null)
                    {
                        Debug.LogWarning("IAP data file does not hold a string; starting empty.");
                    }
                    return text;
                }
            }
            catch (SerializationException e)
            {
                Debug.LogWarning("IAP data file could not be read (" + e.Message + "); starting empty.");
                return null;
            }
        }

        /// <summary>
        /// Writes every balance of this manager to the data file.
        /// </summary>
        internal void Save()
        {
            List<string> ids = new List<string>(currencies.Keys);
            ids.Sort(StringComparer.Ordinal);
            StringBuilder text = new StringBuilder();
            foreach (string id in ids)
            {
                if (text.Length > 0)
                {
                    text.Append(';');
                }
                text.Append(id).Append('=').Append(currencies[id].Balance.ToString(CultureInfo.InvariantCulture));
            }
            string path = DataFile;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write, FileShare.None))
            {
                new BinaryFormatter().Serialize(stream, text.ToString());
            }
        }

        /// <summary>
        /// The data file holds only a string, so any type named in it is refused.
        /// </summary>
        private class StringOnlyBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                throw new SerializationException("Type " + typeName + " is not allowed in the IAP data file.");
            }
        }
    }
}
