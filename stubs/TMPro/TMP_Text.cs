// Stand-in for TextMesh Pro's TMP_Text, TextMeshProUGUI and TextMeshPro: the text and its size settings, kept as
// values; nothing is laid out or drawn.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        [SerializeField] protected string m_text = String.Empty;
        [SerializeField] protected float m_fontSizeMax = 72f;

        public virtual string text
        {
            get { return m_text; }
            set { m_text = value ?? String.Empty; }
        }

        public float fontSizeMax
        {
            get { return m_fontSizeMax; }
            set { m_fontSizeMax = value; }
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
