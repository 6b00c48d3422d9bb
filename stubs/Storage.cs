// Stand-in for XNA's Xbox storage device (Microsoft.Xna.Framework.Storage), which MonoGame does
// not have. The one device is a folder on this machine: SKYDIVEGAME_STORAGE_ROOT if that is set,
// otherwise a folder under the user's local application data; each container is a folder in it.
using System;
using System.IO;
using System.Threading;

namespace Microsoft.Xna.Framework.Storage
{
    /// <summary>
    /// An operation that has finished by the time its Begin call returns.
    /// </summary>
    class CompletedResult : IAsyncResult
    {
        readonly object state;
        readonly ManualResetEvent waitHandle = new ManualResetEvent(true);
        internal readonly object Value;

        internal CompletedResult(object value, AsyncCallback callback, object state)
        {
            Value = value;
            this.state = state;
            if (callback != null)
                callback(this);
        }

        public object AsyncState { get { return state; } }
        public WaitHandle AsyncWaitHandle { get { return waitHandle; } }
        public bool CompletedSynchronously { get { return true; } }
        public bool IsCompleted { get { return true; } }
    }

    public sealed class StorageDevice
    {
        readonly string root;

        StorageDevice(string root)
        {
            this.root = root;
        }

        /// <summary>
        /// The folder is always there to be written, so the device stays connected.
        /// </summary>
        public bool IsConnected { get { return true; } }

        /// <summary>
        /// There is one device, so the selector completes at once with it.
        /// </summary>
        public static IAsyncResult BeginShowSelector(PlayerIndex player, AsyncCallback callback, object state)
        {
            string root = System.Environment.GetEnvironmentVariable("SKYDIVEGAME_STORAGE_ROOT");
            if (string.IsNullOrEmpty(root))
                root = Path.Combine(System.Environment.GetFolderPath(System.Environment.SpecialFolder.LocalApplicationData), "SkyDiveGame", "Storage");
            return new CompletedResult(new StorageDevice(root), callback, state);
        }

        public static StorageDevice EndShowSelector(IAsyncResult result)
        {
            return (StorageDevice)((CompletedResult)result).Value;
        }

        public IAsyncResult BeginOpenContainer(string displayName, AsyncCallback callback, object state)
        {
            string folder = Path.Combine(root, displayName);
            Directory.CreateDirectory(folder);
            return new CompletedResult(new StorageContainer(folder), callback, state);
        }

        public StorageContainer EndOpenContainer(IAsyncResult result)
        {
            return (StorageContainer)((CompletedResult)result).Value;
        }
    }

    public sealed class StorageContainer : IDisposable
    {
        readonly string folder;

        internal StorageContainer(string folder)
        {
            this.folder = folder;
        }

        public bool FileExists(string file)
        {
            return File.Exists(Path.Combine(folder, file));
        }

        public void DeleteFile(string file)
        {
            File.Delete(Path.Combine(folder, file));
        }

        public Stream CreateFile(string file)
        {
            return File.Create(Path.Combine(folder, file));
        }

        public Stream OpenFile(string file, FileMode fileMode)
        {
            return File.Open(Path.Combine(folder, file), fileMode);
        }

        /// <summary>
        /// Files are written through as they are closed, so there is nothing left to commit.
        /// </summary>
        public void Dispose() { }
    }
}
