/*
 * Delegate for handlers that receive a sender and an AddingNewEventArgs.
 */
namespace Newtonsoft.Json.ObservableSupport
{
    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
}
