/*
 * Provides 2D helpers in the XY plane: interpolation along a line or along a chain of waypoints,
 * conversion between angles and direction vectors, and zigzag paths built by pushing points on a
 * straight line sideways. Points made through _pointOnLine have z = 0.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Nordedor.Framework.Core.Helpers
{
    public class MathHelper
    {
        /// <summary>
        /// Gives the unclamped fraction of tCurrent between the two ends. For example, start 2, end
        /// 6 and current 3 give 0.25.
        /// </summary>
        public static float _getT(float tStart, float tEnd, float tCurrent)
        {
            return (tCurrent - tStart)/(tEnd - tStart);
        }

        /// <summary>
        /// Interpolates only x and y, and t is not clamped, so values outside 0 to 1 extrapolate.
        /// For example, A(0,0), B(10,4) and t 0.5 give (5,2).
        /// </summary>
        public static Vector3 _pointOnLine(Vector3 LinePointA, Vector3 LinePointB, float t)
        {
            Vector3 result = new Vector3();
            float dirX = LinePointB.x - LinePointA.x;
            float dirY = LinePointB.y - LinePointA.y;

            if (dirX == 0 && dirY == 0)
            {
                result.x = LinePointA.x;
                result.y = LinePointA.y;
            }
            else
            {
                result.x = LinePointA.x + t*dirX;
                result.y = LinePointA.y + t*dirY;
            }

            return result;
        }

        /// <summary>
        /// Gives every segment an equal share of t, whatever its length. For example, three
        /// waypoints and t 0.75 give index 1, interval 0.5 and local t 0.5, which is the midpoint
        /// of waypoints 1 and 2. When t lies strictly between 0 and 1, at least two waypoints are
        /// needed.
        /// </summary>
        public static Vector3 _pointOnLineMultiLine(List<Vector3> waypoints, float t)
        {
            int waypointsCount = waypoints.Count - 1;
            if (t >= 1.0f) return waypoints[waypointsCount];
            if (t <= 0.0f) return waypoints[0];

            int pointindex = (int) (waypointsCount*t);
            Vector3 sPoint = waypoints[pointindex];
            Vector3 ePoint = waypoints[pointindex + 1];

            float interval = 1f/waypointsCount;

            float fullDistance = t%interval;

            float fewT = _getT(0, interval, fullDistance);
            return _pointOnLine(sPoint, ePoint, fewT);
        }

        public static float AngleDirectionFromPosition(Vector3 start, Vector3 goal)
        {
            float dirX = (goal.x - start.x);
            float dirY = (goal.y - start.y);

            // Atan2 takes x first, so the angle in degrees is measured from +Y toward +X. Straight
            // up gives 0 and straight right gives 90.
            return Mathf.Atan2(dirX, dirY)*(180/Mathf.PI);
        }

        /// <summary>
        /// This is the inverse of AngleDirectionFromPosition, so 90 degrees gives (1, 0).
        /// </summary>
        public static Vector3 VectorFromAngle(float currentAngle)
        {
            return new Vector3(Mathf.Sin(currentAngle*(Mathf.PI/180.0f)),
                Mathf.Cos(currentAngle*(Mathf.PI/180.0f)));
        }

        public static Vector3 VectorDirectionFromPosition(Vector3 start, Vector3 goal)
        {
            float dirX = (goal.x - start.x);
            float dirY = (goal.y - start.y);
            float angleDir = Mathf.Atan2(dirX, dirY);

            return new Vector3(Mathf.Sin(angleDir), Mathf.Cos(angleDir));
        }

        /// <summary>
        /// Returns bouncesNumber + 2 points: start, goal, and between them points at
        /// i/(bouncesNumber + 1) along the line. Each of those is pushed sideways by bouncOffset,
        /// with sides alternating. Random.Range(0, 2) returns 0 or 1 and picks the first side.
        /// </summary>
        public static Vector3[] CurvePointsBetween(Vector3 start, Vector3 goal, float bouncOffset, int bouncesNumber)
        {
            var result = new Vector3[bouncesNumber + 2];
            result[0] = start;
            result[bouncesNumber + 1] = goal;

            var direction = (new Vector3(goal.x, goal.y) - new Vector3(start.x, start.y)).normalized;
            int rnd = Random.Range(0, 2);
            for (int i = 1; i <= bouncesNumber; i++)
            {
                var point = _pointOnLine(start, goal, (float) i/(bouncesNumber + 1));

                result[i] = point + PrepDirection((rnd + i)%2 == 0, direction)*bouncOffset;
            }

            return result;
        }

        /// <summary>
        /// Same as the float overload, except that each point's sideways distance is drawn
        /// separately between bouncOffset.x and bouncOffset.y.
        /// </summary>
        public static Vector3[] CurvePointsBetween(Vector3 start, Vector3 goal, Vector2 bouncOffset, int bouncesNumber)
        {
            var result = new Vector3[bouncesNumber + 2];
            result[0] = start;
            result[bouncesNumber + 1] = goal;


            var direction = (new Vector3(goal.x, goal.y) - new Vector3(start.x, start.y)).normalized;
            int rnd = Random.Range(0, 2);
            for (int i = 1; i <= bouncesNumber; i++)
            {
                var point = _pointOnLine(start, goal, (float) i/(bouncesNumber + 1));

                result[i] = point +
                            PrepDirection((rnd + i)%2 == 0, direction)*Random.Range(bouncOffset.x, bouncOffset.y);
            }

            return result;
        }

        /// <summary>
        /// Turns the direction 90 degrees: clockwise when negative is false, so (1,0) becomes
        /// (0,-1), and counterclockwise when it is true.
        /// </summary>
        private static Vector3 PrepDirection(bool negative, Vector3 direction)
        {
            if (!negative)
            {
                return new Vector3(direction.y, -direction.x);
            }

            return new Vector3(-direction.y, direction.x);
        }

        /// <summary>
        /// Both bounds are inclusive. When from is greater than to, the result is false.
        /// </summary>
        public static bool IsRange(int found, int from, int to)
        {
            if (found >= from && found <= to)
            {
                return true;
            }

            return false;
        }
    }
}
