/*
 * Swipe results: NotDetected, which is the default 0, or one of four directions.
 */
using UnityEngine;
 
namespace Nordedor.Framework.Components
{
    public enum Swipe { NotDetected, Up, Down, Left, Right }
}
