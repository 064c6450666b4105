/*
 * Static helpers shared across the game. They load content under fixed folder prefixes, make
 * random vectors and toy picks from Game1.MyRand, and compute rectangles and title-safe screen
 * points. They also keep a top-ten high score list that loads from the EasyStorage save device.
 * Everything goes through the static Game1.game instance, and the static indicatorFont is loaded
 * the first time the class is touched. That instance and its content manager must therefore exist
 * before any member here is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework;
using EasyStorage;
//---------------------------------------------------------------
// Class that handles all loading of assets
//----------------------------------------------------------------

namespace XboxGameTemplate
{
    public static class GameAssets
    {
        //Method that handles the loading of all sprites

        public static Texture2D LoadSprite(string dir)
        {
            // Asset names are relative to the content root with a folder prefix, so "playerHud"
            // loads "Sprites/playerHud".
            return Game1.game.Content.Load<Texture2D>("Sprites/" + dir);
        }

        //Method that handles the loading of all soundeffects

        public static SoundEffect LoadSoundEffect(string dir)
        {
            // Sound effects and songs are both read from the "Music/" folder.
            return Game1.game.Content.Load<SoundEffect>("Music/" + dir);
        }

        //Method that handles the loading of all songs

        public static Song LoadSong(string dir)
        {
            return Game1.game.Content.Load<Song>("Music/" + dir);
        }

        //Method that handles the generation of a random vector

        public static Vector2 GetRandomVector(int xmin, int xmax, int ymin, int ymax)
        {
            // Random.Next excludes its upper bound, so (80, 1200, 80, 590) gives whole-number X in
            // 80..1199 and Y in 80..589.
            return new Vector2(Game1.MyRand.Next(xmin, xmax), Game1.MyRand.Next(ymin, ymax));
        }


        // Method that creates a rectangle from from the given sprite and the given position

        public static Rectangle GetRectangleFromSprite(Texture2D sprite, Vector2 Position)
        {
            return new Rectangle((int)Position.X, (int)Position.Y, sprite.Width, sprite.Height);
        }
        // Method that handles the loading of fonts
        public static SpriteFont LoadFont(string dir)
        {
            return Game1.game.Content.Load<SpriteFont>("Fonts/" + dir);
        }
       /// <summary>
       /// Loaded by the static initializer, so the first use of GameAssets must come after content
       /// loading is possible.
       /// </summary>
       public static SpriteFont indicatorFont = GameAssets.LoadFont("HUD/numberIndicator");

        public static Texture2D GetSpriteOfPart(Type t)
        { 
            // Creates a throwaway part only to read its Sprite, which runs that part's constructor
            // and its loading and random calls. The type needs a public parameterless constructor
            // and must derive from AToyPart, or the call or cast throws.
            return ((AToyPart)Activator.CreateInstance(t)).Sprite;
        }


        internal static AToyPart GetRandomToyPart()
        {
            int rand = Game1.MyRand.Next(0, 27);
            int santaCheck = Game1.MyRand.Next(0, 10001);
            int treeCheck = Game1.MyRand.Next(0, 10001);
            // Rare parts are checked first. santaCheck is 0..10000, so 0..50 gives a Santa part
            // (51 in 10001, about 0.5%). Otherwise treeCheck 0..100 gives a tree part, about 1% of
            // the remaining draws. All three random numbers are drawn on every call.
            if (santaCheck <= 50)
            {

                return new SantaPart();
            }
             else if (treeCheck <= 100)
            {

                return new TreePart();
            }
            else
            {
                // rand is 0..26, one value per regular part, each equally likely when neither rare
                // part is chosen.
                switch (rand)
                {
                    case 0:
                        return new TeddyHead();
                    case 1:
                        return new TeddyArmL();
                    case 2:
                        return new TeddyArmR();
                    case 3:
                        return new TeddyBody();
                    case 4:
                        return new TeddyLegL();
                    case 5:
                        return new TeddyLegR();
                    case 6:
                        return new TruckBody();
                    case 7:
                        return new TruckWheel1();
                    case 8:
                        return new TruckWheel2();
                    case 9:
                        return new TruckWheel3();
                    case 10:
                        return new TruckWheel4();
                    case 11:
                        return new ActionFigureHead();
                    case 12:
                        return new ActionFigureLegR();
                    case 13:
                        return new ActionFigureArmL();
                    case 14:
                        return new ActionFigureArmR();
                    case 15:
                        return new ActionFigureBody();
                    case 16:
                        return new ActionFigureLegL();
                    case 17:
                        return new PonyHead();
                    case 18:
                        return new PonyArmL();
                    case 19:
                        return new PonyArmR();
                    case 20:
                        return new PonyBody();
                    case 21:
                        return new PonyLegL();
                    case 22:
                        return new PonyLegR();
                    case 23:
                        return new RocketArmL();
                    case 24:
                        return new RocketArmR();
                    case 25:
                        return new RocketBody();
                    case 26:
                        return new RocketBottom();

                }

                // Fallback only needed because the switch has no default; Next(0, 27) always lands
                // on a case.
                return new TruckBody();
            }

        }

        internal static AToy GetRandomToy()
        {
            // Next(0, 5) returns 0..4, one equally likely value per toy type; the trailing return
            // is a fallback for the switch without a default.
            switch (Game1.MyRand.Next(0, 5))
            {
                case 0:
                    return new Teddy();
                case 1:
                    return new Truck();
                case 2:
                    return new ActionFigure();
                case 3:
                    return new Pony();
                case 4:
                    return new Rocket();
            }
            return new Teddy();
        }

        internal static Vector2 GetTopRight(int offset)
        {
            // Point inset by offset from the top-right of the title-safe area: offset 50 with
            // right edge 1200 and top 40 gives (1150, 90).
            return new Vector2(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Right-offset,
                               Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Top + offset);
        }


        internal static Vector2 GetMiddleOfScreen(int xoffset, int yoffset)
        {
           
            // Offsets are added to the title-safe centre, so negative values move the point left
            // or up.
            return new Vector2(Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Center.X + xoffset,
                               Game1.game.GraphicsDevice.Viewport.TitleSafeArea.Center.Y + yoffset);
        }


        internal static Rectangle GetRectangleFromAnimation(Animation myAnimation, Vector2 position)
        {

            // The size is one animation frame, not the whole sheet.
            return new Rectangle((int)position.X, (int)position.Y, myAnimation.GetFrameWidth(), myAnimation.GetFrameHeight());
        }


        public static void GetUpdatedList(List<int> list, int score)
        {
            // Mutates the caller's list: it adds the score, sorts ascending then reverses to get
            // highest-first, and drops the lowest entry when over ten. With ten scores ending in
            // 120 plus a new 150, the 120 is removed. Only one entry is removed per call.
            list.Add(score);
            list.Sort();
            list.Reverse();
            if (list.Count > 10)
                list.RemoveAt(list.Count - 1);

        }

        public static void LoadHighScores(string location, List<int> HighScores)
        {
            // The empty catch discards every exception, including a Convert.ToInt32 failure on a
            // non-numeric line, so the caller gets no signal of failure.
            try
            {
                // Nothing is read unless the device is ready and the file exists in the container.
                if (Global.SaveDevice.IsReady)
                {
                    if (Global.SaveDevice.FileExists(Global.containerName, location))
                    {
                        Global.SaveDevice.Load(Global.containerName, location, (stream) =>
                        {
                            // Read the file
                            using (StreamReader sr = new StreamReader(stream))
                            {
                                string next = sr.ReadLine();
                                while (next != null)
                                {
                                    // One integer per line is appended to the caller's list
                                    // without clearing it first; scores read before a failing line
                                    // stay in it.
                                    HighScores.Add(Convert.ToInt32(next));
                                    next = sr.ReadLine();
                                }


                            }
                        });
                    }
                }
            }
            catch
            {

            }


        }


        

    }
}
