/*
 * Serializable state of a special offer: product id, start time, and started and showed flags.
 */
using UnityEngine;
using Nordedor.Framework.Core.Serialization;

namespace Nordedor.Framework.Shop.MonoBehviours
{
    [System.Serializable]
    public struct SpecialOfferData
    {
        public string ProductId;
        /// <summary>
        /// StartedIn sits beside a separate Started flag, so check Started rather than reading
        /// StartedIn's value.
        /// </summary>
        public SerializableDateTime StartedIn;
        public bool Started;
        public bool Showed;
    }
}
