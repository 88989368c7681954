/*
 * Darkens the screen around a visible rectangle using four panels (Top, Bottom, Left, Right) and
 * an optional clickable area over the rectangle itself. The two button methods build these
 * children, and SetRectangle stores the rectangle and calls RedrawBackground. RedrawBackground
 * sizes and places every piece from ScreenSettings width and height, treating the parent's origin
 * as the screen centre and the rectangle's position as its centre. Update watches left clicks each
 * frame and raises OnClickEvent inside the clickable area or OnClickOutsideEvent elsewhere.
 */
using System;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using Nordedor.Framework.Core.Logging;
using Nordedor.Framework.Core.Settings;
using Nordedor.Framework.Core.Utilities;
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;

namespace Nordedor.Framework.Components
{
    /// <summary>
    /// An update in editor for a cutout panel to focus on a particular component
    /// </summary>
    public class FocusedRectView : UpdateInEditor, IInspectable
    {
        /// <summary>
        /// Used as the local z of every panel and of the clickable area on each redraw.
        /// </summary>
        public float _ZLayer = -99;
        /// <summary>
/// The screen settings
/// </summary>
public ScreenSettings ScreenSetings;
        /// <summary>
/// Top rect object
/// </summary>
public GameObject Top;
        /// <summary>
/// Bottom rect object
/// </summary>
public GameObject Bottom;
        /// <summary>
/// Left rect object
/// </summary>
public GameObject Left;
        /// <summary>
/// Right rect object
/// </summary>
public GameObject Right;
        /// <summary>
        /// Applied on every redraw to both the collider and the image raycast flag of the four
        /// panels.
        /// </summary>
        public bool _MouseBlock = true;
        /// <summary>
        /// Read only when the clickable area is built, where its images get the opposite
        /// raycastTarget. Changing it later means recreating the area.
        /// </summary>
        public bool _PropagateClickOnArea = true;
/// <summary>
/// Position is the rectangle's centre in the parent's local space, not its corner, as the panel
/// placement math shows.
/// </summary>
public Rect _VisibleRect;
        public GameObject _ClickAbleArea;
public Image _ClickAbleAreaMask;

        /// <summary>
        /// Both events start as empty delegates, so they are invoked without null checks.
        /// </summary>
        public event Action OnClickEvent = () => { };
        public event Action OnClickOutsideEvent = () => { };

        [Range(0,1)]public float _Alpha = 0.75f;

        /// <summary>
/// Create the background
/// </summary>
[ShowAsButton("Create Background")]
        public void CreateBackground()
        {
            // Existing panels are passed to DestroySave before new ones are created, so repeated
            // presses replace the panels rather than adding to them.
            Top.DestroySave();
            Bottom.DestroySave();
            Left.DestroySave();
            Right.DestroySave();
            
            Top = Create("Top");
            Bottom = Create("Bottom");
            Left = Create("Left");
            Right = Create("Right");
            
            // New panels are created at the middle with zero size, so this redraw is what gives
            // them their layout.
            RedrawBackground();
        }

        /// <summary>
/// Create clickable area
/// </summary>
[ShowAsButton("Create ClickAble Area")]
        public void CreateClickAbleArea()
        {
            // If an area already exists, its current centre and size are copied into the visible
            // rect first so that the new area keeps its placement. Example: localPosition (10,20),
            // rect centre (0,0) and size 100x50 give a Rect at (10,20) sized 100x50.
            if (_ClickAbleArea)
            {
                var areaRect = _ClickAbleArea.GetComponent<RectTransform>();
                SetRectangle(new Rect((Vector2)areaRect.localPosition + areaRect.rect.center, areaRect.rect.size));
            }
            _ClickAbleArea.DestroySave();
            _ClickAbleArea = CreateClickAbleArea("ClickAbleArea");
            RedrawBackground();
        }
        
        /// <summary>
        /// Builds an area anchored middle-centre with a collider, adds the mask child first (index
        /// 0) and then the fill child (index 1). RefershAlpha and RedrawBackground depend on that
        /// child order.
        /// </summary>
        private GameObject CreateClickAbleArea(string name)
        {
            var go = new GameObject(name,typeof(RectTransform),typeof(BoxCollider2D));
            go.transform.SetParent(transform,false);
            ((RectTransform)go.transform).SetAnchor(AnchorPresets.MiddleCenter,0,0);
            AddImageMaskToClickableArea(go);

            var backRect = new GameObject("ImageFill",typeof(RectTransform));
            backRect.transform.SetParent(go.transform);
            backRect.GetComponent<RectTransform>().SetAnchor(AnchorPresets.StretchAll,0,0);
            // SetParent keeps world position here, so local scale is reset to one explicitly.
            backRect.transform.localScale = Vector3.one;
            var img = backRect.AddComponent<Image>();
            img.color = new Color(0,0,0,_Alpha);
            img.raycastTarget = !_PropagateClickOnArea;
            // The fill image uses a material loaded by name from Resources, paired with the mask
            // image's own loaded material.
            img.material = Resources.Load<Material>("MaskedMaterial");

            return go;
        }

