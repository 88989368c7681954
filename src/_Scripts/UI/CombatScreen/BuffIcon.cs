/*
 * Shows one unit buff as an icon with its remaining duration and tints every listed graphic in the
 * buff's color; clicks are raised through a static event, so one listener hears every icon.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using External_Assets.TBS_Framework.Scripts.Core;
using _Scripts.Utils;
using UnityEngine;
using TMPro;

namespace _Scripts.UI.CombatScreen
{
    public class BuffIcon : MonoBehaviour
    {
        public UnityEngine.UI.Image Icon;
        public TextMeshProUGUI Duration;
        public List<ColoredObject> ColorizedGraphjics;
        
        private IUnitBuff buff;
        /// <summary>
        /// Static, so a single subscription receives clicks from any icon; the sender is the
        /// clicked icon and the argument is its buff.
        /// </summary>
        public static event EventHandler<IUnitBuff> OnBuffIconClick;

        public void SetBuff(IUnitBuff buff)
        {
            this.buff = buff;
            Icon.sprite = buff.BuffIcon;
            Duration.text = buff.Duration.ToString();
            ColorizedGraphjics.ForEach(x=> x.SetColor(this.buff.BuffColor));
        }

        public void Click()
        {
            OnBuffIconClick?.Invoke(this, buff);
        }
    }
}
