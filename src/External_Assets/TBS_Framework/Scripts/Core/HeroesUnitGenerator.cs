/*
 * Creates and removes HeroesUnit objects through a pool. Each unit handed out is given its stack,
 * owner and orientation before use: player 0 faces left-to-right and every other player
 * right-to-left. Removal clears the unit and returns it to the pool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.Core.Extensions;
using _Scripts.Game;
using _Scripts.Players;
using _Scripts.Spells;
using _Scripts.Units;
using UnityEngine;
using Object = UnityEngine.Object;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public class HeroesUnitGenerator : HeroesUnitGeneratorBase<HeroesUnit,UnitTemplate,UnitStack>, IUnitGenerator, IObstacleGenerator
    {
        public HeroesUnitPool UnitPool;
        protected override IUnit SpawnUnit(Transform paren, BasePlayerSetup<UnitTemplate,UnitStack> playerSetup, UnitStack stack)
        {
            // SetupUnit runs as the pool's callback on the unit it hands out.
            return UnitPool.Get(paren,created=> SetupUnit(playerSetup,created,stack,playerSetup.Player));
        }
        
        public List<IUnit> SpawnPlayerUnits(List<Cell> cells, List<IPlayerSetup> players)
        {
            // Each setup is cast to the concrete base setup, so any other IPlayerSetup type
            // throws.
            return base.SpawnPlayerUnits(cells, players.Select(x=>(BasePlayerSetup<UnitTemplate, UnitStack>) x).ToList());
        }
        
        private static void SetupUnit(BasePlayerSetup<UnitTemplate, UnitStack> heroesPlayerSetup, HeroesUnit unit, UnitStack unitSO, IHeroesPlayer heroesPlayer)
        {
            unit.name = $"{unitSO.UnitTemplate.name} player  {heroesPlayer.Player.PlayerNumber}";
            // With PersistLoses the unit shares the player's stack, so losses carry over.
            // Otherwise it works on a clone and the player's stack is left as it was.
            unit.SetUnit(heroesPlayerSetup.PersistLoses ? unitSO : unitSO.Clone());
            unit.PlayerNumber = heroesPlayer.Player.PlayerNumber;
            // Initialize runs after stack and owner are set; it finds the animator the orientation needs.
            unit.Initialize();
            unit.SetUnitOrientation(heroesPlayer.Player.PlayerNumber == 0 ? UnitOrientation.FromLeftToRight : UnitOrientation.FromRightToLeft);
        }

        public override void DestroyUnit(IUnit unit)
        {
            UnitPool.Release(unit,destroyed=>
            {
                // Clear runs as the release callback on the unit going back to the pool.
                destroyed.Clear();
            });
        }
    }
}
