/*
 * Plays a death animation for a unit: picks the single- or double-width icon by unit size, moves
 * it beside the unit's instance with the unit's sprite, and after one second hides it and returns
 * it under this object.
 */
using External_Assets.TBS_Framework.Scripts.Core;
using _Scripts.Units;
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.UI.CombatScreen
{
    public class DisloveEffect : MonoBehaviour
    {
        public Image SingletIcon;
        public Image DoubleIcon;

        public void Trigger(IUnit unit)
        {
            var icon = unit.Template.UnitSize > 1 ? DoubleIcon : SingletIcon;
            // The X scale is the orientation cast to int, so a negative value mirrors this object.
            transform.localScale = new Vector3(1f * (int) unit.Orientation, 1, 1);
            icon.transform.SetParent(unit.Instance.transform.parent, true);
            icon.sprite = unit.Skin.UnitSprite;
            icon.gameObject.Activate();
            icon.GetComponent<AnimationUnitDead>().Animate();
            var seq = DOTween.Sequence();
            seq.AppendInterval(1);
            seq.AppendCallback(() =>
            {
                icon.gameObject.Deactivate();
                icon.transform.SetParent(transform, true);
            });
        }
    }
}
