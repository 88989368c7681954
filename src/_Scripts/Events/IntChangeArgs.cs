/*
 * Plain payload class that pairs two integers, From and To.
 */
using Nordedor.Framework.GameEvents.ScriptableObjects;
using UnityEngine;

namespace _Scripts.Events
{
    public class IntChangeArgs
    {
        public int From;
        public int To;
    }
}
