/*
 * Serializable player setup that fixes the generic base to unit templates and unit stacks, with no
 * members of its own.
 */
using System;
using _Scripts.Cards.Decks;
using _Scripts.Heroes;
using _Scripts.Players;
using _Scripts.Units;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    [Serializable]
    public class HeroesPlayerSetup : BasePlayerSetup<UnitTemplate, UnitStack>
    {
        
    }
}
