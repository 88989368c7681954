/*
 * Builds a turn-order strip for grid combat. For each predicted turn a unit gets an invisible
 * placeholder inside a horizontal layout row, plus a visible slot under GraphicsParent that
 * follows that placeholder through a FollowComponent. Create rebuilds the strip from the grid's
 * units and the turn order of the next TurnsPredicted turns; after a one-frame wait it sets every
 * slot's FolowingTime to AnimationTime. The Units list is the state shared by the other public
 * methods, which look up entries by unit. The playing unit's first slot moves under ActiveUnit and
 * the scroller jumps to it; removed units either vanish at once or drop away animated.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using External_Assets.TBS_Framework.Scripts.Core;
using _Scripts.UI.CombatScreen;
using DG.Tweening;
using Nordedor.Framework.Components;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

public class UnitTurnOrderPanel : MonoBehaviour
{
    public UnitTurnOrderSlot SlotPrefab;
    public GameObject EndTurnPrefab;
    public HorizontalLayoutGroup TurnOrderPrefab;
    public Transform GraphicsParent;
    public Transform LayoutParent;
    public Transform ActiveUnit;
    public ScrollRect UnitsScroller;

    /// <summary>
    /// Every created slot's click is forwarded here. The field starts as an empty delegate, so
    /// invoking it needs no null check.
    /// </summary>
    public Action<UnitTurnOrderSlot> OnSlotClicked = delegate {  };
    /// <summary>
    /// Each predicted turn gets its own layout row and its own end-of-turn marker.
    /// </summary>
    public int TurnsPredicted = 2;
    public float AnimationTime = 0.7f;
    /// <summary>
    /// Holds one entry per grid unit. An entry's Slot and Following lists grow together in
    /// SetupUnit, so index i of one pairs with index i of the other, one pair per turn row.
    /// </summary>
    private List<UnitScrollSlot> Units = new List<UnitScrollSlot>();
    private List<GameObject> endTurner = new List<GameObject>();
    private List<Transform> turnsLayputs = new List<Transform>();

    private UnitScrollSlot _currentUnit;
    
    private Vector2 slotSize;

    private void Start()
    {
        // Create sizes its placeholders from this value, so Start must have run before Create;
        // otherwise the placeholders get zero size.
        slotSize = SlotPrefab.GetComponent<RectTransform>().sizeDelta;
    }

    public void Create(GridCombatStateMachine grid)
    {
        StartCoroutine(CreateCourutine(grid));
    }

    private IEnumerator CreateCourutine(GridCombatStateMachine grid)
    {
        // Clear leaves the turn rows in place, so on a repeated Create SetupTurnLayouts only
        // resizes them.
        Clear();
        SetupTurnLayouts(grid, slotSize);
        
        // Every grid unit gets an entry before any slot is created, because SetupUnit looks its
        // entry up in Units.
        for (int y = 0; y < grid.Units.Count; y++)
        {
            Units.Add(new UnitScrollSlot
            {
                Unit = grid.Units[y],
            });
        }

        for (int j = 0; j < turnsLayputs.Count; j++)
        {
            // Row j shows the turn order that starts with the player who starts turn CurrentTurn +
            // j. For example, with two rows and CurrentTurn 3, the rows show turns 3 and 4.
            foreach (IUnit unit in grid.GetTurnOrder(grid.GetStartingPlayer(grid.CurrentTurn + j)))
                SetupUnit(unit, slotSize, turnsLayputs[j]);
        }
        yield return 0;

        Units.SelectMany(x => x.Slot).ToList()
            .ForEach(x => { x.GetComponent<FollowComponent>().FolowingTime = AnimationTime; });
    }

    private void SetupUnit(IUnit unit, Vector2 slotsize, Transform layoutParent)
    {
        UnitScrollSlot unitSlot = Units.FirstOrDefault(x => x.Unit == unit);
        // The placeholder is an empty RectTransform the size of a slot; the layout row positions
        // it, and the visible slot follows it.
        GameObject gameObject = new GameObject(unit.Name, new[] {typeof(RectTransform)});
        gameObject.GetComponent<RectTransform>().sizeDelta = slotsize;

        gameObject.transform.SetParent(layoutParent);
        unitSlot.Following.Add(gameObject.transform);

        UnitTurnOrderSlot slot = Instantiate(SlotPrefab, GraphicsParent);
        slot.transform.position = gameObject.transform.position;
        slot.Unit = unit;
        slot.Refresh();
        // The lambda reads OnSlotClicked when the click happens, so a later reassignment of the
        // field is still honoured.
        slot.OnSlotClicked += a => OnSlotClicked(a);
        slot.gameObject.AddComponent<FollowComponent>()
            .SetObjectToFollow(obj: gameObject.transform, offset: default);
        unitSlot.Slot.Add(slot);
    }

    private void SetupTurnLayouts(GridCombatStateMachine grid, Vector2 slotsize)
    {
        // Rows are built only once; later calls just resize the existing rows to the new unit
        // count.
        if (turnsLayputs.Count == 0)
        {
            for (int i = 0; i < TurnsPredicted; i++)
            {
                HorizontalLayoutGroup turnLayout = Instantiate(TurnOrderPrefab);
                turnLayout.GetComponent<RectTransform>().sizeDelta = new Vector2(
                    grid.Units.Count * slotsize.x + grid.Units.Count * TurnOrderPrefab.spacing, 0);
                turnLayout.transform.SetParent(LayoutParent);
                turnLayout.transform.localScale = Vector3.one;
                turnsLayputs.Add(turnLayout.transform);
                // An end-turn marker is added to LayoutParent after each row.
                endTurner.Add(Instantiate(EndTurnPrefab, LayoutParent));
            }
        }
        else
        {
            SetLayoutSizes(slotsize, grid.Units.Count);
        }
    }

    private void SetLayoutSizes(Vector2 slotsize, int count)
    {
        for (int i = 0; i < turnsLayputs.Count; i++)
        {
            // Row width is count × (slot width + spacing). For example, 4 units with slot width
            // 100 and spacing 10 give 4×100 + 4×10 = 440.
            turnsLayputs[i].GetComponent<RectTransform>().sizeDelta = new Vector2(
                count * slotsize.x + count * TurnOrderPrefab.spacing, slotSize.y);
        }
    }

    public void Refresh(IUnit unit)
    {
        UnitScrollSlot unitSlot = Units.FirstOrDefault(x => x.Unit == unit);
        // Units with no entry are ignored; otherwise every slot of the unit is refreshed.
        unitSlot?.Slot.ForEach(x => { x.Refresh(); });
    }

    public void PushUnitToindex(IUnit unit, int index)
    {
        UnitScrollSlot unitSlot = Units.FirstOrDefault(x => x.Unit == unit);
        
        if (unitSlot == null)
            return;

        // Only the unit's first placeholder moves, which is its place in the first turn row.
        unitSlot.Following[0].SetSiblingIndex(index);
        Units.Remove(unitSlot);
        // The index is clamped against the list after removal. For example, with 5 units and index
        // 9, the list drops to 4 and the entry is inserted at 3.
        Units.Insert(Mathf.Clamp(index, 0, Units.Count - 1), unitSlot);
        
        // If the moved unit is the playing one, its first slot returns to GraphicsParent and
        // follows its placeholder again.
        if (_currentUnit == unitSlot)
        {
            _currentUnit.Slot[0].transform.SetParent(GraphicsParent);
            _currentUnit.Slot[0].GetComponent<FollowComponent>()
                .SetObjectToFollow(obj: _currentUnit.Following[0], offset: default);
        }
    }

    public void RemoveUnit(IUnit unit)
    {
        UnitScrollSlot unitSlot = Units.FirstOrDefault(x => x.Unit == unit);
        if (unitSlot != null)
            RemoveUnitAndSlot(unitSlot);

        // The rows are resized even when the unit had no entry.
        SetLayoutSizes(slotSize, Units.Count);
    }

    private void RemoveUnitAndSlot(UnitScrollSlot deadUnit)
    {
        for (int i = 0; i < deadUnit.Slot.Count; i++)
        {
            // Slot i and placeholder i are removed together, which depends on the two lists
            // staying paired.
            UnitDie(deadUnit.Slot[i], deadUnit.Following[i]);

            if (_currentUnit == deadUnit)
                _currentUnit = null;
        }

        Units.Remove(deadUnit);
    }

    private void UnitDie(UnitTurnOrderSlot slotTransform, Transform following)
    {
        // Entries that are off the viewport are destroyed at once. Visible ones drop 150 units
        // over AnimationTime and are destroyed when the drop completes.
        if (NotVisible(following))
        {
            slotTransform.gameObject.DestroySave();
            following.gameObject.DestroySave();
            return;
        }

        slotTransform.transform.SetParent(transform);
        // Removing the follower stops it from driving the slot's position while the slot drops.
        Destroy(slotTransform.GetComponent<FollowComponent>());
        slotTransform.transform.DOLocalMoveY(-150, AnimationTime).OnComplete(() =>
        {
            slotTransform.gameObject.DestroySave();
            following.gameObject.DestroySave();
        });
    }

    private bool NotVisible(Transform following)
    {
        var pos = following.GetComponent<RectTransform>().SwitchToRectTransform(UnitsScroller.viewport);
        // Uses the placeholder's position relative to the scroller's viewport. For example, with
        // slot width 100, x = 40 gives 40 − 50 = −10 ≤ 0, so the placeholder counts as not
        // visible.
        return pos.x - slotSize.x / 2 <= 0;
    }

    public void SetPlayingUnit(IUnit unit)
    {
        // The previous playing unit goes back to its placeholder only when the new unit is alive.
        if (_currentUnit != null && unit.Alive)
        {
            _currentUnit.Slot[0].SetAsInactive();
            _currentUnit.Slot[0].transform.SetParent(GraphicsParent);
            _currentUnit.Slot[0].GetComponent<FollowComponent>()
                .SetObjectToFollow(obj: _currentUnit.Following[0], offset: default);
        }

        _currentUnit = Units.FirstOrDefault(unitSlot => unitSlot.Unit == unit);
        // Unity objects compare equal to null once destroyed, so this skips a unit whose first
        // slot or placeholder is gone.
        if (_currentUnit != null && _currentUnit.Slot[0] != null && _currentUnit.Following[0] != null)
        {
            _currentUnit.Slot[0].SetAsActive();
            var activeindex = _currentUnit.Following[0].GetSiblingIndex();
            _currentUnit.Slot[0].transform.SetParent(ActiveUnit);
            _currentUnit.Slot[0].GetComponent<FollowComponent>()
                .SetObjectToFollow(obj: ActiveUnit, offset: default);
            ScrollToIndex(activeindex);
        }
    }

    private void ScrollToIndex(int activeindex)
    {
        var slotWidth = SlotPrefab.GetComponent<RectTransform>().sizeDelta.x;
        // Moves the content left by the placeholder's offset plus one slot width. For example,
        // width 100, spacing 10 and index 2 give −(2×110) − 100 = −320.
        var x = -(activeindex * (slotWidth + TurnOrderPrefab.spacing)) - slotWidth;
        UnitsScroller.content.anchoredPosition = new Vector2(x, 0);
    }

    public void Clear()
    {
        foreach (UnitScrollSlot slot in Units)
        {
            if (slot != null)
                Destroy(slot);
        }

        Units.Clear();
        _currentUnit = null;
        // Clear also resets the scroll position; turn rows and end-turn markers stay in place for
        // reuse.
        UnitsScroller.content.anchoredPosition = Vector2.zero;
    }

    private static void Destroy(UnitScrollSlot unit)
    {
        unit.Slot.ForEach(x => x.gameObject.DestroySave());
        unit.Following.ForEach(x => x.gameObject.DestroySave());
    }
}
