using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
namespace XboxGameTemplate
{
    class Animation
    {
        //Texture of the sprite
        Texture2D sprite;
        //The estimated fps
        float interval;
        //The time passed.
        float timer = 0.0f;

        //Rectangle representing the current frame.
        Rectangle srcRect;

        //Number of frames in the spreadsheet.
        int frameCnt;

        //The current frame being shown.
        int currFrame = 0;

        int frameWidth;
        int frameHeight;

        public bool LastFrame;

        /// <summary>
        /// This will create an animation object. Calculate the frame dimensions for the spreadsheet.
        /// Animate the sprite by advancing through the frame dimesions.
        /// </summary>
        /// <param name="sprite">Texture of the object.</param>
        /// <param name="numberOfFrames">How many frames makeup the spreadsheet.</param>
        /// <param name="fps">Frames per second to try to play the animation.</param>
        public Animation(Texture2D sprite, int numberOfFrames, float fps)
        {
            this.sprite = sprite;
            this.frameCnt = numberOfFrames;
            // Despite its name, interval holds frames per second. Update converts it to a frame
            // time of 1000 / interval ms, so 10 fps advances every 100 ms.
            this.interval = fps;

            // Frames are assumed to sit side by side in one row. Integer division drops leftover
            // pixels: a 250 px sheet with 3 frames gives 83 px frames. A frame count of zero
            // throws DivideByZeroException.
            frameWidth = sprite.Width / frameCnt;
            frameHeight = sprite.Height;

            srcRect = new Rectangle(currFrame * frameWidth, 0, frameWidth, frameHeight);
        }

        /// <summary>
        /// This neither wraps nor rebuilds srcRect. The next Update picks it up, and it wraps only
        /// when a timed advance happens.
        /// </summary>
        public void IncreaseFrameBy1()
        {
            currFrame += 1;
        }

        public void Update(GameTime gameTime)
        {
            //Add elapsed time to the timer
            timer += (float)gameTime.ElapsedGameTime.TotalMilliseconds;

            //If the time exceeds the amount of time to display 1 frame
            if (timer > 1000.0f / interval)
            {
                //Advance 1 frame
                currFrame += 1;

                //We don't want to accidently go past our last frame so continue looping to
                //the first frame.
                if (currFrame > (this.frameCnt - 1))
                {
                    // At most one frame advances per Update, even after a long gap, because the
                    // timer restarts at zero.
                    currFrame = 0;
                }
                //Restart the milliseond count.
                timer = 0;
            }
            //Get our rectangle position on the sprite sheet.
            srcRect = new Rectangle(currFrame * frameWidth, 0, frameWidth, frameHeight);

            // With 4 frames this is true while frame index 3 is showing. It reflects the state
            // after the latest Update only.
            LastFrame = (currFrame + 1 == frameCnt);
        }


        #region accessors
        /// <summary>
        /// Returns the rectangle that is our current frame on the sprite.
        /// </summary>
        /// <returns></returns>
        public Rectangle GetSourceRectangle()
        {
            return srcRect;
        }
        /// <summary>
        /// Returns the width of 1 frame.
        /// </summary>
        /// <returns></returns>
        public int GetFrameWidth()
        {
            return frameWidth;
        }

        /// <summary>
        /// Returns the height of 1 frame
        /// </summary>
        /// <returns></returns>
        public int GetFrameHeight()
        {
            return frameHeight;
        }

        /// <summary>
        /// How many frames are in the spreadsheet.
        /// </summary>
        /// <returns></returns>
        public int GetNumberOfFrames()
        {
            return frameCnt;
        }

        /// <summary>
        /// Current frame being played.
        /// </summary>
        /// <returns></returns>
        public int GetCurrentFrame()
        {
            // This is 1-based, unlike the internal 0-based frame index.
            return currFrame + 1;
        }
        #endregion
    }

}
