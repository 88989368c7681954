/*
 * Timer states: Runnign, Finised or Stored.
 */
namespace Nordedor.Framework.Utils.TimeManazment.TimedComponents
{
    public enum TimedComponentState
    {
        Runnign,
        Finised,
        Stored
    }
}
