/*
 * Scrolls the main texture of the second material on a sibling LineRenderer at two units per
 * second, keeping the offset within -10 to 0.
 */
using UnityEngine;

namespace Assets.NordeDor.Unity.Framework.UI
{
    public class LightsaberEffect : MonoBehaviour
    {
        LineRenderer m_LineRenderer;
        private float m_textureoffset;

        // Use this for initialization
        void Start()
        {
            m_LineRenderer = GetComponent<LineRenderer>();
        }

        // Update is called once per frame
        void Update()
        {
            m_textureoffset -= Time.deltaTime * 2;
            if (m_textureoffset < -10f)
            {
                m_textureoffset += 10f;
            }
            // Writing through sharedMaterials changes the material asset, so every renderer using
            // it scrolls too.
            m_LineRenderer.sharedMaterials[1].SetTextureOffset("_MainTex", new Vector2(m_textureoffset, 0));
        }
    }
}
