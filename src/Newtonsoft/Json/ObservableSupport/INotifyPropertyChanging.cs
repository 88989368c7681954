/*
 * Contract for types that raise a PropertyChanging event through PropertyChangingEventHandler.
 */
namespace Newtonsoft.Json.ObservableSupport
{
    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }
}
