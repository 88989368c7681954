/*
 * Base behaviour that dims the screen and cuts a clickable hole around a target RectTransform. On
 * enable, when every show condition holds, the subclass Setup picks a target and TargetChanged
 * runs. The first call with a target builds a placeholder child holding a FocusedRectView and,
 * optionally, a description and a guide image. Later calls only move the cut-out and retarget the
 * guide image. Clicks from the view pass through Click to the abstract OnClick, and outside clicks
 * go to OnOutsideClick. Destroy removes the built hierarchy, so the next TargetChanged builds it
 * again.
 */
using Nordedor.Framework.Components;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using System;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using TMPro;
using Nordedor.Framework.Core.Settings;
using System.Linq;
using Nordedor.Framework.ScriptableAssets;

namespace Nordedor.Framework.TutorialManager.OnBoarding
{
    public abstract class OnboardingGuide : MonoBehaviour
    {

        [HideInInspector]
        public RectTransform _Target;

        /// <summary>
        /// Copied to the view's _PropagateClickOnArea only when the view is created.
        /// </summary>
        public bool PropagateClickEvents;

        /// <summary>
        /// When set, Update recomputes the target rect every frame and moves the cut-out if it
        /// changed.
        /// </summary>
        public bool ContinuosCheckRectPosition;

        /// <summary>
        /// Copied into the view when it is created; SetAlpha changes it afterwards.
        /// </summary>
        [Range(0.0f, 1.0f)]
        public float _Alpha = 0.75f;

        public ScriptableCondition[] _ShowCondition;

        /// <summary>
        /// When true, the cut-out uses _OwerideGraphic instead of the target's own sprite.
        /// </summary>
        public bool _OwerideBlendGraphic;
        [ConditionalHide("_OwerideBlendGraphic", true)]
        public Sprite _OwerideGraphic;

        public bool _WithGuideImage;
        [ConditionalHide("_WithGuideImage", true)]
        public GameObject _GuideImagePrefab;
        [ConditionalHide("_WithGuideImage", true)]
        public int _GuideAnimationTime;
    

        public bool _WithDescription;
        [ConditionalHide("_WithDescription", true)]
        public string _Description;
        [ConditionalHide("_WithDescription", true)]
        public Vector3 _DescriptionLocalPopsition;
        [ConditionalHide("_WithDescription", true)]
        public GameObject _DescriptionPrefab;
        public ScreenSettings ScreenSettings;

  

        protected FocusedRectView _TutorialView;
        protected Vector3 folowObjectOffset = Vector3.zero;
        /// <summary>
        /// Root of the built overlay; TargetChanged builds everything when this is null and updates
        /// in place otherwise.
        /// </summary>
        private GameObject _tutorial;
        protected FollowComponent _guideImage;
        protected TextMeshProUGUI _description;
        protected Transform descriptionObject;
        /// <summary>
        /// Reset to 0 by Init; subclasses use it to limit how often they retry finding a target.
        /// </summary>
        protected int _retries = 0;
        protected abstract void Setup();
        protected abstract void OnClick();
        public abstract void Refresh();
        protected void OnEnable()
        {
            // A null condition array skips setup entirely. An empty array passes, because All over
            // no items is true.
            if (_ShowCondition == null || !_ShowCondition.All(x => x.IsConditionMet()))
            {
                return;
            }
            Setup();
            TargetChanged();
        }

        protected virtual void OnOutsideClick()
        {

        }

        private void Init()
        {
            // The focus view is created before the description and the guide image, so those are
            // later siblings and draw above the dimmed background.
            _tutorial = CreatePlaceholder();
            CreateFocusView(_tutorial);
            if (_WithDescription)
            {
                CreateDescription(_tutorial);
            }
            if (_WithGuideImage)
            {
                CreateGuideImage(_tutorial);
            }
            _retries = 0;
        }

        public GameObject CreatePlaceholder()
        {
            GameObject placeholder = new GameObject("Tutorial", typeof(RectTransform));
            placeholder.transform.SetParent(transform);
            placeholder.transform.localScale = Vector3.one;
            // After SetParent the placeholder is the last child; this index puts it just before
            // the child that was last before it. Example: 3 existing children give childCount 4,
            // index 2, so the former last child stays on top.
            placeholder.transform.SetSiblingIndex(transform.childCount - 2);
            placeholder.GetComponent<RectTransform>().SetAnchor(AnchorPresets.StretchAll);
            return placeholder;
        }

        public void CreateDescription(GameObject parent)
        {
            if (_DescriptionPrefab != null)
            {
                GameObject descriptionInstance = Instantiate(_DescriptionPrefab, parent.transform);
                descriptionInstance.transform.localScale = Vector3.one;
                descriptionInstance.transform.localPosition = _DescriptionLocalPopsition;
                descriptionObject = descriptionInstance.transform;
                var text = descriptionInstance.GetComponent<TextMeshProUGUI>();
                // Looks on the prefab root first, then in its children. If no text is found, the
                // object is still placed, but _description stays null and SetDescription does
                // nothing.
                if (text == null)
                {
                    text = descriptionInstance.GetComponentInChildren<TextMeshProUGUI>();
                }
                if (text != null)
                {
                    text.text = _Description;
                    _description = text;
                }
            }
        }

