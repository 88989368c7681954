namespace NordeDor.GameLogic
{
    /// <summary>
    /// The sample service contract that MyService registers with the ServiceLocator; it has no
    /// members.
    /// </summary>
    public interface IMyService
    {
    }
}
