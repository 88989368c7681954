/*
 * Tooltip service that shows either text or a caller-supplied RectTransform inside one window,
 * places it at the origin object, keeps its top inside the parent panel and scales it in; a mouse
 * click or Escape scales it out. Only one custom content is held: showing again destroys the
 * previous one.
 */
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using TMPro;
using UnityEngine;
using Nordedor.Framework.Scrolling.InfinityScrollView.Script;


namespace _Scripts.UI.Common
{
    public class TooltipPanel : MonoBehaviour, ITooltipService
    {
        public TextMeshProUGUI Text;
        public RectTransform TooltipWindow;

        private bool tooltipVisible = false;
        private RectTransform child;
        private Vector2 originalSize;

        private void Start()
        {
            originalSize = TooltipWindow.sizeDelta;
        }

        public void Show(string text, Transform origin, bool centerX = false)
        {
            // Restores the size captured in Start, since custom content may have resized the
            // window; this must precede Init, which reads the height.
            TooltipWindow.sizeDelta = originalSize;
            Init(origin, centerX);
            // Init deactivates the text, so it is reactivated afterwards.
            Text.gameObject.Activate();
            Text.text = text;
            TooltipWindow.transform.DOScale(Vector3.one, .5f).SetEase(Ease.InOutSine);
            tooltipVisible = true;
        }

        public void Show(RectTransform tooltip, Transform origin)
        {
            // Pads the content, e.g. 300x100 becomes a 320x160 window.
            TooltipWindow.sizeDelta = tooltip.sizeDelta + new Vector2(20, 60);
            Init(origin);
            
            // Stored after Init so that Init destroys the previous content, not this one.
            child = tooltip;
            child.transform.SetParent(TooltipWindow);
            child.SetPivotAndAnchors(new Vector2(.5f, .5f));
            child.anchoredPosition = new Vector3(0, 0);
            child.transform.localScale = Vector3.one;
            TooltipWindow.transform.DOScale(Vector3.one, .5f).SetEase(Ease.InOutSine);
            tooltipVisible = true;
        }

        private void Init(Transform origin, bool centerX = false)
        {
            float objectHeight = TooltipWindow.GetComponent<RectTransform>().sizeDelta.y;
            float panelHeight = transform.parent.GetComponent<RectTransform>().sizeDelta.y;

            var point = Camera.main.transform.InverseTransformPoint(origin.position);
            if (origin.GetComponent<RectTransform>() != null)
            {
                point = origin.GetComponent<RectTransform>().SwitchToRectTransform(GetComponent<RectTransform>(), centerX);
            }

            // A window whose top would pass half the panel height is pushed down, e.g. panel 1000,
            // window 200, point.y 400: 600 > 500, so point.y becomes 300.
            if (point.y + objectHeight > panelHeight/2)
            {
                point = point + new Vector3(0, panelHeight/2 - (point.y + objectHeight), 0);
            }
            if (child != null)
            {
                // Unity's null check treats a destroyed object as null, so a stale reference is
                // not destroyed twice.
                Destroy(child.gameObject);
            }

            
            
            Text.gameObject.Deactivate();
            TooltipWindow.GetComponent<RectTransform>().anchoredPosition = point;
        }

        private void Update()
        {
            if (tooltipVisible)
            {
                if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1) || Input.GetKeyDown(KeyCode.Escape))
                {
                    Hide();
                }
            }
        }

        public void Hide()
        {
            // Kills any running show tween so it cannot override the hide scale.
            TooltipWindow.transform.DOKill();
            TooltipWindow.transform.DOScale(Vector3.zero, .5f).SetEase(Ease.InOutSine);
            tooltipVisible = false;
        }
    }
}
