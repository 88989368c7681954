/*
 * Reveals star sprites one at a time and keeps each pulsing. Everything is counted in update
 * frames except the initial _StartDelay. Start and OnEnable call Show, and both Show and Hide call
 * Reset, which disables every sprite and rebuilds the per-star timers. Each tick may reveal the
 * next star, then eases revealed stars' alpha toward 1, then advances every star's pulse timer.
 */
using UnityEngine;

namespace Nordedor.Framework.Components.DORDELIX
{
    public class StarAnimation : MonoBehaviour
    {
        public SpriteRenderer[] sprites;
        private SpriteRenderer[] spritesToAnimate;
        private DelayTime[] delayTimes;

        public int speed = 5;

        private int m_currentSpeed;
        private int m_currentIndex;

        private bool m_show;
        public float _DefaultScale = 1;
        public float _OffsetScale = .25f;

        public float _StartDelay;
        private float m_CurrentDelay;

        private void Start()
        {
            Show();
        }

        private void OnEnable()
        {
            Show();
        }

        public void Show()
        {
            m_CurrentDelay = _StartDelay;
            m_show = true;
            m_currentSpeed = 0;
            m_currentIndex = 0;
            Reset();
        }

        public void Hide()
        {
            m_show = false;
            Reset();
        }

        void Reset()
        {
            // Each star gets a 20-frame pulse, a first wait of 30 + 10·i frames (star 2 waits 50),
            // and 100 frames between later pulses.
            spritesToAnimate = new SpriteRenderer[this.sprites.Length];
            delayTimes = new DelayTime[this.sprites.Length];
            for (int i = 0; i < this.sprites.Length; i++)
            {
                SpriteRenderer sprite = this.sprites[i];
                sprite.enabled = false;
                spritesToAnimate[i] = null;

                delayTimes[i] = new DelayTime();
                delayTimes[i].spriteRenderer = sprite;
                delayTimes[i].time = 20;
                delayTimes[i].currentTime = 0;
                delayTimes[i].currentDelay = 30 + i * 10;
                delayTimes[i].delay = 100;
            }
        }

        private void Update()
        {
            this.m_CurrentDelay -= Time.deltaTime;
            if (!m_show || m_CurrentDelay >= 0) return;

            // The counter runs from 0 to speed, so a new star appears every speed + 1 ticks, which
            // is 6 with the default.
            if ((m_currentIndex < sprites.Length) && (m_currentSpeed == speed))
            {
                sprites[m_currentIndex].enabled = true;

                foreach (Material material in sprites[m_currentIndex].materials)
                {
                    // Alpha starts above 1 so the easing has room to fall. Renderer.materials
                    // gives per-renderer instances, so stars do not share color.
                    material.color = new Color(1, 1, 1, 2.5F);
                }

                spritesToAnimate[m_currentIndex] = sprites[m_currentIndex];
                m_currentIndex = m_currentIndex + 1;
                m_currentSpeed = 0;
            }
            else
            {
                m_currentSpeed = m_currentSpeed + 1;
            }

            for (int i = 0; i < spritesToAnimate.Length; i++)
            {
                SpriteRenderer sprite = spritesToAnimate[i];
                if (sprite == null) continue;
                foreach (Material material in sprite.materials)
                {
                    float a = material.color.a;
                    // Halves the gap to 1 each tick: 2.5, 1.75, 1.375 and so on.
                    a += (1.0f - a) / 2;
                    material.color = new Color(1, 1, 1, a);
                }
            }

            for (int i = 0; i < delayTimes.Length; i++)
            {
                DelayTime delayTime = delayTimes[i];

                if (delayTime == null) continue;

                if (delayTime.currentDelay > 0)
                {
                    delayTime.currentDelay -= 1;
                    continue;
                }

                // At currentTime 10 of 20, f1 is 0.5 and the sine is about 1, so with the defaults
                // the scale is 1.25 and the alpha is about 2.
                var f1 = (float) delayTime.currentTime / delayTime.time;

                // After the last pulse frame the timer rewinds and waits delay frames. This runs
                // on every star, including ones not yet enabled.
                if (delayTime.currentTime == delayTime.time)
                {
                    delayTime.currentTime = 0;
                    delayTime.currentDelay = delayTime.delay;
                }

                float sin = Mathf.Sin(f1 * 3.14F);
                delayTime.spriteRenderer.transform.localScale =
                    new Vector3(_DefaultScale + sin * _OffsetScale, _DefaultScale + sin * _OffsetScale);
                // This runs after the easing loop, so during a pulse this alpha replaces the eased
                // one.
                foreach (Material material in delayTime.spriteRenderer.materials)
                {
                    material.color = new Color(1, 1, 1, 1 + sin);
                }

                delayTime.currentTime++;
            }
        }
    }

    /// <summary>
    /// Pulse timer for one star, with every count in frames.
    /// </summary>
    class DelayTime
    {
        public int delay;
        public int currentDelay;
        public int time;
        public int currentTime;
        public SpriteRenderer spriteRenderer;
    }
}
