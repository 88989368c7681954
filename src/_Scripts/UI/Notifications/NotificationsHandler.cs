/*
 * Translates game events into badge counts and device notifications. Start subscribes to
 * level-ups, card changes, timer refills, shop offers, video rewards, goal progress, card-tab
 * navigation and leaderboard changes, and it initialises local notifications. Each handler then
 * adds to or clears a badge type from MiniNotificationsConfig, or re-registers a timer with
 * LocalNotificationService. The general card badge counts new unit and spell cards and level-ups,
 * while separate per-tab badges clear when their card tab is opened.
 */
using System.Linq;
using _Scripts.Cards.Spells;
using _Scripts.Events;
using _Scripts.Game.Goals;
using _Scripts.Players;
using _Scripts.Rewards.TimedRewards;
using _Scripts.Shop;
using _Scripts.Timers;
using _Scripts.UI.FightDetailPopup;
using _Scripts.UI.Notifications.MiniNotifications;
using Assets.Main.TicTacToeGlow.src.game.leaderboard;
using Sirenix.Utilities;
using Nordedor.Framework.Goals;
using Nordedor.Framework.Shop.ScriptableObjects;
using UnityEngine;
using Zenject;

namespace _Scripts.UI.Notifications
{
    public class NotificationsHandler : MonoBehaviour
    {

		public PlayerHeroLevelUpEvent HeroLevelupEvent;
		public PlayerCardsChangedEvent CardsChangeEvent;
		public TimedFillingRefreshedEvent FillRefreshedEvent;
		public CardManagmentNavigationEvent CardManagmentNavigation;
		public MiniNotificationTypes MiniNotificationsConfig;
		[Inject] private PlayerDetails player;
		[Inject] private PlayerLeaderboardState LeaderboardState;
		[Inject] private ShopCardOffersManager ShopCardOffers;
		[Inject] private HeroesSpecialOffersManager specialOffersManager;
		[Inject] private ShopVideoRewardsManager shopVideoRewardsManager;
		[Inject] private HeroesMultipleGoalsSystem longTermGoals;
		[Inject] private HeroesDailyGoalManager dailyGoals;
		[Inject] private IMiniNotificationsService miniNotifications;
		[Inject] private LocalNotificationService localNotifications;
		private void Start()
		{
			HeroLevelupEvent += OnHeroLevelUp;
			CardsChangeEvent += OnPlayerCardsChangeEvent;
			FillRefreshedEvent += OnPlayerFillingChanged;
			specialOffersManager.OnOfferAdded += OnSpecialOfferAdded;
			ShopCardOffers.OnOffersRefreshed += OnShopCardOffersRefresed;
			shopVideoRewardsManager.OnVideoRewardAvaliable += OnvideoRewardAvaliable;
			longTermGoals.OnGoalFinished += AddGoalNotification;
			longTermGoals.OnGoalClaimed += ClearGoalNotifications;
			dailyGoals.OnGoalFinished += AddGoalNotification;
			dailyGoals.OnGoalClaimed += ClearGoalNotifications;
			CardManagmentNavigation += ClearNavigationNotifications;
			LeaderboardState.OnLeaderboardMove += LeaderboardMoved;
			LeaderboardState.OnNewLeaderboard += LeaderboardFinished;
			localNotifications.Init();
		}

		private void LeaderboardFinished(object sender, PlayerLeaderboard e)
		{
			// A finished league clears its badge and cancels any scheduled league-end
			// notification. It then registers the current leaderboard timer under the same id, so
			// only the current league is tracked.
			miniNotifications.ClearNotifications(MiniNotificationsConfig.LeaderboardNotification);
			localNotifications.Cancel(NotificationsHelper.LeaderboardEnded);
			localNotifications.RegisterNotification(NotificationsHelper.LeaderboardEnded,LeaderboardState.LeaderboarTimer);
		}

		private void LeaderboardMoved(object sender, int e)
		{
			// Clearing before adding caps the badge at 1: however many moves arrive, the count
			// reads 1 until it is cleared.
			miniNotifications.ClearNotifications(MiniNotificationsConfig.LeaderboardNotification);
			miniNotifications.AddNotification(MiniNotificationsConfig.LeaderboardNotification,1);
		}

		private void ClearNavigationNotifications(NavigationTab obj)
		{
			// Only the unit, spell and hero tabs clear a badge; the general card badge is not
			// cleared here.
			if (obj == NavigationTab.Units)
			{

				miniNotifications.ClearNotifications(MiniNotificationsConfig.UnitCardMiniNotification);
			}
			if (obj == NavigationTab.Spells)
			{
				miniNotifications.ClearNotifications(MiniNotificationsConfig.SpellCardMiniNotification);
			}
			if (obj == NavigationTab.Heroes)
			{
				miniNotifications.ClearNotifications(MiniNotificationsConfig.HeroCardMiniNotification);
			}
		}

