// Stand-in for EasyStorage's save devices: a small working replacement. There is one device, the
// local disk: PromptForDevice makes it ready at once. Each container is a real folder under the
// user's data folder (LocalApplicationData, or ARCADECRAFT_SAVE_ROOT when that variable is set) and
// each file a real file in it, written and read through the streams handed to the game's actions.
// The asynchronous forms do the same work on the caller's thread and then raise their events.
using System;
using System.IO;
using System.Threading;
using Microsoft.Xna.Framework;

namespace EasyStorage
{
    public abstract class SaveDevice : IGameComponent, IAsyncSaveDevice
    {
        private bool isReady;
        private int pendingOperations;

        public bool IsReady { get { return isReady; } }

        /// <summary>True while a file action is running.</summary>
        public bool IsBusy { get { return pendingOperations > 0; } }

        public event EventHandler<SaveDevicePromptEventArgs> DeviceSelectorCanceled;
        public event EventHandler<SaveDevicePromptEventArgs> DeviceDisconnected;
        public event EventHandler<FileActionCompletedEventArgs> SaveCompleted;

        public void Initialize()
        {
        }

        /// <summary>Chooses the device: the local disk, which is available at once.</summary>
        public void PromptForDevice()
        {
            isReady = true;
        }

        public void Save(string containerName, string fileName, FileAction saveAction)
        {
            Run(() =>
            {
                string path = GetFilePath(containerName, fileName);
                Directory.CreateDirectory(Path.GetDirectoryName(path));
                using (FileStream stream = new FileStream(path, FileMode.Create, FileAccess.Write))
                {
                    saveAction(stream);
                }
            });
        }

        public void Load(string containerName, string fileName, FileAction loadAction)
        {
            Run(() =>
            {
                using (FileStream stream = new FileStream(GetFilePath(containerName, fileName), FileMode.Open, FileAccess.Read))
                {
                    loadAction(stream);
                }
            });
        }

        public void Delete(string containerName, string fileName)
        {
            Run(() =>
            {
                string path = GetFilePath(containerName, fileName);
                if (File.Exists(path))
                {
                    File.Delete(path);
                }
            });
        }

        public bool FileExists(string containerName, string fileName)
        {
            bool exists = false;
            Run(() => exists = File.Exists(GetFilePath(containerName, fileName)));
            return exists;
        }

        public void SaveAsync(string containerName, string fileName, FileAction saveAction)
        {
            Exception error = Attempt(() => Save(containerName, fileName, saveAction));
            if (SaveCompleted != null)
            {
                SaveCompleted(this, new FileActionCompletedEventArgs(error, null));
            }
        }

        public void DeleteAsync(string containerName, string fileName, object userState)
        {
            Attempt(() => Delete(containerName, fileName));
        }

        /// <summary>The folder holding every container: ARCADECRAFT_SAVE_ROOT, else the user's data folder.</summary>
        private static string GetRootFolder()
        {
            string root = Environment.GetEnvironmentVariable("ARCADECRAFT_SAVE_ROOT");
            if (string.IsNullOrEmpty(root))
            {
                root = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
            }
            return root;
        }

        private string GetFilePath(string containerName, string fileName)
        {
            if (!isReady)
            {
                throw new InvalidOperationException("No save device has been selected.");
            }
            return Path.Combine(GetRootFolder(), containerName, fileName);
        }

        /// <summary>Runs one file action, counting it as pending while it runs.</summary>
        private void Run(Action action)
        {
            Interlocked.Increment(ref pendingOperations);
            try
            {
                action();
            }
            finally
            {
                Interlocked.Decrement(ref pendingOperations);
            }
        }

        private static Exception Attempt(Action action)
        {
            try
            {
                action();
                return null;
            }
            catch (Exception e)
            {
                return e;
            }
        }
    }

    /// <summary>A save device for one player's files; every player here shares the one local disk.</summary>
    public class PlayerSaveDevice : SaveDevice
    {
        public PlayerSaveDevice(PlayerIndex player)
        {
        }
    }
}
