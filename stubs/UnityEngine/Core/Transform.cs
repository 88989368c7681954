// Stand-in for Unity's Transform and RectTransform.
// Every GameObject's transform IS a RectTransform instance (RectTransform : Transform), so
// GetComponent<RectTransform>() and casts to RectTransform always work, for UI and world objects alike.
// Positions, rotations and sizes are plain stored values: world position = parent's world position +
// local position scaled by the parent's lossy scale (rotation is not applied to positions); rotations are kept
// as Euler angles and add up along the parent chain (exact for the 2D z-rotations the game uses).
// The children keep sibling order; a root's siblings are the scene's roots (SceneRegistry.cs).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 localEuler;
        Vector3 localScl = new Vector3(1f, 1f, 1f);

        internal Transform()
        {
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this)
            {
                return;
            }
            for (Transform t = p; t != null; t = t.parentTransform)
            {
                if (t == this)
                {
                    CoreLog.Error("SetParent would make " + name + " its own ancestor");
                    return;
                }
            }
            Vector3 worldPos = position;
            Vector3 worldScale = lossyScale;
            Vector3 worldEuler = eulerAngles;
            bool wasActive = go.activeInHierarchy;

            Siblings().Remove(this);
            parentTransform = ReferenceEquals(p, null) || p.destroyed ? null : p;
            Siblings().Add(this);

            if (worldPositionStays)
            {
                position = worldPos;
                localEuler = worldEuler - ParentEuler();
                Vector3 ps = ParentScale();
                localScl = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
            }
            bool isActive = go.activeInHierarchy;
            if (wasActive && !isActive)
            {
                SceneRegistry.OnDeactivated(go);
            }
            else if (!wasActive && isActive)
            {
                SceneRegistry.OnActivated(go);
            }
        }

        // Parenting without keeping the world position and without messages (clones and prefab templates).
        internal void AttachSilently(Transform p)
        {
            Siblings().Remove(this);
            parentTransform = p;
            Siblings().Add(this);
        }

        internal List<Transform> Siblings()
        {
            return parentTransform != null ? parentTransform.children : SceneRegistry.RootsOf(go);
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= children.Count)
            {
                throw new ArgumentOutOfRangeException("index", "Transform child out of bounds");
            }
            return children[index];
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; t != null; t = t.parentTransform)
            {
                if (t == other)
                {
                    return true;
                }
            }
            return false;
        }

        // A path of child names separated by '/', inactive children included.
        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                if (part.Length == 0)
                {
                    continue;
                }
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        public int GetSiblingIndex()
        {
            return Siblings().IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            List<Transform> siblings = Siblings();
            siblings.Remove(this);
            if (index < 0)
            {
                index = 0;
            }
            if (index > siblings.Count)
            {
                index = siblings.Count;
            }
            siblings.Insert(index, this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        // ---- positions ----

        static float Div(float a, float b)
        {
            return b == 0f ? a : a / b;
        }

        Vector3 ParentScale()
        {
            return parentTransform == null ? new Vector3(1f, 1f, 1f) : parentTransform.lossyScale;
        }

        Vector3 ParentEuler()
        {
            return parentTransform == null ? Vector3.zero : parentTransform.eulerAngles;
        }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPos : parentTransform.TransformPoint(localPos); }
            set { localPos = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; }
        }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 ps = ParentScale();
                return new Vector3(ps.x * localScl.x, ps.y * localScl.y, ps.z * localScl.z);
            }
        }

        public Vector3 localEulerAngles
        {
            get { return localEuler; }
            set { localEuler = value; }
        }

        public Vector3 eulerAngles
        {
            // The stored angles are summed as they are, so -90 or 400 come back unchanged, while
            // Unity derives eulerAngles from the rotation and gives each angle in the range 0 to
            // 360.
            get { return ParentEuler() + localEuler; }
            set { localEuler = value - ParentEuler(); }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.Euler(localEuler.x, localEuler.y, localEuler.z); }
            set { localEuler = value.eulerAngles; }
        }

        public Quaternion rotation
        {
            get
            {
                Vector3 e = eulerAngles;
                return Quaternion.Euler(e.x, e.y, e.z);
            }
            set { eulerAngles = value.eulerAngles; }
        }

        public Vector3 forward
        {
            get { return rotation * new Vector3(0f, 0f, 1f); }
        }

        /// <summary>
        /// Unity rotates the scaled offset by the world rotation before adding the position, and
        /// this stub does not: under an unscaled parent at the origin that is turned 90 degrees
        /// about z, the local point (1,0,0) stays (1,0,0) here, where Unity gives about (0,1,0).
        /// </summary>
        public Vector3 TransformPoint(Vector3 local)
        {
            Vector3 s = lossyScale;
            Vector3 p = position;
            return new Vector3(p.x + local.x * s.x, p.y + local.y * s.y, p.z + local.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 world)
        {
            Vector3 s = lossyScale;
            Vector3 p = position;
            return new Vector3(Div(world.x - p.x, s.x), Div(world.y - p.y, s.y), Div(world.z - p.z, s.z));
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            // Adds the angles to the stored local Euler values; Unity composes quaternions in
            // local space, so the results match only when a single axis is turned, as with z-only
            // 2D rotation.
            localEuler = localEuler + new Vector3(xAngle, yAngle, zAngle);
        }

        // Copies the stored values onto a clone's transform (Cloner.cs).
        internal virtual void CopyValuesTo(Transform other)
        {
            other.localPos = localPos;
            other.localEuler = localEuler;
            other.localScl = localScl;
        }
    }

    public class RectTransform : Transform
    {
        Vector2 anchorMinValue = new Vector2(0.5f, 0.5f);
        Vector2 anchorMaxValue = new Vector2(0.5f, 0.5f);
        Vector2 pivotValue = new Vector2(0.5f, 0.5f);
        Vector2 sizeDeltaValue = new Vector2(100f, 100f);

        internal RectTransform()
        {
        }

        public Vector2 anchorMin
        {
            get { return anchorMinValue; }
            set { anchorMinValue = value; }
        }

        public Vector2 anchorMax
        {
            get { return anchorMaxValue; }
            set { anchorMaxValue = value; }
        }

        public Vector2 pivot
        {
            get { return pivotValue; }
            set { pivotValue = value; }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }

        // The anchored position is the local position's x and y.
        public Vector2 anchoredPosition
        {
            // In Unity, anchoredPosition and localPosition differ by the anchor reference point
            // inside the parent's rect, and they match only when that point lies on the parent's
            // pivot, as with the default centred anchors and pivots.
            get { return new Vector2(localPosition.x, localPosition.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }

        public Vector2 offsetMin
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x - sizeDeltaValue.x * pivotValue.x, a.y - sizeDeltaValue.y * pivotValue.y);
            }
            set
            {
                Vector2 current = offsetMin;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                sizeDeltaValue = new Vector2(sizeDeltaValue.x - dx, sizeDeltaValue.y - dy);
                Vector2 a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + dx * (1f - pivotValue.x), a.y + dy * (1f - pivotValue.y));
            }
        }

        public Vector2 offsetMax
        {
            get
            {
                Vector2 a = anchoredPosition;
                return new Vector2(a.x + sizeDeltaValue.x * (1f - pivotValue.x), a.y + sizeDeltaValue.y * (1f - pivotValue.y));
            }
            set
            {
                Vector2 current = offsetMax;
                float dx = value.x - current.x;
                float dy = value.y - current.y;
                sizeDeltaValue = new Vector2(sizeDeltaValue.x + dx, sizeDeltaValue.y + dy);
                Vector2 a = anchoredPosition;
                anchoredPosition = new Vector2(a.x + dx * pivotValue.x, a.y + dy * pivotValue.y);
            }
        }

        // Size = sizeDelta plus the parent's size times the anchors' spread; origin at the pivot.
        public Rect rect
        {
            get
            {
                float w = sizeDeltaValue.x;
                float h = sizeDeltaValue.y;
                RectTransform p = parentTransform as RectTransform;
                if (p != null)
                {
                    Rect pr = p.rect;
                    w += pr.width * (anchorMaxValue.x - anchorMinValue.x);
                    h += pr.height * (anchorMaxValue.y - anchorMinValue.y);
                }
                return new Rect(-pivotValue.x * w, -pivotValue.y * h, w, h);
            }
        }

        // Corners in world space: bottom-left, top-left, top-right, bottom-right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // A null array, or one with fewer than four elements, throws here, while Unity logs an
            // error and returns; through TransformPoint the corners also carry no rotation.
            Rect r = rect;
            fourCornersArray[0] = TransformPoint(new Vector3(r.x, r.y, 0f));
            fourCornersArray[1] = TransformPoint(new Vector3(r.x, r.y + r.height, 0f));
            fourCornersArray[2] = TransformPoint(new Vector3(r.x + r.width, r.y + r.height, 0f));
            fourCornersArray[3] = TransformPoint(new Vector3(r.x + r.width, r.y, 0f));
        }

        internal override void CopyValuesTo(Transform other)
        {
            base.CopyValuesTo(other);
            RectTransform o = other as RectTransform;
            if (o != null)
            {
                o.anchorMinValue = anchorMinValue;
                o.anchorMaxValue = anchorMaxValue;
                o.pivotValue = pivotValue;
                o.sizeDeltaValue = sizeDeltaValue;
            }
        }
    }
}
