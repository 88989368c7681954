/*
 * Lets tutorial steps retarget the onboarding overlay at runtime and raises C# events on clicks.
 * The two SetTarget overloads swap in a step-supplied cut-out sprite and later restore the
 * inspector setting. SetMultipleMasks adds extra cut-out images under the view's clickable-area
 * mask, and every SetTarget removes them again. Clicks inside and outside the focused area are
 * raised as events carrying the current _Target.
 */
using Nordedor.Framework.Components;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Events;
using System;
using Nordedor.Framework.Core.EditorAtributes;
using Nordedor.Framework.Core.Extensions;
using TMPro;
using System.Collections.Generic;

namespace Nordedor.Framework.TutorialManager.OnBoarding
{
    public class OnBoardingGuidePrefab : OnboardingGuide
    {
        public Button NextButton;

        /// <summary>
        /// currentOveride, currentOverideGraphic and hasSavedOveride keep the inspector override
        /// settings while a step-supplied sprite is in use; hasSavedOveride says whether the pair
        /// holds values still to be restored.
        /// </summary>
        private bool currentOveride;
        private Sprite currentOverideGraphic;
        private bool hasSavedOveride;

        public event EventHandler<RectTransform> OnClickEvent;
        public event EventHandler<RectTransform> OnOutsideClickEvent;

        /// <summary>
        /// Cloned mask images made by SetMultipleMasks; they stay until the next SetTarget or
        /// CelearMultipleMasks destroys them.
        /// </summary>
        private List<Image> multipleMasks = new List<Image>();

        public void SetTarget(RectTransform transform)
        {
            // Masks from the previous step are removed first, and the single clickable-area mask
            // is enabled again.
            CelearMultipleMasks();
            // Puts back the settings saved by the sprite overload, so a plain target after an
            // overridden one uses the inspector values.
            if (hasSavedOveride)
            {
                _OwerideBlendGraphic = currentOveride;
                _OwerideGraphic = currentOverideGraphic;
                hasSavedOveride = false;
            }
            _Target = transform;
            TargetChanged();
        }

        public void SetTarget(RectTransform transform, Sprite overideGraphic)
        {
            CelearMultipleMasks();
            // Saves only on the first override in a row, so chained override targets keep the
            // original values. Example: inspector value false; SetTarget(a, s1) saves false;
            // SetTarget(b, s2) keeps it; SetTarget(c) restores false.
            if (!hasSavedOveride)
            {
                currentOveride = _OwerideBlendGraphic;
                currentOverideGraphic = _OwerideGraphic;
                hasSavedOveride = true;
            }
            _OwerideBlendGraphic = true;
            _OwerideGraphic = overideGraphic;
            _Target = transform;
            TargetChanged();
        }

        public void SetMultipleMasks(List<ImageMask> masks)
        {
            // Does nothing until the focus view exists, that is, until a target has been set at
            // least once.
            if (_TutorialView != null)
            {
                // The single cut-out is switched off, and each non-null ImageMask gets its own
                // cloned image instead.
                _TutorialView._ClickAbleAreaMask.enabled = false;
                foreach (var mask in masks)
                {
                    if (mask != null)
                    {
                        Image newMask = new GameObject("mask", typeof(Image)).GetComponent<Image>();
                        newMask.transform.SetParent(_TutorialView._ClickAbleAreaMask.transform);
                        newMask.GetComponent<RectTransform>().CopySize(mask.Image.GetComponent<RectTransform>());
                        // The source image's world position is converted through the main camera's
                        // local space and then into the mask parent's local space.
                        newMask.transform.localPosition =
                            _TutorialView._ClickAbleAreaMask.transform.InverseTransformPoint(Camera
                                .main.transform.InverseTransformPoint(mask.Image.transform.position));
                        newMask.CopyFrom(mask.Image);
                        newMask.transform.SetAsFirstSibling();
                        newMask.sprite = mask.OvverideSprite;
                        // Each clone loads the mask material from Resources by name.
                        newMask.material = Resources.Load<Material>("MaskMaterial");
                        newMask.transform.localScale = mask.Scale;
                        multipleMasks.Add(newMask);
                    }
                }
            }
        }

        private void CelearMultipleMasks()
        {
            if (_TutorialView != null)
            {
                _TutorialView._ClickAbleAreaMask.enabled = true;
            }

            // The null check skips entries whose objects have already been destroyed.
            multipleMasks.ForEach(x => { if (x != null) Destroy(x.gameObject); });
            multipleMasks.Clear();
        }

        /// <summary>
        /// textSize sets only the auto-size maximum, 70 by default. If no description text was
        /// created, the call does nothing.
        /// </summary>
        public void SetDescription(string descritpion, int textSize = 70)
        {
            if (_description != null)
            {
                _description.text = descritpion;
                _description.fontSizeMax = textSize;
            }
        }

        public void SetDescriptionPosition(Vector3 loaclPosition)
        {
            if (descriptionObject != null)
            {
                descriptionObject.GetComponent<RectTransform>().anchoredPosition = loaclPosition;
            }
        }

        public void ShowNextButton(bool showNextButton)
        {
            NextButton.gameObject.SetActive(showNextButton);
        }

        public void SetNextButtoPosition(Vector3 loaclPosition)
        {
            NextButton.transform.localPosition = loaclPosition;
        }

        public void SetGuidImageTarget(Transform target)
        {
            if (_guideImage != null)
            {
                // Only when a guide image was created; the follow offset passed here is zero.
                _guideImage.SetObjectToFollow(target.GetComponent<RectTransform>(), default(Vector3));
            }
        }

        protected override void Setup()
        {
            
        }

        protected override void OnClick()
        {
            OnClickEvent?.Invoke(this, _Target);
        }

        protected override void OnOutsideClick()
        {
           OnOutsideClickEvent?.Invoke(this,  _Target);
        }

        public void SetFollowObjectOffset(Vector3 offset)
        {
            folowObjectOffset = offset;
        }

        /// <summary>
        /// Clears the follow offset so the next SetObjectToFollow call uses none, and reapplies the
        /// view's alpha.
        /// </summary>
        public override void Refresh()
        {
            folowObjectOffset = Vector3.zero;
            if (_TutorialView != null)
            {
                _TutorialView.RefershAlpha();
            }
        }
    }
}
