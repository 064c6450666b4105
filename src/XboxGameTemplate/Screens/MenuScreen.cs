/*
 * Runs the game's front end and in-game overlays: a flashing press-start splash, a home menu with
 * options, help and credits, a pause menu, a game-over menu, a quit confirmation and a trial-mode
 * purchase prompt. Update is meant to run once per frame before Draw. It reads the active
 * controller and detects single presses by comparing newGp with the previous frame's oldGp. It
 * moves between screens by setting bool flags, which Draw then reads. Pressing Start on the splash
 * picks the controller and starts the EasyStorage device prompt; choosing a device loads saved
 * options and opens the home menu. The public flags and static settings are the state shared with
 * the rest of the game.
 */
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using EasyStorage;
using System;
using System.IO;
using System.Linq;
using Microsoft.Xna.Framework.GamerServices;
using System.Globalization;

namespace XboxGameTemplate
{
    public class MenuScreen
    {
        /// <summary>
        /// Field initializers run before the constructor, so Game1.game and its GraphicsDevice must
        /// already exist when a MenuScreen is created. On a 1280x720 viewport this gives (640 - 120
        /// + 20, 360 + 100) = (540, 460). All four home buttons share this one spot, and
        /// DrawMenuButtons shows only the highlighted one.
        /// </summary>
        Vector2 MenuStartPosition = new Vector2((Game1.game.GraphicsDevice.Viewport.Width / 2) - (120) + 20, (Game1.game.GraphicsDevice.Viewport.Height / 2) + (100));
        /// <summary>
        /// The pause and game-over lists both stack their three buttons 60 pixels apart below this
        /// point.
        /// </summary>
        Vector2 PauseStartPosition = new Vector2(872.0f,447);
        Vector2 OptionsStartPosition = new Vector2(149.0f,472);
        Texture2D Title;
        Texture2D MainBackground;
        List<string> CreditList = new List<string>();
        Texture2D quitGame;
        List<Button> OptionList = new List<Button>();
        List<Texture2D> HelpList = new List<Texture2D>();
        Texture2D purchaseSprite;
        Texture2D backSprite;
        Vector2 titlePos;
        Vector2 indicatorStartPosition;
        /// <summary>
        /// Holds copies of the four menu flags, not references to them. Update rewrites each entry
        /// every frame so that MenuAction can test whether all of them are false.
        /// </summary>
        List<bool> boolList = new List<bool>();
        Vector2 NumberOfPlayersDrawPosition;
        SpriteFont myfont;
        /// <summary>
        /// A button counts as pressed only when it is down in newGp and up in oldGp, so holding it
        /// acts once rather than every frame.
        /// </summary>
        GamePadState oldGp;
        GamePadState newGp;

        List<Button> HomeMenuButtons;
        List<Button> pauseItems = new List<Button>();
        List<Button> gameOverItems = new List<Button>();
        /// <summary>
        /// Horizontal gap in pixels between the player-count icons. Three players draw at X offsets
        /// 0, 35 and 70.
        /// </summary>
        int NOPPositionSpacing = 35;

        bool StartGame;
        bool OptionMenu;
        bool HelpMenu;
        bool CreditMenu;
        /// <summary>
        /// The game starts on the splash, and SetActiveController clears this flag when Start is
        /// pressed.
        /// </summary>
        bool SplashScreen = true;
        public bool homeMenu;
        public bool LoadLevel;
        public bool pauseGame;
        public bool Reset;
        public bool missionFailed;
        public bool Retry;
        public bool exitGame;
        Song Theme;
        public bool themePlay;
        SoundEffect sound;
        bool soundPlay;
        public int score;

        /// <summary>
        /// One highlight position shared by every menu list. Each selection sets it back to 0, so
        /// the next menu opens on its first item.
        /// </summary>
        int CurrentIndex;
        /// <summary>
        /// Static so that code outside this class, and the save-device handlers, prompt and read
        /// the same pad that dismissed the splash.
        /// </summary>
        public static PlayerIndex activeControllerIndex;

        bool ShowMarketPlaceErrorMessage;
        private ISaveDevice saveDevice;
        /// <summary>
        /// Set when the splash is dismissed, and cleared only by the DeviceSelected callback in
        /// PromptForSaveDevice.
        /// </summary>
        bool PlayerNeedsToSelectStorageDevice;
        /// <summary>
        /// Milliseconds spent in the menu since the last level ended. Menu input waits until this
        /// passes 200.
        /// </summary>
        int settleTime;

