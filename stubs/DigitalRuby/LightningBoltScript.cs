// Stand-in for the Lightning Bolt asset's component (DigitalRuby.LightningBolt.LightningBoltScript):
// nothing is drawn; it keeps the bolt's two ends as LighningEffectPrefab sets them. Its enum
// LightningBoltAnimationMode is in src/DigitalRuby.
using UnityEngine;

namespace DigitalRuby.LightningBolt
{
    public class LightningBoltScript : MonoBehaviour
    {
        public GameObject StartObject;
        public Vector3 StartPosition;
        public GameObject EndObject;
        public Vector3 EndPosition;
    }
}
