/*
 * Shows a floating score label, "+N" in light green for a gain or "-N" in red for a loss, that
 * rises from where it was spawned. Update moves it and then checks how far it has drifted,
 * flagging it once far enough so the owner can drop it; Draw renders the text at the current
 * position.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace XboxGameTemplate
{
    class PlayerPoint
    {
        public bool isPointGained;
        public bool isDisabled;
        public int Point;
        float speed = 2;

        Vector2 Position, StartPosition;
        Color pointColor;
        String theScore;

        float scale = 1;

        /// <summary>
        /// The sign and color are fixed here by isPointGained, and point is printed after the
        /// prefix, so a gain of 5 shows "+5" and a loss of 2 shows "-2".
        /// </summary>
        public PlayerPoint(bool isPointGained, int point, Vector2 startPosition)
        {
            this.isPointGained = isPointGained;
            Point = point;

            StartPosition = startPosition;
            Position = startPosition;
            if (isPointGained)
            {
                pointColor = Color.LightGreen;
                theScore = "+" + Point;
            }
            else
            {
                pointColor = Color.Red;
                theScore = "-" + Point;
            }
        }

        public void Update(GameTime gameTime)
        {
            FloatPoint(gameTime);
            DisablePoint(gameTime);
        }

        private void DisablePoint(GameTime gameTime)
        {
            // Movement is per call, not per elapsed time. At 2 pixels per Update the distance
            // reaches 200 after 100 calls, which is not yet greater than 200, so isDisabled is
            // first set on the 101st call.
            if (Vector2.Distance(StartPosition, Position) > 200)
            {
                isDisabled = true;
            }
        }

        private void FloatPoint(GameTime gameTime)
        {
            MovePoint(gameTime);
        }

        private void MovePoint(GameTime gameTime)
        {
            Position.Y -= speed;
        }
        
        public void Draw(SpriteBatch spriteBatch)
        {
            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), theScore, Position, pointColor,
                0f, Vector2.Zero, scale, SpriteEffects.None, 0);
        }
    }
}