        public MenuScreen()
        {
            MainBackground = Game1.game.Content.Load<Texture2D>("Sprites/Menu/menuBackground");
            backSprite = Game1.game.Content.Load<Texture2D>("Sprites/Menu/backSprite");
            Title = Game1.game.Content.Load<Texture2D>("Sprites/Menu/GameTitle");
            purchaseSprite = Game1.game.Content.Load<Texture2D>("Sprites/Menu/purchaseSprite");
            myfont = Game1.game.Content.Load<SpriteFont>("Fonts/Menu/font1");
            quitGame = Game1.game.Content.Load<Texture2D>("Sprites/Menu/quitGame");

            // Order matters: indexes 0 to 3 are rewritten in this same order at the top of Update.
            boolList.Add(StartGame);
            boolList.Add(OptionMenu);
            boolList.Add(HelpMenu);
            boolList.Add(CreditMenu);

            CreditList.Add("Cyberen Lannobex (c) 2012" + Environment.NewLine + "For updates and new releases:" + Environment.NewLine + 
                "Like on Facebook: facebook.com/LielsPage" + Environment.NewLine +
                "Follow on twitter: twitter.com/LielsTweets" + Environment.NewLine +
                "Game Background Music by:" +Environment.NewLine+
                "Sample Composer - composer.example");

            // These buttons get a title and position but no texture, unlike the home, pause and
            // game-over buttons.
            OptionList.Add(new Button("Sound", OptionsStartPosition));
            OptionList.Add(new Button("Time Allowed", new Vector2(OptionsStartPosition.X, OptionsStartPosition.Y + 60)));
            OptionList.Add(new Button("HighScores", new Vector2(OptionsStartPosition.X, OptionsStartPosition.Y + 120)));

            HomeMenuButtons = new List<Button>()
            {
                new Button("Start",Game1.game.Content.Load<Texture2D>("Sprites/Menu/StartButton"),MenuStartPosition),
                new Button("Help",Game1.game.Content.Load<Texture2D>("Sprites/Menu/HelpButton"),MenuStartPosition),
                new Button("Options",Game1.game.Content.Load<Texture2D>("Sprites/Menu/OptionButton"),MenuStartPosition),
                new Button("Credits",Game1.game.Content.Load<Texture2D>("Sprites/Menu/CreditButton"),MenuStartPosition),
            };

            pauseItems.Add(new Button("Continue", Game1.game.Content.Load<Texture2D>("Sprites/Menu/continue"), PauseStartPosition));
            pauseItems.Add(new Button("Back to Menu", Game1.game.Content.Load<Texture2D>("Sprites/Menu/return"), new Vector2(PauseStartPosition.X, PauseStartPosition.Y + 60)));
            pauseItems.Add(new Button("Quit Game", Game1.game.Content.Load<Texture2D>("Sprites/Menu/quit"), new Vector2(PauseStartPosition.X, PauseStartPosition.Y + 120)));

            gameOverItems.Add(new Button("Retry Level", Game1.game.Content.Load<Texture2D>("Sprites/Menu/retry"), PauseStartPosition));
            gameOverItems.Add(new Button("Back to Menu", Game1.game.Content.Load<Texture2D>("Sprites/Menu/return"), new Vector2(PauseStartPosition.X, PauseStartPosition.Y + 60)));
            gameOverItems.Add(new Button("Quit Game", Game1.game.Content.Load<Texture2D>("Sprites/Menu/quit"), new Vector2(PauseStartPosition.X, PauseStartPosition.Y + 120)));
            
            CurrentIndex = 0;
            activeControllerIndex = PlayerIndex.One;
            // The player count selected on the home menu stays within 1 to MAX_PLAYERS.
            MAX_PLAYERS = 4;
            NumberOfPlayerIndex = 1;
            // Places the player-count display 20 pixels below the Start button's sprite and 18
            // pixels to the right of its left edge.
            NumberOfPlayersDrawPosition = new Vector2(HomeMenuButtons[0].position.X + 18, HomeMenuButtons[0].position.Y + HomeMenuButtons[0].sprite.Height + 20);
            
            NumberOfPlayerSprite = GameAssets.LoadSprite("Menu/nopSprite");
            titlePos = new Vector2(Game1.game.GraphicsDevice.Viewport.Bounds.Width / 2 - Title.Width / 2, 80);
            // A single black pixel that the Draw methods stretch over the full 1280x720 screen,
            // with a tint alpha, to dim the game behind overlays.
            blackTexture = new Texture2D(Game1.game.GraphicsDevice, 1, 1);
            blackTexture.SetData(new[] { Color.Black });

            indicatorStartPosition = MenuStartPosition;
            Theme = GameAssets.LoadSong("menuTheme");
            sound= GameAssets.LoadSoundEffect("Menu/menuAction");
        }

        /// <summary>
        /// Static settings that the rest of the game can read. TimerMultiplier stays within 1 to 3
        /// and Volume within 0 to 1, and SaveOptions and LoadOptions store both.
        /// </summary>
        public static int TimerMultiplier = 1;
        public static float Volume = 1f;