        public void CreateGuideImage(GameObject parent)
        {
            if (_GuideImagePrefab != null)
            {
               var guide = Instantiate(_GuideImagePrefab, parent.transform);
               var follow = guide.GetComponent<FollowComponent>();
               // Prefabs without a FollowComponent get one added, so _guideImage is always set
               // when the prefab exists.
               if (follow == null)
               {
                   follow = guide.AddComponent<FollowComponent>();
               }
                follow.FolowingTime = _GuideAnimationTime;
                follow.SetObjectToFollow(_Target, folowObjectOffset);
               _guideImage = follow;           
            }
        }

        public FocusedRectView CreateFocusView(GameObject parent)
        {
            GameObject placeholder = new GameObject("Tutorial", typeof(RectTransform));
            placeholder.transform.SetParent(parent.transform);
            placeholder.transform.localScale = Vector3.one;
            placeholder.GetComponent<RectTransform>().SetAnchor(AnchorPresets.StretchAll);
            _TutorialView = placeholder.AddComponent<FocusedRectView>();
            _TutorialView.ScreenSetings = ScreenSettings;
            _TutorialView._Alpha = _Alpha;
            _TutorialView._ZLayer = 0;
            _TutorialView._PropagateClickOnArea = PropagateClickEvents;
            // With no target yet, the clickable area is built later by TargetFocusedRectangle.
            if (_Target != null)
            {
                TargetFocusedRectangle(_TutorialView);
            }
            // The handlers are attached once per created view; a view built after Destroy gets its
            // own.
            _TutorialView.OnClickEvent += Click;
            _TutorialView.OnClickOutsideEvent += OnOutsideClick;
            return _TutorialView;
        }

        public void TargetChanged()
        {
            // A null target leaves everything unchanged; Init is reached only with a target,
            // because building needs its rect.
            if (_Target != null)
            {
                if (_tutorial != null)
                {
                    TargetFocusedRectangle(_TutorialView);
                    if (_guideImage != null)
                    {
                        _guideImage.SetObjectToFollow(_Target, folowObjectOffset);
                    }
                }
                else
                {
                    Init();
                }
            }
        }

        private void TargetFocusedRectangle(FocusedRectView focusetView)
        {
            Rect rect = TargetRect(focusetView);
            // The clickable area and background are created the first time a rectangle is set on
            // this view.
            if (focusetView._ClickAbleArea == null)
            {
                focusetView.CreateClickAbleArea();
                focusetView.CreateBackground();
            }
            focusetView.SetRectangle(rect);
            InitializeTargetGraphic(focusetView);
        }

        /// <summary>
        /// Returns the target's centre in the view's local space, with its size scaled by the
        /// absolute local scale. A zero rect size falls back to sizeDelta. Example: pivot (0,1),
        /// size 200x100, local point (10,20): the difference vector is (0.5,-0.5), so x = 10 + 100
        /// = 110 and y = 20 - 50 = -30.
        /// </summary>
        private Rect TargetRect(FocusedRectView focusetView)
        {
            Vector3 position = focusetView.transform.InverseTransformPoint(_Target.transform.position);
            Vector2 differenceVector = new Vector2(0.5f - _Target.pivot.x, 0.5f - _Target.pivot.y);
            Vector2 size = new Vector2(_Target.rect.width > 0 ? _Target.rect.width : _Target.sizeDelta.x, _Target.rect.height > 0 ? _Target.rect.height : _Target.sizeDelta.y);
            return new Rect(position.x + differenceVector.x * size.x, position.y + differenceVector.y * size.y, size.x * Mathf.Abs(_Target.transform.localScale.x), size.y * Mathf.Abs(_Target.transform.localScale.y));
        }

        private void InitializeTargetGraphic(FocusedRectView focusetView)
        {
            // An override sprite wins. Otherwise the target's Image is used, then the first Image
            // in its children; if none is found, the mask keeps its previous sprite.
            if (_OwerideBlendGraphic)
            {
                focusetView._ClickAbleAreaMask.sprite = _OwerideGraphic;
                return;
            }
            var image = _Target.GetComponent<Image>();
            if (image == null)
            {
                image = _Target.GetComponentInChildren<Image>();
            }
            if (image != null)
            {
                focusetView._ClickAbleAreaMask.sprite = image.sprite;
            }
        }

        public void SetAlpha(float alpha)
        {
            // Stored even before the view exists, so an overlay built later uses the new value.
            _Alpha = alpha;
            if (_TutorialView != null)
            {
                _TutorialView._Alpha = alpha;
                _TutorialView.RefershAlpha();
            }
        }

        public void Click()
        {
            OnClick();
        }

        public void Destroy()
        {
            // The nulls make the next TargetChanged call Init again; until then Update and
            // SetAlpha skip the view.
            Destroy(_tutorial);
            _TutorialView = null;
            _tutorial = null;
        }
        void Update()
        {
            if (ContinuosCheckRectPosition && _TutorialView != null && _Target != null)
            {
                var rect = TargetRect(_TutorialView);
                // Rebuilds only when the rect differs from the one shown, so a still target costs
                // one rect calculation per frame.
                if (_TutorialView._VisibleRect != rect)
                {
                    TargetFocusedRectangle(_TutorialView);
                }
            }
        }
    }
}
