/*
 * Service contract with paired RegisterMe and Unregister calls.
 */
using UnityEngine;

namespace Nordedor.Framework.Core.ServiceLocator
{
    public interface IService
    {
        void RegisterMe();

        void Unregister();

    }
}
