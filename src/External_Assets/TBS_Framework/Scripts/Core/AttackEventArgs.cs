using System;
using _Scripts.Units;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// An attack that landed: who attacked whom and the result.
    /// </summary>
    public class AttackEventArgs : EventArgs
    {
        public IUnit Attacker { get; private set; }
        public IUnit Defender { get; private set; }
        public AttackResult Damage { get; private set; }

        public AttackEventArgs(IUnit attacker, IUnit defender, AttackResult damage)
        {
            Attacker = attacker;
            Defender = defender;
            Damage = damage;
        }
    }
}
