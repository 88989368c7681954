/*
 * Gives a particle system's renderer a shared material chosen by texture, colorize flag and
 * additive flag, and can destroy the object once the particles finish. Materials are cached per
 * texture in the static DICTONARY, with one MaterialStorage slot for each combination of the two
 * flags. Systems with the same texture and flags therefore share one material. OnEnable
 * initializes and refreshes, OnDisable clears the renderer's shared material, and Update handles
 * auto-destroy. ExecuteInEditMode makes these callbacks run in the editor as well.
 */
using System.Collections.Generic;
using UnityEngine;

using Nordedor.Framework.Core;

namespace Nordedor.Framework.Core.Particles
{
    [RequireComponent(typeof(ParticleSystem))]
    [ExecuteInEditMode]
    public class ParticleSystemAdvanced : MonoBehaviour
    {
        public bool
               _AutoDestroy = true,
               _Colorize = true;

        /// <summary>
        /// Keyed by texture reference and shared by every instance. Nothing shown here removes
        /// entries.
        /// </summary>
        public static Dictionary<Texture2D, MaterialStorage> DICTONARY = new Dictionary<Texture2D, MaterialStorage>();

        private ParticleSystem m_ParticleSystem;

        public bool _BlendModeAdd;
        public Texture2D _Texture;

        private Color? m_Inicialized;

        void OnEnable()
        {
            Init();
            Refresh();
        }

        public void Init()
        {
            if (m_Inicialized == null)
            {
                m_Inicialized = new Color();
            }

            m_ParticleSystem = GetComponent<ParticleSystem>();
        }

        void OnDisable()
        {
            GetComponent<Renderer>().sharedMaterial = null;
        }

        void OnDestroy()
        {
            m_Inicialized = null;
        }

        public void Refresh()
        {
            // Without a texture, the renderer's material is left unchanged.
            if (_Texture != null)
            {
                if (!DICTONARY.ContainsKey(_Texture))
                {
                    DICTONARY[_Texture] = new MaterialStorage();
                }

                MaterialStorage storage = DICTONARY[_Texture];

                Material m;

                if (_Colorize)
                {
                    if (_BlendModeAdd)
                    {
                        if (storage._ColorizeAdd == null)
                        {
                            m = new Material(Shader.Find("ts/fast/ColorizeBasic"));
                            m.SetTexture("_MainTex", _Texture);
                            m.SetInt("MySrcMode", 5);
                            m.SetInt("MyDstMode", 1);
                            storage._ColorizeAdd = m;
                        }

                        m = storage._ColorizeAdd;
                    }
                    else
                    {
                        if (storage._ColorizeNormal == null)
                        {
                            m = new Material(Shader.Find("ts/fast/ColorizeBasic"));
                            m.SetTexture("_MainTex", _Texture);
                            storage._ColorizeNormal = m;
                        }

                        m = storage._ColorizeNormal;
                    }
                }
                else
                {
                    if (_BlendModeAdd)
                    {
                        if (storage._Add == null)
                        {
                            m = new Material(Shader.Find("ts/fast/SpriteAdd"));
                            m.SetTexture("_MainTex", _Texture);
                            storage._Add = m;
                        }

                        m = storage._Add;
                    }
                    else
                    {
                        if (storage._Normal == null)
                        {
                            m = new Material(Shader.Find("ts/fast/SpriteAlpha"));
                            m.SetTexture("_MainTex", _Texture);
                            storage._Normal = m;
                        }

                        m = storage._Normal;
                    }
                }

                // Assigning sharedMaterial makes the renderer use the cached material itself, so
                // any later change to it affects every system that shares it.
                GetComponent<Renderer>().sharedMaterial = m;

            }

        }

        public void Update()
        {
            // m_ParticleSystem is set by Init, which OnEnable calls before any Update can run.
            if (_AutoDestroy && !m_ParticleSystem.IsAlive())
            {
                Object.Destroy(gameObject);
            }

        }
    }

    /// <summary>
    /// Holds up to four materials for one texture, each created the first time Refresh needs it.
    /// </summary>
    public class MaterialStorage
    {
        public Material _Normal;
        public Material _Add;

        public Material _ColorizeAdd;
        public Material _ColorizeNormal;
    }
}
