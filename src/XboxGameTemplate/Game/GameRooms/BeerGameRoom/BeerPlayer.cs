/*
 * Models the player inside one beer lane. It loads a stand sprite by player number, places itself
 * at the lane's right edge, and reads its gamepad and the keyboard each frame. It keeps a score,
 * and each change to the score spawns a floating PlayerPoint marker. MiniBeerRoom drives it and
 * copies newGP/newKB into oldGP/oldKB after each frame, which gives the press detection used for
 * movement.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XboxGameTemplate
{
    class BeerPlayer : APlayer
    {
        public GamePadState newGP;
        public GamePadState oldGP;

        public KeyboardState newKB;
        public KeyboardState oldKB;

        public Rectangle playerRect;

        List<PlayerPoint> PointList;

        Texture2D StandSpriteSheet;
        Texture2D PourSpriteSheet;
        Texture2D WinSpriteSheet;
        Texture2D LoseSpriteSheet;

        Texture2D CurrentSpriteSheet;

        public static int HudSpacing = 300;

        public BeerPlayer(PlayerIndex padIndex, Rectangle bounds, int number)
        {
            // This must run before Position is set, because the position uses the sprite's size. X
            // puts the sprite's right edge 20 px past the lane edge, and Y centres the sprite on
            // the lane top, which is the first keg row.
            GetSprite(number);
            Position = new Vector2(bounds.Right-CurrentSpriteSheet.Width+20, bounds.Y-CurrentSpriteSheet.Height/2);
            playerRect = GameAssets.GetRectangleFromSprite(CurrentSpriteSheet, Position);

            PointList = new List<PlayerPoint>();

            PadIndex = padIndex;
            playerNumb = number;

            // Player n's HUD starts (n-1)*300 px right of DefaultHudStartPosition and 50 px lower
            // than it, so player 3's HUD is 600 px over.
            HudStartPosition = new Vector2(DefaultHudStartPosition.X + ((playerNumb - 1) * HudSpacing), DefaultHudStartPosition.Y + 50);
        }


        void GetSprite(int characterSelect)
        {
            StandSpriteSheet = GameAssets.LoadSprite("BeerGame/Player/stand"+ characterSelect);
            CurrentSpriteSheet = StandSpriteSheet;
        }

        public override void Update(GameTime gameTime)
        {
            newGP = GamePad.GetState(PadIndex);
            newKB = Keyboard.GetState();

            playerRect = GameAssets.GetRectangleFromSprite(CurrentSpriteSheet, Position);

            UpdatePoints(gameTime);
            base.Update(gameTime);
        }

        public void UpdatePoints(GameTime gameTime)
        {
            // Disabled markers are removed first. The i-- keeps the index on the element that slid
            // into the removed slot.
            for (int i = 0; i < PointList.Count; i++)
            {
                if (PointList[i].isDisabled)
                    PointList.RemoveAt(i--);
            }

            foreach (PlayerPoint point in PointList)
                point.Update(gameTime);
        }

        public void AddPoints(int point, Vector2 position)
        {
            // The bool tells PlayerPoint whether the marker shows a gain (true) or a loss (false).
            // TakePoints subtracts the same positive amount.
            PointList.Add(new PlayerPoint(true, point, position));
            Score += point;
        }

        public void TakePoints(int point, Vector2 position)
        {
            PointList.Add(new PlayerPoint(false,point, position));
            Score -= point;
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);

            // The sprite is drawn after base.Draw and before the HUD and the markers, so the score
            // markers appear on top of it.
            spriteBatch.Draw(CurrentSpriteSheet, Position, Color.White);
            DrawPlayerHud(spriteBatch);
            
            DrawPoints(spriteBatch);
        }

        void DrawPoints(SpriteBatch spriteBatch)
        {
            foreach (PlayerPoint point in PointList)
                point.Draw(spriteBatch);
        }

        void DrawPlayerHud(SpriteBatch spriteBatch)
        {
            Vector2 defaultPlayerText = HudStartPosition+new Vector2(35,40);
            // The score text sits 45 px right of the name text, which is 80 px from the HUD
            // origin, and 15 px above the HUD origin.
            Vector2 defaultScoreText = new Vector2(defaultPlayerText.X + 45, HudStartPosition.Y - 15);

             spriteBatch.Draw(PlayerHud, HudStartPosition, Color.White);
             spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "Player " + playerNumb, defaultPlayerText, Color.White);
             spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "Score: " + Score, defaultScoreText, Color.White);
        }
    }
}
