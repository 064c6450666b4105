// Stand-in for EasyStorage (an outside XNA library no registry serves): the save device shared by all
// players. There is no device selector here: the user's data folder is chosen at the first Update after
// PromptForDevice, as the selector's answer would come then.
using System;

namespace EasyStorage
{
    public class SharedSaveDevice : SaveDevice
    {
        private bool promptRequested;

        public event EventHandler<SaveDeviceEventArgs> DeviceSelected;
        public event EventHandler<SaveDeviceEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDeviceEventArgs> DeviceDisconnected;

        public void PromptForDevice()
        {
            promptRequested = true;
        }

        public override void Update(Microsoft.Xna.Framework.GameTime gameTime)
        {
            if (promptRequested)
            {
                promptRequested = false;
                RootFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create);
                if (DeviceSelected != null)
                {
                    DeviceSelected(this, new SaveDeviceEventArgs());
                }
            }
            base.Update(gameTime);
        }
    }
}