        private void AddImageMaskToClickableArea(GameObject go)
        {
            var backRect = new GameObject("ImageMask",typeof(RectTransform));
            backRect.transform.SetParent(go.transform);
            backRect.GetComponent<RectTransform>().SetAnchor(AnchorPresets.StretchAll,0,0);
            backRect.transform.localScale = Vector3.one;
            var img = backRect.AddComponent<Image>();
            img.color = new Color(0,0,0,1f);
            img.raycastTarget = !_PropagateClickOnArea;
            img.material = Resources.Load<Material>("MaskMaterial");
            img.type = Image.Type.Sliced;
            img.preserveAspect = true;

            // Kept so that other code can reach the mask image of the current area.
            _ClickAbleAreaMask = img;
        }

        /// <summary>
        /// Each panel gets a collider and a tinted Image and is anchored middle-centre, so its
        /// localPosition is measured from the parent centre, which is what RedrawBackground
        /// assumes.
        /// </summary>
        private GameObject Create(string name)
        {
            var go = new GameObject(name,typeof(RectTransform),typeof(BoxCollider2D),typeof(Image));
            go.transform.SetParent(transform,false);
            go.GetComponent<Image>().color = new Color(0,0,0,_Alpha);
            ((RectTransform)go.transform).SetAnchor(AnchorPresets.MiddleCenter,0,0);
            return go;
        }

        private void OnClick()
        {
            OnClickEvent();
        }

        /// <summary>
/// Set the visible rectangle and redraw the background
/// </summary>
public void SetRectangle(Rect visibleRect)
        {
            
            _VisibleRect = visibleRect;
            RedrawBackground();
        }

        public void SetBackgroundActive(bool isActive)
        {
            gameObject.SetActive(isActive);
        }

