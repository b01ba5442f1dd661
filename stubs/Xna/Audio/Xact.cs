// Stand-in for XNA 4.0 XACT audio (AudioEngine, WaveBank, SoundBank, Cue, AudioCategory, AudioStopOptions):
// silent. The engine and banks need their files to exist (as XNA, a missing file throws
// FileNotFoundException); cues and categories keep the state the code reads (playing, paused, stopped,
// volume). The banks are not parsed, so a cue's own category is unknown: only "Global", the category that
// holds all others, stops it.
using System;
using System.Collections.Generic;
using System.IO;

namespace Microsoft.Xna.Framework.Audio
{
    public enum AudioStopOptions
    {
        AsAuthored = 0,
        Immediate = 1
    }

    public class AudioEngine : IDisposable
    {
        internal const string GlobalCategory = "Global";

        private readonly Dictionary<string, AudioCategory.State> mCategories = new Dictionary<string, AudioCategory.State>();
        internal readonly List<Cue> Cues = new List<Cue>();
        internal readonly List<WaveBank> StreamingBanks = new List<WaveBank>();

        public AudioEngine(string settingsFile)
        {
            CheckFile(settingsFile, "settingsFile");
        }

        internal bool IsDisposed { get; private set; }

        /// <summary>The named category; the same state is shared by every AudioCategory value for one name.</summary>
        public AudioCategory GetCategory(string name)
        {
            if (name == null) throw new ArgumentNullException("name");
            AudioCategory.State state;
            if (!mCategories.TryGetValue(name, out state))
            {
                state = new AudioCategory.State(this, name);
                mCategories.Add(name, state);
            }
            return new AudioCategory(state);
        }

        /// <summary>Forgets stopped or disposed cues and finishes preparing streaming wave banks.</summary>
        public void Update()
        {
            if (IsDisposed) throw new ObjectDisposedException("AudioEngine");
            Cues.RemoveAll(cue => cue.IsStopped || cue.IsDisposed);
            foreach (WaveBank bank in StreamingBanks)
                bank.IsPrepared = true;
            StreamingBanks.Clear();
        }

        public void Dispose()
        {
            IsDisposed = true;
            Cues.Clear();
            StreamingBanks.Clear();
        }

        internal static string CheckFile(string fileName, string parameterName)
        {
            if (fileName == null) throw new ArgumentNullException(parameterName);
            string path = fileName.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
            if (!File.Exists(path))
                throw new FileNotFoundException("The XACT file was not found.", fileName);
            return path;
        }

        internal static void CheckEngine(AudioEngine audioEngine)
        {
            if (audioEngine == null) throw new ArgumentNullException("audioEngine");
            if (audioEngine.IsDisposed) throw new ObjectDisposedException("AudioEngine");
        }
    }

    public struct AudioCategory
    {
        private readonly State mState;

        internal AudioCategory(State state)
        {
            mState = state;
        }

        /// <summary>Sets the volume of every sound in the category (0 silent, 1 as authored).</summary>
        public void SetVolume(float volume)
        {
            if (volume < 0f) throw new ArgumentOutOfRangeException("volume");
            mState.Volume = volume;
        }

        /// <summary>Stops the cues of the category; "Global" holds every category.</summary>
        public void Stop(AudioStopOptions options)
        {
            foreach (Cue cue in mState.Engine.Cues.ToArray())
                if (mState.Name == AudioEngine.GlobalCategory || mState.Name == cue.CategoryName)
                    cue.Stop(options);
        }

        internal sealed class State
        {
            internal State(AudioEngine engine, string name)
            {
                Engine = engine;
                Name = name;
                Volume = 1f;
            }

            internal readonly AudioEngine Engine;
            internal readonly string Name;
            internal float Volume;
        }
    }

    public class WaveBank : IDisposable
    {
        public WaveBank(AudioEngine audioEngine, string nonStreamingWaveBankFilename)
        {
            AudioEngine.CheckEngine(audioEngine);
            AudioEngine.CheckFile(nonStreamingWaveBankFilename, "nonStreamingWaveBankFilename");
            IsPrepared = true;
        }

