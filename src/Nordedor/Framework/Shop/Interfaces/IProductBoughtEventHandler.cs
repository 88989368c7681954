/*
 * Purchase event source for products of type T, where T is a GameProduct, with success and failure
 * events and a MonoBehaviour host.
 */
using System;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;

namespace Nordedor.Framework.Shop.Interfaces
{
    public interface IProductBoughtEventHandler<T>
        where T : GameProduct
    {
        /// <summary>
        /// A successful purchase passes the T product itself as the event argument; a failure
        /// passes GameProductEventArgs.
        /// </summary>
        event EventHandler<T> _OnProductBought;
        event EventHandler<GameProductEventArgs> _OnProductBoughtFailed;
        MonoBehaviour Component { get; }

    }
}
