/*
 * Serializable pairing of an Obstacle asset with a sprite, so it can be edited in the inspector.
 */
using UnityEngine;

namespace External_Assets.TBS_Framework.Scripts.Core
{
    [System.Serializable]
    public class ObstacleWithGraphic
    {
        public Obstacle Obstacle;
        public Sprite Graphic;
    } 
}
