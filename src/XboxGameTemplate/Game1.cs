/*
 * Runs the game shell, showing a logo while a thread-pool thread builds the menu screen. Once the
 * menu exists, each frame updates it. When a level is requested, a second pool thread builds the
 * main game room while a loading sprite is drawn. The volatile flags menuLoaded and allGamesLoaded
 * carry completion from those threads to Update and Draw. A token in gamesLoad, checked under a
 * lock, lets a reset discard a room load that is still in flight.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Threading;

namespace XboxGameTemplate
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Game
    {
        GraphicsDeviceManager graphics;
        SpriteBatch spriteBatch;

        /// <summary>
        /// Set in the constructor so other classes can reach the graphics device, viewport and
        /// IsActive through Game1.game.
        /// </summary>
        public static Game1 game;
        public static SpriteFont DebugFont;
        public static Random MyRand;

        public static MenuScreen myMenuScreen;
        MainGameRoom myGameRoom;
        Texture2D myLogo;
        Texture2D loadSprite;

        /// <summary>
        /// Both flags are written on pool threads and read in Update and Draw, so they are volatile
        /// to make the game thread see the writes.
        /// </summary>
        private volatile bool menuLoaded = false;
        private volatile bool allGamesLoaded = false;
        private bool DrawMyLogo = true;
        private bool startedLoadingGames;
        /// <summary>
        /// Identifies the current room-load request: LoadAllGames only publishes its room if the
        /// state it was given is still this object.
        /// </summary>
        private volatile object gamesLoad;

        public Game1()
        {
            graphics = new GraphicsDeviceManager(this);
            Content.RootDirectory = "Content";

            Components.Add(new GamerServicesComponent(this));

            // The back buffer is 1280x720, matching the hard-coded 720 and 1280 bounds used by
            // Snow, Stars and AToyPart.
            graphics.PreferredBackBufferWidth = 1280;
            graphics.PreferredBackBufferHeight = 720;
            game = this;
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            spriteBatch = new SpriteBatch(GraphicsDevice);
            DebugFont = Content.Load<SpriteFont>("Fonts/Debug/font1");
            myLogo = GameAssets.LoadSprite("Menu/mylogo");
            loadSprite = GameAssets.LoadSprite("Menu/loadSprite");
            // MyRand must exist before any Food, Snow, Stars, Whirl or PonyHead is constructed,
            // since their constructors draw from it.
            MyRand = new Random();

            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // The menu is built off the game thread; until menuLoaded becomes true, Update skips
            // the menu and Draw shows the logo.
            ThreadPool.QueueUserWorkItem(LoadMenu);
        }

        public void LoadMenu(object state)
        {
            if (!menuLoaded)
            {
                myMenuScreen = new MenuScreen();
            }
            // Set only after the constructor returns, so myMenuScreen is assigned before any
            // reader sees the flag true.
            menuLoaded = true;
        }

        public void LoadAllGames(object state)
        {
            if (!allGamesLoaded)
            {
                // The room is built outside the lock, so a reset on the game thread is not blocked
                // by this construction.
                MainGameRoom gameRoom = new MainGameRoom(MenuScreen.activeControllerIndex);
                lock (this)
                {
                    // A reset sets gamesLoad to null and a new load stores a new object. For
                    // example, if load A is queued, then reset, then load B queued, A finishes,
                    // sees A != B and drops its room.
                    if (state != gamesLoad)
                        return;
                    myGameRoom = gameRoom;
                    allGamesLoaded = true;
                }
            }
        }
        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            if (!menuLoaded)
            {
                DrawMyLogo = true;
            }

            if (menuLoaded)
            {
                if (myMenuScreen.exitGame)
                {
                    Exit();
                }
                myMenuScreen.Update(gameTime);
                MenuActions(gameTime);
            }
       
            base.Update(gameTime);
        }

        private void MenuActions(GameTime gameTime)
        {
            if (myMenuScreen.LoadLevel && !myMenuScreen.missionFailed)
            {
                // startedLoadingGames stops a new load being queued every frame while myGameRoom
                // is still null.
                if (myGameRoom == null)
                {
                    if (!startedLoadingGames)
                    {
                        startedLoadingGames = true;
                        // The same new object is stored in gamesLoad and passed as the work item
                        // state, which is what LoadAllGames compares.
                        ThreadPool.QueueUserWorkItem(LoadAllGames, gamesLoad = new object());
                    }
                }
                // Losing window focus during a level turns on the menu's pause flag.
                if (!Game1.game.IsActive)
                    myMenuScreen.pauseGame = true;
            }

            if (myMenuScreen.LoadLevel && !myMenuScreen.pauseGame && !myMenuScreen.missionFailed)
            {
                // allGamesLoaded is set together with myGameRoom under the lock, so this check
                // guarantees the room is non-null.
                if (allGamesLoaded)
                {
                    myGameRoom.Update(gameTime);
                }
            }

            if (myMenuScreen.Reset && myMenuScreen.homeMenu)
            {
                myMenuScreen.Reset = false;
                // Clearing the token under the same lock LoadAllGames uses means a pending load
                // will discard its room. The flags below are cleared so the next LoadLevel queues
                // a fresh load.
                lock (this)
                    gamesLoad = null;
                myGameRoom = null;
                startedLoadingGames = false;
                allGamesLoaded = false;
                AGameRoom.currentRoomState = AGameRoom.RoomState.PlayerSelect;
            }

            if (myMenuScreen.Retry)
            {
                // Replaces the current room with a new instance of its own concrete type, passing
                // NumberOfPlayerIndex to its constructor, then reloads its scores. This needs
                // myGameRoom to be non-null.
                myGameRoom.GameRoomList[myGameRoom.CurrentGameRoom] = (AGameRoom)Activator.CreateInstance(myGameRoom.GameRoomList[myGameRoom.CurrentGameRoom].GetType(), MenuScreen.NumberOfPlayerIndex);
                myGameRoom.GameRoomList[myGameRoom.CurrentGameRoom].LoadScores();
                myMenuScreen.missionFailed = false;
                myMenuScreen.Retry = false;
                AGameRoom.currentRoomState = AGameRoom.RoomState.PlayerSelect;
            }       

            // Music is paused while a level is paused or failed; otherwise it is resumed only if
            // it is currently paused, not if it is stopped.
            if (myMenuScreen.LoadLevel && (myMenuScreen.pauseGame))
            {
                MediaPlayer.Pause();
                myMenuScreen.themePlay = false;
            }

            else if (myMenuScreen.LoadLevel && myMenuScreen.missionFailed)
            {
                MediaPlayer.Pause();
                myMenuScreen.themePlay = false;
            }

            else
            {
                if (!myMenuScreen.pauseGame && MediaPlayer.State == MediaState.Paused)
                {
                    MediaPlayer.Resume();
                }
            }
        }
        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            GraphicsDevice.Clear(Color.CornflowerBlue);

            // The white clear replaces the cornflower blue so the logo shows on white until the
            // menu thread finishes.
            if (!menuLoaded)
            {
                if (DrawMyLogo)
                {
                    spriteBatch.Begin();
                    GraphicsDevice.Clear(Color.White);
                    spriteBatch.Draw(myLogo, GameAssets.GetMiddleOfScreen(-myLogo.Width / 2, -myLogo.Height / 2), Color.White);
                    spriteBatch.End();
                }
            }
            else
            {
                // Each part gets its own Begin/End pass. The level or loading sprite is drawn
                // first, and the menu is drawn over it when paused or failed.
                if (myMenuScreen.LoadLevel)
                {
                    if (!allGamesLoaded)
                    {
                        spriteBatch.Begin();
                            spriteBatch.Draw(loadSprite, GameAssets.GetMiddleOfScreen(-loadSprite.Width / 2, -loadSprite.Height / 2), Color.White);
                        spriteBatch.End();
                    }
                    if (allGamesLoaded)
                    {
                        spriteBatch.Begin();
                            myGameRoom.Draw(spriteBatch);
                        spriteBatch.End();
                    }
                }
                if (!myMenuScreen.LoadLevel)
                {
                    spriteBatch.Begin();
                        myMenuScreen.Draw(spriteBatch);
                    spriteBatch.End();
                }   
                if (myMenuScreen.pauseGame)
                {
                    spriteBatch.Begin();
                        myMenuScreen.Draw(spriteBatch);
                    spriteBatch.End();
                }
                if (myMenuScreen.missionFailed)
                {
                    spriteBatch.Begin();
                        myMenuScreen.Draw(spriteBatch);
                    spriteBatch.End();
                }
            }

            base.Draw(gameTime);
        }
    }
}
