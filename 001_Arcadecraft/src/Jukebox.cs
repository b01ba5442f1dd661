/*
 * Plays background music tied to a jukebox machine, from one of two sources. If the game controls
 * the media player, the device's media library has albums and the user preference allows it,
 * random library songs play through MediaPlayer, and MediaStateChanged starts the next song.
 * Otherwise seven bundled tracks play as 3D cues at the machine in shuffled order, and Update
 * polls every 500 ms to start the next one. mMachineIndexAttachedToThisMusicTrack records which
 * machine the music belongs to, so follow-up tracks come from the same place. Initialize must run
 * before any other call.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Media;

namespace Arcadecraft
{
    public class Jukebox
    {
        public ArcadecraftGame ArcadecraftGame { set; get; }
        
        private AudioManager mAudioManager;
        private string mLastSongNamePlayed = "";
        private bool mGameHasControl = true;
        /// <summary>
        /// Milliseconds of game time between checks for a finished local track.
        /// </summary>
        private float MIN_TIME_TO_CHECK_IF_SONG_IS_DONE = 500;
        private TimeSpan mIsSongDoneTimer = TimeSpan.Zero;
        /// <summary>
        /// Maximum number of random picks from the media library while trying to avoid the song
        /// played last.
        /// </summary>
        private const int MAX_TRIES_TO_AVOID_REPEATING_TRACKS = 10;
        /// <summary>
        /// Set only when a local-device media source exists; mUseMediaLibrary additionally requires
        /// that source to contain albums.
        /// </summary>
        private MediaLibrary mUsersMediaLibrary;
        private bool mUseMediaLibrary = false;

        /// <summary>
        /// Machine the current music plays from, or -1 when none. PlayMusicFromJukeBox clears it
        /// first and sets it only once playback has started.
        /// </summary>
        private int mMachineIndexAttachedToThisMusicTrack = -1;
        private Song mMediaLibrary_CurrentSongFromLibraryPlaying = null;
        
        /// <summary>
        /// The shuffle array holds only this many indices, so Initialize must not add more bundled
        /// tracks than this.
        /// </summary>
        private const int MAX_LOCAL_SONGS = 7;
        /// <summary>
        /// The filename is the cue name used to play a bundled track; the display name is its
        /// title.
        /// </summary>
        public struct tLocalLibraryInfo
        {
            public string mMusicFilename;
            public string mMusicDisplayName;

            public void Init()
            {
                mMusicFilename = "";
                mMusicDisplayName = "";
            }
        }
        private System.Collections.Generic.List<tLocalLibraryInfo> mLocalLibraryInfo = new System.Collections.Generic.List<tLocalLibraryInfo>(MAX_LOCAL_SONGS);
        private string mLocalLibrary_CurrentMusicTrackPlaying = "";
        /// <summary>
        /// Permutation of indices into mLocalLibraryInfo;
        /// mLocalLibrary_NextShuffledTrackToPlayIndex is the position of the next track to play in
        /// it.
        /// </summary>
        private int[] mLocalLibrary_ShuffledList = new int [MAX_LOCAL_SONGS];
        private int mLocalLibrary_NextShuffledTrackToPlayIndex = 0;

        /// <summary>
        /// Screen position of the debug song readout drawn by DrawText.
        /// </summary>
        private float JUKEBOX_INFO_DEBUG_TEXT_X = 25.0f;
        private float JUKEBOX_INFO_DEBUG_TEXT_Y = 130.0f;

        public Jukebox()
        {
        }

        /// <summary>
        /// Chooses the music source once and resets playback tracking before registering the
        /// bundled tracks.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, AudioManager audio_manager)
        {
            ArcadecraftGame = arcadecraft_game;
            mAudioManager = audio_manager;

            // load the music library
            mUseMediaLibrary = false;
            mUsersMediaLibrary = null;
            // The media library is considered only when the game has control of the media player.
            mGameHasControl = MediaPlayer.GameHasControl;
            if (mGameHasControl)
            {
                System.Collections.Generic.ICollection<MediaSource> mediaSources = MediaSource.GetAvailableMediaSources();
                foreach (MediaSource mediaSource in mediaSources)
                {
                    if (mediaSource.MediaSourceType == MediaSourceType.LocalDevice)
                    {
                        mUsersMediaLibrary = new MediaLibrary(mediaSource);

                        // only use the user media library if it's got something
                        if (mUsersMediaLibrary.Albums.Count > 0)
                        {
                            MediaPlayer.MediaStateChanged += new EventHandler<EventArgs>(MediaPlayer_MediaStateChanged);
                            mUseMediaLibrary = true;
                        }
                        // Stops at the first local-device source whether or not it has albums; the
                        // state-change handler is attached only when it does.
                        break;
                    }
                }
            }

            mMachineIndexAttachedToThisMusicTrack = -1;
            mMediaLibrary_CurrentSongFromLibraryPlaying = null;
            mLastSongNamePlayed = "";
            mIsSongDoneTimer = TimeSpan.Zero;

            AddLocalMusicFile("MUSIC_Binary War", "Binary War");
            AddLocalMusicFile("MUSIC_Final Boss", "Final Boss");
            AddLocalMusicFile("MUSIC_Fistful of Quarters", "Fistful of Quarters");
            AddLocalMusicFile("MUSIC_High Score", "High Score");
            AddLocalMusicFile("MUSIC_Power Up", "Power Up");
            AddLocalMusicFile("MUSIC_Metal Hail", "Metal Hail");
            AddLocalMusicFile("MUSIC_Cat to the Rescue", "Cat to the Rescue");

            // The shuffle is built after all tracks are added because it covers
            // mLocalLibraryInfo.Count entries.
            CreateShuffledLocalList();
        }
        
        /// <summary>
        /// Fills the array with 0 to Count-1 and then swaps each position with one chosen by
        /// RNG.GetRandomInt(0, Count - 1). Swapping only reorders the indices, so none repeat or go
        /// missing. Playback then restarts from the first entry.
        /// </summary>
        private void CreateShuffledLocalList()
        {
            // initialize the list
            for (int i = 0; i < mLocalLibraryInfo.Count; i++)
            {
                mLocalLibrary_ShuffledList[i] = i;
            }

            for (int i = 0; i < mLocalLibraryInfo.Count; i++)
            {
                // swap
                int index_1 = mLocalLibrary_ShuffledList[i];

                int random_index = RNG.GetRandomInt(0, mLocalLibraryInfo.Count - 1);
                mLocalLibrary_ShuffledList[i] = mLocalLibrary_ShuffledList[random_index];
                mLocalLibrary_ShuffledList[random_index] = index_1;
            }

            mLocalLibrary_NextShuffledTrackToPlayIndex = 0;
        }

        private void AddLocalMusicFile(string music_filename, string music_display_name)
        {
            tLocalLibraryInfo local_library_info = new tLocalLibraryInfo();
            local_library_info.Init();

            local_library_info.mMusicFilename = music_filename;
            local_library_info.mMusicDisplayName = music_display_name;

            mLocalLibraryInfo.Add(local_library_info);
        }

        /// <summary>
        /// Music advances only during gameplay; outside it the check timer does not accumulate.
        /// </summary>
        public void Update(GameTime game_time)
        {
            if (ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME)
            {
                return;
            }

            SelectNextTrackWhenCurrentIsDone(game_time);
        }

        /// <summary>
        /// Throttled to one check per 500 ms of game time. Library playback is skipped because
        /// MediaPlayer_MediaStateChanged picks its next song. A recorded local track that the audio
        /// manager no longer reports as playing counts as finished, and the next shuffled track
        /// starts on the same machine; if StopMusic has cleared the name, nothing restarts.
        /// </summary>
        private void SelectNextTrackWhenCurrentIsDone(GameTime game_time )
        {
            mIsSongDoneTimer += game_time.ElapsedGameTime;
            if (mIsSongDoneTimer < TimeSpan.FromMilliseconds(MIN_TIME_TO_CHECK_IF_SONG_IS_DONE))
            {
                return;
            }
            mIsSongDoneTimer = TimeSpan.Zero;

            if (IsUsingMediaLibrary())
            {
                return;
            }

            // must be using the local library
            if (mLocalLibrary_CurrentMusicTrackPlaying != "")
            {
                if (!mAudioManager.IsPlaying(mLocalLibrary_CurrentMusicTrackPlaying))
                {
                    PlayMusicFromJukeBox(mMachineIndexAttachedToThisMusicTrack);
                }
            }
        }

        /// <summary>
        /// The library is used only when one was found at startup and the user preference to play
        /// their own music is on. The preference is re-read on every call, so the mode can switch
        /// mid-game.
        /// </summary>
        private bool IsUsingMediaLibrary()
        {
            return mUseMediaLibrary && ArcadecraftGame.GetUserPreferences_PlayUsersMusic();
        }

        /// <summary>
        /// Starts the next track on the given machine after stopping the current one and
        /// remembering it as the last played.
        /// </summary>
        public void PlayMusicFromJukeBox(int machine_index)
        {
            mMachineIndexAttachedToThisMusicTrack = -1;

            if (IsUsingMediaLibrary())
            {
                StopMusic();

                int album_index = -1;
                int song_index = -1;
                // make sure you don't pick the same song repeatedly
                for (int i = 0; i < MAX_TRIES_TO_AVOID_REPEATING_TRACKS; i++)
                {
                    // Up to ten random album and song picks are made, stopping early once the
                    // song's name differs from the last played one; if every pick repeats it, the
                    // last pick plays anyway.
                    album_index = RNG.GetRandomInt(0, mUsersMediaLibrary.Albums.Count - 1);
                    song_index = RNG.GetRandomInt(0, mUsersMediaLibrary.Albums[album_index].Songs.Count - 1);

                    if (mUsersMediaLibrary.Albums[album_index].Songs.Count > 0)
                    {
                        mMediaLibrary_CurrentSongFromLibraryPlaying = mUsersMediaLibrary.Albums[album_index].Songs[song_index];
                        if (mMediaLibrary_CurrentSongFromLibraryPlaying.Name != mLastSongNamePlayed)
                        {
                            break;
                        }
                    }
                }

                if (mMediaLibrary_CurrentSongFromLibraryPlaying.Name != "")
                {
                    // Repeat is turned off so the player reaches the Stopped state at the end of
                    // the song, which the state-change handler uses to pick the next one.
                    MediaPlayer.Play(mMediaLibrary_CurrentSongFromLibraryPlaying);
                    MediaPlayer.IsRepeating = false;
                    MediaPlayer.Volume = ArcadecraftGame.GetUserPreferences_MusicVolume();

                    mMachineIndexAttachedToThisMusicTrack = machine_index;
                    mLastSongNamePlayed = mMediaLibrary_CurrentSongFromLibraryPlaying.Name;
                    mIsSongDoneTimer = TimeSpan.Zero;
                }
            }
            else
            {
                // Bundled cues are played only when the game has control of audio.
                if (!mGameHasControl)
                {
                    return;
                }

                if (mLocalLibraryInfo == null || mLocalLibraryInfo.Count == 0)
                {
                    return;
                }
                // The previous track name is saved before StopMusic clears it.
                mLastSongNamePlayed = mLocalLibrary_CurrentMusicTrackPlaying;

                if (mLocalLibrary_CurrentMusicTrackPlaying != "")
                {
                    StopMusic();
                }

                // make sure you don't pick the same song repeatedly
                try
                {
                    // Takes the track at the current shuffled position and advances. With 7
                    // tracks, after position 6 plays the index becomes 7, which is not below 7, so
                    // CreateShuffledLocalList reshuffles and resets it to 0.
                    int index = mLocalLibrary_ShuffledList[mLocalLibrary_NextShuffledTrackToPlayIndex];
                    mLocalLibrary_CurrentMusicTrackPlaying = mLocalLibraryInfo[index].mMusicFilename;

                    mLocalLibrary_NextShuffledTrackToPlayIndex++;
                    if (mLocalLibrary_NextShuffledTrackToPlayIndex >= mLocalLibraryInfo.Count)
                    {
                        CreateShuffledLocalList();
                    }

                }
                catch
                {
                    // If the lookup throws, a random track is used instead and the shuffle is
                    // rebuilt.
                    int random_index = RNG.GetRandomInt(0, mLocalLibraryInfo.Count - 1);
                    mLocalLibrary_CurrentMusicTrackPlaying = mLocalLibraryInfo[random_index].mMusicFilename;
                    CreateShuffledLocalList();
                }


                if (mLocalLibrary_CurrentMusicTrackPlaying != "")
                {
                    try
                    {
                        // audio emitter is located in the same place as the machine so just use the machine
                        ArcadeMachineEntity arcade_machine = 
                            ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);

                       
                        // If no machine is found, the track name stays set but nothing plays and
                        // no machine is recorded.
                        if (arcade_machine != null)
                        {
                            mAudioManager.Play3DCue(mLocalLibrary_CurrentMusicTrackPlaying, arcade_machine);

                            
                            mMachineIndexAttachedToThisMusicTrack = machine_index;
                            mLastSongNamePlayed = mLocalLibrary_CurrentMusicTrackPlaying;
                            mIsSongDoneTimer = TimeSpan.Zero;
                            
                        }
                    }
                    catch { }
                }
            }
        }
        
        /// <summary>
        /// Drives library playback: when MediaPlayer stops while both a song and a machine are
        /// recorded, the next random song is chosen for the same machine.
        /// </summary>
        private void MediaPlayer_MediaStateChanged(object sender, EventArgs e)
        {
            if (MediaPlayer.State == MediaState.Stopped)
            {
                if ((mMediaLibrary_CurrentSongFromLibraryPlaying != null) &&
                    (mMachineIndexAttachedToThisMusicTrack != -1))
                {
                    PlayMusicFromJukeBox(mMachineIndexAttachedToThisMusicTrack);
                }
            }
        }

        /// <summary>
        /// Stops whichever source is active and records the stopped song as last played. In library
        /// mode the machine link is also cleared, while local mode keeps it.
        /// </summary>
        public void StopMusic()
        {
            if (IsUsingMediaLibrary())
            {
                MediaPlayer.Stop();
                mMachineIndexAttachedToThisMusicTrack = -1;

                if (mMediaLibrary_CurrentSongFromLibraryPlaying != null)
                {
                    mLastSongNamePlayed = mMediaLibrary_CurrentSongFromLibraryPlaying.Name;
                    mMediaLibrary_CurrentSongFromLibraryPlaying = null;
                }
            }
            else
            {
                mAudioManager.Stop3DCue(mLocalLibrary_CurrentMusicTrackPlaying);
                mLastSongNamePlayed = mLocalLibrary_CurrentMusicTrackPlaying;

                mLocalLibrary_CurrentMusicTrackPlaying = "";
            }
        }

        /// <summary>
        /// Pauses only MediaPlayer playback; local 3D cues are not affected here.
        /// </summary>
        public void PauseAllAudio()
        {
            MediaPlayer.Pause();
        }

        /// <summary>
        /// Resumes only when a library song is recorded as current.
        /// </summary>
        public void ResumeAllAudio()
        {
            if (mMediaLibrary_CurrentSongFromLibraryPlaying != null)
            {
                MediaPlayer.Resume();
            }
        }

        /// <summary>
        /// Reports whether a track is recorded as current, without asking either player whether
        /// audio is actually playing.
        /// </summary>
        public bool IsMusicPlaying()
        {
            if (mLocalLibrary_CurrentMusicTrackPlaying != "" ||
                mMediaLibrary_CurrentSongFromLibraryPlaying != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// When a machine is lifted while music plays, a record scratch sounds and the music stops
        /// only if the game reports no active jukebox left on the floor; otherwise just the pickup
        /// cue plays. With no music playing, no cue plays.
        /// </summary>
        public void PickupMachine(ArcadeMachineEntity arcade_machine)
        {
            // stop the music if no active jukebox is left on the floor
            if (IsMusicPlaying())
            {
                if (ArcadecraftGame.GetNumberOfActiveJukeboxesOnTheFloor() == 0)
                {
                    mAudioManager.Play3DCue("RecordScratchJukeBox", arcade_machine);
                    StopMusic();
                }
                else
                {
                    mAudioManager.Play3DCue("MachinePickedUp", arcade_machine);
                }
            }
        }

        /// <summary>
        /// Dropping a machine restarts music from it through the usual track selection.
        /// </summary>
        public void DropMachine(int machine_index)
        {
            PlayMusicFromJukeBox(machine_index);
        }

        /// <summary>
        /// Debug-only readout for library songs. Each field is a total in its own unit rather than
        /// a clock component, so a position of 125 seconds prints as 0:2:125. Drawing errors are
        /// swallowed.
        /// </summary>
        public void DrawText(SpriteBatch sprite_batch)
        {
            if (ArcadecraftGame.IsShowDebugInfo())
            {
                if (IsUsingMediaLibrary())
                {
                    if (mMediaLibrary_CurrentSongFromLibraryPlaying != null)
                    {
                        int song_total_time_in_hours = (int)mMediaLibrary_CurrentSongFromLibraryPlaying.Duration.TotalHours;
                        int song_total_time_in_minutes = (int)mMediaLibrary_CurrentSongFromLibraryPlaying.Duration.TotalMinutes;
                        int song_total_time_in_seconds = (int)mMediaLibrary_CurrentSongFromLibraryPlaying.Duration.TotalSeconds;

                        {
                            int hours = (int)MediaPlayer.PlayPosition.TotalHours;
                            int minutes = (int)MediaPlayer.PlayPosition.TotalMinutes;
                            int seconds = (int)MediaPlayer.PlayPosition.TotalSeconds;

                            string message;
                            Vector2 message_pos;
                            SpriteFont sprite_font;

                            try
                            {
                                message = "Song: '" + mMediaLibrary_CurrentSongFromLibraryPlaying.Name + "'";
                                message = message + "\nTime: " + hours + ":" + minutes + ":" + seconds;
                                message = message + " (" + song_total_time_in_hours + ":" + song_total_time_in_minutes + ":" + song_total_time_in_seconds+ ")";

                                message_pos = new Vector2(
                                                            JUKEBOX_INFO_DEBUG_TEXT_X,
                                                            JUKEBOX_INFO_DEBUG_TEXT_Y);

                                sprite_font = ArcadecraftGame.mcFont_12;

                                ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, message, message_pos, Color.Yellow);
                            }
                            catch { }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the current song's name in single quotes; for example, the local cue
        /// "MUSIC_Power Up" gives 'Power Up'. With no track it returns an empty string without
        /// quotes.
        /// </summary>
        public string GetCurrentSongsName()
        {
            string song_name = "";

            if (IsUsingMediaLibrary())
            {
                if (mMediaLibrary_CurrentSongFromLibraryPlaying != null)
                {
                    song_name = mMediaLibrary_CurrentSongFromLibraryPlaying.Name;
                }
            }
            else
            {
                song_name = mLocalLibrary_CurrentMusicTrackPlaying;
                song_name = song_name.Replace("MUSIC_", "");
            }

            if (song_name != "")
            {
                song_name = "'" + song_name + "'";
            }
            return song_name;
        }

        /// <summary>
        /// Only library songs report an elapsed time, using the same per-unit totals as DrawText;
        /// local tracks, or no song at all, give an empty string.
        /// </summary>
        public string GetCurrentSongsElapsedTime()
        {
            if (IsUsingMediaLibrary())
            {
                if (mMediaLibrary_CurrentSongFromLibraryPlaying != null)
                {
                    int hours = (int)MediaPlayer.PlayPosition.TotalHours;
                    int minutes = (int)MediaPlayer.PlayPosition.TotalMinutes;
                    int seconds = (int)MediaPlayer.PlayPosition.TotalSeconds;

                    string time;
                    time = "(" + hours + ":" + minutes + ":" + seconds + ")";

                    return (time);
                }
            }
            

            return "";
        }
    }
}
