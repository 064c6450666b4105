/*
 * One player in the toy-collecting game. Each Update pins the player to the ground line, reads the
 * gamepad and, unless stunned, moves, clamps to the title-safe area, throws snowballs, discards
 * the current toy and places the bag; snowballs and score popups update regardless. Toys taken so
 * far are kept in order, with currentToyIndex on the one being built and ToyPartsList holding its
 * collected parts. Other code offers items through IsToyNeeded and IsPartNeeded, whose answers
 * accept or refuse the item and adjust Score with PlayerPoint popups. AttackOtherPlayer stuns this
 * player when a rival's snowball overlaps it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace XboxGameTemplate
{
    class ToyPlayer : APlayer
    {
        public static int playerHeight = GameAssets.LoadSprite("ToyGame/Player/stand1").Height;
        int speed = 3;
        /// <summary>
        /// Public so that AttackOtherPlayer, running on a rival, can remove this player's snowballs
        /// that hit it.
        /// </summary>
        public List<SnowBall> SnowBallList = new List<SnowBall>();
        /// <summary>
        /// Parts collected for the toy at currentToyIndex; cleared when a toy is discarded or a new
        /// one is taken.
        /// </summary>
        public List<AToyPart> ToyPartsList;
        /// <summary>
        /// Completed toys stay in the list before the current one and are counted on the HUD.
        /// </summary>
        public List<AToy> ToyList;
        /// <summary>
        /// The previous frame's state lets A and B act once on the press edge instead of every
        /// frame the button is held.
        /// </summary>
        GamePadState newGP, oldGP;
        KeyboardState newKB, oldKB;
        Texture2D StandSpriteSheet;
        Texture2D HitSpriteSheet;
        Texture2D CurrentSpriteSheet;
        Texture2D FireSpriteSheet;
        public ToyPlayerBag playerBag;
        List<PlayerPoint> PointList;
        Rectangle playerRect;
        /// <summary>
        /// Set by AttackOtherPlayer; while true, input is ignored and Immobilize counts the stun
        /// down.
        /// </summary>
        public bool IsImmobilized = false;
        /// <summary>
        /// Required part types of the current toy with no collected part of the same type name, as
        /// of the last rebuild in GetMissingParts.
        /// </summary>
        List<Type> MissingPartList;
        List<Texture2D> MissingPartSpriteList;
        Animation myAnimation;

        /// <summary>
        /// Snowballs left to throw: one is used per throw, and the count is set back to 3 only when
        /// a toy's last missing part is added.
        /// </summary>
        int MaxSnowBallsAllowed = 3;

        /// <summary>
        /// 1 faces right and -1 faces left; this sets snowball direction, sprite flip and which
        /// side the bag hangs on.
        /// </summary>
        int direction = 1;

        int immobilizedTimer = 0;
        int immobilizeInterval = 1000;

        /// <summary>
        /// Part count at the last missing-part rebuild. ToyPartsList.Count is never -1, so -1
        /// forces a rebuild on the next Update.
        /// </summary>
        int PreviousListCount = -1;

        int FireTime = 0;

        int fireTimeInterval = 500;

        bool displaceBag = false;

        bool isFiring = false;

        public int currentToyIndex = 0;

        public ToyPlayer(PlayerIndex padIndex, Vector2 Position, int number)
        {
            ToyPartsList = new List<AToyPart>();
            ToyList = new List<AToy>();
            PadIndex = padIndex;
            playerBag = new ToyPlayerBag();
            GetSprite(number);
            this.Position = Position;
            PointList = new List<PlayerPoint>();
            MissingPartList = new List<Type>();
            MissingPartSpriteList = new List<Texture2D>();
            playerNumb = number;

            // Each player's HUD is shifted right by one HudSpacing per player number: player 1
            // sits at the default X and player 3 two spacings further. Every HUD is raised 30
            // pixels.
            HudStartPosition = new Vector2(DefaultHudStartPosition.X + (playerNumb - 1) * BeerPlayer.HudSpacing,
                DefaultHudStartPosition.Y - 30);

            myAnimation = new Animation(CurrentSpriteSheet, 4, 8);

            Position.Y = ToyGameRoom.Yposition - CurrentSpriteSheet.Height;

            playerRect = GameAssets.GetRectangleFromAnimation(myAnimation, Position);

            playerBag.bagPosition = new Vector2(playerRect.Right - 5, playerRect.Center.Y);
        }

        /// <summary>
        /// The character number is appended to each sheet name, so 2 loads stand2, fall2 and fire2;
        /// the player starts on the stand sheet.
        /// </summary>
        private void GetSprite(int characterSelect)
        {
            StandSpriteSheet = GameAssets.LoadSprite("ToyGame/Player/stand" + characterSelect);
            
            HitSpriteSheet = GameAssets.LoadSprite("ToyGame/Player/fall" + characterSelect);

            FireSpriteSheet = GameAssets.LoadSprite("ToyGame/Player/fire" + characterSelect);

            CurrentSpriteSheet = StandSpriteSheet;
        }

        public override void Update(GameTime gameTime)
        {
            // The rectangle is taken before this frame's movement, so the bag and new snowballs
            // use the position from the start of the frame.
            playerRect = GameAssets.GetRectangleFromAnimation(myAnimation, Position);
            // Pins the feet to the ground line: subtracting the current sheet's height keeps
            // sheets of different heights standing on the same line.
            Position.Y = ToyGameRoom.Yposition - CurrentSpriteSheet.Height;

            newGP = GamePad.GetState(PadIndex);
            newKB = Keyboard.GetState();

            if (!IsImmobilized)
            {
                Movement(gameTime);
                KeepPlayerInBounds(gameTime);
                Attack();
                DiscardToy(gameTime);
                DisplaceBag(gameTime);
                Fire(gameTime);
                UpdateBag(gameTime);
            }
            UpdateSnowBall(gameTime);

            // Checked after the input block so the fall animation advances only while stunned.
            // When Immobilize ends the stun, the new stand animation gets one Update here.
            if (IsImmobilized)
            {
                Immobilize(gameTime);
                myAnimation.Update(gameTime);
            }

            // Rebuilds the missing-part list only when the part count has changed since the last
            // rebuild and a toy exists. For example, taking a part moves the count from 1 to 2, so
            // this Update shrinks MissingPartList.
            if (PreviousListCount != ToyPartsList.Count && ToyList.Count > 0)
            {
                GetMissingParts();
                PreviousListCount = ToyPartsList.Count;
            }

            // With no toys, -1 makes sure the first toy accepted triggers a rebuild.
            if (ToyList.Count <= 0) PreviousListCount = -1;

            oldGP = newGP;
            oldKB = newKB;
            UpdatePoints(gameTime);
            base.Update(gameTime);
        }

        private void DisplaceBag(GameTime gameTime)
        {
           
        }

        private void Immobilize(GameTime gameTime)
        {
            // Adds the Milliseconds component of this frame's elapsed time. The stun ends on the
            // first frame the total exceeds 1000 ms, restoring the stand sheet and a fresh
            // animation.
            immobilizedTimer += gameTime.ElapsedGameTime.Milliseconds;
            if (immobilizedTimer > immobilizeInterval)
            {
                immobilizedTimer = 0;
                IsImmobilized = false;
                CurrentSpriteSheet = StandSpriteSheet;
                myAnimation = new Animation(CurrentSpriteSheet, 4, 8);
            }
        }

        private void KeepPlayerInBounds(GameTime gameTime)
        {
            // The left limit is moved in by the bag's width so a bag hanging on the left side
            // stays inside the safe area. The right limit uses the animation frame width, not the
            // sheet width.
            if (Position.X < Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X + (playerBag.bagSprite.Width))
            {
                Position.X = (Game1.game.GraphicsDevice.Viewport.TitleSafeArea.X + (playerBag.bagSprite.Width));
            }
            if (Position.X + myAnimation.GetFrameWidth() > Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right)
            {
                Position.X = Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right - myAnimation.GetFrameWidth();
            }
            if (Position.Y < Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Y)
            {
                Position.Y = Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Y;
            }
            if (Position.Y + CurrentSpriteSheet.Height > Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Bottom)
            {
                Position.Y = Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Bottom - CurrentSpriteSheet.Height;
            }
        }

        private void UpdateSnowBall(GameTime gameTime)
        {
            // After RemoveAt, i is decremented so the element that shifts into slot i is not
            // skipped.
            for (int i = 0; i < SnowBallList.Count; i++)
            {
                SnowBallList[i].Update(gameTime);
                if (!SnowBallList[i].IsOnScreen || SnowBallList[i].IsMelted)
                    SnowBallList.RemoveAt(i--);

            }
        }

        private void UpdatePoints(GameTime gameTime)
        {
            // Popups remove themselves from the list once they report isDisabled after drifting
            // far enough.
            for (int i = 0; i < PointList.Count; i++)
            {
                PointList[i].Update(gameTime);
                if (PointList[i].isDisabled)
                    PointList.RemoveAt(i--);
            }
        }

        private void DiscardToy(GameTime gameTime)
        {
            if (newGP.IsButtonDown(Buttons.B) && !oldGP.IsButtonDown(Buttons.B))
            {
                Discard(gameTime);
            }
        }

        /// <summary>
        /// Only an incomplete current toy can be dropped. The index steps back when above 0: with
        /// three toys at index 2, removing it leaves index 1 on a collected toy, so the next
        /// IsToyNeeded accepts a new toy.
        /// </summary>
        private void Discard(GameTime gameTime)
        {
            if (ToyList.Count > 0)
            {
                
                    displaceBag = true;
                    if (!ToyList[currentToyIndex].isCollected)
                    {
                        ToyList.RemoveAt(currentToyIndex);
                        if (currentToyIndex > 0)
                            currentToyIndex--;
                        ToyPartsList.Clear();
                        PreviousListCount--;
                        MissingPartSpriteList.Clear();
                        MissingPartList.Clear();
                        GameAssets.LoadSoundEffect("disgard").Play(MenuScreen.Volume, 0, 0);
                    }
            }
        }

        private void UpdateBag(GameTime gameTime)
        {
            // Facing right, the bag overlaps the player's right edge by 5 pixels; facing left, it
            // is mirrored onto the left edge. Its top sits at the player's vertical center.
            playerBag.bagPosition = new Vector2(
                direction > 0 ? playerRect.Right - 5 : playerRect.Left - playerBag.bagSprite.Width + 5,
                playerRect.Center.Y);

            playerBag.Update(gameTime, direction);
        }

        private void CheckIfToyIsCollected()
        {
            // A toy is complete when the number of collected parts equals its NumberOfParts.
            if (ToyList.Count > 0)
            {
                if (ToyList[currentToyIndex].NumberOfParts == ToyPartsList.Count)
                {
                    ToyList[currentToyIndex].isCollected = true;
                }
            }
        }

        public void AttackOtherPlayer(List<ToyPlayer> pList)
        {
            // Only other players' snowballs are checked, compared by reference. Each one that hits
            // stuns this player and is removed, and j-- keeps the loop from skipping the next
            // snowball.
            for (int i = 0; i < pList.Count; i++)
            {
                if (this != pList[i])
                {
                    for (int j = 0; j < pList[i].SnowBallList.Count; j++)
                    {
                        if (pList[i].SnowBallList[j].Rect.Intersects(playerRect))
                        {
                            // A hit during a stun restarts the fall animation but not
                            // immobilizedTimer, so the stun still ends after the original 1000 ms.
                            IsImmobilized = true;
                            CurrentSpriteSheet = HitSpriteSheet;
                            myAnimation = new Animation(CurrentSpriteSheet, 4, 8);
                            pList[i].SnowBallList.RemoveAt(j--);
                        }
                    }
                }
            }
        }

        private void Movement(GameTime gameTime)
        {
            // Gamepad only. Holding left and right together cancels the movement but leaves
            // direction at 1. The walk animation advances only while moving and not throwing.
            if (newGP.IsButtonDown(Buttons.LeftThumbstickLeft) || newGP.IsButtonDown(Buttons.DPadLeft))
            {
                Position.X -= speed;
                direction = -1;
                if (!isFiring)
                {
                    CurrentSpriteSheet = StandSpriteSheet;
                    myAnimation.Update(gameTime);
                }
            }
            if (newGP.IsButtonDown(Buttons.LeftThumbstickRight) || newGP.IsButtonDown(Buttons.DPadRight))
            {
                Position.X += speed;
                direction = 1;
                if (!isFiring)
                {
                    CurrentSpriteSheet = StandSpriteSheet;
                    myAnimation.Update(gameTime);
                }
            }
        }

        private void Attack()
        {
            // A throw happens only on a fresh A press while snowballs remain. isFiring then lets
            // Fire time the throw pose.
            if (newGP.IsButtonDown(Buttons.A) && !oldGP.IsButtonDown(Buttons.A))
            {
                if (MaxSnowBallsAllowed > 0)
                {
                    AddSnowBall();
                    MaxSnowBallsAllowed--;
                    CurrentSpriteSheet = FireSpriteSheet;
                    GameAssets.LoadSoundEffect("hehe").Play(MenuScreen.Volume, 0, 0);
                    myAnimation = new Animation(CurrentSpriteSheet, 4, 8);
                    isFiring = true;
                }
            }
        }

        public void Fire(GameTime gameTime)
        {
            if (isFiring)
            {
                // After more than 500 ms of the throw animation, the player returns to the stand
                // sheet.
                FireTime += gameTime.ElapsedGameTime.Milliseconds;
                myAnimation.Update(gameTime);
                if (FireTime > fireTimeInterval)
                {
                    isFiring = false;
                    FireTime = 0;
                    CurrentSpriteSheet = StandSpriteSheet;
                    myAnimation = new Animation(CurrentSpriteSheet, 4, 8);
                    myAnimation.Update(gameTime);
                }
            }

        }

        private void AddSnowBall()
        {
            // The snowball starts at the player's center and travels in the current facing
            // direction.
            SnowBallList.Add(new SnowBall(new Vector2(playerRect.Center.X, playerRect.Center.Y), direction));
        }

        public override void Draw(SpriteBatch spriteBatch)
        {
            base.Draw(spriteBatch);
            // Facing left mirrors the sheet horizontally.
            spriteBatch.Draw(CurrentSpriteSheet, Position, myAnimation.GetSourceRectangle(), Color.White, 0f, Vector2.Zero,
                1f, direction > 0 ? SpriteEffects.None : SpriteEffects.FlipHorizontally, 0);

            
            playerBag.Draw(spriteBatch);
            DrawPlayerHud(spriteBatch);
            DrawPoints(spriteBatch);
            DrawSnowBalls(spriteBatch);
        }

        private void DrawSnowBalls(SpriteBatch spriteBatch)
        {
            foreach (SnowBall sb in SnowBallList)
            {
                sb.Draw(spriteBatch);
            }
        }

        private void DrawPoints(SpriteBatch spriteBatch)
        {
            foreach (PlayerPoint p in PointList)
                p.Draw(spriteBatch);
        }

        private void DrawPlayerHud(SpriteBatch spriteBatch)
        {
            // Every HUD element is placed at a fixed offset from HudStartPosition, so the whole
            // panel moves with it.
            Vector2 toySpritePosition = HudStartPosition + new Vector2(35, 45);
            Vector2 missingSpritePosition = toySpritePosition + new Vector2(40, -15);
            Vector2 playerScorePosition = new Vector2(HudStartPosition.X + 170, HudStartPosition.Y - 7);
            Vector2 playerNumbPosition = HudStartPosition + new Vector2(85, -7);
            Vector2 toyThumbPosition = new Vector2(playerNumbPosition.X -10, HudStartPosition.Y + PlayerHud.Height - 10);
            Vector2 snowBallHudPosition = toyThumbPosition + new Vector2(100, 0);

            spriteBatch.Draw(PlayerHud, HudStartPosition, Color.White);
            if (ToyList.Count > 0)
            {
                // The current toy and its missing parts are shown at half scale only while the toy
                // is incomplete, with each part 30 pixels right of the previous one.
                if (!ToyList[currentToyIndex].isCollected)
                {
                    spriteBatch.Draw(ToyList[currentToyIndex].Sprite, toySpritePosition, null, Color.White,
                        0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                    for (int i = 0; i < MissingPartSpriteList.Count; i++)
                    {
                        spriteBatch.Draw(MissingPartSpriteList[i], missingSpritePosition + new Vector2(i * 30, 0),
                            null, Color.White, 0f, Vector2.Zero, 0.5f, SpriteEffects.None, 0);
                    }
                }
            }

            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "Plyr " + playerNumb, playerNumbPosition, Color.White);
            spriteBatch.Draw(GameAssets.LoadSprite("ToyGame/toyThumb"), toyThumbPosition, Color.White);
            spriteBatch.Draw(GameAssets.LoadSprite("ToyGame/Player/snowBall"), snowBallHudPosition, Color.White);
            // Counts every toy marked collected, which includes a current toy that has just been
            // completed.
            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "x " + ToyList.Count(c => c.isCollected), toyThumbPosition + new Vector2(40, 0), Color.White);
            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), Score.ToString(), playerScorePosition,
                    Color.Yellow);
            spriteBatch.DrawString(GameAssets.LoadFont("HUD/hudFont"), "x " + MaxSnowBallsAllowed, snowBallHudPosition + new Vector2(22, -4), Color.White);
        }

        private void GetMissingParts()
        {
            if (ToyList.Count > 0)
            {
                // Matching is by type name, so a collected part of the required type satisfies
                // that requirement whatever its ID.
                MissingPartList = ToyList[currentToyIndex].RequiredPartTypes.Where(rp => !CheckIfInPart(rp.Name)).ToList();
                MissingPartSpriteList.Clear();
                foreach (Type t in MissingPartList)
                {
                    MissingPartSpriteList.Add(GameAssets.GetSpriteOfPart(t));
                }
            }
        }

        private bool CheckIfInPart(string p)
        {
            // True if any collected part's runtime type name equals p.
            if (ToyPartsList.Any(r => r.GetType().Name.Equals(p)))
                return true;
            else
                return false;
        }

        /// <summary>
        /// With no current toy, every part is refused. A required part whose ID is not yet
        /// collected is accepted; a duplicate ID or an unneeded part costs 2 points when Score is
        /// above 0, so a Score of 1 drops to -1. SantaPart and TreePart give their points without
        /// being kept.
        /// </summary>
        public bool IsPartNeeded(AToyPart part)
        {
            if (ToyList.Count > 0)
            {
                if (ToyList[currentToyIndex].
                        RequiredPartTypes.Any(r => r.Name.Equals(part.GetType().Name)))
                {
                    if (!ToyPartsList.Any(t => t.ID.Equals(part.ID)))
                    {
                        // MissingPartList still reflects the state before this part, so a count of
                        // 1 means this part completes the toy. That earns the completion bonus and
                        // refills snowballs to 3.
                        if (MissingPartList.Count.Equals(1))
                        {
                            AddPoints(AToy.CompletionPoint);
                            Score += AToy.CompletionPoint;
                            MaxSnowBallsAllowed = 3;
                            GameAssets.LoadSoundEffect("bigPoints").Play(MenuScreen.Volume, 0, 0);
                        }

                        ToyPartsList.Add(part);
                        CheckIfToyIsCollected();
                        AddPoints(part.Points);
                        Score += part.Points;
                        if (MissingPartList.Count > 1)
                        {
                            GameAssets.LoadSoundEffect("addPoints").Play(MenuScreen.Volume, 0, 0);
                        }
                        return true;
                    }
                    else
                    {
                        if (Score > 0)
                        {
                            TakePoints();
                            Score -= 2;
                        }
                        return false;
                    }
                }
                else if (part.GetType().Name == typeof(SantaPart).Name || part.GetType().Name == typeof(TreePart).Name)
                {
                    AddPoints(part.Points);
                    GameAssets.LoadSoundEffect("bigPoints").Play(MenuScreen.Volume, 0, 0);
                    Score += part.Points;
                    return false;
                }
                else
                {
                    if (Score > 0)
                    {
                        TakePoints();
                        Score -= 2;
                    }
                    return false;
                }
            }
            else
            {
                return false;
            }
        }

        private void TakePoints()
        {
            // Spawns only the red "-2" popup at the bag; callers subtract from Score themselves.
            PointList.Add(new PlayerPoint(false, 2, playerBag.bagPosition));
        }

        private void AddPoints(int point)
        {
            // Spawns only the popup; callers add the same amount to Score.
            PointList.Add(new PlayerPoint(true, point, playerBag.bagPosition));
        }

    

        public bool IsToyNeeded(AToy t)
        {
            // The first toy is always accepted. After that, a new toy is taken only once the
            // current one is complete: its parts are cleared, the index advances to the new toy,
            // and -1 forces a missing-part rebuild.
            if (ToyList.Count <= 0)
            {
                ToyList.Add(t);
                return true;
            }
            else
            {
                
                    if (ToyList[currentToyIndex].isCollected) //All parts retrieved
                    {
                        ToyPartsList.Clear();
                        ToyList.Add(t);
                        currentToyIndex++;
                        PreviousListCount = -1;
                        return true;
                    }
                    else
                    {
                        if (Score > 0)
                        {
                            Score -= 2;
                            TakePoints();
                        }
                        return false;
                    }
            }
        }

       
    }
}
