/*
 * Validation contract that reports a read-only MessageType.
 */
namespace StackableDecorator
{
    public interface IValidateProperty
    {
        MessageType messageType { get;}
    }
}
