// Stand-in for the console's storage devices (XNA's Microsoft.Xna.Framework.Storage), which
// MonoGame does not have. The one device is a folder of saved games in the user's home; a
// container is a real folder in it, so saving and loading write and read real files.
using System;
using System.IO;

namespace Microsoft.Xna.Framework.Storage
{
    public class StorageDevice
    {
        public bool IsConnected
        {
            get { return true; }
        }

        /// <summary>
        /// The container's folder is created when it is missing.
        /// </summary>
        public StorageContainer OpenContainer(string titleName)
        {
            string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
            return new StorageContainer(Directory.CreateDirectory(System.IO.Path.Combine(home, "SavedGames", titleName)).FullName);
        }
    }

    public class StorageContainer : IDisposable
    {
        public string Path { get; private set; }

        internal StorageContainer(string path)
        {
            Path = path;
        }

        public void Dispose()
        {
        }
    }
}
