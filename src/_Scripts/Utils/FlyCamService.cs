using _Scripts.UI;
using DG.Tweening;
using Nordedor.Framework.Core.Extensions;
using UnityEngine;

namespace _Scripts.Utils
{
    public class FlyCamService : MonoBehaviour
    {
        public Camera FlyCamera;
        public Camera MainCamera;
        public Animation CamAnimation;
        public ScreenEffect ScreenEffect;
        
        void Start () {
            AdjustFieldOfView();
        }

        /// <summary>
        /// Scales by width relative to 1920 px, e.g. 60 at 960 px wide gives 30, clamped to 40. It
        /// scales the value the camera had on the first call, so repeated calls give the same result.
        /// </summary>
        private void AdjustFieldOfView() {
            // The world scales dinamically, so the fyCamera needs adjustment depending on the field depth
            if (baseFieldOfView < 0) baseFieldOfView = FlyCamera.fieldOfView;
            var diff = (Screen.width / 1920f);
            FlyCamera.fieldOfView = Mathf.Clamp((baseFieldOfView * diff), 40, 60);
        }

        private float baseFieldOfView = -1f;

        System.Action flyFinished;
        
        /// <summary>
        /// The callback is stored before the animation plays; an animation event is expected to
        /// call FlyFinishedFinished.
        /// </summary>
        public void Run(System.Action flyFinished) {
            AdjustFieldOfView();
            FlyCamera.gameObject.Activate();
            MainCamera.gameObject.Deactivate();
            this.flyFinished = flyFinished;
            CamAnimation.Play();
        }

        public void Shake() {
            // Shakes only around the z axis, for 0.3 seconds.
            MainCamera.DOShakeRotation(.3f, new Vector3(0, 0, 5), 30, 130);
        }

        /// <summary>
        /// Fades the overlay to full brightness in 0.2 seconds to mask the camera switch.
        /// </summary>
        public void ColorFadeStart() {
            ScreenEffect.Image.SetColor(Color.white);
            DOTween.To(() => ScreenEffect.Image._Brightness,
                val => { ScreenEffect.Image.SetBrightness(val, true); }, 1,
                0.2f);
        }

        /// <summary>
        /// The callback runs before the cameras swap back, then the overlay fades out and its
        /// colour is reset once the fade finishes.
        /// </summary>
        public void FlyFinishedFinished() {
            flyFinished?.Invoke();
            FlyCamera.gameObject.Deactivate();
            MainCamera.gameObject.Activate();
            DOTween.To(() => ScreenEffect.Image._Brightness,
                val => { ScreenEffect.Image.SetBrightness(val, true); }, 0,
                0.3f).OnComplete(() => { ScreenEffect.Image.SetColor(new Color(0.56f, 0.11f, 0, 0)); });
        }
    }

}
