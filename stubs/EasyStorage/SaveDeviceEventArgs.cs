// Stand-in for EasyStorage (an outside XNA library no registry serves): what a save device event asks of the game.
using System;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public class SaveDeviceEventArgs : EventArgs
    {
        public PlayerIndex? PlayerToPrompt;
        public SaveDeviceEventResponse Response;
    }
}
