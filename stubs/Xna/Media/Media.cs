// Stand-in for XNA 4.0 media (MediaPlayer, Song, MediaLibrary, Album/AlbumCollection, SongCollection,
// MediaSource, MediaSourceType, MediaState): silent. The one media source is this PC, its library holds no
// albums or songs, and MediaPlayer keeps its state, volume and play position and raises MediaStateChanged.
using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace Microsoft.Xna.Framework.Media
{
    public enum MediaState
    {
        Stopped = 0,
        Playing = 1,
        Paused = 2
    }

    public enum MediaSourceType
    {
        LocalDevice = 0,
        WindowsMediaConnect = 4
    }

    public sealed class MediaSource
    {
        private MediaSource(MediaSourceType type)
        {
            MediaSourceType = type;
        }

        public MediaSourceType MediaSourceType { get; private set; }

        public static IList<MediaSource> GetAvailableMediaSources()
        {
            return new List<MediaSource> { new MediaSource(MediaSourceType.LocalDevice) };
        }
    }

    public sealed class Song : IEquatable<Song>
    {
        internal Song(string name, TimeSpan duration)
        {
            Name = name;
            Duration = duration;
        }

        public string Name { get; private set; }
        public TimeSpan Duration { get; private set; }

        public bool Equals(Song other)
        {
            return !ReferenceEquals(other, null) && Name == other.Name && Duration == other.Duration;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as Song);
        }

        public override int GetHashCode()
        {
            return (Name ?? string.Empty).GetHashCode() ^ Duration.GetHashCode();
        }

        public static bool operator ==(Song song1, Song song2)
        {
            return ReferenceEquals(song1, null) ? ReferenceEquals(song2, null) : song1.Equals(song2);
        }

        public static bool operator !=(Song song1, Song song2)
        {
            return !(song1 == song2);
        }
    }

    public sealed class SongCollection
    {
        private readonly List<Song> mSongs;

        internal SongCollection(List<Song> songs)
        {
            mSongs = songs;
        }

        public int Count { get { return mSongs.Count; } }
        public Song this[int index] { get { return mSongs[index]; } }
    }

    public sealed class Album
    {
        internal Album(SongCollection songs)
        {
            Songs = songs;
        }

        public SongCollection Songs { get; private set; }
    }

    public sealed class AlbumCollection
    {
        private readonly List<Album> mAlbums;

        internal AlbumCollection(List<Album> albums)
        {
            mAlbums = albums;
        }

        public int Count { get { return mAlbums.Count; } }
        public Album this[int index] { get { return mAlbums[index]; } }
    }

    /// <summary>The music library of a media source; the stand-in has no access to one, so it is empty.</summary>
    public sealed class MediaLibrary
    {
        public MediaLibrary(MediaSource mediaSource)
        {
            if (mediaSource == null) throw new ArgumentNullException("mediaSource");
            Albums = new AlbumCollection(new List<Album>());
        }

        public AlbumCollection Albums { get; private set; }
    }

    public static class MediaPlayer
    {
        private static readonly Stopwatch sClock = new Stopwatch();
        private static MediaState sState = MediaState.Stopped;
        private static float sVolume = 1f;

        public static event EventHandler<EventArgs> MediaStateChanged;

        public static bool GameHasControl { get { return true; } }
        public static bool IsRepeating { get; set; }
        public static MediaState State { get { return sState; } }

        public static float Volume
        {
            get { return sVolume; }
            set { sVolume = Math.Max(0f, Math.Min(1f, value)); }
        }

        /// <summary>Time since the song started, without paused time.</summary>
        public static TimeSpan PlayPosition { get { return sClock.Elapsed; } }

        /// <summary>
        /// Playback never ends here: the clock runs on past Song.Duration, State stays Playing
        /// until Pause or Stop, and IsRepeating is read nowhere. XNA instead stops or repeats the
        /// song at its end and raises MediaStateChanged.
        /// </summary>
        public static void Play(Song song)
        {
            if (song == null) throw new ArgumentNullException("song");
            sClock.Reset();
            sClock.Start();
            SetState(MediaState.Playing);
        }

        public static void Pause()
        {
            if (sState != MediaState.Playing) return;
            sClock.Stop();
            SetState(MediaState.Paused);
        }

        public static void Resume()
        {
            if (sState != MediaState.Paused) return;
            sClock.Start();
            SetState(MediaState.Playing);
        }

        public static void Stop()
        {
            sClock.Reset();
            SetState(MediaState.Stopped);
        }

        private static void SetState(MediaState state)
        {
            if (sState == state) return;
            sState = state;
            EventHandler<EventArgs> handler = MediaStateChanged;
            if (handler != null) handler(null, EventArgs.Empty);
        }
    }
}
