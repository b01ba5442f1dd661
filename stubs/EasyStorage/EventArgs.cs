// Stand-in for EasyStorage's event types: the arguments of the device prompt events and of the
// completion events raised by the asynchronous file actions.
using System;
using System.IO;

namespace EasyStorage
{
    /// <summary>The game's code that reads or writes one file through the stream it is handed.</summary>
    public delegate void FileAction(Stream stream);

    public enum SaveDeviceEventResponse
    {
        Retry
    }

    public class SaveDevicePromptEventArgs : EventArgs
    {
        public SaveDeviceEventResponse Response { get; set; }
    }

    public class FileActionCompletedEventArgs : EventArgs
    {
        public FileActionCompletedEventArgs(Exception error, object userState)
        {
            Error = error;
            UserState = userState;
        }

        /// <summary>The exception the action ended with, or null when it succeeded.</summary>
        public Exception Error { get; private set; }

        public object UserState { get; private set; }
    }
}
