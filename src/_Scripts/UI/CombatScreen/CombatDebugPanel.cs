/*
 * In debug mode, fills one label per player with that player's army and spellbook scores once the
 * injected combat state machine reports the game started; outside debug mode the labels are hidden
 * and no handler is attached.
 */
using System.Collections.Generic;
using _Scripts.Boothstrap;
using _Scripts.Cards;
using DefaultNamespace;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.Core;
using TMPro;
using UnityEngine;
using Zenject;

namespace _Scripts.UI.CombatScreen
{
    public class CombatDebugPanel : MonoBehaviour
    {
        [Inject] private ICombatStateMachine grid;

        public List<TextMeshProUGUI> PlayerLabel;
        private void Start()
        {
            if (GameContext.Instance.Debug)
            {
                grid.GameStarted += GridOnGameStarted;
            }

            PlayerLabel.ForEach(x => x.gameObject.SetActive(GameContext.Instance.Debug));
        }

        private void GridOnGameStarted(object sender, ICombatStateMachine obj)
        {
            // Label i shows player i; a null player leaves its label untouched.
            for (int i = 0; i < PlayerLabel.Count; i++)
            {
                var player = grid.GetPlayer(i);
                if (player != null)
                {
                    PlayerLabel[i].text = ConstructDebugInfo(player);
                }
            }
        }

        private string ConstructDebugInfo(IHeroesPlayer player)
        {
            // The cast through object skips the compile-time type check, so a hero of any other
            // type throws InvalidCastException here.
            return
                $"Army: {OponentsChoserFactory.ComputeHeroArmyScore((CardsPlayerHero) (object) player.PlayerHero)}\n" +
                $"Spellpower: {OponentsChoserFactory.ComputeHeroSpellbookScore((CardsPlayerHero) (object) player.PlayerHero)}";
        }
    }
}
