/// <summary>
/// A numbered player whose Play receives the combat state machine.
/// </summary>
public interface IPlayer
{
    int PlayerNumber { get; set; }
    void Play(ICombatStateMachine combatStateMachine);
}