        public void Update(GameTime gametime) 
        { 
            // Only the chosen controller drives the menus. Other pads are read only by
            // SetActiveController while the splash is up.
            newGp = GamePad.GetState(activeControllerIndex);

            // The list holds copies, so it must be refreshed from the flags before MenuAction
            // checks whether every menu is closed.
            boolList[0] = StartGame;
            boolList[1] = OptionMenu;
            boolList[2] = HelpMenu;
            boolList[3] = CreditMenu;
            if (SplashScreen)
            {
                // Makes "PRESS START" blink. At 16 ms per frame the timer reads 16, 32 … 96 with
                // alpha 1, then 112 passes 100, so alpha is 0 for that one frame and the timer
                // resets. The text is hidden one frame in seven.
                pressStartAlphaTime += gametime.ElapsedGameTime.Milliseconds;
                if (pressStartAlphaTime > 100)
                {
                    pressStartAlpha = 0;
                    pressStartAlphaTime = 0;
                }
                else pressStartAlpha = 1;
            }

            // These three run even when the game window is not active. That lets the splash, the
            // storage prompt and the purchase prompt react while the Guide overlay has focus.
            SetActiveController();
            PromptForSaveDevice();
            MarketPlaceActivation();
            if (Game1.game.IsActive)
            {
                if (!LoadLevel)
                {
                    // The count stops once it reaches 250, so it cannot overflow. It only needs to
                    // pass 200.
                    if (settleTime < 250)
                        settleTime += gametime.ElapsedGameTime.Milliseconds;

                    // Menu input is ignored for about 200 ms after starting or after leaving a
                    // level. This stops a press that ended the level from also acting on the menu.
                    if (settleTime > 200)
                    {
                        ToggleMenu();
                        MenuAction();
                        Music();
                        GameExit();
                    }
                }
                else settleTime = 0;
                // Pause and game-over handling run whether or not a level is loaded. Each method
                // checks its own flags.
                TogglePause(gametime);
                GameOver();
            }
            // Must be the last step so the next frame compares against this frame's buttons. It
            // runs even when the window is inactive.
            oldGp = newGp;
        }

        private void PromptForSaveDevice()
        {
            // Runs only after the splash is dismissed and before the home menu is open. The
            // DeviceSelected callback sets homeMenu and clears the flag, which closes this
            // condition.
            if (!SplashScreen && !homeMenu && PlayerNeedsToSelectStorageDevice)
            {
                EasyStorageSettings.SetSupportedLanguages(Language.English);

                // Always create your device last, so that you can be sure that all other components that are using StorageDevice are already updated.
                var sharedSaveDevice = new SharedSaveDevice();
                Game1.game.Components.Add(sharedSaveDevice);
                saveDevice = sharedSaveDevice;
                sharedSaveDevice.DeviceSelectorCanceled += new EventHandler<SaveDeviceEventArgs>(sharedSaveDevice_DeviceSelectorCanceled);
                sharedSaveDevice.DeviceDisconnected += new EventHandler<SaveDeviceEventArgs>(sharedSaveDevice_DeviceDisconnected);
                sharedSaveDevice.PromptForDevice();
                // Once a device is chosen, it is stored globally for SaveOptions and LoadOptions
                // and the saved options are read. Then the home menu opens, which lets MenuAction
                // start taking input.
                sharedSaveDevice.DeviceSelected += (s, e) =>
                {
                    Global.SaveDevice = (SaveDevice)s;
                    LoadOptions();
                    homeMenu = true;
                    PlayerNeedsToSelectStorageDevice = false;
                };
            }
        }

        /// <summary>
        /// If the storage device is removed, the Force response makes the active controller choose
        /// a device again, rather than letting the game go on without one.
        /// </summary>
        private void sharedSaveDevice_DeviceDisconnected(object sender, SaveDeviceEventArgs e)
        {
            e.PlayerToPrompt = MenuScreen.activeControllerIndex;
            e.Response = SaveDeviceEventResponse.Force;
        }

        /// <summary>
        /// Cancelling the selector is handled the same way as a disconnect, so a device must be
        /// chosen before play continues.
        /// </summary>
        private void sharedSaveDevice_DeviceSelectorCanceled(object sender, SaveDeviceEventArgs e)
        {
            e.PlayerToPrompt = MenuScreen.activeControllerIndex;
            e.Response = SaveDeviceEventResponse.Force;
        }

        public void MarketPlaceActivation()
        {
            // The Y-button purchase shortcut works only in trial mode, on the home menu or the
            // pause menu, and only when the Guide is closed.
            if (Guide.IsTrialMode)
            {
                //check for purchasing 
                if (newGp.Buttons.Y == ButtonState.Pressed && 
                    !oldGp.IsButtonDown(Buttons.Y) && !Guide.IsVisible)
                {                    
                    if (homeMenu || pauseGame)
                    {
                        try
                        {                   
                            // Opening the marketplace throws when the profile cannot buy. In that
                            // case the catch block asks for a sign-in and, if the Guide appears,
                            // shows the error text.
                            Guide.ShowMarketplace(activeControllerIndex);
                        }

                        catch
                        {
                            Guide.ShowSignIn(1, false);
                            if (Guide.IsVisible)
                            {
                                ShowMarketPlaceErrorMessage = true;                                
                            }
                        }
                    }
                }
            }
            // The error text lasts only while the Guide overlay is open and is cleared as soon as
            // it closes.
            if (!Guide.IsVisible)
            {
                ShowMarketPlaceErrorMessage = false;
            }
        }

        private void Music()
        {            
            // Reapplied every menu frame, so changes made in the options screen are heard right
            // away.
            MediaPlayer.Volume = Volume;

            // The theme starts once and then loops. themePlay is public so outside code can clear
            // it to start the song again.
            if (!themePlay)
            {
                MediaPlayer.Play(Theme);
                themePlay = true;
                MediaPlayer.IsRepeating = true;
            }
        }

