/*
 * Runs one player's lane: three kegs stacked KegSpacing apart at the right edge, thirsty elves
 * that spawn left of the tables, and the player, who steps between keg rows. Each Update handles
 * player input, then beer and elf collisions, then elf state, then spawning, and finally saves the
 * input state for the next frame's press detection. Serving an elf scores 10, letting one pass the
 * table costs 30, and elves spawn faster and move faster as time goes on.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XboxGameTemplate
{
    class MiniBeerRoom
    {
        public Rectangle RoomBounds;
        public BeerPlayer ThePlayer;

        public List<Keg> KegList;
        List<ThirstyElf> ElfList;

        /// <summary>
        /// Sets both the vertical distance between keg rows and the size of each player step.
        /// </summary>
        public static int KegSpacing = 150;

        /// <summary>
        /// Spawn timer in ms. Two elves appear each time it exceeds ElfAddInterval, which starts at
        /// 2000 and drops by 40 every 5 s, so it reaches 1600 after 50 s.
        /// </summary>
        int ElfAddTime = 0;
        int ElfAddInterval = 2000;
        int StartInterval;

        public bool IsOpen;

        int increaseElfCountTimer = 0;
        /// <summary>
        /// This is added to the static ThirstyElf.speed, which all lanes share, so each open lane
        /// raises the speed every 5 s.
        /// </summary>
        float elfSpeedIncrement = .1f;

        /// <summary>
        /// Determines the number of benches
        /// </summary>
        int NumberOfBenches = 3;

        public MiniBeerRoom(Rectangle bounds, PlayerIndex playerIndex, int roomNumber)
        {
            RoomBounds = bounds;
            ThePlayer = new BeerPlayer(playerIndex, bounds, roomNumber);
           
            KegList = new List<Keg>();

            for(int i = 0; i < NumberOfBenches;i++)
            {
                // Keg i sits at Y + i*150, and every keg sits at Right minus
                // BeerGameRoom.CornerSpacing, which must already be assigned.
                KegList.Add(new Keg(ref ThePlayer, new Vector2(RoomBounds.Right - BeerGameRoom.CornerSpacing, (RoomBounds.Y) + (i*KegSpacing))));
            }
            ElfList = new List<ThirstyElf>();
            StartInterval = ElfAddInterval;

        }

        public void Update(GameTime gameTime)
        {
            UpdatePlayer(gameTime);
            UpdateKegs(gameTime);
            UpdateElfs(gameTime);
            AddNewElf(gameTime);




            // Copied only after movement has compared the new and old states. Copying earlier
            // would make every press look like a held button.
            ThePlayer.oldKB = ThePlayer.newKB;
            ThePlayer.oldGP = ThePlayer.newGP;
        }

        void AddNewElf(GameTime gameTime)
        {
            ElfAddTime += gameTime.ElapsedGameTime.Milliseconds;
            increaseElfCountTimer += gameTime.ElapsedGameTime.Milliseconds;

            if(ElfAddTime > ElfAddInterval)
            {
                // Next(0, 3) yields 0, 1 or 2, so each elf picks its bench on its own and both may
                // land on the same one. Each elf starts 80 px left of its table, just above the
                // table's centre line.
                int rand1 = Game1.MyRand.Next(0, NumberOfBenches);
                ElfList.Add(new ThirstyElf(new Vector2(KegList[rand1].TheTable.Position.X - 80, KegList[rand1].TheTable.Rect.Center.Y - ThirstyElf.spriteHeight - 5)));
                int rand2 = Game1.MyRand.Next(0, NumberOfBenches);
                ElfList.Add(new ThirstyElf(new Vector2(KegList[rand2].TheTable.Position.X - 80, KegList[rand2].TheTable.Rect.Center.Y - ThirstyElf.spriteHeight - 5)));
                ElfAddTime = 0;
            }

            if(increaseElfCountTimer > 5000)
            {
                ElfAddInterval-=40;
                ThirstyElf.speed += elfSpeedIncrement;
                increaseElfCountTimer = 0;
            }
        }

        void UpdateElfs(GameTime gameTime)
        {
            // For every row, elves are checked against the horizontal limits of the first keg's
            // table.
            for (int i = 0; i < ElfList.Count; i++)
            {
                ElfList[i].Update(gameTime);

                // The isAngry flag makes sure the 30-point loss is taken only once per elf.
                if (ElfList[i].Rect.Right > KegList[0].TheTable.Rect.Right && !ElfList[i].isAngry)
                {
                    ElfList[i].isAngry = true;
                    ThePlayer.TakePoints(30, ElfList[i].Position);
                }
                // Only angry or served elves are marked off the table, once their right edge is
                // left of the table's left edge. They are removed below, and the i-- keeps the
                // next elf from being skipped.
                if (ElfList[i].Rect.Right < KegList[0].TheTable.Rect.X && (ElfList[i].isAngry || ElfList[i].IsServed))
                {
                    ElfList[i].isOffTable = true;
                }

                // Elves stay hidden until they are more than 10 px inside the lane's left edge.
                if (ElfList[i].Rect.Left > RoomBounds.Left + 10)
                {
                    ElfList[i].drawMe = true;
                }
                else
                    ElfList[i].drawMe = false;
                
                

                if (ElfList[i].Rect.Left > KegList[0].TheTable.Rect.Left && !ElfList[i].isAngry)
                {
                    ElfList[i].IsServeAble = true;
                }

                if (ElfList[i].isOffTable)
                    ElfList.RemoveAt(i--);
            }
        }

        void UpdateKegs(GameTime gameTime)
        {
            foreach (Keg keg in KegList)
            {
                keg.Update(gameTime);
                // Each untaken beer serves at most one elf, the first eligible one it touches. The
                // break stops the scan, and IsServed keeps the elf from being served twice.
                foreach (Beer beer in keg.BeerBottleList)
                {
                    if (!beer.IsTaken)
                    {
                        foreach (ThirstyElf elf in ElfList)
                        {
                            if (elf.Rect.Intersects(beer.Rect) && !elf.isAngry && !elf.IsServed && elf.IsServeAble)
                            {
                                ThePlayer.AddPoints(10, elf.Position);
                                beer.IsTaken = true;
                                elf.IsServed = true;
                                break;
                            }
                        }
                    }
                }
            }
        }

        void UpdatePlayer(GameTime gameTime)
        {

            ThePlayer.Update(gameTime);
            PlayerMovement(gameTime);
        }

        void PlayerMovement(GameTime gameTime)
        {
            // The player moves only on a fresh press, one KegSpacing per press.
            if ((ThePlayer.newGP.IsButtonDown(Buttons.DPadDown) && !ThePlayer.oldGP.IsButtonDown(Buttons.DPadDown))
               || (ThePlayer.newGP.IsButtonDown(Buttons.LeftThumbstickDown) && !ThePlayer.oldGP.IsButtonDown(Buttons.LeftThumbstickDown)))
            {

                // Moving down is allowed while the new Y stays above the last keg's bottom.
                if (ThePlayer.Position.Y + KegSpacing < KegList.Last().Rect.Bottom)
                    ThePlayer.Position.Y += KegSpacing;
            }

            if ((ThePlayer.newGP.IsButtonDown(Buttons.DPadUp) && !ThePlayer.oldGP.IsButtonDown(Buttons.DPadUp))
               || (ThePlayer.newGP.IsButtonDown(Buttons.LeftThumbstickUp) && !ThePlayer.oldGP.IsButtonDown(Buttons.LeftThumbstickUp)))
            {

                // This works out to Y > the first keg's top, so moving up is allowed only while
                // the player is below the top keg's upper edge.
                if (KegList.First().Rect.Top - (ThePlayer.Position.Y - KegSpacing) < KegSpacing)
                    ThePlayer.Position.Y -= KegSpacing;
            }

        }

        /// <summary>
        /// Draws the player first, then the visible elves, then the kegs, so kegs cover any elves
        /// that overlap them. A closed lane still draws its elves and kegs.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (IsOpen)
            {
                ThePlayer.Draw(spriteBatch);
            }

            foreach (ThirstyElf elf in ElfList)
                if (elf.drawMe)
                elf.Draw(spriteBatch);

            foreach (Keg keg in KegList)
                keg.Draw(spriteBatch);
        }
    }
}
