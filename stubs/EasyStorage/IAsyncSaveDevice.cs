// Stand-in for EasyStorage's save device interface: the file actions the game runs on a device.
using System;

namespace EasyStorage
{
    public interface IAsyncSaveDevice
    {
        bool IsReady { get; }
        bool IsBusy { get; }

        event EventHandler<FileActionCompletedEventArgs> SaveCompleted;

        void Save(string containerName, string fileName, FileAction saveAction);
        void Load(string containerName, string fileName, FileAction loadAction);
        void Delete(string containerName, string fileName);
        bool FileExists(string containerName, string fileName);

        void SaveAsync(string containerName, string fileName, FileAction saveAction);
        void DeleteAsync(string containerName, string fileName, object userState);
    }
}
