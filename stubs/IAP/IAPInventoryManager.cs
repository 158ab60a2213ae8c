// Stand-in for the IAP inventory plug-in: the manager that keeps the player's currency balances.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using Digicrafts.IAP.Pro.Core;
using UnityEngine;

namespace Digicrafts.IAP.Pro
{
    /// <summary>
    /// Keeps the currency balances in <c>gamesave/data.dat</c> under the persistent data path:
    /// one BinaryFormatter-serialized string such as <c>coin=120;gem=0</c>. The file is read when
    /// the manager wakes, written then if it is missing, and written whenever a balance changes.
    /// Nothing here sells or grants currency.
    /// </summary>
    public class IAPInventoryManager : MonoBehaviour
    {
        private static IAPInventoryManager current;
        private readonly Dictionary<string, IAPCurrency> currencies = new Dictionary<string, IAPCurrency>();

        private static string DataFile
        {
            get { return Application.persistentDataPath + "/gamesave/data.dat"; }
        }

        private void Awake()
        {
            current = this;
            if (File.Exists(DataFile))
            {
                using (FileStream stream = File.OpenRead(DataFile))
                {
                    string text = (string)new BinaryFormatter().Deserialize(stream);
                    foreach (string entry in text.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries))
                    {
                        string[] pair = entry.Split('=');
                        currencies[pair[0]] = new IAPCurrency(this, pair[0], int.Parse(pair[1]));
                    }
                }
            }
            else
            {
                Save();
            }
        }

        /// <summary>
        /// The currency with this id from the live manager (an id not in the file starts at 0).
        /// </summary>
        public static IAPCurrency GetCurrency(string id)
        {
            if (current == null)
            {
                current = FindObjectOfType<IAPInventoryManager>();
            }
            if (!current.currencies.TryGetValue(id, out IAPCurrency currency))
            {
                currency = new IAPCurrency(current, id, 0);
                current.currencies.Add(id, currency);
            }
            return currency;
        }

        /// <summary>
        /// Writes every balance of this manager to the data file.
        /// </summary>
        internal void Save()
        {
            string text = string.Join(";", currencies.Values.OrderBy(c => c.Id).Select(c => c.Id + "=" + c.Balance));
            Directory.CreateDirectory(Path.GetDirectoryName(DataFile));
            using (FileStream stream = File.Create(DataFile))
            {
                new BinaryFormatter().Serialize(stream, text);
            }
        }
    }
}
