/*
 * Runs one Game1 for the whole test run and lets tests reach into it safely from their own thread.
 * Tests queue lambdas that the game's thread runs during this component's Update or Draw, and
 * block until a result or error comes back. Controllers are SDL virtual joysticks, so a press
 * passes through the game's normal input over several frames. Because every test shares this
 * single game, each test must leave it on the home menu. Saves go to a private temporary folder,
 * and reflection helpers reach private fields that no public member shows.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Threading;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using XboxGameTemplate;

namespace AnElfyWinter.Tests
{
    /// <summary>
    /// Runs the one real Game1 of this test run on a thread of its own, as Program.Main creates it, with
    /// saves in a folder of the run's own and two SDL virtual controllers; tests act on it through this
    /// component, on the game's thread.
    /// </summary>
    public class GameDriver : DrawableGameComponent
    {
        /// <summary>
        /// Values follow SDL's game-controller button order, which a type-1 virtual joystick maps
        /// its buttons to; 5 and 7–10 are left out, and 15 buttons cover indices 0–14.
        /// </summary>
        public enum Pad { A = 0, B = 1, X = 2, Y = 3, Back = 4, Start = 6, Up = 11, Down = 12, Left = 13, Right = 14 }

        /// <summary>
        /// A fresh GUID per run keeps each run's saves apart from other runs and from the user's
        /// own data.
        /// </summary>
        public static readonly string SaveFolder = Path.Combine(Path.GetTempPath(), "elfy-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Static initialisation starts the game the first time any test reads this field; every
        /// test class shares the same instance.
        /// </summary>
        public static readonly GameDriver Running = StartGame();

        public bool Exited;
        /// <summary>
        /// Exception that ended the game's thread, passed on as the inner exception when Run finds
        /// Exited set.
        /// </summary>
        Exception failure;
        /// <summary>
        /// Count of completed Draw calls; only the game's thread changes it, and WaitFrames reads
        /// it through Get.
        /// </summary>
        int draws;
        /// <summary>
        /// Handles of the four opened virtual joysticks; the pad argument of Hold and Release
        /// indexes this array.
        /// </summary>
        IntPtr[] pads = new IntPtr[4];
        readonly ConcurrentQueue<Action> updateActions = new ConcurrentQueue<Action>();
        readonly ConcurrentQueue<Action> drawActions = new ConcurrentQueue<Action>();

        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickAttachVirtual(int type, int naxes, int nbuttons, int nhats);
        [DllImport("libSDL2-2.0.so.0")]
        static extern IntPtr SDL_JoystickOpen(int deviceIndex);
        [DllImport("libSDL2-2.0.so.0")]
        static extern int SDL_JoystickSetVirtualButton(IntPtr joystick, int button, byte value);

        GameDriver(Game game) : base(game)
        {
        }

        static GameDriver StartGame()
        {
            Directory.CreateDirectory(SaveFolder);
            // On Linux, .NET resolves LocalApplicationData from XDG_DATA_HOME, and
            // SharedSaveDevice roots its saves there, so every save lands in SaveFolder.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", SaveFolder);
            GameDriver driver = null;
            ManualResetEventSlim started = new ManualResetEventSlim();
            Thread thread = new Thread(() =>
            {
                try
                {
                    using (Game1 game = new Game1())
                    {
                        driver = new GameDriver(game);
                        game.Components.Add(driver);
                        // Signalled before Run, because StartGame's own WaitUntil needs Update to
                        // be running in order to drain its queued checks.
                        started.Set();
                        game.Run();
                    }
                }
                catch (Exception e)
                {
                    driver.failure = e;
                }
                // Signalling again after the game ends releases a StartGame still waiting; Exited
                // then makes every later Run throw rather than wait forever.
                driver.Exited = true;
                started.Set();
            });
            // A background thread lets the test host exit without first closing the game's window.
            thread.IsBackground = true;
            thread.Start();
            started.Wait();
            // Tests start only once the menu screen exists.
            driver.WaitUntil(() => Game1.myMenuScreen != null);
            return driver;
        }

        public override void Initialize()
        {
            for (int i = 0; i < pads.Length; i++)
            {
                // Each virtual controller is attached as a game controller (type 1) with 6 axes,
                // 15 buttons and no hats, then opened by the index SDL returns.
                pads[i] = SDL_JoystickOpen(SDL_JoystickAttachVirtual(1, 6, 15, 0));
            }
            base.Initialize();
        }

        /// <summary>
        /// Every queued action runs here, on the game's thread, before the game's own update
        /// proceeds.
        /// </summary>
        public override void Update(GameTime gameTime)
        {
            Action action;
            while (updateActions.TryDequeue(out action))
            {
                action();
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// Actions here run while a frame is being drawn, which is what PixelsIn needs to read the
        /// back buffer; the counter is bumped only afterwards.
        /// </summary>
        public override void Draw(GameTime gameTime)
        {
            Action action;
            while (drawActions.TryDequeue(out action))
            {
                action();
            }
            draws++;
            base.Draw(gameTime);
        }

        /// <summary>
        /// Blocks the calling thread, polling every 100 ms, until the game's thread runs func.
        /// Never call it from inside a queued action: the game's thread would wait on itself. An
        /// error inside func is rethrown here, wrapped, on the caller's thread.
        /// </summary>
        T Run<T>(ConcurrentQueue<Action> queue, Func<T> func)
        {
            T result = default(T);
            Exception error = null;
            ManualResetEventSlim done = new ManualResetEventSlim();
            queue.Enqueue(() =>
            {
                try { result = func(); }
                catch (Exception e) { error = e; }
                done.Set();
            });
            while (!done.Wait(100))
            {
                if (Exited)
                {
                    throw new InvalidOperationException("The game has ended.", failure);
                }
            }
            if (error != null)
            {
                throw new InvalidOperationException("Failed on the game's thread.", error);
            }
            return result;
        }

        /// <summary>Reads game state on the game's thread, between two frames.</summary>
        public T Get<T>(Func<T> func)
        {
            return Run(updateActions, func);
        }

        public void Do(Action action)
        {
            // The action is wrapped as a function returning 0 so it can reuse Run.
            Run(updateActions, () => { action(); return 0; });
        }

        /// <summary>The colour of a pixel of the frame just drawn.</summary>
        public Color PixelAt(int x, int y)
        {
            return PixelsIn(new Rectangle(x, y, 1, 1))[0];
        }

        /// <summary>The colours of an area of the frame just drawn.</summary>
        public Color[] PixelsIn(Rectangle area)
        {
            return Run(drawActions, () =>
            {
                // GetBackBufferData fills the area row by row, so a pixel at (x, y) inside the
                // area sits at index y * Width + x.
                Color[] pixels = new Color[area.Width * area.Height];
                GraphicsDevice.GetBackBufferData(area, pixels, 0, pixels.Length);
                return pixels;
            });
        }

        /// <summary>The colour of a placeholder sprite, as the content holds it.</summary>
        public Color ColourOf(string sprite)
        {
            return Get(() =>
            {
                Color[] pixel = new Color[1];
                // Reads only the sprite's top-left texel, so it works only for sprites of a single
                // flat colour.
                GameAssets.LoadSprite(sprite).GetData(0, new Rectangle(0, 0, 1, 1), pixel, 0, 1);
                return pixel[0];
            });
        }

        public void WaitFrames(int frames)
        {
            // Counts from the current total: if 120 frames have been drawn, WaitFrames(3) waits
            // until draws reaches 123.
            int until = Get(() => draws) + frames;
            WaitUntil(() => draws >= until);
        }

        /// <summary>
        /// Evaluates the condition on the game's thread about every 15 ms plus a round trip. After
        /// the timeout it returns false instead of throwing, so callers must assert on the result.
        /// </summary>
        public bool WaitUntil(Func<bool> condition, int seconds = 30)
        {
            DateTime end = DateTime.Now.AddSeconds(seconds);
            while (DateTime.Now < end)
            {
                if (Get(condition))
                {
                    return true;
                }
                Thread.Sleep(15);
            }
            return false;
        }

        public void Hold(Pad button, int pad = 0)
        {
            // After the change, three frames pass so the game's input polling can see it; a Press
            // therefore takes six frames.
            Do(() => SDL_JoystickSetVirtualButton(pads[pad], (int)button, 1));
            WaitFrames(3);
        }

        public void Release(Pad button, int pad = 0)
        {
            Do(() => SDL_JoystickSetVirtualButton(pads[pad], (int)button, 0));
            WaitFrames(3);
        }

        public void Press(Pad button, int pad = 0)
        {
            Hold(button, pad);
            Release(button, pad);
        }

        /// <summary>
        /// Presses every button on pad 0. An int second argument picks the other overload instead,
        /// so Press(Pad.Start, 3) presses Start on the fourth pad.
        /// </summary>
        public void Press(params Pad[] buttons)
        {
            foreach (Pad button in buttons)
            {
                Press(button, 0);
            }
        }

        /// <summary>A highlighted button is drawn tinted yellow.</summary>
        public Color HighlightedColourOf(string button)
        {
            Color colour = ColourOf(button);
            // Blue is set to 0 and alpha to full: a white button (255, 255, 255) becomes (255,
            // 255, 0).
            return new Color(colour.R, colour.G, (byte)0);
        }

        /// <summary>Moves down the home menu to a button; the highlighted one is drawn at (560, 460).</summary>
        public void HighlightOnHomeMenu(string button)
        {
            Color colour = HighlightedColourOf(button);
            // Samples (600, 480), inside the highlighted button, and gives up without error after
            // four Down presses.
            for (int i = 0; i < 4 && PixelAt(600, 480) != colour; i++)
            {
                Press(Pad.Down);
            }
        }

        /// <summary>The game rooms, once Start on the home menu has loaded them.</summary>
        internal MainGameRoom Rooms
        {
            // Null until the rooms are loaded; read it only inside Get or Do.
            get { return Field<MainGameRoom>(Game1.game, "myGameRoom"); }
        }

        internal AGameRoom Room
        {
            get { return Rooms.GameRoomList[Rooms.CurrentGameRoom]; }
        }

        /// <summary>A private field of the game's, for the few things a test sets up or reads that no public member shows.</summary>
        public static T Field<T>(object owner, string name)
        {
            // Type.GetField finds only fields declared on the runtime type, not private fields of
            // its base classes; a wrong name yields null and then a NullReferenceException.
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        public static void SetField(object owner, string name, object value)
        {
            owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }

        public bool WaitForHomeMenu()
        {
            return WaitUntil(() => Game1.myMenuScreen.homeMenu && !Game1.myMenuScreen.LoadLevel);
        }

        internal bool RunOutTheClock(AGameRoom room)
        {
            // Cuts the round's timer to 100, then waits for the menu's missionFailed flag,
            // returning false after 30 s.
            Do(() => room.GameTimer = 100);
            return WaitUntil(() => Game1.myMenuScreen.missionFailed);
        }

        public void BackToMenu()
        {
            // Start, then Down and A, then a wait for the home menu whose result is not checked.
            Press(Pad.Start);
            Press(Pad.Down, Pad.A);
            WaitForHomeMenu();
        }

        public string SaveFile(string name)
        {
            // Mirrors how SaveDevice joins the root folder, the container and the file name.
            return Path.Combine(SaveFolder, Global.containerName, name);
        }

        /// <summary>
        /// From the home menu: Start, the moves to a game's thumb, A to enter it, A on each pad to join,
        /// and the countdown; returns when the round's timer runs.
        /// </summary>
        internal AGameRoom StartRound(int players, params Pad[] moves)
        {
            // Three Lefts, then one Right for each player after the first; for two players that is
            // Left, Left, Left, Right.
            Press(Pad.Left, Pad.Left, Pad.Left);
            for (int i = 1; i < players; i++)
            {
                Press(Pad.Right);
            }
            Press(Pad.A);
            // These WaitUntil results are not checked; a timeout here shows up later, in the
            // caller's asserts.
            WaitUntil(() => Rooms != null && Rooms.GameRoomList[0].IsHighlighted);
            Press(moves);
            Press(Pad.A);
            WaitUntil(() => Rooms.CurrentGameState == MainGameRoom.GameState.InAGame);
            for (int pad = 0; pad < players; pad++)
            {
                // Pad index 0 up to players − 1 each press A to join.
                Press(Pad.A, pad);
            }
            WaitUntil(() => Room.canStartGame);
            return Get(() => Room);
        }
    }
}
