// Stand-in for EasyStorage (an outside XNA library no registry serves): the one save device here is the
// user's data folder; a container is a folder in it and a file is a file.
using System;
using System.IO;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public abstract class SaveDevice : GameComponent, IAsyncSaveDevice
    {
        protected string RootFolder;

        // The device needs nothing from the Game it is added to.
        protected SaveDevice() : base(null)
        {
        }

        public bool IsReady
        {
            get { return RootFolder != null; }
        }

        public bool FileExists(string containerName, string fileName)
        {
            return File.Exists(GetPath(containerName, fileName));
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            using (FileStream stream = File.OpenRead(GetPath(containerName, fileName)))
            {
                loadAction(stream);
            }
        }

        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            string path = GetPath(containerName, fileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using (FileStream stream = File.Create(path))
            {
                saveAction(stream);
            }
        }

        private string GetPath(string containerName, string fileName)
        {
            if (!IsReady)
            {
                throw new InvalidOperationException("No save device has been chosen.");
            }
            return Path.Combine(RootFolder, containerName, fileName);
        }
    }
}
