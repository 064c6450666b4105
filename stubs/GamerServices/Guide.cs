// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE), which MonoGame does not have:
// the console's Guide. There is no marketplace and no sign-in here: the game is never bought, so
// IsTrialMode answers unpaid (only a test may set it otherwise), and ShowMarketplace fails.
// Message boxes are real dialogs, shown through SDL (the library MonoGame runs on) on a worker thread.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading.Tasks;

namespace Microsoft.Xna.Framework.GamerServices
{
    public static class Guide
    {
        public static bool IsTrialMode { get; set; } = true;

        private static volatile bool isVisible;
        public static bool IsVisible
        {
            get { return isVisible; }
        }

        public static void ShowMarketplace(PlayerIndex player)
        {
            throw new InvalidOperationException("There is no marketplace to show.");
        }

        /// <summary>
        /// This stub does nothing here, unlike XNA's Guide, which opens the sign-in pane for the
        /// given number of panes.
        /// </summary>
        public static void ShowSignIn(int paneCount, bool onlineOnly)
        {
        }

        /// <summary>
        /// This stub ignores the player argument, while in XNA it names the controller that may
        /// answer the message box.
        /// </summary>
        public static IAsyncResult BeginShowMessageBox(PlayerIndex player, string title, string text, IEnumerable<string> buttons,
            int focusButton, MessageBoxIcon icon, AsyncCallback callback, object state)
        {
            string[] buttonTexts = buttons.ToArray();
            isVisible = true;
            Task<int?> task = Task.Factory.StartNew(s => ShowMessageBox(title, text, buttonTexts, focusButton, icon), state,
                TaskCreationOptions.LongRunning);
            task.ContinueWith(t =>
            {
                isVisible = false;
                if (callback != null)
                {
                    callback(t);
                }
            });
            return task;
        }

        public static int? EndShowMessageBox(IAsyncResult result)
        {
            return ((Task<int?>)result).Result;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MessageBoxButtonData
        {
            public uint flags;
            public int buttonid;
            public IntPtr text;
        }

        [StructLayout(LayoutKind.Sequential)]
        private struct MessageBoxData
        {
            public uint flags;
            public IntPtr window;
            public IntPtr title;
            public IntPtr message;
            public int numbuttons;
            public IntPtr buttons;
            public IntPtr colorScheme;
        }

        [DllImport("libSDL2-2.0.so.0")]
        private static extern int SDL_ShowMessageBox(ref MessageBoxData messageboxdata, out int buttonid);

        private const uint SDL_MESSAGEBOX_ERROR = 0x10, SDL_MESSAGEBOX_WARNING = 0x20, SDL_MESSAGEBOX_INFORMATION = 0x40;
        private const uint SDL_MESSAGEBOX_BUTTON_RETURNKEY_DEFAULT = 1;

        // Shows the dialog and waits for it: the index of the chosen button, or null when it was closed without a choice.
        private static int? ShowMessageBox(string title, string text, string[] buttonTexts, int focusButton, MessageBoxIcon icon)
        {
            List<IntPtr> strings = new List<IntPtr>();
            int size = Marshal.SizeOf(typeof(MessageBoxButtonData));
            IntPtr buttons = Marshal.AllocHGlobal(size * buttonTexts.Length);
            try
            {
                for (int i = 0; i < buttonTexts.Length; i++)
                {
                    MessageBoxButtonData button = new MessageBoxButtonData();
                    button.flags = i == focusButton ? SDL_MESSAGEBOX_BUTTON_RETURNKEY_DEFAULT : 0;
                    button.buttonid = i;
                    button.text = Marshal.StringToCoTaskMemUTF8(buttonTexts[i]);
                    strings.Add(button.text);
                    Marshal.StructureToPtr(button, buttons + i * size, false);
                }
                MessageBoxData data = new MessageBoxData();
                data.flags = icon == MessageBoxIcon.Error ? SDL_MESSAGEBOX_ERROR
                    : icon == MessageBoxIcon.None ? SDL_MESSAGEBOX_INFORMATION : SDL_MESSAGEBOX_WARNING;
                data.title = Marshal.StringToCoTaskMemUTF8(title);
                data.message = Marshal.StringToCoTaskMemUTF8(text);
                strings.Add(data.title);
                strings.Add(data.message);
                data.numbuttons = buttonTexts.Length;
                data.buttons = buttons;

                int chosen;
                if (SDL_ShowMessageBox(ref data, out chosen) != 0 || chosen < 0)
                {
                    return null;
                }
                return chosen;
            }
            finally
            {
                foreach (IntPtr s in strings)
                {
                    Marshal.FreeCoTaskMem(s);
                }
                Marshal.FreeHGlobal(buttons);
            }
        }
    }
}
