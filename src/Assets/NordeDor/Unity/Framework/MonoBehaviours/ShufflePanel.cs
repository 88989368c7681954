/*
 * Animates a shuffle by swapping the local positions of random pairs of _ShuffleObjects, _Shuffles
 * times. Each swap moves both objects along curved DOTween paths over _AnimationTime seconds, and
 * the coroutine waits that long before the next swap. The optional callback runs after the last
 * wait.
 */
namespace Assets.NordeDor.Unity.Framework.MonoBehaviours {

    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using UnityEngine;
    using UnityEngine.UI;
    using DG.Tweening;
    using global::Nordedor.Framework.Core.EditorAtributes;
    using global::Nordedor.Framework.Core.Helpers;

    public class ShufflePanel : MonoBehaviour, IInspectable {
        public float _AnimationTime = .4f;
        public float _BounceScale = 10f;
        public int _Shuffles = 5;
        public Transform[] _ShuffleObjects;

        [ShowAsButton("","Shuffle")]
        public void Shuffle () {
            StartCoroutine ( ShuffleCourutine ());
        }

		public void Shuffle( Action finishedCallback) {
            StartCoroutine ( ShuffleCourutine (finishedCallback));
        }

        /// <summary>
        /// Needs at least two objects, because with one the integer Random.Range always returns 0
        /// and the loop choosing b never ends.
        /// </summary>
        IEnumerator ShuffleCourutine (Action finishedCallback = null) {
            for (int i = 0 ; i < _Shuffles; i++) {
                int a = UnityEngine.Random.Range ( 0, _ShuffleObjects.Length);
                int b = UnityEngine.Random.Range ( 0, _ShuffleObjects.Length);
                while ( a == b ) {
                    b = UnityEngine.Random.Range ( 0, _ShuffleObjects.Length);
                }
                Switch ( _ShuffleObjects[a], _ShuffleObjects[b]);	

                // Waiting the full animation time lets the next swap start from settled positions.
                yield return new WaitForSeconds ( _AnimationTime);
            }
            if ( finishedCallback != null) {
                finishedCallback ();
            }
        }

        /// <summary>
        /// Both positions are read before any tween starts, so each object heads to the other's
        /// starting point. The curve offset is -10 times _BounceScale, which is -100 with the
        /// default.
        /// </summary>
        void Switch (Transform from , Transform to) {
            Vector3 fromPos = from.localPosition;
            Vector3 toPos = to.localPosition;

            var mySequence = DOTween.Sequence();
            mySequence.Append(from.DOLocalPath(MathHelper.CurvePointsBetween(from.localPosition, toPos, -10 * _BounceScale, 1),  _AnimationTime, PathType.CatmullRom)).
                Join(to.DOLocalPath(MathHelper.CurvePointsBetween(to.localPosition, fromPos, -10 * _BounceScale, 1), _AnimationTime, PathType.CatmullRom)).Play();
        }
    }
    
}
