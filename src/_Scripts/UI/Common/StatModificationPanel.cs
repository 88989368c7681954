/*
 * Lets the player spend unassigned hero stat points: each of five buttons raises OnStatAdd with a
 * fixed stat number, and SetStatAdittion decides whether the panel shows and which buttons are
 * usable. The panel only reports the choice; applying it and calling SetStatAdittion again are
 * left to the listener.
 */
using System;
using _Scripts.Players;
using Nordedor.Framework.Components.DORDELIX;
using Nordedor.Framework.Core.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.Common
{
    public class StatModificationPanel : MonoBehaviour
    {
        public TextMeshProUGUI StatsToDistribute;
        public Button AttackButton;
        public Button DefenseButton;
        public Button LuckButton;
        public Button LeadershipButtonButton;
        public Button MagicButtonButton;
        public DynamicMaterialAnimator AttackButtonAnimator;
        public DynamicMaterialAnimator DefenseButtonAnimator;
        public DynamicMaterialAnimator LuckButtonAnimator;
        public DynamicMaterialAnimator LeadershipButtonButtonAnimator;
        public DynamicMaterialAnimator MagicButtonButtonAnimator;
        
        /// <summary>
        /// Carries 1 for attack, 2 defense, 3 luck, 4 leadership and 5 magic, as wired in Start.
        /// </summary>
        public event EventHandler<int> OnStatAdd; 

        private void Start()
        {
            // Listeners are added once in Start, so every click on a given button raises the same
            // number.
            AttackButton.onClick.AddListener(() => AddStat(1));
            DefenseButton.onClick.AddListener(() => AddStat(2));
            LuckButton.onClick.AddListener(() => AddStat(3));
            LeadershipButtonButton.onClick.AddListener(() => AddStat(4));
            MagicButtonButton.onClick.AddListener(() => AddStat(5));
        }
        
        public void SetStatAdittion(IPlayerHero hero, bool additionAvaliable)
        {
            
            if (additionAvaliable)
            {
                gameObject.Activate();
                StatsToDistribute.gameObject.Activate();
                StatsToDistribute.text = hero.StatsToDistribute.ToString();
                // A button is usable only while the current stat is below the hero's maximum; e.g.
                // attack 10 with a maximum of 10 disables it. Its material animator runs only
                // while the button is usable.
                AttackButton.interactable = hero.Hero.Stats.Attack < hero.Hero.MaxsStats.Attack;
                AttackButtonAnimator.enabled = AttackButton.interactable;
                    
                DefenseButton.interactable = hero.Hero.Stats.Defense < hero.Hero.MaxsStats.Defense;
                DefenseButtonAnimator.enabled = DefenseButton.interactable;
                    
                LuckButton.interactable = hero.Hero.Stats.Luck < hero.Hero.MaxsStats.Luck;
                LuckButtonAnimator.enabled = LuckButton.interactable;
                    
                LeadershipButtonButton.interactable = hero.Hero.Stats.Leadership < hero.Hero.MaxsStats.Leadership;
                LeadershipButtonButtonAnimator.enabled = LeadershipButtonButton.interactable;
                    
                MagicButtonButton.interactable = hero.Hero.Stats.Magic < hero.Hero.MaxsStats.Magic;
                MagicButtonButtonAnimator.enabled = MagicButtonButton.interactable;
            }
            else
            {
                // Without points to spend the panel is hidden and the counter set to 0; button
                // states are left as they were.
                gameObject.Deactivate();
                StatsToDistribute.text = "0";
            }
        }

        void AddStat(int statNumber)
        {
            OnStatAdd?.Invoke(this, statNumber);
        }
    }
}
