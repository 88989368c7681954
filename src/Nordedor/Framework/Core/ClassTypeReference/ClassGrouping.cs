/*
 * Grouping options for listing classes: none, by namespace, namespace flat, or add-component menu.
 */
namespace Nordedor.Framework.Core.ClassTypeReference
{
    public enum ClassGrouping
    {
        None,
        ByNamespace,
        ByNamespaceFlat,
        ByAddComponentMenu
    }
}
