/*
 * Shows attack previews over targeted units, using a fixed pool of info widgets. Start fills the
 * pool. StartCombat subscribes to every unit's targeting events, and EndCombat unsubscribes them
 * and returns every shown widget. A targeted event takes a widget keyed by the target's template
 * Id, positions it over the target and shows the preview. An untargeted event hides the widget and
 * puts it back in the pool.
 */
using System;
using System.Collections.Generic;
using _Scripts.Units;
using External_Assets.TBS_Framework.Scripts.Core;
using SampleGame;
using UnityEngine;

namespace _Scripts.UI.CombatScreen
{
    public class UnitTargettingPanel : MonoBehaviour
    {
        public AttackInfoScript TargetedInfoPrefab;

        private Queue<AttackInfoScript> InfoPool = new Queue<AttackInfoScript>();
        /// <summary>
        /// Holds the shown widgets by target template Id, so units sharing a template share one
        /// widget.
        /// </summary>
        private Dictionary<int, AttackInfoScript> ShowedInfoCardIdIndexes = new Dictionary<int, AttackInfoScript>();
        public int InfoPoolSize;
        private int nextInfoIndex = 0;
        // Start is called before the first frame update
        void Start()
        {
            // The template is deactivated while cloning so each clone starts inactive, and it is
            // reactivated afterwards.
            TargetedInfoPrefab.gameObject.SetActive(false);
            for (int i = 0; i < InfoPoolSize; i++)
            {
                var created = Instantiate(TargetedInfoPrefab, transform);
                created.Hide();
                InfoPool.Enqueue(created);
            }

            TargetedInfoPrefab.gameObject.SetActive(true);
        }

        public void StartCombat(ICombatStateMachine CombatStateMachine)
        {
            CombatStateMachine.Units.ForEach(SetHandlers);
        }
        
        public void EndCombat(ICombatStateMachine CombatStateMachine)
        {
            CombatStateMachine.Units.ForEach(ClearHandlers);
            // Every shown widget is hidden and queued back into the pool before the dictionary is
            // cleared.
            foreach (var c in ShowedInfoCardIdIndexes)
            {
                c.Value.Hide();
                InfoPool.Enqueue(c.Value);
            }
            ShowedInfoCardIdIndexes.Clear();
        }

        public void SetHandlers(IUnit unit)
        {
            unit.UnitTargetted += UnitOnUnitTargetted;
            unit.UnitUnTargetted += UnitOnUnitUnTargetted;
            unit.UnitDestroyed += UnitOnUnitDestroyed;
        }

        public void ClearHandlers(IUnit unit)
        {
            unit.UnitTargetted -= UnitOnUnitTargetted;
            unit.UnitUnTargetted -= UnitOnUnitUnTargetted;
            unit.UnitDestroyed -= UnitOnUnitDestroyed;
        }

        private void UnitOnUnitDestroyed(object sender, UnitDiedEventArgs e)
        {
           // A destroyed unit only loses its handlers, and a widget shown for it stays until
           // EndCombat or HideInfo for its template.
           ClearHandlers((IUnit)sender);
        }

        private void UnitOnUnitUnTargetted(object sender, EventArgs e)
        {
            HideInfo((IUnit)sender);
        }

        private void UnitOnUnitTargetted(object sender, TargetPreviewArgs e)
        {
            ShowPreview(e.Target, e.Preview);
        }

        public void ShowPreview(IUnit target, AttackPrewiev preview)
        {
            // Reuses the widget already shown for this template, otherwise takes one from the
            // pool; if the pool is empty, nothing is shown.
            var o = ShowedInfoCardIdIndexes.ContainsKey(target.Template.Id)
                ? ShowedInfoCardIdIndexes[target.Template.Id]
                : (InfoPool.Count > 0 ? InfoPool.Dequeue() : null);
            if (o != null)
            {
                o.GetComponent<RectTransform>().anchoredPosition = global::_Scripts.UI.CombatScreen.CombatScreen.GetEntityPosition(target, transform);
                o.SetAttackResult(preview);
                o.Show();
                // The widget is added only on first show, since Dictionary.Add throws on a key
                // that is already present.
                if (!ShowedInfoCardIdIndexes.ContainsKey(target.Template.Id))
                {
                    ShowedInfoCardIdIndexes.Add(target.Template.Id, o);
                }
            }
        }

        public void HideInfo(IUnit target)
        {
            // The lookup comes before Remove, and Remove on an absent key changes nothing, so
            // hiding a unit that shows no widget is harmless.
            var o = ShowedInfoCardIdIndexes.ContainsKey(target.Template.Id)
                ? ShowedInfoCardIdIndexes[target.Template.Id]
                : null;
            ShowedInfoCardIdIndexes.Remove(target.Template.Id);
            if (o != null)
            {
                o.Hide();
                InfoPool.Enqueue(o);
            }
        }
    }
}
