/*
 * Drives how a battle unit looks: tile tints, the selection pulse, the defending glow, player
 * colors and whether images catch pointer raycasts. Initialize has to run before the other
 * members, because it fetches the animator, reads the parent canvas and paints player-colored
 * graphics from PlayerNumber. The Mark methods tint the UnitTile images through SetColor, and
 * UnMark returns them to the player color. Pulse and Glow run as coroutines whose handles are
 * kept, so later selection changes or destruction can stop them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using _Scripts.Units;
using _Scripts.Units.Animation;
using _Scripts.Utils;
using Nordedor.Framework.ScriptableAssets;
using UnityEngine;
using UnityEngine.UI;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    /// <summary>
    /// Subclasses supply the unit data through GetUnit, which Initialize uses for the animator
    /// object and the height offset.
    /// </summary>
    public abstract class EffectsUnit : MonoBehaviour
    {
        public IdBasedColor PlayerColors;
        public Image[] UnitTile;
        public Image Selector;
        public Image TargetGraphic;
        public List<Image> PlayerGraphics;
        public List<ColoredObject> ColorizeGraphic;
        public List<RectTransform> HeightComponents;
        public List<Image> RaycastTargetted;
        public UnitAnimatorRepository Animators;
        
        [SerializeField]
        private Transform _unitGraphicRoot;
        /// <summary>
        /// Holds the handle of the running Pulse, so deselection and destruction can stop it.
        /// </summary>
        private Coroutine PulseCoroutine;
        /// <summary>
        /// Holds the handle of the running Glow. Glow sets it back to null when it ends on its own.
        /// </summary>
        private Coroutine ColorModification;
        public int PlayerNumber { get; set; }

        private int DefaultCanvasSort;
        private Canvas parentCanvas;
        private IUnitAnimator animator;

        public IUnitAnimator Animator { get => animator; }
        public Transform UnitGraphicRoot { get => _unitGraphicRoot; }

        public virtual void Initialize()
        {
            // The animator is looked up only once, so a later Initialize keeps the first one
            // found.
            if (animator == null)
            {
                animator = GetComponent<IUnitAnimator>();
            }

            // This is additive, so each call to Initialize moves the unit another -0.1 on z.
            transform.position += new Vector3(0, 0, -0.1f);
            UnColorize();
            // Requires a parent and a grandparent; the Canvas is read from the grandparent.
            parentCanvas = transform.parent.parent.GetComponent<Canvas>();
            
            ColorizeGraphic.ForEach(x=>x.Init());
            PlayerGraphics.ForEach(x=>x.color = PlayerColors.GetColor(PlayerNumber));
            var unit = GetUnit();
            animator.Initialize(Animators.GetObject(unit));
            // Each height component keeps its x and takes the unit's UnitHeight as its anchored y.
            HeightComponents.ForEach(x=> { x.anchoredPosition = new Vector2(x.anchoredPosition.x, unit.UnitHeight); });
            
        }

        private void OnEnable()
        {
            // Uses the animator that Initialize assigned.
            animator.SetRandomSeed();
        }

        public virtual void OnUnitDeselected()
        {
            // Unity's overloaded equality makes a destroyed component compare equal to null, so a
            // unit that is already destroyed returns here.
            if (this == null)
            {
                return;
            }
            if(transform != null)
            {
                if (PulseCoroutine != null)
                    StopCoroutine(PulseCoroutine);


            }
            // Only the first Image found among the children is reset to scale 1.
            GetComponentInChildren<Image>().transform.localScale = new Vector3(1f, 1f, 1f);
            UnMark();
        }

        public virtual void MarkAsDefending(MonoBehaviour other)
        {
            // StartCoroutine needs an active GameObject, so an inactive unit gets no glow.
            if (gameObject.activeSelf)
                ColorModification = StartCoroutine(Glow(new Color(1, 0, 0, 0.5f), 0.6f));
        }

        public virtual void MarkAsDestroyed()
        {
            if (PulseCoroutine != null)
                StopCoroutine(PulseCoroutine);

            if (ColorModification != null)
                StopCoroutine(ColorModification);
        }

        public void MarkAsPassed()
        {
            SetColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
        }

        /// <summary>
        /// Fades the tiles between transparent white and color over cooloutTime seconds, then
        /// restores the player color. The lerp factor is the remaining time. With 0.6 it starts at
        /// 0.6 of the way to color and falls to 0. With cooloutTime above 1, Lerp clamps the
        /// factor, so the full color holds until less than one second remains.
        /// </summary>
        private IEnumerator Glow(Color color, float cooloutTime)
        {
           
            float startTime = Time.time;
            while (startTime + cooloutTime > Time.time)
            {
                UnitTile.ToList().ForEach(x=>x.color=Color.Lerp(new Color(1, 1, 1, 0), color, startTime + cooloutTime - Time.time));
                yield return 0;
            }

            UnitTile.ToList().ForEach(x=>x.color = PlayerColors.GetColor(PlayerNumber));
            ColorModification = null;
        }

        /// <summary>
        /// Loops until it is stopped. UnitTile must not be empty, because the base scale is read
        /// with First and then applied to every tile. Traced with duration 1 and scaleFactor 0.9:
        /// the first half goes from 0.95 to 0.9 of base. The second half starts again at 0.95 and
        /// ends at 1.0, then waits breakTime.
        /// </summary>
        private IEnumerator Pulse(float breakTime, float duration, float scaleFactor)
        {
            IEnumerable<Transform> baseTRansom = UnitTile.Select(x => x.transform);
            Vector3 baseScale = UnitTile.First().transform.localScale;
            while (true)
            {
                float growingTime = Time.time;
                while (growingTime + duration / 2 > Time.time)
                {
                    baseTRansom.ToList().ForEach(x=>x.localScale = Vector3.Lerp(baseScale * scaleFactor, baseScale, growingTime + duration / 2 - Time.time));
                    yield return 0;
                }

                float shrinkingTime = Time.time;
                while (shrinkingTime + duration / 2 > Time.time)
                {
                    baseTRansom.ToList().ForEach(x=>x.localScale = Vector3.Lerp(baseScale, baseScale * scaleFactor, shrinkingTime + duration / 2 - Time.time));
                    yield return 0;
                }
                yield return new WaitForSeconds(breakTime);
            }
        }

        public virtual void MarkAsFriendly()
        {
            SetColor(new Color(0.26f, 1f, 0.20f, 0.5f));
            TargetGraphic.gameObject.SetActive(true);

        }

        public virtual void MarkAsReachableEnemy()
        {
            SetColor(new Color(1, 0.0f, 0.0f, 0.5f));
            TargetGraphic.gameObject.SetActive(true);

        }

        public virtual void MarkAsSelected()
        {

            if (gameObject.activeSelf)
            {
                // The arguments give half-cycles of 0.5 s with no pause between cycles.
                PulseCoroutine = StartCoroutine(Pulse(0f, 1, 0.9f));

                SetColor(new Color(1.0f, 1.0f, 1.0f, 0.6f));
                Selector.gameObject.SetActive(true);
            }
        }

        public virtual void MarkAsFinished()
        {
            SetColor(new Color(0.5f, 0.5f, 0.5f, 0.5f));
        }
        
        public virtual void UnMark()
        {
            // Going through SetColor also stops a glow that is still running.
            SetColor(PlayerColors.GetColor(PlayerNumber));

            Selector.gameObject.SetActive(false);
            TargetGraphic.gameObject.SetActive(false);
        }

        public void ColorizeUnit(Color color)
        {
            foreach (ColoredObject image in ColorizeGraphic)
            {
                image.SetColor(color);
            }
        }

        public void UnColorize()
        {
            foreach (ColoredObject image in ColorizeGraphic)
            {
                image.RestoreColor();
            }
        }

        /// <summary>
        /// Provides the template that Initialize reads for the animator lookup and UnitHeight.
        /// </summary>
        protected abstract IUnitTemplate GetUnit();

        /// <summary>
        /// raycastTarget decides whether these images receive UI pointer events.
        /// </summary>
        protected void MarkAsTarget()
        {
            RaycastTargetted.ForEach(x=>x.raycastTarget = true);
        }

        protected void UnMarkAsTarget()
        {
            RaycastTargetted.ForEach(x=>x.raycastTarget = false);
        }

        private void SetColor(Color color)
        {
            if (this == null)
            {
                return;
            }
            // A running Glow rewrites tile colors every frame and ends by restoring the player
            // color, so it is stopped before the new color is applied.
            if (ColorModification != null)
                StopCoroutine(ColorModification);

            UnitTile.ToList().ForEach(x=>x.color = color);
        }
    }
}
