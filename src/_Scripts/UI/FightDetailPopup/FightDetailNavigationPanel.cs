/*
 * Switches the card-management screen between the army, spell and hero tabs. Each Navigate method
 * hides the other two groups of panels, shows its own group and disables only its own button, so
 * the open tab can't be clicked again. It then raises CardManagmentNavigation with the new tab.
 * The stored tab is raised again each time the component is enabled, so listeners resync when the
 * popup reopens.
 */
using System.Collections.Generic;
using _Scripts.Events;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.FightDetailPopup
{
    public class FightDetailNavigationPanel : MonoBehaviour
    {
        [Header("Buttons")] 
        public Button ArmyButtn;
        public Button SpellButton;
        public Button HeroesButton;

        [Header("Panels")] 
        public List<GameObject> ArmyPanel;
        public List<GameObject> SpellPanel;
        public List<GameObject> HeroPanel;
        
        /// <summary>
        /// Raised with the active tab after every switch and on every enable.
        /// </summary>
        public CardManagmentNavigationEvent CardManagmentNavigation;
        
        /// <summary>
        /// Holds the enum's default value until a Navigate method runs, and that default is what
        /// OnEnable raises the first time.
        /// </summary>
        private NavigationTab activeTab;
        private void OnEnable()
        {
            CardManagmentNavigation.Invoke(activeTab);
        }

        public void NavigateArmy()
        {
            activeTab = NavigationTab.Army;

            HeroPanel.ForEach(x => x.Deactivate());
            SpellPanel.ForEach(x => x.Deactivate());
            ArmyPanel.ForEach(x => x.Activate());

            ArmyButtn.interactable = false;
            SpellButton.interactable = true;
            HeroesButton.interactable = true;
            
            CardManagmentNavigation.Invoke(activeTab);
        }

        public void NavigateSpell()
        {
            activeTab = NavigationTab.Spells;
            
            ArmyPanel.ForEach(x => x.Deactivate());
            HeroPanel.ForEach(x => x.Deactivate());
            SpellPanel.ForEach(x => x.Activate());
            
            ArmyButtn.interactable = true;
            SpellButton.interactable = false;
            HeroesButton.interactable = true;
            
            CardManagmentNavigation.Invoke(activeTab);
        }

        public void NavigateHeroes()
        {
            activeTab = NavigationTab.Heroes;
            
            HeroPanel.ForEach(x => x.Activate());
            ArmyPanel.ForEach(x => x.Deactivate());
            SpellPanel.ForEach(x => x.Deactivate());
            
            ArmyButtn.interactable = true;
            SpellButton.interactable = true;
            HeroesButton.interactable = false;
            
            CardManagmentNavigation.Invoke(activeTab);
        }
    }
}
