/*
 * Key–value string store with get, set and key-existence checks.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.Persistence
{
    public interface IPersistentService
    {
        string GetString(string key);

        void SetString(string key, string value);

        /// <summary>
        /// Check HasKey first when the key may be absent; the contract does not say what GetString
        /// returns for a missing key.
        /// </summary>
        bool HasKey(string uniqueDataKey);
    }
}
