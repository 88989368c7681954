/*
 * A campaign map button for one level. It shows the level number padded to two digits and a
 * background sprite chosen by progress state, and when Click is called it raises OnLevelClicked
 * with the level id.
 */
using System;
using Assets.Nordedor.Framework.UnityComponents.Enums;
using TMPro;
using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.CampaingScreen
{
    public class LevelComponent : MonoBehaviour, IIdentificable
    {
        public Image Background;
        public TextMeshProUGUI LevelText;

        public EventHandler<int> OnLevelClicked;

        public ProgressStateBasedGraphic ProgressBackground;

        private int LevelId;

        #region Permanent
        public int Id
        {
            get => LevelId;
            set { LevelId = value; }
        }
        public void SetId(int id)
        {
        }
        #endregion

        public void SetLevel(ItemProgressState progress)
        {
            // An id of 7 prints as 07; ids of 100 or more print in full.
            LevelText.text = $"{LevelId:00}";
            
            Background.sprite = ProgressBackground.GetGraphic(progress);
        }

        public void Click()
        {
            OnLevelClicked?.Invoke(this, LevelId);
        }
    }
}
