/*
 * Drives the campaign map, where a player token moves between the castle and level markers and
 * reaching a level opens that level's detail popup. From the popup the player can fight the level
 * in a combat screen or raid it for an immediate win. SelectedLevel links level clicks, the end of
 * the movement tween and token clicks. PlayLevel and activeCombat carry a started fight to the
 * static OnGameFinished handler. That handler shows the result, unlocks the next level on a first
 * win and records completion.
 */
using _Scripts.Game;
using _Scripts.Game.Levels;
using _Scripts.Players;
using _Scripts.Screens.Popups;
using _Scripts.Utils;
using External_Assets.TBS_Framework.Scripts.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using Nordedor.Framework.ScreenManager;
using Nordedor.Framework.ScreenManager.Base;
using UnityEngine;
using Zenject;
using DG.Tweening;
using _Scripts.UI.CampaingScreen;
using _Scripts.UI.CombatScreen;
using _Scripts.Units;

namespace _Scripts.Screens
{
    [View("CampaingScreen")]
    public class CampaingScreen : ScreenView
    {
        public PlayerPanel PlayerPanel;
        public LevelsPanel LevelsPanel;
        public Transform Castle;
        public Transform Player;

        [Inject]
        private PlayerFactory playerFactory;

        [Inject] public IPlayerAccount playerAccount;
        /// <summary>
        /// Null means the token is not parked at a level; level clicks set it, while free movement
        /// and home clicks clear it.
        /// </summary>
        private LevelComponent SelectedLevel;
        private Level PlayLevel;
        private CombatScreen activeCombat;

        public override void Back()
        {
            base.Back();
            _screenManager.ShowScreen<MainMenuScreen>();
        }

        public override void Init(ScreenInitParams initParams)
        {
            base.Init(initParams);
            this.LevelsPanel.Init(this.playerAccount.Progress.GetLevels());
            this.PlayerPanel.SetPlayerDetails(this.playerAccount);
            // Moving the token to the last child makes Unity UI draw it above the castle and level
            // markers.
            this.Player.SetAsLastSibling();
        }

        protected override void Start()
        {
            base.Start();
            this.LevelsPanel.OnLevelClick += OnLevelClick;
            // The token starts each session on the castle.
            this.Player.localPosition = this.Castle.localPosition;
        }

        public void OnLevelClick(LevelComponent level)
        {
            if (level != null)
            {
                // The level is stored before the move starts, so PlayerMoved can tell on arrival
                // which level's detail to open.
                this.SelectedLevel = level;
                this.MovePlayer(level.transform.localPosition, this.PlayerMoved);
            }
        }

        private void MovePlayer(Vector3 position, Action onComplete)
        {
            // The tween lasts 1.5 seconds, and the callback runs only when it completes.
            this.Player.transform.DOLocalMove(position, 1.5f).OnComplete(() => onComplete());
        }

        public void MovementClick()
        {
            // The castle position is only a starting value, because the out argument overwrites it
            // with the mouse point converted into this screen's local space.
            Vector2 localMove = this.Castle.localPosition;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(this.transform.GetComponent<RectTransform>(), Input.mousePosition, Camera.main, out localMove);
            // Clearing the selection means PlayerMoved opens nothing when the token arrives.
            this.SelectedLevel = null;
            this.MovePlayer(localMove, this.PlayerMoved);
        }

        public void PlayerClick()
        {
            // A token parked at a level reopens that level's detail; otherwise the player detail
            // popup opens with a callback that refreshes the player panel from the account.
            if (this.SelectedLevel != null)
            {
                ShowLevelDetail();
            }
            else
            {
                this._screenManager.ShowScreen<PlayerDetailPopup>().WithParams(() => this.PlayerPanel.SetPlayerDetails(this.playerAccount));
            }
        }

        private void ShowLevelDetail()
        {
            // The popup receives the level's progress entry, the fight and raid handlers, the
            // unlocked flag and how many times the level has been completed.
            var level = this.playerAccount.Progress.GetLevel(this.SelectedLevel.Id);
            this._screenManager.ShowScreen<LevelDetailPopup>()
            .WithParams(level, this.LevelFightClick, this.LevelRaidClick,
            this.playerAccount.Progress.IsLevelUnlocked(this.SelectedLevel.Id),
            this.playerAccount.Progress.LevelCompletedTimes(this.SelectedLevel.Id));
        }

        public void HeroPanelClick()
        {
            this._screenManager.ShowScreen<PlayerDetailPopup>().WithParams(() =>
            {
                this.PlayerPanel.SetPlayerDetails(this.playerAccount);
            });
        }

