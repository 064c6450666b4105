/*
 * An elf that drifts left across the screen at a random speed and can be dragged by an ElfCatcher.
 * Update runs a small state machine over IsBeingDragged, HasBeenSaved and IsDisplaced. A dragged
 * elf copies the catcher's position and counts as saved once the catcher is no longer activated. A
 * displaced elf walks toward potentialTargetPos at a raised speed until it is within 4 pixels.
 * Catcher must be assigned through AssignCatcher before dragging starts, because FollowCatcher
 * reads it. Saved elves are not drawn, and visibility is recomputed from the viewport on every
 * Update.
 */
using System;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework;


namespace XboxGameTemplate
{
    class FallingElf
    {
        public Vector2 Position;
        public Vector2 Heading;
        public Vector2 potentialTargetPos;
        public Rectangle Rect;

        public Boolean IsBeingDragged;
        public Boolean HasBeenSaved;
        public Boolean IsDisplaced;
        

        Texture2D sprite;
        Texture2D normal;
        Texture2D happy;
      
        int speed = 1;
        int DEFAULT_SPEED;
        public Boolean IsVisible;
        public ElfCatcher Catcher;


        public FallingElf(Vector2 Position)
        {
            this.Position = Position;
            normal = GameAssets.LoadSprite("RaceGame/elfNormal");
            sprite = normal;
            happy = GameAssets.LoadSprite("RaceGame/elfHappy");
            
           Rect =  GameAssets.GetRectangleFromSprite(sprite, Position);
           // The displacement target is picked once at construction and not changed by this class.
           potentialTargetPos = GameAssets.GetRandomVector(80, 1200, 80, 590); 

          
            // Speed is 3..6 pixels per update; DEFAULT_SPEED keeps it so Update can restore it
            // after displacement raises it.
            speed = Game1.MyRand.Next(3, 7);

            DEFAULT_SPEED = speed; }


        public void Update(GameTime gameTime)
        {
            // Leftward drift and following the catcher only run while the elf is not displaced.
            if (!IsDisplaced)
            {
                this.Movement(gameTime);


                if (!HasBeenSaved && IsBeingDragged)
                {
                    FollowCatcher(Catcher);
                    sprite = happy;
                }

                speed = DEFAULT_SPEED;
            }

            if (!IsBeingDragged && !HasBeenSaved)
            {
                sprite = normal;
            }
            // Being dragged cancels displacement, so a displaced elf that is grabbed follows the
            // catcher from the next update.
            if (IsBeingDragged)
            {
                if(IsDisplaced)
                IsDisplaced = false;
            }
            // Displacement also clears HasBeenSaved, so a saved elf knocked loose becomes drawable
            // again, and speed is raised by 3 for later displacement steps.
            if (IsDisplaced)
            {
                if (HasBeenSaved)
                {
                    HasBeenSaved = false;
                }

                Displace(gameTime);
                speed = DEFAULT_SPEED+3;
            }
            if (HasBeenSaved)
            {
                IsBeingDragged = false;
            }
            
            Rect =  GameAssets.GetRectangleFromSprite(sprite, Position);
            // Visibility is an overlap test, so an elf only partly on screen still counts as
            // visible and is drawn.
            IsVisible = Rect.Intersects(Game1.game.GraphicsDevice.Viewport.Bounds); // Elf is only visible if the elf is in the screen bounds


        }


        private void Displace(GameTime gameTime)
        {
            XboxGameTemplate.Movement.Move(Heading, potentialTargetPos, ref Position, speed);

            if (Vector2.Distance(Position, potentialTargetPos) <= 4)//if elf reaches random "target position" reset bool "IsDisplaced"
            {
                IsDisplaced = false;
           
            }
        }

        // Make this falling elf follow the player's ElfCatcher
        public void FollowCatcher(ElfCatcher ec)
        {
            if (IsBeingDragged)
            {
                Position = ec.Position;
                
                 // Releasing the catcher while dragging marks the elf saved and ends the drag.
                 if (!Catcher.isActivated)
                 {  
                     HasBeenSaved = true;
                     IsBeingDragged = false;
                     
                 }
            }
        }


        // Move the elf to the left
        private void Movement(GameTime gameTime)
        {   
            
           
                 // Moves speed pixels per call regardless of elapsed time, so drift is tied to the
                 // update rate.
                 Position.X -= speed;
            
        }


        public void Draw(SpriteBatch spriteBatch)
        {

            if (this.IsVisible && !this.HasBeenSaved)
            {
              spriteBatch.Draw(sprite, Position, Color.White);

            }
        }

        internal void AssignCatcher(ref ElfCatcher elfCatcher)
        {
            Catcher = elfCatcher;
        }
    }
}
