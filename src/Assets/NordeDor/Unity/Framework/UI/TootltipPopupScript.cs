/*
 * Plays a one-shot tooltip popup as a DOTween sequence, then destroys it. Awake hides the object.
 * Callers can chain SetTarget and SetTime before ShowTooltip, which fills in the caption and body,
 * optionally mirrors the panel, and runs the sequence: activate, grow slightly past the size and
 * settle, reveal the texts, wait, hide them, swell, shrink to 43 by 43, and destroy.
 */
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;
using UnityEngine.UI;

namespace Assets.NordeDor.Unity.Framework.UI
{
    public class TootltipPopupScript : MonoBehaviour
    {
        private float m_delay = 4.5f;

        public Text _TootltipCaption;
        public Text _TooltipText;
        private RectTransform m_rectTransform;

        private void Awake()
        {
            m_rectTransform =  GetComponent<RectTransform>();
            gameObject.Deactivate();
        }

        public TootltipPopupScript SetTarget(Transform target)
        {
            this.transform.position = target.position;
            return this;
        }

        /// <summary>
        /// Must be called before ShowTooltip, because the wait is fixed when the sequence is built.
        /// </summary>
        public TootltipPopupScript SetTime(float delay)
        {
            m_delay = delay;
            return this;
        }

        public void ShowTooltip(string caption, string text, Vector2 size, bool flip = false)
        {
            _TootltipCaption.text = caption;
            _TooltipText.text = text;
            // Fetched here as well in case Awake has not run yet.
            m_rectTransform = m_rectTransform ??  GetComponent<RectTransform>();
            var seq = DOTween.Sequence();

            // Flipping turns the panel 180 degrees about Y and counter-rotates both texts so they
            // still read forwards.
            if (flip)
            {
                m_rectTransform.localEulerAngles = new Vector3(0, 180, 0);
                _TootltipCaption.transform.localEulerAngles = new Vector3(0, -180, 0);
                _TooltipText.transform.localEulerAngles = new Vector3(0, -180, 0);
            }
            else
            {
                m_rectTransform.localEulerAngles = new Vector3(0, 0, 0);
                _TootltipCaption.transform.localEulerAngles = new Vector3(0, 0, 0);
                _TooltipText.transform.localEulerAngles = new Vector3(0, 0, 0);
            }

            // The run lasts 2.8 seconds of tweens plus the delay, so 7.3 seconds with the default
            // 4.5.
            seq.AppendCallback(() =>
            {
                gameObject.Activate();
            }).Append(m_rectTransform.DOSizeDelta(size + new Vector2(5, 5),1))
              .Append(m_rectTransform.DOSizeDelta(size ,0.4f)).AppendCallback(()=>
              {
                  _TootltipCaption.gameObject.Activate();
                  _TooltipText.gameObject.Activate();

              }).AppendInterval(m_delay).AppendCallback(()=>
              {
                  _TootltipCaption.gameObject.Deactivate();
                  _TooltipText.gameObject.Deactivate();
              }).Append(m_rectTransform.DOSizeDelta(size + new Vector2(5, 5), 0.4f)).Append(m_rectTransform.DOSizeDelta(new Vector2(43, 43), 1)).AppendCallback(()=>
              {
                  if(gameObject!=null)
                    Destroy(gameObject);
              });
        }

        void Update()
        {
        }
    }
}