        private void SetActiveController()
        {           
            // Scans all four player slots for Start on a pad or S on that slot's keyboard.
            // SplashScreen is cleared inside the loop, so if several press in the same frame the
            // lowest slot wins.
            for (PlayerIndex i = PlayerIndex.One; i <= PlayerIndex.Four; i++)
            {
                if (SplashScreen)
                {
                    if (GamePad.GetState(i).Buttons.Start == ButtonState.Pressed || Keyboard.GetState(i).IsKeyDown(Keys.S))
                    {
                        activeControllerIndex = i;
                        PlayerNeedsToSelectStorageDevice = true;
                        SplashScreen=false;
                    }
                }
            }
        }

        int MAX_PLAYERS { get; set; }
        public static int NumberOfPlayerIndex { get; set; }

        /// <summary>
        /// Back on the home menu asks for confirmation instead of quitting at once.
        /// </summary>
        private void GameExit()
        {
            if (newGp.IsButtonDown(Buttons.Back) &&
                !oldGp.IsButtonDown(Buttons.Back))
            {
                if (homeMenu)
                {
                    ExitTheGame();
                }
            }
        }

        private void ExitTheGame()
        {
            // Opens the Guide message box only if no Guide UI is already showing. The answer
            // arrives later in the callback.
            int? returned = null;

            if (!Guide.IsVisible)
            {
                Guide.BeginShowMessageBox(activeControllerIndex,
                    "Do you wanna quit",
                    "Are you sure you wanna quit?",
                    new[] { "Yes", "No" },
                    0,
                    MessageBoxIcon.Alert,
                    result =>
                    {
                        // Button 0 is "Yes" and sets exitGame, and "No" clears it. If the box is
                        // dismissed without a choice, the result has no value and exitGame is left
                        // as it was.
                        returned = Guide.EndShowMessageBox(result);
                        if (returned.HasValue)
                        {
                            if (returned.Value == 0)
                            {
                                exitGame = true;
                            }
                            else
                            {
                                exitGame = false;
                            }
                        }
                    },
                    null);
            }
        }

        int pauseTime;
        bool IsNoLongerPausing;
        Texture2D blackTexture;
        /// <summary>
        /// Alpha of the splash prompt, switched between 1 and 0 by the blink timer in Update.
        /// </summary>
        float pressStartAlpha = 1;
        int pressStartAlphaTime=0;
        /// <summary>
        /// Pausing is instant, but unpausing takes 500 ms. IsNoLongerPausing starts a fade, and
        /// pauseGame stays true until the fade ends. Any way of leaving the pause starts that fade:
        /// a second Start, B, Continue or Back to Menu.
        /// </summary>
        private void TogglePause(GameTime gameTime)
        {
            // Start and B only affect the pause during a level that has not failed. A failed level
            // uses the game-over menu instead.
            if (LoadLevel && !missionFailed)
            {
                if (newGp.IsButtonDown(Buttons.Start) &&
                    !oldGp.IsButtonDown(Buttons.Start))
                {
                    if (!pauseGame)
                        pauseGame = true;
                    else IsNoLongerPausing = true;
                }
                if (pauseGame)
                {
                    if ((newGp.IsButtonDown(Buttons.B) && !oldGp.IsButtonDown(Buttons.B)))
                    {
                        IsNoLongerPausing = true;
                    }
                }
            }
            // The pause menu keeps taking input during the fade-out, because only pauseGame is
            // checked here.
            if (pauseGame)
            {
                IterateAnyMenu(pauseItems);
                foreach (Button b in pauseItems)
                {
                    if (b.isSelected)
                    {
                        switch (b.title)
                        {
                            case "Back to Menu":
                                b.isSelected = false;
                                Reset = true;
                                break;
                            case "Continue":
                                b.isSelected = false;
                                IsNoLongerPausing = true;
                                break;
                            case "Quit Game":
                                b.isSelected = false;
                                ExitTheGame();
                                break;
                        }
                        b.isSelected = false;
                        CurrentIndex = 0;
                    }
                }
            }
            // Back to Menu drops out of the level: it turns off the level and start flags and the
            // failure flag, and opens the home menu. It also starts the fade so the pause overlay
            // clears.
            if (Reset)
            {
                homeMenu = true;
                StartGame = false;
                LoadLevel = false;
                IsNoLongerPausing = true;
                missionFailed = false;
                CurrentIndex = 0;
            }
            // Example: with 16 ms frames, pauseTime reaches 496 after 31 frames and 512 on the
            // next. At that point the pause ends and the counter returns to 0.
            if (IsNoLongerPausing) 
            {
                pauseTime+=gameTime.ElapsedGameTime.Milliseconds;
                if (pauseTime >= 500)
                {
                    pauseGame = false;
                    IsNoLongerPausing = false;
                    pauseTime = 0;
                }
            }

        }

        /// <summary>
        /// Handles the game-over menu. It runs only while a loaded level is marked failed, and B
        /// works like Back to Menu.
        /// </summary>
        private void GameOver()
        {
            if (missionFailed && LoadLevel)
            {
                IterateAnyMenu(gameOverItems);
                foreach (Button b in gameOverItems)
                {
                    if (b.isSelected)
                    {
                        switch (b.title)
                        {
                            case "Back to Menu":
                                b.isSelected = false;
                                Reset = true;
                                break;
                            // Retry is only signalled here. This class does not restart the level
                            // itself, and the selection is cleared by the line after the switch.
                            case "Retry Level":
                                Retry = true;
                                break;
                            case "Quit Game":
                                b.isSelected = false;
                                ExitTheGame();
                                break;
                        }
                        b.isSelected = false;
                        CurrentIndex = 0;
                    }
                }
                if ((newGp.IsButtonDown(Buttons.B) && !oldGp.IsButtonDown(Buttons.B)))
                {
                    Reset = true;
                }
                if (Reset)
                {
                    homeMenu = true;
                    StartGame = false;
                    LoadLevel = false;
                    IsNoLongerPausing = true;
                    missionFailed = false;
                    CurrentIndex = 0;
                }
            }
        }

