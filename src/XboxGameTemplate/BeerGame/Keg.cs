/*
 * Runs one beer-serving station: a keg the player stands at, a table placed beside it, and the
 * bottles slid along that table. Each Update first spawns a bottle when the player presses A while
 * touching the keg. It then drops any bottle that was taken or slid past the table's left edge,
 * and finally moves the remaining bottles. A bottle that runs off the table costs the player 5
 * points. Draw layers the table, then the bottles, then the keg.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace XboxGameTemplate
{
    class Keg
    {
        public List<Beer> BeerBottleList;
        public BeerPlayer ThePlayer;
        public BeerTable TheTable;

        // Location
        public Vector2 Position;
        Texture2D sprite;
        public Rectangle Rect;

        public Keg(ref BeerPlayer ThePlayer, Vector2 Position)
        {
            this.ThePlayer = ThePlayer;
            this.Position = Position;
            sprite = GameAssets.LoadSprite("BeerGame/Keg");
            Rect = GameAssets.GetRectangleFromSprite(sprite, Position);
            BeerBottleList = new List<Beer>();
            // The table's right edge meets the keg's left edge, and their bottoms line up.
            TheTable = new BeerTable(new Vector2(Rect.Left - BeerTable.tableWidth, Rect.Bottom - BeerTable.tableHeight));
        }

        public void Update(GameTime gameTime)
        {
            // Bottles spawned this frame survive DeleteBeer and get their first Update in the same
            // call.
            PlayerInteraction();
            DeleteBeer();
            foreach (Beer b in BeerBottleList) { b.Update(gameTime); }
        }

        private void DeleteBeer()
        {
            for (int b = 0; b < BeerBottleList.Count; b++)
            {
                // Left edge is 5 px past the table's left side; the IsOffTable check keeps the
                // penalty to once per bottle.
                if (BeerBottleList[b].Rect.X < TheTable.Position.X - 5 && !BeerBottleList[b].IsOffTable)
                {
                    BeerBottleList[b].InMotion = false;
                    BeerBottleList[b].IsOffTable = true;
                    ThePlayer.TakePoints(5, ThePlayer.Position);
                }

                // Runs after the check above, so a bottle that just went off the table is removed
                // in the same pass.
                if (BeerBottleList[b].IsTaken || BeerBottleList[b].IsOffTable)
                {
                    // The post-decrement makes the loop recheck index b, which now holds the next
                    // bottle, so none are skipped.
                    BeerBottleList.RemoveAt(b--);
                }
            }
        }

        private void PlayerInteraction()
        {
            // if player presses A
            if (ThePlayer.playerRect.Intersects(Rect))
            {
                // Comparing against the previous pad state means a held button spawns one bottle,
                // not one per frame.
                if (ThePlayer.newGP.IsButtonDown(Buttons.A) && !ThePlayer.oldGP.IsButtonDown(Buttons.A))
                {
                    GameAssets.LoadSoundEffect("boupe").Play(MenuScreen.Volume, 0, 0);
                    // Start point is the table's right edge, raised by one bottle height from its
                    // vertical centre; the target is 300 px left of the table, so the bottle
                    // always slides past the end unless taken first.
                    BeerBottleList.Add(new Beer(new Vector2(TheTable.Rect.Right, TheTable.Rect.Center.Y - Beer.spriteHeight), new Vector2(TheTable.Position.X - 300, TheTable.Rect.Center.Y - Beer.spriteHeight)));
                    BeerBottleList[BeerBottleList.Count - 1].InMotion = true;
                }
            }
        }


        public void Draw(SpriteBatch spriteBatch)
        {
            TheTable.Draw(spriteBatch);
            foreach (Beer b in BeerBottleList) { b.Draw(spriteBatch); }
            // Drawn last so the keg sits on top of bottles as they leave the table.
            spriteBatch.Draw(sprite, Position, Color.White);
        }
    }
}
