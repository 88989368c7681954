/*
 * Maps a ScrollRect's normalized scroll position onto an item index and drives a set of
 * ScrollableMonoBackground layers from it. Start turns item size into a step in normalized units
 * and registers OnIndexChanged on the scroll event. Each callback compares the position with the
 * current index's interval from GetSliderInterval, moves _CurrentIndex, and tells every background
 * to hide, fade and optionally slide.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Scrolling
{
    [RequireComponent(typeof(ScrollRect))]
    public class BackgroundScroller : MonoBehaviour
    {
        public bool _HorizontalScroll;
        public bool _VerticalScroll;
        public bool _MoveBackgorunds;
        public bool _ContainerSizeShift;
        public ScrollableMonoBackground[] _Backgrounds;
        public float _Step;
        protected int _MoveDirection;

        public int _Count;
        public int _ItemSize;

        public int _CurrentIndex;
        private float shift;

        protected void Start()
        {
            var scrollRect = GetComponent<ScrollRect>();

            var containerSize = _HorizontalScroll ? scrollRect.content.sizeDelta.x : scrollRect.content.sizeDelta.y;
 
            var viewPort = (scrollRect.viewport != null
                            || GetComponent<RectTransform>().sizeDelta == scrollRect.content.sizeDelta)
                ? scrollRect.transform.parent.GetComponent<RectTransform>()
                : GetComponent<RectTransform>();

            containerSize -= _HorizontalScroll ? viewPort.rect.width : viewPort.rect.height;

            // Step is one item's share of the scrollable range: content 1000 and viewport 200
            // leave 800, so an item of 100 gives 0.125.
            _Step = _ItemSize / ((float) containerSize);
            // Shift is the viewport's length in items times the step; with the numbers above,
            // 200/100*0.125 = 0.25.
            shift = ((_HorizontalScroll ? viewPort.rect.width : viewPort.rect.height) / _ItemSize) * _Step;
            
            GetComponent<ScrollRect>().onValueChanged.AddListener(OnIndexChanged);
            _Backgrounds.ToList().ForEach(x => x.SetVisbleIndex(_CurrentIndex));
        }

        public virtual void OnIndexChanged(Vector2 index)
        {
            if(_HorizontalScroll)
            {
                // Positions outside 0..1 clear the direction and return before any background
                // move.
                if (index.x < 0 || index.x > 1)
                {
                    _MoveDirection = 0;
                    return;
                }

                // Each check reads a fresh interval, so the lower-bound test below already sees
                // the index this step may have changed; one callback moves the index by at most
                // one per axis.
                if (index.x >= GetSliderInterval().y)
                {
                    NextObject();
                    FadeSwitch();
                    _MoveDirection = 1;
                }

                if (index.x < GetSliderInterval().x)
                {
                    Previousobject();
                    FadeSwitch();
                    _MoveDirection = -1;
                }
            }

            if(_VerticalScroll)
            {
                if (index.y < 0 || index.y > 1)
                {
                    _MoveDirection = 0;
                    return;
                }

                if (index.y >= GetSliderInterval().y)
                {
                    NextObject();
                    FadeSwitch();
                    _MoveDirection = 1;
                }

                if (index.y < GetSliderInterval().x)
                {
                    Previousobject();
                    FadeSwitch();
                    _MoveDirection = -1;
                }
            }

            if (_MoveBackgorunds)
            {
                // Offset from the interval's start, divided by the step, gives how far into the
                // current item the view is, in item units.
                var shiftVector = new Vector2(_HorizontalScroll ? index.x - GetSliderInterval().x : 0f, _VerticalScroll ? index.y - GetSliderInterval().x : 0f);
                MoveBackground(shiftVector/_Step, shift);
            }
        }

        private void MoveBackground(Vector2 slide, float shift)
        {
            _Backgrounds.ToList().ForEach(x => x.Move(slide, shift));
        }

        public virtual void NextObject()
        {
            // Index stops at _Count - 1, but backgrounds are still sent the index even when it did
            // not change.
            if (_Count - 1 != _CurrentIndex)
            {
                _CurrentIndex++;
            }

            _Backgrounds.ToList().ForEach(x => x.SetHiddenIndex(_CurrentIndex));
        }

        public virtual void Previousobject()
        {
            if (_CurrentIndex != 0)
            {
                _CurrentIndex--;
            }

            _Backgrounds.ToList().ForEach(x => x.SetHiddenIndex(_CurrentIndex));
        }

        public virtual void FadeSwitch()
        {
            _Backgrounds.ToList().ForEach(x => x.FadeSwitch());
        }

        public Vector2 GetSliderInterval()
        {
            if (_ContainerSizeShift)
            {
                // With a shift, the interval moves back by the viewport's length; index 3, step
                // 0.125 and shift 0.25 give 0.125..0.25, and the lower end is clamped to 0.
                var interval = new Vector2(_CurrentIndex * _Step - shift, _CurrentIndex * _Step + _Step - shift);
                if (interval.x < 0f)
                {
                    interval.x = 0f;
                }

                return interval;
            }
            else
            {
                return new Vector2(_CurrentIndex * _Step, _CurrentIndex * _Step + _Step);
            }
        }
    }
}