        public void HomeClick()
        {
            this.SelectedLevel = null;
            // The unit purchase popup opens only after the token reaches the castle.
            this.MovePlayer(this.Castle.localPosition, () =>
            {
                this._screenManager.ShowScreen<UnitPurchasePopup>();
            });
        }

        public void RecruitClick()
        {
            this._screenManager.ShowScreen<UnitPurchasePopup>();
        }

        public void SpellLibrayClick()
        {
            this._screenManager.ShowScreen<SpellLibraryPopup>();
        }

        private void PlayerMoved()
        {
            if (this.SelectedLevel != null)
            {
                this.ShowLevelDetail();
            }
        }

        private void LevelRaidClick(Level level)
        {
            // A raid skips combat and shows a built result with WinRewards; unlike a fought win,
            // it neither unlocks levels nor calls CompleteLevel.
            this._screenManager.ShowScreen<CombatFinishedPopup>().WithParams(this.ResultConstructRaidResult(level), this.GetType()).WithRewards(level.Definition.WinRewards);
        }

        private GameResult ResultConstructRaidResult(Level level)
        {
            return new GameResult
            {
                Result = new List<PlayerResult>
                {
                    new PlayerResult
                    {
                        // Player 0 is the account's player and is marked the winner, while the
                        // opponent, player 1, keeps Win at its default false.
                        Player = this.playerFactory.ConstructDefaultPlayer(0, this.playerAccount),
                        Win = true
                    },
                    new PlayerResult
                    {
                        Player = new HeroesPlayer {Player = new HeroesSimpleAiPlayer(), PlayerNumber = 1, playerHero = level.Definition.Oponent}
                    }
                }
            };
        }

        private void LevelFightClick(Level level)
        {
            this.PlayLevel = level;
            this.activeCombat = this._screenManager.ShowScreen<CombatScreen>();
            this.activeCombat.WithParams(this.ConstructPlayers(level), 0).WithBackScreen<CampaingScreen>();
            // The subscription is to a static event, and the handler removes itself first, so it
            // reacts to this one fight only.
            CombatScreen.OnGameFinished += this.OnCombatFinished;
        }

        private void OnCombatFinished(object sender, BattleStatistics result)
        {
            CombatScreen.OnGameFinished -= this.OnCombatFinished;
            // First throws if no result has Win set; PlayerNumber 0 is the account's player, as
            // built in ConstructPlayers.
            if (result.Result.Result.First(x => x.Win).Player.PlayerNumber == 0)
            {
                // The count is read before CompleteLevel runs below, so zero marks a first win: if
                // level 3 has never been cleared, level 4 is unlocked and FirstWinRewards are
                // granted, and later wins give WinRewards.
                if (this.playerAccount.Progress.LevelCompletedTimes(this.PlayLevel.LevelId) > 0)
                {
                    this._screenManager.ShowScreen<CombatFinishedPopup>().WithParams(result.Result, this.GetType()).WithRewards(this.PlayLevel.Definition.WinRewards).OnBackCallback(() =>
                    {
                        // Closing the result popup clears the finished combat's grid.
                        activeCombat.ClearGrid();
                    });
                }
                else
                {
                    this.playerAccount.Progress.UnlockLevel(this.PlayLevel.LevelId + 1);
                    this._screenManager.ShowScreen<CombatFinishedPopup>().WithParams(result.Result, this.GetType()).WithRewards(this.PlayLevel.Definition.FirstWinRewards).OnBackCallback(() =>
                    {
                        activeCombat.ClearGrid();
                    });
                }
                this.playerAccount.Progress.CompleteLevel(this.PlayLevel.LevelId);
            }
            else
            {
                // A loss grants no rewards and changes no progress.
                this._screenManager.ShowScreen<CombatFinishedPopup>().WithParams(result.Result, this.GetType()).OnBackCallback(() =>
                {
                    activeCombat.ClearGrid();
                });
            }
        }

        private List<IPlayerSetup> ConstructPlayers(Level level)
        {
            return new List<IPlayerSetup>
            {
                new HeroesPlayerSetup
                {
                    // Only the account's player keeps its losses, and it fights with the hero's
                    // current army.
                    Player = this.playerFactory.ConstructDefaultPlayer(0, this.playerAccount),
                    PersistLoses = true,
                    Units = this.playerAccount.PlayerHero.GetArmy<UnitStack, UnitTemplate>().Army
                },
                // The level's opponent, played by the AI.
                new HeroesPlayerSetup
                {
                    Player = new HeroesPlayer {Player = new HeroesSimpleAiPlayer(), HeroEffects = this.playerFactory.BasicHeroEffects, PlayerNumber = 1, playerHero = level.Definition.Oponent},
                    Units = level.Definition.Oponent.Units.Army
                }
            };
        }
    }
}
