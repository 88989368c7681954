/*
 * Base for a UI Image that a subclass positions through MoveGraphic, while sprite, fade and random
 * sprite sets go both to _Graphic and to every Image found by GetComponentsInChildren. Start must
 * run first, since it fills _Graphic when it was left unassigned.
 */
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Nordedor.Framework.Scrolling
{
    [RequireComponent(typeof(Image))]
    public abstract class MoveableGraphic : MonoBehaviour
    {
        //Internal Data
        public Image _Graphic;
        private Image[] m_children;

        //Abstract
        public abstract void MoveGraphic(Vector2 moveInterval, float speed = 1f, float shift = 0f);

        //Properties
        public Sprite sprite
        {
            get
            {
                return _Graphic.sprite;
            }
            set
            {
                _Graphic.sprite = value;
                GetComponentsInChildren<Image>().ToList().ForEach(x => x.sprite = value);
            }
        }

        //Public Methods
        public void DOFade(float value, float time)
        {
            _Graphic.DOFade(value, time);
            GetComponentsInChildren<Image>().ToList().ForEach(x => x.DOFade(value, time));
        }

        protected void Start()
        {
            // RequireComponent guarantees an Image on this object, so the fallback always finds
            // one.
            if (_Graphic == null)
                _Graphic = GetComponent<Image>();
        }

        public void SetSprites(UnityComponents.Utils.SpriteArray array)
        {
            // Random.Range with ints excludes the upper bound, and each Image draws its own index,
            // so children may show different sprites.
            _Graphic.sprite = array[UnityEngine.Random.Range(0, array._Values.Length)];
            GetComponentsInChildren<Image>().ToList().ForEach(x => x.sprite = array[UnityEngine.Random.Range(0, array._Values.Length)]);
        }
    }
}
