/*
 * Product contract with a settable integer EntityId.
 */
namespace Nordedor.Framework.Shop.Interfaces
{
    public interface IUnlockEntityProduct
    {
        int EntityId { get; set; }
    }
}
