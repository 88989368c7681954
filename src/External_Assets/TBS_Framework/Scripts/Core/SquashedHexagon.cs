/*
 * Hex cell drawn with UI images whose marking methods swap the filler sprite, filler color and
 * outline color. Destination and attack-position marks also spawn a marker from a prefab under the
 * cell, and only one marker is kept at a time because each spawn clears the previous one. UnMark
 * restores the outline color, clears the filler and restores the default sprite cached in Start.
 */
using Nordedor.Framework.Core.Extensions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public class SquashedHexagon : Hexagon
    {
        public Image Filler;

        public Image AttackPositionMarkerPrefab;
        public Nordedor.Framework.ScriptableAssets.IdBasedGraphic GridGraphics;
        public Nordedor.Framework.ScriptableAssets.IdBasedColor GridColors;
        public TextMeshPro DebugLabel;
        private Image Outline;
        private RectTransform rectTransform;
        private Image attackPosition;
        private Sprite deafultFill;
        private int defaultSort;
        /// <summary>
        /// Caches the outline image, rect and default fill sprite; UnMark relies on the cached
        /// fill.
        /// </summary>
        void Start()
        {
            Outline = GetComponent<Image>();
            rectTransform = GetComponent<RectTransform>();
            deafultFill = GridGraphics._Default;
        }

        public void Debug()
        {
            // Shows the offset and cube coordinates on the label for inspecting grid layout.
            DebugLabel.gameObject.Activate();
            DebugLabel.text = string.Format("Off [{0},{1}]\n Cub [{2},{3},{4}]", OffsetCoord.X(), OffsetCoord.Y(), CubeCoord.x, CubeCoord.y, CubeCoord.z);
        }

        //Returns the dimensions of the cell
        public override Vector3 GetCellDimensions()
        {
            // Fetched lazily because this can be called before Start has run.
            if (rectTransform == null)
            {
                rectTransform = GetComponent<RectTransform>();
            }

            // Size is scaled by local scale and shrunk 1%, e.g. a 100 x 86 rect at scale 1 gives
            // 99 x 85.14.
            return new Vector3(rectTransform.rect.size.x * rectTransform.localScale.x, rectTransform.rect.size.y * rectTransform.localScale.y) * 0.99f;
        }

        //Marks cell as reachable
        public override void MarkAsReachable()
        {
            Filler.sprite = GridGraphics.GetGraphic(GridGraphicsType.OutlineFill);
            SetFillerColor(GridColors.GetColor(GridColorType.Reachable));
        }

        //Marks cell as part of unit's path
        public override void MarkAsPath()
        {
            Filler.sprite = GridGraphics.GetGraphic(GridGraphicsType.OutlineFill);

            SetFillerColor(GridColors.GetColor(GridColorType.OnPath));
        }

        //Marks cell as destination for unit
        public override void MarkAsDestination()
        {
            // Clears first so repeated marking never leaves more than one marker on the cell.
            CellGraphicClear();
            CreateCellGraphic();
            attackPosition.sprite = GridGraphics.GetGraphic(GridGraphicsType.AttackIcon);
            attackPosition.color = GridColors.GetColor(GridColorType.AttackIcon);

            SetFillerColor(GridColors.GetColor(GridColorType.EndPath));
        }

        //Marks cell as part of the game field
        public override void MarkAsHighlighted()
        {
            Filler.sprite = GridGraphics.GetGraphic(GridGraphicsType.OutlineFill);
            SetFillerColor(Color.white);
        }

        public void MarkAsAttackingPosition(Cell target)
        {
            MarkAsHighlighted();
            CellGraphicClear();
            CreateCellGraphic();

            // The angle from this cell to the target comes from Atan2; a target straight above
            // gives 90 degrees, one to the right gives 0.
            Vector3 differenceVector = target.transform.position - transform.position;
            float rotationZ = Mathf.Atan2(differenceVector.y, differenceVector.x) * Mathf.Rad2Deg;
            // Rotating about the Z axis turns the marker to point at the target cell.
            attackPosition.transform.rotation = Quaternion.AngleAxis(rotationZ, Vector3.forward);
            attackPosition.color = GridColors.GetColor(GridColorType.AttackIcon);
            Filler.sprite = GridGraphics.GetGraphic(GridGraphicsType.AttackFill);
            SetOutlineColor(GridColors.GetColor(GridColorType.AttackPath));
        }

        private void CreateCellGraphic()
        {
            // Parented to the cell, then scale and position are reset so the marker sits centred
            // on it.
            attackPosition = Instantiate(AttackPositionMarkerPrefab, transform);
            attackPosition.transform.localScale = Vector3.one;
            attackPosition.transform.localPosition = Vector3.zero;
        }

        private void CellGraphicClear()
        {
            if (attackPosition != null)
            {
                Destroy(attackPosition.gameObject);
                attackPosition = null;
            }
        }

        //Resets cell back to its default look
        public override void UnMark()
        {
            SetOutlineColor(GridColors._Default);
            // A clear filler hides the fill while the outline stays visible.
            SetFillerColor(Color.clear);
            CellGraphicClear();
            Filler.sprite = deafultFill;
        }

        private void SetOutlineColor(Color color)
        {
            Outline.color = color;
        }

        private void SetFillerColor(Color color)
        {
            Filler.color = color;
        }
    }
}
