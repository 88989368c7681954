/*
 * Scene component holding the UI Image of a placed obstacle.
 */
using UnityEngine;
using UnityEngine.UI;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    public class ObstaclePrefab : MonoBehaviour
    {
        public Image Image;
    }
}
