/*
 * Spawns and removes card-mode combat units through two pools. Templates of size 2 use the double
 * pool, and all others use the single pool. SpawnPlayerUnits casts each player setup to the card
 * setup type and passes the list to the base generator, which requests a unit per stack through
 * SpawnUnit. Each unit is named, given its stack and level, assigned its player number and
 * initialized. On release it is cleared before it goes back to its pool.
 */
using System.Collections.Generic;
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Core;
using UnityEngine;
using _Scripts.Game;
using _Scripts.Players;
using _Scripts.Units;

namespace _Scripts.Cards
{
    public class HeroesCardsUnitGenerator : HeroesUnitGeneratorBase<HeroesCardUnit, UnitTemplateCard, CardUnitStack>, IUnitGenerator, IObstacleGenerator
    {
        public HeroesCardUnitPool UnitPool;
        public HeroesCardDoubleUnitPool DouibleUnitPool;

        public List<IUnit> SpawnPlayerUnits(List<Cell> cells, List<IPlayerSetup> players)
        {
            // A setup of any other type makes this cast throw InvalidCastException.
            return base.SpawnPlayerUnits(cells, players.Select(x => (BasePlayerSetup<UnitTemplateCard, CardUnitStack>)x).ToList());
        }

        protected override IUnit SpawnUnit(Transform paren, BasePlayerSetup<UnitTemplateCard, CardUnitStack> playerSetup, CardUnitStack stack)
        {
            if (stack.UnitTemplate.Size == 2)
            {
                return DouibleUnitPool.Get(paren, created => { SetupUnit(playerSetup, created, stack, playerSetup.Player); });
            }

            return UnitPool.Get(paren, created => { SetupUnit(playerSetup, created, stack, playerSetup.Player); });
        }

        private void SetupUnit(BasePlayerSetup<UnitTemplateCard, CardUnitStack> heroesPlayerSetup, HeroesCardUnit unit, CardUnitStack unitSO, IHeroesPlayer heroesPlayer)
        {
            unit.name = $"{unitSO.UnitTemplate.name} player  {heroesPlayer.Player.PlayerNumber}";
            // With PersistLoses the unit uses the player's own stack, so its count changes stay on
            // that stack; otherwise it gets a clone of the stack.
            unit.SetUnit(heroesPlayerSetup.PersistLoses ? unitSO : unitSO.Clone(), heroesPlayerSetup.GetUnitLevel(unitSO.UnitTemplate));
            unit.PlayerNumber = heroesPlayer.Player.PlayerNumber;
            unit.Initialize();
        }

        public void Init(ICombatStateMachine grid)
        {
            base.Init(grid);
        }

        public override void DestroyUnit(IUnit unit)
        {
            // The pool choice matches SpawnUnit's size test, so a unit goes back to the pool it
            // came from.
            if (unit.Template.UnitSize == 2) 
            {
                DouibleUnitPool.Release(unit, (destroyed) => {
                    destroyed.Clear();
                });
        
                return;
            }
            UnitPool.Release(unit, (destroyed) =>
            {
                destroyed.Clear();
            });
        }
    }
}
