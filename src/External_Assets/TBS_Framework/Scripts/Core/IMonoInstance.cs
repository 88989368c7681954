/*
 * Exposes the MonoBehaviour instance for an interface-typed object.
 */
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public interface IMonoInstance
    {
        MonoBehaviour Instance { get; }
    }
}