        private void MenuAction()
        {
            // The home menu opens only when all four menu flags are false and the splash is gone.
            // Any open submenu or a started game closes it.
            if (boolList.Count(b => b.Equals(false)) == boolList.Count)
            {
                if (!SplashScreen)
                {
                    homeMenu = true;
                }
            }
            else
            {
                homeMenu = false;
            }

            if (homeMenu)
            {
                IterateAnyMenu(HomeMenuButtons);
                HomeMenuSel();           
                // Index 0 is the Start button, so left and right change the player count only
                // while Start is highlighted.
                if (HomeMenuButtons[0].isHighlighted)
                {
                    IterateNumberOfPlayers();
                }
            }
            if (OptionMenu)
            {
                IterateAnyMenu(OptionList);
                // Called every frame while the options screen is open. ToggleMenu clears
                // HighScoreDisplay.HasLoadedScores when the screen is left.
                HighScoreDisplay.LoadScores();
                // Left and right adjust the value of whichever option row is highlighted. Rows 0
                // and 1 are Sound and Time Allowed.
                if (OptionList[0].isHighlighted)
                {
                    IterateVolume();
                }
                if (OptionList[1].isHighlighted)
                {
                    IterateTimer();
                }
            }
            // Choosing Start marks the level for loading. From the next frame Update skips the
            // menu block and runs only pause and game-over handling.
            if (StartGame)
            {
                LoadLevel = true;                
            }
        }

        /// <summary>
        /// The move sound plays even when the count is already at its limit of 1 or MAX_PLAYERS.
        /// </summary>
        private void IterateNumberOfPlayers()
        {
            if (newGp.IsButtonDown(Buttons.DPadRight) &&
               !oldGp.IsButtonDown(Buttons.DPadRight) || newGp.IsButtonDown(Buttons.LeftThumbstickRight) &&
               !oldGp.IsButtonDown(Buttons.LeftThumbstickRight))
            {
                sound.Play(Volume, 0, 0);
                if (NumberOfPlayerIndex < MAX_PLAYERS)
                    NumberOfPlayerIndex++;
            }
            if (newGp.IsButtonDown(Buttons.DPadLeft) &&
                !oldGp.IsButtonDown(Buttons.DPadLeft) || newGp.IsButtonDown(Buttons.LeftThumbstickLeft) &&
                !oldGp.IsButtonDown(Buttons.LeftThumbstickLeft))
            {
                sound.Play(Volume, 0, 0);
                if (NumberOfPlayerIndex > 1)
                    NumberOfPlayerIndex--;
            }
        }

        /// <summary>
        /// Changes Volume in 0.1 steps. A sum above 0.9 is set to 1 and a difference below 0.1 is
        /// set to 0. This keeps the value within 0 to 1 and makes the ends exact despite float
        /// rounding. The options screen shows Volume times 10 as a whole number from 0 to 10.
        /// </summary>
        private void IterateVolume()
        {
            if (newGp.IsButtonDown(Buttons.DPadRight) &&
               !oldGp.IsButtonDown(Buttons.DPadRight) || newGp.IsButtonDown(Buttons.LeftThumbstickRight) &&
               !oldGp.IsButtonDown(Buttons.LeftThumbstickRight))
            {
                sound.Play(Volume, 0, 0);
                if (Volume < 1)
                {
                    Volume += 0.1f;
                    if (Volume > 0.9)
                    {
                        Volume = 1;
                    }
                }
            }
            if (newGp.IsButtonDown(Buttons.DPadLeft) &&
                !oldGp.IsButtonDown(Buttons.DPadLeft) || newGp.IsButtonDown(Buttons.LeftThumbstickLeft) &&
                !oldGp.IsButtonDown(Buttons.LeftThumbstickLeft))
            {
                sound.Play(Volume, 0, 0);
                if (Volume > 0)
                {
                    Volume -= 0.1f;
                    if (Volume < 0.1)
                        Volume = 0;
                }
            }
        }

        /// <summary>
        /// Steps the time allowance between 1 and 3, which the options screen shows as minutes.
        /// </summary>
        private void IterateTimer()
        {
            if (newGp.IsButtonDown(Buttons.DPadRight) &&
                !oldGp.IsButtonDown(Buttons.DPadRight) || newGp.IsButtonDown(Buttons.LeftThumbstickRight) &&
                !oldGp.IsButtonDown(Buttons.LeftThumbstickRight))
            {
                sound.Play(Volume, 0, 0);
                if (TimerMultiplier < 3)
                    TimerMultiplier++;
            }
            if (newGp.IsButtonDown(Buttons.DPadLeft) &&
                !oldGp.IsButtonDown(Buttons.DPadLeft)|| newGp.IsButtonDown(Buttons.LeftThumbstickLeft) &&
                !oldGp.IsButtonDown(Buttons.LeftThumbstickLeft))
            {
                sound.Play(Volume, 0, 0);
                if (TimerMultiplier > 1)
                    TimerMultiplier--;
            }
        }

