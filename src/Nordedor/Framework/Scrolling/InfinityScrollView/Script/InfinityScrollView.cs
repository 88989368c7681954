using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Nordedor.Framework.Scrolling.InfinityScrollView.Script
{
    /// <summary>
    /// A long list shown through a few recycled rows: the rows from the current index on are
    /// reloaded with their items, and the skip objects (rows of another kind placed after an
    /// item index) stand between them while their place is in view. A finger's drag moves the
    /// list with it.
    /// </summary>
    public class InfinityScrollView : MonoBehaviour, IBeginDragHandler, IDragHandler
    {
        public GameObject prefab;
        public Transform content;
        public int visibleItems = 7;
        public int skipItemSize;
        public List<float> list_skip_Index = new List<float>();
        public List<GameObject> list_skip_Object = new List<GameObject>();
        public Func<GameObject> _InstantioatorFunction;

        private readonly List<InfinityBaseItem> _rows = new List<InfinityBaseItem>();
        private int _count;
        private int _currentIndex;
        private int _draggedItem = -1;

        public void Setup(int count)
        {
            _count = count;
            while (_rows.Count < Mathf.Min(visibleItems, count))
            {
                var row = _InstantioatorFunction != null ? _InstantioatorFunction() : Instantiate(prefab);
                row.transform.SetParent(content, false);
                _rows.Add(row.GetComponent<InfinityBaseItem>());
            }
            SetCurrentIndex(_currentIndex);
        }

        public int GetCurrentIndex()
        {
            return _currentIndex;
        }

        /// <summary>
        /// The index is clamped so that the rows stay filled.
        /// </summary>
        public void SetCurrentIndex(int index)
        {
            _currentIndex = Mathf.Clamp(index, 0, Mathf.Max(0, _count - _rows.Count));
            for (var i = 0; i < _rows.Count; i++)
            {
                _rows[i].transform.SetSiblingIndex(i);
                _rows[i].Reload(this, _currentIndex + i);
            }

            for (var i = 0; i < list_skip_Object.Count && i < list_skip_Index.Count; i++)
            {
                var after = (int) list_skip_Index[i] - _currentIndex;
                var skip = list_skip_Object[i];
                skip.transform.SetParent(content, false);
                skip.SetActive(after > 0 && after < _rows.Count);
                if (skip.activeSelf)
                    skip.transform.SetSiblingIndex(_rows[after - 1].transform.GetSiblingIndex() + 1);
            }
        }

        public void OnBeginDrag(PointerEventData eventData)
        {
            StopAllCoroutines();
            var row = RowAt(eventData.pointerPressRaycast.gameObject);
            _draggedItem = row != null ? row.Index : -1;
        }

        /// <summary>
        /// The item the finger took is brought under the row the finger is over, so dragging a row
        /// up shows the items below it.
        /// </summary>
        public void OnDrag(PointerEventData eventData)
        {
            var row = RowAt(eventData.pointerCurrentRaycast.gameObject);
            if (_draggedItem >= 0 && row != null)
                SetCurrentIndex(_currentIndex + _draggedItem - row.Index);
        }

        private InfinityBaseItem RowAt(GameObject target)
        {
            var row = target != null ? target.GetComponentInParent<InfinityBaseItem>() : null;
            return row != null && _rows.Contains(row) ? row : null;
        }

        public void SlideFrom(int from, int to, float time)
        {
            StopAllCoroutines();
            StartCoroutine(Slide(from, to, time));
        }

        private IEnumerator Slide(int from, int to, float time)
        {
            for (var t = 0f; t < time; t += Time.deltaTime)
            {
                SetCurrentIndex(Mathf.RoundToInt(Mathf.Lerp(from, to, t / time)));
                yield return null;
            }
            SetCurrentIndex(to);
        }
    }
}
