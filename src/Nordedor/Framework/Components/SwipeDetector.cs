/*
 * Classifies a single press, drag and release, by touch or left mouse button, as an up, down, left
 * or right swipe. DetectSwipe is meant to be polled every frame. A press records the start
 * position in screen pixels, optionally only when it lands inside detectRectangle. The release on
 * a later frame computes the normalized drag, asks GetSwipe for its direction and clears the
 * stored vectors; every other frame returns Swipe.NotDetected.
 */
using Nordedor.Framework.Core.Logging;
using UnityEngine;

namespace Nordedor.Framework.Components
{
    public class SwipeDetector
    {

        /// <summary>
        /// Minimum size of the normalized drag's component along the swipe axis.
        /// </summary>
        public const float DETECT_TRESHOLD = 0.1f;

        private Vector2 firstPressPos;
        private Vector2 secondPressPos;
        private Vector2 currentSwipe;
        private bool m_touchStarted;

        public Swipe DetectSwipe(GameObject detectRectangle = null)
        {

            #region MOBILE
            // Only the first touch is read; if a touch ends a tracked swipe, the method returns
            // before the mouse block runs.
            if (Input.touches.Length > 0)
            {
                Touch t = Input.GetTouch(0);
                // A press outside detectRectangle is not recorded, so releasing it produces no
                // swipe.
                if (t.phase == TouchPhase.Began)
                {
                    //save began touch 2d point
                    if (detectRectangle == null)
                    {
                        m_touchStarted = true;
                        firstPressPos = new Vector2(t.position.x, t.position.y);
                    }
                    else
                        if (RectTransformUtility.RectangleContainsScreenPoint(detectRectangle.GetComponent<RectTransform>(), t.position, Camera.main))
                    {
                        firstPressPos = new Vector2(t.position.x, t.position.y);
                        m_touchStarted = true;
                    }

                }
                if (t.phase == TouchPhase.Ended)
                {
                    if (m_touchStarted)
                    {
                        //save ended touch 2d point
                        secondPressPos = new Vector2(t.position.x, t.position.y);
                        // Only the direction is kept after normalizing, so a drag of a few pixels
                        // classifies like a long one; a zero drag stays zero and yields
                        // NotDetected.
                        currentSwipe = new Vector3(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                        //normalize the 2d vector
                        currentSwipe.Normalize();
                        m_touchStarted = false;
                        var swipedir = GetSwipe();
                        ClearTouches();
                        return swipedir;
                    }
                }
            }
            #endregion
            #region PC


            // GetMouseButtonDown and GetMouseButtonUp are true only on the frame the button
            // changes, so DetectSwipe must be called every frame or presses are missed.
            if (Input.GetMouseButtonDown(0))
            {
                var pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                if (detectRectangle == null)
                {
                    m_touchStarted = true;
                    firstPressPos = pos;
                }
                else
                       if (RectTransformUtility.RectangleContainsScreenPoint(detectRectangle.GetComponent<RectTransform>(), pos, Camera.main))
                {
                    firstPressPos = pos;
                    m_touchStarted = true;
                    Log.Debug("FirstTouch " + pos);
            }
         }


            //Detects swipe after finger is released
            if (Input.GetMouseButtonUp(0))
            {
                if (m_touchStarted)
                {
                    secondPressPos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
                    Log.Debug("FirstTouch " + secondPressPos);

                    currentSwipe = new Vector2(secondPressPos.x - firstPressPos.x, secondPressPos.y - firstPressPos.y);
                    Log.Debug("Swipe " + currentSwipe);
            
                    //normalize the 2d vector
                    currentSwipe.Normalize();
                    m_touchStarted = false;

                    var swipedir = GetSwipe();
                    ClearTouches();
                    return swipedir;
                }
            }

            #endregion

            return Swipe.NotDetected;
        }

        /// <summary>
        /// Zeroes the stored positions and drag but leaves m_touchStarted unchanged, so a press in
        /// progress is not cancelled; afterwards GetSwipe returns NotDetected.
        /// </summary>
        public void ClearTouches()
        {
            firstPressPos   = Vector2.zero;
            secondPressPos  = Vector2.zero;
            currentSwipe    = Vector2.zero;
        }

        /// <summary>
        /// V pripade, ze je prsta uvolnene. Je zaregistrovana pozicia a tato metoda vrati
        /// Smer potiahnutie 
        /// Up/Down/Left/Right
        /// </summary>
        public Swipe GetSwipe()
        {

            // For a unit vector, Up or Down needs |x| under 0.5, within 30 degrees of vertical,
            // and Left or Right needs |y| under 0.3, about 17 degrees of horizontal; diagonals in
            // between return NotDetected. Example: a drag of (30,100) normalizes to about
            // (0.29,0.96) and is Up, while (100,100) gives (0.71,0.71) and fails every test.
            if (currentSwipe.y > DETECT_TRESHOLD)
            {
                //Swipe up
                if (currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
                {
                    return Swipe.Up;
                }
            }


            if (currentSwipe.y < -DETECT_TRESHOLD)
            {
                //Swipe down
                if (currentSwipe.x > -0.5f && currentSwipe.x < 0.5f)
                {
                    return Swipe.Down;
                }
            }


            if (currentSwipe.x < -DETECT_TRESHOLD)
            {
                //Swipe left
                if (currentSwipe.y > -0.3f && currentSwipe.y < 0.3f)
                {
                    return Swipe.Left;
                }
            }


            if (currentSwipe.x > DETECT_TRESHOLD)
            {
                //Swipe right
                if (currentSwipe.y > -0.3f && currentSwipe.y < 0.3f)
                {
                    return Swipe.Right;
                }
            }


            // Also reached when currentSwipe is zero, for example when GetSwipe is called after
            // DetectSwipe has cleared it.
            return Swipe.NotDetected;
        }

    }

}
