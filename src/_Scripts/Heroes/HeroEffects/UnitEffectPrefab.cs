using Nordedor.Framework.Components.Panels;
using Nordedor.Framework.Core.ObjectPooling;
using UnityEngine;
using UnityEngine.UI;

namespace _Scripts.Heroes.HeroEffects
{
    /// <summary>
    /// A pooled visual effect shown on a unit or the grid. Callers wait WaitTime before going on;
    /// the effect lives Lenght seconds (or WaitTime if longer) from being enabled and then
    /// finishes, which returns it to the effects pool.
    /// </summary>
    public class UnitEffectPrefab : MonoBehaviour, IIdentificable
    {
        [SerializeField]
        private float waitTime = 0.5f;

        /// <summary>
        /// Seconds the effect plays.
        /// </summary>
        public float Lenght = 1f;

        /// <summary>
        /// Shows the sprite given by SetSprite (an ability's icon), when set.
        /// </summary>
        public Image Icon;

        public int Id { get; set; }

        /// <summary>
        /// Seconds a caller waits for the effect before going on.
        /// </summary>
        public virtual float WaitTime => waitTime;

        protected float liveTime;
        private float elapsed;
        private bool finished;

        public void SetSprite(Sprite sprite)
        {
            if (Icon != null)
            {
                Icon.sprite = sprite;
            }
        }

        /// <summary>
        /// Back to the state of a fresh instance; the pools call it when taking an instance back.
        /// </summary>
        public virtual void Reset()
        {
            elapsed = 0f;
            liveTime = Lenght;
            finished = false;
        }

        /// <summary>
        /// Ends the effect and returns it to the pool it came from.
        /// </summary>
        public virtual void Finish()
        {
            finished = true;
            if (PrefabPool<UnitEffectPrefab>.Instance != null)
            {
                PrefabPool<UnitEffectPrefab>.Instance.Release(this);
            }
            else if (EffectsPool.Instance != null)
            {
                EffectsPool.Instance.Release(this);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Called when the effect is switched off before it finished (its parent was hidden or
        /// destroyed).
        /// </summary>
        protected virtual void WhenDisabled()
        {
        }

        protected virtual void OnEnable()
        {
            elapsed = 0f;
            liveTime = Lenght;
            finished = false;
        }

        protected virtual void Update()
        {
            if (finished)
            {
                return;
            }
            elapsed += Time.deltaTime;
            if (elapsed >= Mathf.Max(liveTime, WaitTime))
            {
                Finish();
            }
        }

        protected virtual void OnDisable()
        {
            if (finished)
            {
                return;
            }
            finished = true;
            WhenDisabled();
        }
    }
}
