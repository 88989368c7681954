/*
 * Three text reference kinds: String, LongString and ResourceKey.
 */
using UnityEngine;
#pragma warning disable 32019

namespace Nordedor.Framework.Core.Localization
{
    public enum TextReferenceType { String, LongString, ResourceKey }
}
#pragma warning restore 32019