		private void ClearGoalNotifications(object sender, GoalValue<HeroesGoal> goal)
		{
			// Claiming any goal, long-term or daily, clears the whole quest badge, even if other
			// finished goals remain unclaimed.
			miniNotifications.ClearNotifications(MiniNotificationsConfig.QuestMiniNotification);
		}
		private void AddGoalNotification(object sender, GoalValue<HeroesGoal> goal)
		{
			// Each finished goal adds 1; for example, two finished daily goals and one long-term
			// goal read 3.
			miniNotifications.AddNotification(MiniNotificationsConfig.QuestMiniNotification, 1);
		}
		private void OnPlayerFillingChanged(RefreshFillArgs obj)
        {
	        if (obj.Types.Contains(TimerFillingType.Healing))
	        {
		        // Only refills that include healing get here. Cancelling first drops the earlier
		        // unit's registration so the latest healing unit replaces it; when there is no
		        // healing unit, nothing stays registered.
		        localNotifications.Cancel(NotificationsHelper.ArmyHealedNotificationId);
		        UnitHealingTimer unit = player.GetLatestHealingUnit(player.PlayerHero);
		        if (unit != null)
		        {
			        localNotifications.RegisterNotification(NotificationsHelper.ArmyHealedNotificationId, unit);
		        }
	        }
        }

		private void OnPlayerCardsChangeEvent(PlayerCardsChangeArgs obj)
		{
			// New cards raise counts by card type; any other change recomputes the general card
			// badge from upgradable cards.
			if (obj.IsNew)
			{
				if (obj.CardType == CardType.Hero)
				{
					OnNewHero();
				}
				if (obj.CardType == CardType.Spell)
				{
					OnNewSpellCard();
				}
				if (obj.CardType == CardType.Unit)
				{
					OnNewUnitCard();
				}
			}
			else
			{
				RefreshMiniNotifications();
			}

		}

		public void OnNewSpellCard()
		{

			// Adds to both the general card badge and the spell tab badge.
			miniNotifications.AddNotification(MiniNotificationsConfig.CardMiniNotification,1);
			miniNotifications.AddNotification(MiniNotificationsConfig.SpellCardMiniNotification, 1);

		}

		public void OnNewUnitCard()
		{
            miniNotifications.AddNotification(MiniNotificationsConfig.CardMiniNotification, 1);

            miniNotifications.AddNotification(MiniNotificationsConfig.UnitCardMiniNotification, 1);
        }

		private void OnHeroLevelUp(HeroLevelUpArgs hero)
		{

            miniNotifications.AddNotification(MiniNotificationsConfig.CardMiniNotification, 1);
            // Level-ups of the player's own hero raise only the general card badge; level-ups of
            // other heroes also raise the hero tab badge.
            if(hero.Hero != player.PlayerHero)
            miniNotifications.AddNotification(MiniNotificationsConfig.HeroCardMiniNotification, 1);

        }
        private void OnNewHero()
		{
			// New heroes raise only the hero tab badge, not the general card badge.
			miniNotifications.AddNotification(MiniNotificationsConfig.HeroCardMiniNotification, 1);
		}


		private void OnShopCardOffersRefresed(object sender,int refreshedNumber)
		{

            // Adds the number of refreshed offers at once; for example, 3 refreshed offers add 3
            // to the shop badge.
            miniNotifications.AddNotification(MiniNotificationsConfig.ShopMiniNotification, refreshedNumber);

        }

		private void OnSpecialOfferAdded(object sender,SpecialOffer e)
		{
            miniNotifications.AddNotification(MiniNotificationsConfig.ShopMiniNotification, 1);
        }

		private void OnDailyRewardAwailable(object sender, TimedRewardPortion e)
		{
			miniNotifications.AddNotification(MiniNotificationsConfig.DailyRewardMiniNotification, 1);
		}

		private void OnvideoRewardAvaliable(object sender, VideoRewardWithDelayPortion e)
		{
			miniNotifications.AddNotification(MiniNotificationsConfig.ShopMiniNotification, 1);
		}
		private void RefreshMiniNotifications()
        {
	        int unitCardMiniNots = player.GetCardArmy().Count(x => x.Card.IsUpgradable);
	        int spellCardMiniNots = player.GetCardSpellBook().Count(x => x.IsUpgradable);
	        MiniNotification preseted = miniNotifications.GetNotification(MiniNotificationsConfig.CardMiniNotification);
	        // Adds the difference between the upgradable total and the stored count, so the badge
	        // ends equal to the total. For example, stored 3 with 5 upgradable adds 2, while
	        // stored 6 adds -1, giving 5.
	        miniNotifications.AddNotification(MiniNotificationsConfig.CardMiniNotification, (preseted == null ? (unitCardMiniNots+ spellCardMiniNots) : unitCardMiniNots+spellCardMiniNots - preseted.Count));
		}
	}
}
