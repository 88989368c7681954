/*
 * Empty marker interface; implementing it adds no members.
 */
namespace Nordedor.Framework.Core.EditorAtributes
{
    public interface IInspectable
    {
    }
}
