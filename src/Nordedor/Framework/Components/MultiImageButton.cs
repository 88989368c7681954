/*
 * A Button that also swaps sprites on extra images as its state changes. On the first Pressed
 * transition it records each image's current sprite. Every Pressed transition applies
 * _PressedSwitchSprites by index, and any other state restores the recorded sprites, but only
 * after a press has happened. _PressedSwitchSprites needs at least as many entries as
 * _AditionalGraphics.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Nordedor.Framework.Components
{
    [System.Serializable]
    public class MultiImageButton : Button
    {
        public Image[] _AditionalGraphics;
        public Sprite[] _PressedSwitchSprites;
        /// <summary>
        /// Captured once at the first press. Sprites changed elsewhere afterwards are not
        /// recaptured.
        /// </summary>
        Sprite[] _baseSprites;
        /// <summary>
        /// Stays true until the first press. The restore branches check it because _baseSprites is
        /// unset before then.
        /// </summary>
        private bool _firstSwitch = true;
        /// <summary>
        /// Swaps extra images to pressed sprites on press, restoring the originals on any other
        /// state.
        /// </summary>
        protected override void DoStateTransition(Button.SelectionState state,bool instant)
        {
            // The base transition runs first for the button's own target graphic.
            base.DoStateTransition(state,instant);
            switch(state)
            {
                case Selectable.SelectionState.Normal:
                    if(_firstSwitch == false)
                    {
                        for(int i = 0; i < _AditionalGraphics.Length;i++)
                        {
                            _AditionalGraphics[i].sprite = _baseSprites[i];
                        }
                    }
                    break;
                case Selectable.SelectionState.Highlighted:
                    if (_firstSwitch == false)
                    {
                        for (int i = 0; i < _AditionalGraphics.Length; i++)
                        {
                            _AditionalGraphics[i].sprite = _baseSprites[i];
                        }
                    }
                    break;
                case Selectable.SelectionState.Pressed:
                    if(_firstSwitch == true)
                    {
                        // Allocated once, sized to the graphics count at the first press.
                        _baseSprites = new Sprite[_AditionalGraphics.Length];
                    }
                    for (int i = 0; i < _AditionalGraphics.Length; i++)
                    {
                        if(_firstSwitch)
                        {
                            _baseSprites[i] = _AditionalGraphics[i].sprite;
                        }
                        // _PressedSwitchSprites is indexed with the same i as the graphics.
                        _AditionalGraphics[i].sprite = _PressedSwitchSprites[i];
                    }
                    _firstSwitch = false;
                    break;
                default:
                    if (_firstSwitch == false)
                    {
                        for (int i = 0; i < _AditionalGraphics.Length; i++)
                        {
                            _AditionalGraphics[i].sprite = _baseSprites[i];
                        }
                    }
                    break;
            }
        }
    }
}
