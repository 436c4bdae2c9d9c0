using System;
using UnityEngine;

namespace Utilities.Event
{
    public static class Vector2Extensions
    {
        /// <summary>
        /// The vector turned a quarter turn, clockwise when clockwise is true: (-1, 0) gives (0, 1).
        /// </summary>
        public static Vector2 GetNormalVector(this Vector2 v, bool clockwise)
        {
            return clockwise ? new Vector2(v.y, -v.x) : new Vector2(-v.y, v.x);
        }

        /// <summary>
        /// Turns from toward to the short way round by at most angle degrees, keeping its length.
        /// </summary>
        public static Vector2 RotateTo(this Vector2 from, Vector2 to, float angle)
        {
            double delta = Math.Atan2(to.y, to.x) - Math.Atan2(from.y, from.x);
            if (delta > Math.PI) delta -= 2 * Math.PI;
            else if (delta < -Math.PI) delta += 2 * Math.PI;
            double maxDelta = angle * Math.PI / 180;
            if (Math.Abs(delta) > maxDelta) delta = Math.Sign(delta) * maxDelta;
            float cos = (float)Math.Cos(delta);
            float sin = (float)Math.Sin(delta);
            return new Vector2(from.x * cos - from.y * sin, from.x * sin + from.y * cos);
        }
    }
}
