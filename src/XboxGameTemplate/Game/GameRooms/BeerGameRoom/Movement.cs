/*
 * Moves Position a fixed step of accel units straight toward targetPosition. The heading that is
 * passed in is overwritten and never used.
 */
using System;
using Microsoft.Xna.Framework;

namespace XboxGameTemplate
{
    class Movement
    {
        public static void Move(Vector2 heading, Vector2 targetPosition, ref Vector2 Position, float accel)
        {
            heading = targetPosition - Position;
            heading.Normalize();

            Position += (heading * accel);
        }
    }
}
