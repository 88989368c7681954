using UnityEngine;

namespace Nordedor.Framework.Core.Extensions
{
    /// <summary>
    /// Anchor layouts for SetAnchor: a point anchor at a corner, edge middle or centre, or a
    /// stretch along one or both axes.
    /// </summary>
    public enum AnchorPresets
    {
        TopLeft,
        TopCenter,
        TopRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        BottomLeft,
        BottomCenter,
        BottomRight,
        VertStretchLeft,
        VertStretchCenter,
        VertStretchRight,
        HorStretchTop,
        HorStretchMiddle,
        HorStretchBottom,
        StretchAll
    }

    public static class RectTransformExtensions
    {
        /// <summary>
        /// Sets the anchors for the preset and places the rect at (offsetX, offsetY) from them.
        /// Along a stretched axis the size difference is cleared, so the rect fills its parent
        /// there.
        /// </summary>
        public static void SetAnchor(this RectTransform rect, AnchorPresets preset, int offsetX = 0, int offsetY = 0)
        {
            float minX, maxX, minY, maxY;
            switch (preset)
            {
                case AnchorPresets.TopLeft: minX = maxX = 0f; minY = maxY = 1f; break;
                case AnchorPresets.TopCenter: minX = maxX = 0.5f; minY = maxY = 1f; break;
                case AnchorPresets.TopRight: minX = maxX = 1f; minY = maxY = 1f; break;
                case AnchorPresets.MiddleLeft: minX = maxX = 0f; minY = maxY = 0.5f; break;
                case AnchorPresets.MiddleRight: minX = maxX = 1f; minY = maxY = 0.5f; break;
                case AnchorPresets.BottomLeft: minX = maxX = 0f; minY = maxY = 0f; break;
                case AnchorPresets.BottomCenter: minX = maxX = 0.5f; minY = maxY = 0f; break;
                case AnchorPresets.BottomRight: minX = maxX = 1f; minY = maxY = 0f; break;
                case AnchorPresets.VertStretchLeft: minX = maxX = 0f; minY = 0f; maxY = 1f; break;
                case AnchorPresets.VertStretchCenter: minX = maxX = 0.5f; minY = 0f; maxY = 1f; break;
                case AnchorPresets.VertStretchRight: minX = maxX = 1f; minY = 0f; maxY = 1f; break;
                case AnchorPresets.HorStretchTop: minX = 0f; maxX = 1f; minY = maxY = 1f; break;
                case AnchorPresets.HorStretchMiddle: minX = 0f; maxX = 1f; minY = maxY = 0.5f; break;
                case AnchorPresets.HorStretchBottom: minX = 0f; maxX = 1f; minY = maxY = 0f; break;
                case AnchorPresets.StretchAll: minX = 0f; maxX = 1f; minY = 0f; maxY = 1f; break;
                default: minX = maxX = 0.5f; minY = maxY = 0.5f; break;
            }

            rect.anchorMin = new Vector2(minX, minY);
            rect.anchorMax = new Vector2(maxX, maxY);
            Vector2 size = rect.sizeDelta;
            rect.sizeDelta = new Vector2(maxX > minX ? 0f : size.x, maxY > minY ? 0f : size.y);
            rect.anchoredPosition = new Vector2(offsetX, offsetY);
        }

        /// <summary>
        /// Puts the pivot and both anchors on the same normalized point, e.g. (0.5, 0.5) for the
        /// centre.
        /// </summary>
        public static void SetPivotAndAnchors(this RectTransform rect, Vector2 pivotAndAnchor)
        {
            rect.pivot = pivotAndAnchor;
            rect.anchorMin = pivotAndAnchor;
            rect.anchorMax = pivotAndAnchor;
        }

        /// <summary>
        /// The centre of from, expressed in to's local space relative to to's centre: the
        /// anchoredPosition that puts a centre-anchored child of to over from. With centerX the x is
        /// 0, the horizontal centre of to.
        /// </summary>
        public static Vector2 SwitchToRectTransform(this RectTransform from, RectTransform to, bool centerX = false)
        {
            Rect fromRect = from.rect;
            Vector3 world = from.TransformPoint(new Vector3(fromRect.x + fromRect.width / 2f, fromRect.y + fromRect.height / 2f, 0f));
            Vector3 local = to.InverseTransformPoint(world);
            Rect toRect = to.rect;
            float x = local.x - (toRect.x + toRect.width / 2f);
            float y = local.y - (toRect.y + toRect.height / 2f);
            return new Vector2(centerX ? 0f : x, y);
        }

        /// <summary>
        /// Gives target the current width and height of source.
        /// </summary>
        public static void CopySize(this RectTransform target, RectTransform source)
        {
            Rect sourceRect = source.rect;
            Vector2 size = new Vector2(sourceRect.width, sourceRect.height);
            Rect targetRect = target.rect;
            // With stretched anchors the parent's share is already in rect; only the rest is set.
            Vector2 parentShare = new Vector2(targetRect.width - target.sizeDelta.x, targetRect.height - target.sizeDelta.y);
            target.sizeDelta = size - parentShare;
        }

        /// <summary>
        /// Stretches the rect over its whole parent with no margins.
        /// </summary>
        public static void SetFillParent(this RectTransform rect)
        {
            rect.anchorMin = Vector2.zero;
            rect.anchorMax = Vector2.one;
            rect.sizeDelta = Vector2.zero;
            rect.anchoredPosition = Vector2.zero;
        }
    }
}
