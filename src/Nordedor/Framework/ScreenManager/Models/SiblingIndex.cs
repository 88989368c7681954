/*
 * Sibling placement options: First or Last.
 */
using UnityEngine;

namespace Nordedor.Framework.ScreenManager.Models
{
    public enum SiblingIndex
    {
        First,
        Last
    }
}