        /// <summary>
/// Redraw the background around the visible rectangle
/// </summary>
public void RedrawBackground()
        {
            // The area is optional, and the panels are still laid out without it.
            if (!_ClickAbleArea.IsNullOrDestroyed())
            {
                _ClickAbleArea.transform.localPosition =
                    new Vector3(_VisibleRect.position.x,_VisibleRect.position.y,_ZLayer);
                _ClickAbleArea.GetComponent<RectTransform>().sizeDelta =
                    new Vector2(_VisibleRect.width, _VisibleRect.height);
                if (_ClickAbleArea.GetComponent<BoxCollider2D>() != null)
                {
                    _ClickAbleArea.GetComponent<BoxCollider2D>().size =
                        new Vector2(_VisibleRect.width,_VisibleRect.height);
                }

                // The root has no Image, so this finds the mask child (index 0) first and makes it
                // opaque.
                if (_ClickAbleArea.GetComponentInChildren<Image>() != null)
                {
                    _ClickAbleArea.GetComponentInChildren<Image>().color = new Color(0, 0, 0, 1f);
                }
            }
            // If any panel is missing, nothing is laid out and only a debug message is logged, so
            // CreateBackground must have run first.
            if (Top.IsNullOrDestroyed() || Bottom.IsNullOrDestroyed() || Right.IsNullOrDestroyed()
                || Left.IsNullOrDestroyed())
            {
                Log.Debug("Pozor treba nasetovat TOP< RIGHT< BOTTOM< LEFT itemy");
                return;
            }

            // Top spans the full width, from the rect's top edge to the screen's top edge.
            // Example: screen height 1920, rect y 100, height 400 gives 960-100-200 = 660 tall,
            // centred at y 100+200+330 = 630.
            var topSize = new Vector2(ScreenSetings.ScreenWidth, 
                (ScreenSetings.ScreenHeight / 2) - _VisibleRect.position.y - (_VisibleRect.height / 2));
            Top.GetComponent<RectTransform>().sizeDelta = topSize;
            Top.GetComponent<BoxCollider2D>().size = topSize;
            Top.GetComponent<BoxCollider2D>().enabled = _MouseBlock;
            Top.GetComponent<Image>().raycastTarget = _MouseBlock;
            Top.GetComponent<Image>().color = new Color(0,0,0,_Alpha);
            Top.transform.localPosition =
                new Vector3(0, _VisibleRect.position.y + _VisibleRect.height / 2 + topSize.y / 2,_ZLayer);

            // Bottom mirrors Top. With the same numbers it is 960+100-200 = 860 tall, centred at
            // 100-200-430 = -530, so its lower edge lands at -960.
            var bottomSize = new Vector2(ScreenSetings.ScreenWidth, 
                (ScreenSetings.ScreenHeight / 2) + _VisibleRect.position.y - (_VisibleRect.height / 2));
            Bottom.GetComponent<RectTransform>().sizeDelta = bottomSize;
            Bottom.GetComponent<BoxCollider2D>().size = bottomSize;
            Bottom.GetComponent<BoxCollider2D>().enabled = _MouseBlock;
            Bottom.GetComponent<Image>().raycastTarget = _MouseBlock;
            Bottom.GetComponent<Image>().color = new Color(0,0,0,_Alpha);
            Bottom.transform.localPosition =
                new Vector3(0, _VisibleRect.position.y  - _VisibleRect.height / 2 - bottomSize.y / 2,_ZLayer);

            // Left and Right are only as tall as the rect, filling the gap between Top and Bottom.
            // Example: screen width 1080, rect x -40, width 200 gives a Left width of 540-40-100 =
            // 400, centred at -40-100-200 = -340.
            var leftSize = new Vector2((ScreenSetings.ScreenWidth / 2) + _VisibleRect.position.x - (_VisibleRect.width / 2), 
                _VisibleRect.height); 
            Left.GetComponent<RectTransform>().sizeDelta = leftSize;
            Left.GetComponent<BoxCollider2D>().size = leftSize;
            Left.GetComponent<BoxCollider2D>().enabled = _MouseBlock;
            Left.GetComponent<Image>().raycastTarget = _MouseBlock;
            Left.GetComponent<Image>().color = new Color(0,0,0,_Alpha);
            Left.transform.localPosition =
                new Vector3(_VisibleRect.position.x - _VisibleRect.width / 2 - leftSize.x / 2, 
                    _VisibleRect.position.y,_ZLayer);

            // With the same numbers, Right is 540+40-100 = 480 wide and centred at -40+100+240 =
            // 300, so its right edge meets 540.
            var rightSize = new Vector2((ScreenSetings.ScreenWidth / 2) - _VisibleRect.position.x - (_VisibleRect.width / 2), 
                _VisibleRect.height); 
            Right.GetComponent<RectTransform>().sizeDelta = rightSize;
            Right.GetComponent<BoxCollider2D>().size = rightSize;
            Right.GetComponent<BoxCollider2D>().enabled = _MouseBlock;
            Right.GetComponent<Image>().raycastTarget = _MouseBlock;
            Right.GetComponent<Image>().color = new Color(0,0,0,_Alpha);
            Right.transform.localPosition =
                new Vector3(_VisibleRect.position.x + _VisibleRect.width / 2 + rightSize.x / 2,
                    _VisibleRect.position.y,_ZLayer);
        }

        /// <summary>
        /// Reapplies _Alpha without recomputing geometry. On the area it recolours child 0, the
        /// mask image created first.
        /// </summary>
        public void RefershAlpha()
        {
            if (Top != null)
                Top.GetComponent<Image>().color = new Color(0, 0, 0, _Alpha);
            if (Right != null)
                Right.GetComponent<Image>().color = new Color(0, 0, 0, _Alpha);
            if (Left != null)
                Left.GetComponent<Image>().color = new Color(0, 0, 0, _Alpha);
            if (Bottom != null)
                Bottom.GetComponent<Image>().color = new Color(0, 0, 0, _Alpha);
            if (_ClickAbleArea != null && _ClickAbleArea.transform.GetChild(0) != null)
                _ClickAbleArea.transform.GetChild(0).GetComponent<Image>().color = new Color(0, 0, 0, _Alpha);
        }
        private void Update()
        {
            // Runs every frame even without panels. With no clickable area, every left click
            // counts as outside.
            if (Input.GetMouseButtonDown(0))
            {
                // The hit test projects through Camera.main.
                if (!_ClickAbleArea.IsNullOrDestroyed() && RectTransformUtility.RectangleContainsScreenPoint(_ClickAbleArea.GetComponent<RectTransform>(), Input.mousePosition, Camera.main))
                {
                    OnClick();
                }
                else
                {
                    OnClickOutsideEvent();
                }
            }
        }
    }
}
