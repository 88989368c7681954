/*
 * Plays an array of sprites as a frame animation on the object's Image, advancing a fractional
 * frame position by frame rate times delta time on each tick. The Goto methods set the play state
 * and position, and OnEnable restarts from _StartFrame, where a negative value means a random
 * frame. Update2 swaps sprites and reapplies a DynamicMaterial's material when the frame index
 * changes. A non-looping run stops on its last frame and can then clear the sprite or deactivate
 * the object.
 */
using Nordedor.Framework.Core.Utilities;
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components.DORDELIX
{
    [ExecuteInEditMode]
    [AddComponentMenu("SpriteSheet")]
    public class SpriteSheet : UpdateInEditor
    {
        public int _Fps = 30;
        public bool _Loop = true;

        private int m_lastIndex = -1;
        /// <summary>
        /// Built lazily by Init from the Image on this object, so an Image component is required.
        /// </summary>
        private RendererWrapper m_spriteRenderer;

        public Sprite[] m_Sprites;
        public bool _EndFrameDisable;
        public bool _EndFrameSetActiveFalse;
        public int _StartFrame;

        public bool _ReplayOnEnable;

        private DynamicMaterial m_DynamicMaterial;

        /// <summary>
        /// Position counted in frames, not seconds; its integer part is the index shown.
        /// </summary>
        private float m_CurrentTime;
        private bool m_Completed;
        public bool _IsPlaying;
        /// <summary>
        /// Set when a non-looping run ends on the last frame. Update2 uses it to restart playback
        /// if the shown sprite is changed elsewhere.
        /// </summary>
        private bool m_Filled;

        private void Start()
        {
            Init();
        }

        private void Init()
        {
            if (m_spriteRenderer == null)
            {
                m_spriteRenderer = new RendererWrapper();
                m_spriteRenderer.SetGameObject(gameObject.GetComponent<Image>().gameObject);
                m_DynamicMaterial = GetComponent<DynamicMaterial>();
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // OnEnable can run before Start, so the Goto methods call Init themselves.
            if (!m_Completed) SetFrame();
            if (_ReplayOnEnable)
            {
                // Random.Range with ints excludes its upper bound, so the random frame is always a
                // valid index.
                int frame = _StartFrame < 0 ? Random.Range(0, m_Sprites.Length) : _StartFrame;
                m_spriteRenderer.SetSprite(m_Sprites[frame]);
                GotoAndPlay(frame);
            }
        }


        private void SetFrame()
        {
            if (_IsPlaying)
            {
                if (_StartFrame < 0) GotoAndPlayRandom();
                else GotoAndPlay(_StartFrame);
            }
            else
            {
                if (_StartFrame < 0) GotoAndStopRandom();
                else GotoAndStop(_StartFrame);
            }
        }

        public void GotoAndPlay(int frame)
        {
            Init();
            m_Completed = false;
            _IsPlaying = true;
            m_Filled = false;
            // Only the position and flags change here; the sprite updates on the next Update2.
            m_CurrentTime = frame;
        }
        
        public void GotoLast()
        {
            Init();
            m_Completed = true;
            _IsPlaying = false;
            m_Filled = true;
            m_CurrentTime = m_Sprites.Length - 1;
            m_spriteRenderer.SetSprite(m_Sprites[m_Sprites.Length - 1]);
        }

        public void GotoAndPlayRandom()
        {
            GotoAndPlay(Random.Range(0, m_Sprites.Length));
        }

        public void GotoAndStop(int frame)
        {
            Init();
            m_Completed = false;
            _IsPlaying = false;
            m_CurrentTime = frame;
            if (m_spriteRenderer != null) m_spriteRenderer.SetSprite(m_Sprites[(int) m_CurrentTime]);
        }

        public void GotoAndStopRandom()
        {
            GotoAndStop(Random.Range(0, m_Sprites.Length));
        }

        protected override void Update2()
        {
            if (m_Filled && m_spriteRenderer.GetSprite() != m_Sprites[m_Sprites.Length - 1])
            {
                GotoAndPlay(0);
            }

            if (m_Completed || m_spriteRenderer == null || m_Sprites == null || m_Sprites.Length == 0) return;
            if (!_IsPlaying)
            {
                // While stopped, the current frame is rewritten every tick.
                m_spriteRenderer.SetSprite(m_Sprites[(int) m_CurrentTime]);
                return;
            }

            // With _Fps 30, a 0.016 s tick adds 0.48 frames, so the index steps about every second
            // tick.
            m_CurrentTime += GetDeltaTime() * _Fps;
            int currentIndexAnim = (int) m_CurrentTime;

            if (_Loop)
            {
                if (currentIndexAnim > m_Sprites.Length - 1)
                {
                    // Wrapping resets to exactly 0 and drops any fractional overshoot.
                    m_CurrentTime = 0;
                    currentIndexAnim = 0;
                }
            }
            else
            {
                if (currentIndexAnim >= m_Sprites.Length)
                {
                    currentIndexAnim = m_Sprites.Length - 1;
                    m_Completed = true;
                    m_Filled = true;
                    if (_EndFrameSetActiveFalse) gameObject.SetActive(false);
                    if (_EndFrameDisable)
                    {
                        // Clearing m_Filled keeps the restart check above from firing on the null
                        // sprite.
                        m_spriteRenderer.SetSprite(null);
                        m_Filled = false;
                        return;
                    }
                }
            }

            // m_lastIndex skips the sprite and material writes while the index is unchanged.
            if (m_lastIndex != currentIndexAnim)
            {
                m_spriteRenderer.SetSprite(m_Sprites[currentIndexAnim]);
                if (m_DynamicMaterial != null && m_DynamicMaterial.isActiveAndEnabled)
                    m_spriteRenderer.SetMaterial(m_DynamicMaterial.GetMaterial());
                m_lastIndex = currentIndexAnim;
            }
        }
    }
}
