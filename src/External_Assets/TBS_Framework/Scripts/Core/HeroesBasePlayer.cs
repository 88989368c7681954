/*
 * Base player whose turn only switches the combat state machine into a waiting-for-input state;
 * subclasses override Play to start their own turn state instead.
 */
using _Scripts.Players;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Extensions;
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    [System.Serializable]
    public class HeroesBasePlayer : IPlayer
    {
        public int PlayerNumber { get; set; }

        public virtual void Play(ICombatStateMachine combatStateMachine)
        {
            combatStateMachine.TransitionState(new CellGridStateWaitingForInput(combatStateMachine));
        }
    }
}