        /// <summary>
        /// Shared by every menu. Up and down move the shared index, the item at that index is
        /// highlighted, and a fresh A press marks it selected. The caller's own loop reads and
        /// clears isSelected. Every button gets Update, highlighted or not.
        /// </summary>
        private void IterateAnyMenu(List<Button> ButtonList)
        {
            IterateCurrentIndex(ButtonList);
            foreach (Button b in ButtonList)
            {
                // IndexOf finds each button's position by searching the list, which works because
                // every entry is a distinct Button object.
                if (ButtonList.IndexOf(b) == CurrentIndex)
                {
                    b.isHighlighted = true;
                    if (newGp.IsButtonDown(Buttons.A) && !oldGp.IsButtonDown(Buttons.A))
                    {
                        b.isSelected = true;
                    }
                }
                else
                {
                    b.isHighlighted = false;
                }
                b.Update();
            }
        }

        /// <summary>
        /// Navigation wraps around. With four buttons, Down from index 3 goes to 0 and Up from 0
        /// goes to 3.
        /// </summary>
        private void IterateCurrentIndex(List<Button> ButtonList)
        {
            if (newGp.IsButtonDown(Buttons.DPadDown) &&
                !oldGp.IsButtonDown(Buttons.DPadDown) || newGp.IsButtonDown(Buttons.LeftThumbstickDown) &&
                !oldGp.IsButtonDown(Buttons.LeftThumbstickDown))
            {
                sound.Play(Volume, 0, 0);
                if (CurrentIndex < ButtonList.Count - 1)
                {
                    CurrentIndex++;
                }
                else
                {
                    CurrentIndex = 0;
                }
            }
            if (newGp.IsButtonDown(Buttons.DPadUp) &&
                !oldGp.IsButtonDown(Buttons.DPadUp) || newGp.IsButtonDown(Buttons.LeftThumbstickUp) &&
                !oldGp.IsButtonDown(Buttons.LeftThumbstickUp))
            {
                sound.Play(Volume, 0, 0);
                if (CurrentIndex > 0)
                {
                    CurrentIndex--;
                }
                else
                {
                    CurrentIndex = ButtonList.Count - 1;
                }
            }
        }

        /// <summary>
        /// A keyboard version of IterateCurrentIndex. It checks whether a key is held rather than
        /// newly pressed, so a held arrow moves one step per frame.
        /// </summary>
        private void IterateCurrentIndexPC(List<Button> ButtonList)
        {
            if (Keyboard.GetState().IsKeyDown(Keys.Down))
            {
                sound.Play(Volume, 0, 0);
                if (CurrentIndex < ButtonList.Count - 1)
                {
                    CurrentIndex++;
                }
                else
                {
                    CurrentIndex = 0;
                }
            }
            if (Keyboard.GetState().IsKeyDown(Keys.Up))
            {
                sound.Play(Volume, 0, 0);
                if (CurrentIndex > 0)
                {
                    CurrentIndex--;
                }
                else
                {
                    CurrentIndex = ButtonList.Count - 1;
                }
            }
        }

        /// <summary>
        /// B on the pad, or a held Backspace key, closes any open submenu and returns to the home
        /// menu through MenuAction's all-false check.
        /// </summary>
        private void ToggleMenu()
        {
            if (newGp.IsButtonDown(Buttons.B) &&
                !oldGp.IsButtonDown(Buttons.B) || Keyboard.GetState().IsKeyDown(Keys.Back)) 
            {
                if (OptionMenu || HelpMenu || CreditMenu || StartGame)
                {
                    // Leaving the options screen saves the settings, and only then clears the
                    // flag, so each visit writes the file once.
                    if (OptionMenu )
                    {
                        SaveOptions();
                        HighScoreDisplay.HasLoadedScores = false;
                        OptionMenu = false;
                    }
                    HelpMenu = false;
                    CreditMenu = false;
                    StartGame = false;
                }
            }

            if (LoadLevel)
            {
                OptionMenu = false;
                HelpMenu = false;
                CreditMenu = false;
                StartGame = false;
                homeMenu = false;
            }
        }

        /// <summary>
        /// Writes the options file as two lines: volume, then time multiplier. LoadOptions reads
        /// them back in the same order. Invariant culture makes the decimal point the same on every
        /// console language. Any exception, including a missing device, is swallowed, so the
        /// settings simply stay unsaved.
        /// </summary>
        private void SaveOptions()
        {
            try
            {
                if (Global.SaveDevice.IsReady)
                {
                        Global.SaveDevice.SaveAsync(Global.containerName, Global.game_options, stream =>
                        {
                            using (StreamWriter sw = new StreamWriter(stream))
                            {
                                sw.WriteLine(Volume.ToString(CultureInfo.InvariantCulture));
                                sw.WriteLine(TimerMultiplier);
                            }
                        });
                }
            }
            catch (Exception)
            {
            }
        }

