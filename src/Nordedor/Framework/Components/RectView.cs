/*
 * Masks everything outside a chosen rectangle with four black tinted panels, and can put a
 * transparent clickable area over the rectangle itself. Callers set the rectangle through
 * SetRectangle, which stores it in _VisibleRect and calls RedrawBackground. That method moves
 * _ViewSelector and the click area onto the rectangle, then sizes the four panels from
 * ScreenSetings so they fill the rest of the screen. CreateBackground and CreateClickAbleArea
 * build the panels and click area as children, and Start forwards the click area's CLICK signal as
 * VIEW_PORT_CLICK.
 */
using System;
using Nordedor.Framework.Core;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.Settings;
using Nordedor.Framework.Core.Utilities;
using DG.Tweening;

using TMPro;

using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components
{
    /// <summary>
    /// Samonajusťovací komponenta, ktorá vytvorí jakoby background nameraný na rect
    /// Použitie takéhoto itemu je pri fullscrenové hre na iPhonoch, kde je upravená herná plocha
    /// a treba mu ju zrezať okolo.
    /// </summary>
    public class RectView : UpdateInEditor, IInspectable
    {
        public ScreenSettings ScreenSetings;
        /// <summary>
        /// Local z given to every piece that RedrawBackground positions, including _ViewSelector
        /// and the click area.
        /// </summary>
        public float _ZLayer = -99;
        /// <summary>
        /// When true, each redraw enables the panels' colliders and image raycast targets so input
        /// on the masked area is blocked; when false both are turned off but the panels stay
        /// visible.
        /// </summary>
        public bool _MouseBlock = true;
        /// <summary>
        /// Alpha of the black panel tint, applied when a panel is created and again on every
        /// redraw.
        /// </summary>
        [Range(0,1)]
        public float _Alpha = 0.75f;
        public GameObject Top;
        public GameObject Bottom;
        public GameObject Left;
        public GameObject Right;
        /// <summary>
        /// RedrawBackground treats position as the center of the opening, not its corner, in the
        /// parent's local units with the origin at the parent's center; width and height are full
        /// sizes.
        /// </summary>
        public Rect _VisibleRect;
        public GameObject _ViewSelector;
        public GameObject _ClickAbleArea;


        /// <summary>
        /// Dispatched each time the click area's SaveMouseDown reports a CLICK, once Start has
        /// subscribed.
        /// </summary>
        public strange.extensions.signal.impl.Signal VIEW_PORT_CLICK = new strange.extensions.signal.impl.Signal ();


        private void Start()
        {
			// Only a click area that exists when Start runs gets subscribed; one made later by
			// CreateClickAbleArea is not forwarded. The area must carry SaveMouseDown, or
			// GetComponent returns null here.
			if (!_ClickAbleArea.IsNullOrDestroyed ()) {
				_ClickAbleArea.GetComponent<SaveMouseDown> ().CLICK.AddListener (delegate() {
					VIEW_PORT_CLICK.Dispatch ();
				});
			}
			

        }

        [ShowAsButton("Create Background")]
        public void CreateBackground()
        {
            // Old panels are destroyed first, so repeated use leaves a single set of four
            // children.
            Top.DestroySave();
            Bottom.DestroySave();
            Left.DestroySave();
            Right.DestroySave();

            Top = Create("Top");
            Bottom = Create("Bottom");
            Left = Create("Left");
            Right = Create("Right");

            RedrawBackground();
        }

        [ShowAsButton("Create ClickAble Area")]
		public void CreateClickAbleArea()
		{
			_ClickAbleArea.DestroySave();        

			_ClickAbleArea= CreateClickAbleArea("ClickAbleArea");
			RedrawBackground();
		}

		private GameObject CreateClickAbleArea(string name)
		{
			// The image is fully transparent, so the area catches input through its collider and
			// SaveMouseDown without drawing over the rectangle.
			GameObject viewBack = new GameObject(name, typeof(RectTransform), typeof(BoxCollider2D), typeof(Image), typeof(SaveMouseDown));
			// Passing false keeps the new object's local transform, so later localPosition values
			// are relative to this view.
			viewBack.transform.SetParent(transform, false);

			Image image = viewBack.GetComponent<Image>();       
			image.color = new Color(0, 0, 0, 0);
			((RectTransform)viewBack.transform).SetAnchor(AnchorPresets.MiddleCenter);
			return viewBack;
		}

        private GameObject Create(string name)
        {
            GameObject viewBack = new GameObject(name, typeof(RectTransform), typeof(BoxCollider2D), typeof(Image));
            viewBack.transform.SetParent(transform, false);

            Image image = viewBack.GetComponent<Image>();
            image.color = new Color(0, 0, 0, _Alpha);
            ((RectTransform)viewBack.transform).SetAnchor(AnchorPresets.MiddleCenter);
            return viewBack;
        }

        public void SetRectangle(Rect visibleRect)
        {
            _VisibleRect = visibleRect;
            RedrawBackground();
        }

        public void SetBackgroundActive(bool isActive)
        {
            // Deactivating this object also hides the panels and click area, because they are
            // created as its children.
            gameObject.SetActive(isActive);
        }
        public void RedrawBackground()
        {
            if (!_ViewSelector.IsNullOrDestroyed())
            {
                _ViewSelector.transform.localPosition = new Vector3(_VisibleRect.position.x, _VisibleRect.position.y, _ZLayer);
            }

			if (!_ClickAbleArea.IsNullOrDestroyed ()) {
				_ClickAbleArea.transform.localPosition = new Vector3 (_VisibleRect.position.x, _VisibleRect.position.y, _ZLayer);
				var rq = _ClickAbleArea.GetComponent<Image> ().rectTransform;
				rq.sizeDelta = 
					new Vector2(_VisibleRect.width, _VisibleRect.height);

                var col = _ClickAbleArea.GetComponent<BoxCollider2D>();
                col.size = 
                    new Vector2(_VisibleRect.width, _VisibleRect.height);
			}

            // The selector and click area are updated before this check, so they still follow the
            // rectangle when any panel is missing.
            if (Top.IsNullOrDestroyed()||
                Bottom.IsNullOrDestroyed()||
                Right.IsNullOrDestroyed()||
                Left.IsNullOrDestroyed())
            {
                Log.Debug("Pozor treba nasetovat TOP< RIGHT< BOTTOM< LEFT itemy");
                return;
            }

            /*TOP*/
           
            Vector2 size = new Vector2(ScreenSetings.ScreenWidth, ScreenSetings.ScreenHeight / 2 - _VisibleRect.position.y - _VisibleRect.height / 2);
            // The Top panel spans the full screen width from the rectangle's upper edge to the top
            // of the screen. Example: screen 600×1000 and a rectangle 400 high centered at y=100
            // give height 500−100−200=200, centered at 100+200+100=400, so it covers y 300 to 500.
            var topRecttr = Top.GetComponent<RectTransform>();
            topRecttr.sizeDelta =
                 size;
            var collider = Top.GetComponent<BoxCollider2D>();
            collider.size = size;
            collider.enabled = _MouseBlock;
            Top.GetComponent<Image>().raycastTarget = _MouseBlock;
            Top.GetComponent<Image>().color = new Color(0,0,0, _Alpha);
            Top.transform.localPosition =
                    new Vector3(0, _VisibleRect.position.y + _VisibleRect.height / 2 + size.y / 2, _ZLayer);

            /*BOTTOM*/
            size = new Vector2(ScreenSetings.ScreenWidth, ScreenSetings.ScreenHeight / 2 + _VisibleRect.position.y - _VisibleRect.height / 2);
            // Bottom runs from the screen bottom to the rectangle's lower edge. With the same
            // numbers its height is 500+100−200=400 and its center is 100−200−200=−300, so it
            // covers −500 to −100.
            var btmRecttr = Bottom.GetComponent<RectTransform>();
            btmRecttr.sizeDelta =
                size;
            collider = Bottom.GetComponent<BoxCollider2D>();
            collider.size = size;
            collider.enabled = _MouseBlock;
            Bottom.GetComponent<Image>().raycastTarget = _MouseBlock;
            Bottom.GetComponent<Image>().color = new Color(0, 0, 0, _Alpha);
            Bottom.transform.localPosition =
                    new Vector3(0, _VisibleRect.position.y - _VisibleRect.height / 2 - size.y / 2, _ZLayer);

            /*LEFT*/
            size = new Vector2(ScreenSetings.ScreenWidth / 2 + _VisibleRect.position.x - _VisibleRect.width / 2, _VisibleRect.height);
            // Left and Right are only as tall as the rectangle and sit at its y, so they fill the
            // band beside it without overlapping Top and Bottom. A rectangle 200 wide centered at
            // x=50 on a 600 wide screen gives Left a width of 300+50−100=250, centered at
            // 50−100−125=−175.
            var leftRecttr = Left.GetComponent<RectTransform>();
            leftRecttr.sizeDelta =
                size;
            collider = Left.GetComponent<BoxCollider2D>();
            collider.size = size;
            collider.enabled = _MouseBlock;
            Left.GetComponent<Image>().raycastTarget = _MouseBlock;
            Left.GetComponent<Image>().color = new Color(0, 0, 0, _Alpha);
            Left.transform.localPosition =
                    new Vector3(_VisibleRect.position.x -_VisibleRect.width / 2 - size.x / 2, _VisibleRect.position.y, _ZLayer);

            /*Right*/
            size = new Vector2(ScreenSetings.ScreenWidth / 2 - _VisibleRect.position.x - _VisibleRect.width / 2, _VisibleRect.height);
            // For the same rectangle Right is 300−50−100=150 wide, centered at 50+100+75=225, so
            // it covers x 150 to 300.
            var rightRecttr = Right.GetComponent<RectTransform>();
            rightRecttr.sizeDelta =
                size;
            collider = Right.GetComponent<BoxCollider2D>();
            collider.size = size;
            collider.enabled = _MouseBlock;
            Right.GetComponent<Image>().raycastTarget = _MouseBlock;
            Right.GetComponent<Image>().color = new Color(0, 0, 0, _Alpha);
            Right.transform.localPosition =
                    new Vector3(_VisibleRect.position.x + _VisibleRect.width / 2 + size.x / 2, _VisibleRect.position.y, _ZLayer);


        }
    }
}
