/*
 * Sets up a local two-player fight. Init fills the unit list and makes player one human and player
 * two AI, and the toggles swap either player between human and AI. StartCombat numbers the players
 * 0 and 1, opens CombatScreen on arena 0 with this screen as the back target, and listens once for
 * the result to show a popup.
 */
using System.Linq;
using _Scripts.Players;
using _Scripts.Screens;
using _Scripts.Units;
using UnityEngine;
using Zenject;
using External_Assets.TBS_Framework.Scripts.Core;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using _Scripts.Screens.Popups;
using _Scripts.UI.Common;
using _Scripts.UI.CombatScreen;

namespace _Scripts.UI.SetupScreen
{
    [View("SetupScreen", false, true)]
    public class SetupScreen : ScreenView
    {
        public UnitTemplate[] UnitsToChoseFrom;
        public UnitsPanel _unitOrder;

        public PlayerUnitsSetupPanel PlayerOneSetup;
        
        public PlayerUnitsSetupPanel PlayerTwoSetup;

        [Inject] 
        private ICombatStateMachine _combatStateMachine;

        public override void Back()
        {
            base.Back();
            _screenManager.ShowScreen<MainMenuScreen>();
        }

        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            _unitOrder.Create(UnitsToChoseFrom.ToList());
            PlayerOneSetup.Init();
            PlayerTwoSetup.Init();
            // Player two starts as AI and player one as human; the toggles can change either
            // later.
            PlayerTwoSetup.HeroesPlayer.Player.Player = new HeroesSimpleAiPlayer();
            PlayerOneSetup.HeroesPlayer.Player.Player = new HeroesHumanPlayer();
        }

        public void OnPlayer2AI(bool isAi)
        {
            if (isAi)
            {
                PlayerTwoSetup.HeroesPlayer.Player.Player = new HeroesSimpleAiPlayer();
            }
            else
            {
                PlayerTwoSetup.HeroesPlayer.Player.Player = new HeroesHumanPlayer();
            }
        }

        public void OnPlayer1AI(bool isAi)
        {
            if (isAi)
            {
                PlayerOneSetup.HeroesPlayer.Player.Player = new HeroesSimpleAiPlayer();
            }
            else
            {
                PlayerOneSetup.HeroesPlayer.Player.Player = new HeroesHumanPlayer();
            }
        }

        public void StartCombat()
        {
            var players = new System.Collections.Generic.List<IPlayerSetup>();
            // CombatScreen treats player 0 as the local one, whose header, spell book and
            // auto-fight stats it tracks.
            PlayerOneSetup.HeroesPlayer.Player.PlayerNumber = 0;
            PlayerTwoSetup.HeroesPlayer.Player.PlayerNumber = 1;
            players.Add(PlayerOneSetup.HeroesPlayer);
            players.Add(PlayerTwoSetup.HeroesPlayer);
             _screenManager.ShowScreen<CombatScreen.CombatScreen>()
                 .WithParams(players, 0)
                 .WithBackScreen<SetupScreen>();
            // Added once per StartCombat and removed in the handler, so each fight gives one
            // popup, whether it ended normally or through a confirmed Back.
            CombatScreen.CombatScreen.OnGameFinished += OnCombatFinished;

        }

        private void OnCombatFinished(object sender, _Scripts.Utils.BattleStatistics result)
        {
            CombatScreen.CombatScreen.OnGameFinished -= OnCombatFinished;
            // Passes this screen's type along with the result.
            _screenManager.ShowScreen<CombatFinishedPopup>().WithParams(result.Result, GetType());
        }
    }
}
