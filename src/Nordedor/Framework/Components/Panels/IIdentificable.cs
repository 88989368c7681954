/*
 * Contract for objects that carry a settable integer Id.
 */
using UnityEngine;

namespace Nordedor.Framework.Components.Panels
{
    public interface IIdentificable
    {
        int Id { get; set; }
    }
}
