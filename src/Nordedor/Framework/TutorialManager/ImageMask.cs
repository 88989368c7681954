/*
 * Holds an image, an optional replacement sprite and a scale that defaults to 1 on every axis.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.TutorialManager
{
    public class ImageMask
    {
        public Image Image;
        public Sprite OvverideSprite;
        public Vector3 Scale = new Vector3 (1,1,1);        
    }
}