        /// <summary>A streaming bank becomes prepared at the engine's next Update, as in XNA.</summary>
        public WaveBank(AudioEngine audioEngine, string streamingWaveBankFilename, int offset, short packetsize)
        {
            AudioEngine.CheckEngine(audioEngine);
            AudioEngine.CheckFile(streamingWaveBankFilename, "streamingWaveBankFilename");
            if (offset < 0) throw new ArgumentOutOfRangeException("offset");
            audioEngine.StreamingBanks.Add(this);
        }

        public bool IsPrepared { get; internal set; }
        internal bool IsDisposed { get; private set; }

        public void Dispose()
        {
            IsDisposed = true;
            IsPrepared = false;
        }
    }

    public class SoundBank : IDisposable
    {
        private readonly AudioEngine mEngine;

        public SoundBank(AudioEngine audioEngine, string fileName)
        {
            AudioEngine.CheckEngine(audioEngine);
            AudioEngine.CheckFile(fileName, "fileName");
            mEngine = audioEngine;
        }

        internal bool IsDisposed { get; private set; }

        /// <summary>A new, prepared cue of that name.</summary>
        public Cue GetCue(string name)
        {
            if (IsDisposed) throw new ObjectDisposedException("SoundBank");
            if (name == null) throw new ArgumentNullException("name");
            Cue cue = new Cue(name, null);
            mEngine.Cues.Add(cue);
            return cue;
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    public sealed class Cue : IDisposable
    {
        private bool mPlayed;

        internal Cue(string name, string categoryName)
        {
            Name = name;
            CategoryName = categoryName;
        }

        public string Name { get; private set; }
        internal string CategoryName { get; private set; }

        /// <summary>True from Play until Stop (paused cues are still playing, as in XNA).</summary>
        public bool IsPlaying { get { return mPlayed && !IsStopped; } }
        public bool IsStopped { get; private set; }
        internal bool IsPaused { get; private set; }
        internal bool IsDisposed { get; private set; }

        public void Play()
        {
            if (IsDisposed) throw new ObjectDisposedException("Cue");
            if (mPlayed) throw new InvalidOperationException("A cue can be played only once; get a new cue from the sound bank.");
            mPlayed = true;
        }

        public void Pause()
        {
            if (IsDisposed) throw new ObjectDisposedException("Cue");
            if (IsPlaying) IsPaused = true;
        }

        public void Resume()
        {
            if (IsDisposed) throw new ObjectDisposedException("Cue");
            IsPaused = false;
        }

        public void Stop(AudioStopOptions options)
        {
            if (IsDisposed) throw new ObjectDisposedException("Cue");
            IsStopped = true;
            IsPaused = false;
        }

        /// <summary>Positions the cue for 3D sound; silent here, so only the arguments are checked.</summary>
        public void Apply3D(AudioListener listener, AudioEmitter emitter)
        {
            if (IsDisposed) throw new ObjectDisposedException("Cue");
            if (listener == null) throw new ArgumentNullException("listener");
            if (emitter == null) throw new ArgumentNullException("emitter");
        }

        public void Dispose()
        {
            IsDisposed = true;
        }
    }

    public class AudioListener
    {
        public AudioListener()
        {
            Forward = new Vector3(0f, 0f, -1f);
            Up = new Vector3(0f, 1f, 0f);
        }

        public Vector3 Position { get; set; }
        public Vector3 Forward { get; set; }
        public Vector3 Up { get; set; }
    }

    public class AudioEmitter
    {
        public AudioEmitter()
        {
            Forward = new Vector3(0f, 0f, -1f);
            Up = new Vector3(0f, 1f, 0f);
        }

        public Vector3 Position { get; set; }
        public Vector3 Forward { get; set; }
        public Vector3 Up { get; set; }
        public Vector3 Velocity { get; set; }
    }
}