        private void LoadOptions()
        {
            try
            {
                // Reads nothing unless the device is ready and the file exists, so a first run
                // keeps the defaults of Volume 1 and TimerMultiplier 1.
                if (Global.SaveDevice.IsReady)
                {
                    if (Global.SaveDevice.FileExists(Global.containerName, Global.game_options))
                    {
                        Global.SaveDevice.Load(Global.containerName, Global.game_options, stream =>
                        {
                            using (StreamReader sr = new StreamReader(stream))
                            {         
                                // Parsed in the same order SaveOptions writes. If the second line
                                // fails to parse, Volume is already changed and TimerMultiplier
                                // keeps its old value, because the exception is swallowed.
                                Volume = float.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                                TimerMultiplier = Int32.Parse(sr.ReadLine(), CultureInfo.InvariantCulture);
                            }
                        });
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Turns the selected home button into exactly one open screen flag, and closes the home
        /// menu. The case strings must match the titles given to the buttons in the constructor.
        /// </summary>
        private void HomeMenuSel()
        {
            foreach (Button b in HomeMenuButtons)
            {
                if (b.isSelected)
                {
                    switch (b.title)
                    {
                        case "Start":
                            StartGame = true;
                            CreditMenu = false;
                            HelpMenu = false;
                            OptionMenu = false;
                            homeMenu = false;
                            break;
                        case "Options":
                            OptionMenu = true;
                            StartGame = false;
                            HelpMenu = false;
                            CreditMenu = false;
                            homeMenu = false;
                            break;
                        case "Help":
                            HelpMenu = true;
                            OptionMenu = false;
                            StartGame = false;
                            CreditMenu = false;
                            homeMenu = false;
                            break;
                        case "Credits":
                            CreditMenu = true;
                            HelpMenu = false;
                            OptionMenu = false;
                            StartGame = false;
                            homeMenu = false;
                            break;
                    }
                    b.isSelected = false;
                    CurrentIndex = 0;
                }
            }
        }

        /// <summary>
        /// Draw reads only flags that Update sets. The splash and the menu background are drawn
        /// only outside a level, while credits, fades, pause, game-over and purchase overlays draw
        /// on top of whatever the game drew before.
        /// </summary>
        public void Draw(SpriteBatch spriteBatch)
        {
            if (SplashScreen)
            {
                spriteBatch.Draw(MainBackground, Vector2.Zero, Color.White);
                spriteBatch.Draw(Title, titlePos, Color.White);
                // Multiplying the colour by pressStartAlpha makes the text vanish on the frames
                // where the blink timer sets it to 0.
                spriteBatch.DrawString(myfont, "PRESS START", new Vector2(550,650),Color.Yellow*pressStartAlpha);
            }
            if (!SplashScreen)
            {
                if (!LoadLevel)
                {
                    spriteBatch.Draw(MainBackground, Vector2.Zero, Color.White);
                    DrawMenuButtons(spriteBatch);
                    DrawOptionsButtons(spriteBatch);
                    DrawHelp(spriteBatch);
                }
                DrawCredits(spriteBatch);
                DrawBlackTexture(spriteBatch);
                DrawPauseMenu(spriteBatch);
                DrawGameOver(spriteBatch);
                DrawMarketPlaceItems(spriteBatch);
                if (OptionMenu || CreditMenu || HelpMenu)
                {
                    // A back prompt shown on every submenu, matching ToggleMenu, which closes them
                    // with B.
                    spriteBatch.Draw(backSprite, new Vector2(1090, 600), Color.White);
                }                
            }
        }

        private void DrawBlackTexture(SpriteBatch spriteBatch)
        {
            if (IsNoLongerPausing)
            {
                // Fades the pause dimming out during the 500 ms unpause. Alpha is (500 -
                // pauseTime) / 1000: 0.5 at 0 ms, 0.25 at 250 ms and near 0 at the end. It starts
                // at the same 0.5 DrawPauseMenu uses.
                spriteBatch.Draw(blackTexture, new Rectangle(0, 0, 1280, 720), Color.White * ((500f-pauseTime) /1000f));            
            }
        }

        private void DrawMarketPlaceItems(SpriteBatch spriteBatch)
        {
            // Shows the buy prompt only where the Y shortcut in MarketPlaceActivation works: in
            // trial mode on the home or pause menu.
            if (Guide.IsTrialMode && (homeMenu || pauseGame))
            {
                spriteBatch.Draw(purchaseSprite, new Vector2(900,350), Color.White);
            }
            if (ShowMarketPlaceErrorMessage)
                spriteBatch.DrawString(myfont, "Action Requires Account With Purchasing Privileges", new Vector2(200, 550), Color.Red);
        }

        private void DrawGameOver(SpriteBatch spriteBatch)
        {
            if (missionFailed)
            {
                // Dims the screen to half and shows the retry, menu and quit buttons while the
                // level is marked failed.
                spriteBatch.Draw(blackTexture, new Rectangle(0, 0, 1280, 720), Color.White * 0.5f);
                foreach (Button b in gameOverItems)
                {
                    b.Draw(spriteBatch);
                }
            }
        }

        private void DrawPauseMenu(SpriteBatch spriteBatch)
        {
            // The pause buttons hide as soon as the unpause fade starts, even though pauseGame is
            // still true.
            if (pauseGame && !IsNoLongerPausing)
            {
                spriteBatch.Draw(blackTexture, new Rectangle(0, 0, 1280, 720), Color.White * 0.5f);
                foreach (Button b in pauseItems)
                {
                    b.Draw(spriteBatch);
                }
            }
        }

        private void DrawCredits(SpriteBatch spriteBatch)
        {
            if (CreditMenu)
            {

                spriteBatch.Draw(GameAssets.LoadSprite("Menu/highScorebg"), new Rectangle(131, 40, 662, 629), Color.White * 0.8f);
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/mylogo"), new Vector2(MenuStartPosition.X - 400, MenuStartPosition.Y - 370 - 40), Color.White);
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/otherTitles"), new Vector2(MenuStartPosition.X - 400, MenuStartPosition.Y - 60), Color.White);
                // Each credit entry is drawn at the same position. The single entry carries its
                // own line breaks.
                for (int i = 0; i < CreditList.Count; i++)
                {
                    spriteBatch.DrawString(myfont, CreditList[i],
                        new Vector2(MenuStartPosition.X - 400, MenuStartPosition.Y - 240), Color.Black);
                }
            }
        }
        private void DrawHelp(SpriteBatch spriteBatch)
        {
            if (HelpMenu)
            {
                // A translucent panel drawn behind the how-to-play image.
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/highScorebg"), new Rectangle(80, 50, 1000, 622), Color.White*0.7f);
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/howtoPlay"),new Vector2(100,50),Color.White);
            }
        }

        private void DrawOptionsButtons(SpriteBatch spriteBatch)
        {
            if (OptionMenu)
            {
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/highScorebg"), new Rectangle(135, 450, 355, 193), Color.White * 0.7f);
                foreach (Button b in OptionList)
                {
                    b.Draw(spriteBatch);
                }
                if (OptionList[0].isHighlighted)
                {
                    // Shows the volume as a whole number from 0 to 10. For example, 0.7 becomes "<
                    // 7 >", next to the highlighted Sound row.
                    spriteBatch.DrawString(GameAssets.LoadFont("Menu/font1"),
                        "< " + (Volume * 10).ToString("0") + " >",
                        new Vector2(OptionList[0].position.X + 90, OptionList[0].position.Y),
                        Color.Yellow);
                }
                if (OptionList[1].isHighlighted)
                {
                    // Shows the time allowance as "< 2mins >" for a multiplier of 2, beside the
                    // highlighted Time Allowed row.
                    spriteBatch.DrawString(GameAssets.LoadFont("Menu/font1"),
                        "< "+ TimerMultiplier+"mins >",
                        new Vector2(OptionList[1].position.X + 190, OptionList[1].position.Y),
                        Color.Yellow);
                }
                // High scores appear only while the HighScores row is highlighted.
                if (OptionList[2].isHighlighted)
                {
                    HighScoreDisplay.DrawHighScores(spriteBatch);
                }
            }
        }

        private void DrawMenuButtons(SpriteBatch spriteBatch)
        {
            if (homeMenu)
            {
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/highScorebg"), new Rectangle(485, 430, 320, 196), Color.White * 0.9f);
                spriteBatch.Draw(Title, titlePos, Color.White);
                spriteBatch.Draw(quitGame, new Vector2(120, 627), Color.White);
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/upIndicator"),
                    new Vector2(indicatorStartPosition.X - 35, indicatorStartPosition.Y - 10), Color.White);
                spriteBatch.Draw(GameAssets.LoadSprite("Menu/downIndicator"),
                    new Vector2(indicatorStartPosition.X - 35, indicatorStartPosition.Y + 25), Color.White);

                // All home buttons sit at the same position, so only the highlighted one is drawn.
                // The up and down arrows show that more choices exist.
                foreach (Button b in HomeMenuButtons)
                {
                    if (b.isHighlighted)
                        b.Draw(spriteBatch);
                }
                if (HomeMenuButtons[0].isHighlighted)
                {
                    spriteBatch.Draw(GameAssets.LoadSprite("Menu/leftIndicator"), new Vector2(NumberOfPlayersDrawPosition.X - 30, NumberOfPlayersDrawPosition.Y + 45), Color.White);
                    spriteBatch.Draw(GameAssets.LoadSprite("Menu/rightIndicator"), new Vector2(NumberOfPlayersDrawPosition.X + 143, NumberOfPlayersDrawPosition.Y + 45), Color.White);
                    spriteBatch.DrawString(AGameRoom.timeUpFont, "Players", NumberOfPlayersDrawPosition + new Vector2(10, 0), Color.White);
                    // Draws one icon per selected player, stepping NOPPositionSpacing to the
                    // right. With four players they sit at offsets 0, 35, 70 and 105, between the
                    // left and right arrows.
                    for (int i = 0; i < NumberOfPlayerIndex; i++)
                    {
                        spriteBatch.Draw(NumberOfPlayerSprite, NumberOfPlayersDrawPosition + new Vector2((NOPPositionSpacing * i), 45), Color.White);
                    }
                }
            }
        }
        /// <summary>
        /// The icon repeated once per selected player. It is loaded in the constructor.
        /// </summary>
        Texture2D NumberOfPlayerSprite;
    }
}
