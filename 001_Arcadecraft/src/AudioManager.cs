using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace Arcadecraft
{
    public class AudioManager
    {
        #region Field Region

        const int NUM_MAX_SIMULTANEOUS_AUDIO_SFX_PLAYING = 15;
        const string AUDIO_FOLDER_PATH = "Audio";
        const int MAX_SIMULTANEOUS_MUSIC_SONGS = 8;

        ArcadecraftGame arcadecraft_game;
        //
        // XACT-specific variables.
        //
        AudioEngine mcAudioManager;
        WaveBank mWaveBank = null;
        WaveBank mMusicWaveBank = null;
        SoundBank mSoundBank = null;
        AudioListener listener = new AudioListener();
        AudioEmitter emitter = new AudioEmitter();

        /// <summary>
        /// The capacity matches the cap, but the list can still grow past it, as explained in
        /// StopOldestCueIfMaxedOut.
        /// </summary>
        public List<Cue3D> activeCues = new List<Cue3D>(NUM_MAX_SIMULTANEOUS_AUDIO_SFX_PLAYING);
        int activeCues_highWaterMark = 0;
        /// <summary>
        /// Cue3D wrappers are recycled to avoid allocating one per sound effect.
        /// </summary>
        Stack<Cue3D> cuePool = new Stack<Cue3D>();

        //
        // XACT Categories
        //
        public AudioCategory mCategory_Global;
        public AudioCategory mCategory_Default;
        public AudioCategory mCategory_Music;
        public AudioCategory mCategory_AmbientLoops;
        public AudioCategory mCategory_CustomMachines;

        MachinePlacementAudio mMachinePlacementAudio;
        MachineAmbientAudio mMachineAmbientAudio;
        Jukebox mJukebox;

        float mCurrentGameTime = 0f;
        #endregion

        #region Property Region

        public ArcadecraftGame ArcadecraftGame{
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        public AudioListener Listener {
            get { return listener; }
        }
        #endregion

        #region Constructor Region
        /// <summary>
        /// Nothing happens here. Initialize must run before any other member is used.
        /// </summary>
        public AudioManager(Microsoft.Xna.Framework.Game game)
        {
        }
        #endregion

        #region Public Method Region
        public void Initialize(ArcadecraftGame arcadecraft_game, GameTime game_time)
        {
            this.ArcadecraftGame = arcadecraft_game;

            //
            // get the total game time so we can request active cues to be terminated early if the active cue limit is being reached
            //
            mCurrentGameTime = (float)game_time.TotalGameTime.TotalMilliseconds;

            //
            // initialise machine-placement audio
            //
            mMachinePlacementAudio = new MachinePlacementAudio();
            // The helpers are created before the banks load, so they exist even when loading
            // fails. GetCurrentSongsName and the name-based lookups then still have an object to
            // call.
            mMachinePlacementAudio.Initialize(this.ArcadecraftGame, this);

            //
            // initialise machine-ambient audio
            //
            mMachineAmbientAudio = new MachineAmbientAudio();
            mMachineAmbientAudio.Initialize(this.ArcadecraftGame, this);

            //
            // initialise jukebox audio
            //
            mJukebox = new Jukebox();
            mJukebox.Initialize(this.ArcadecraftGame, this);

            string folder_content = "Content";

            // A failure on any bank turns all audio off. A null mcAudioManager is the switch that
            // the public methods check. When it is non-null, all three banks loaded.
            try
            {
                mcAudioManager = new AudioEngine(folder_content + "\\" + AUDIO_FOLDER_PATH + "\\" + "cat.xgs");
                mSoundBank = new SoundBank(mcAudioManager, folder_content + "\\" + AUDIO_FOLDER_PATH + "\\" + "Sound Bank.xsb");
                mWaveBank = new WaveBank(mcAudioManager, folder_content + "\\" + AUDIO_FOLDER_PATH + "\\" + "Wave Bank.xwb");
                // This overload opens the music bank for streaming, with file offset 0 and the
                // constant as packet size. A streamed bank can't be played until IsPrepared is
                // true, which Play3DCue checks.
                mMusicWaveBank = new WaveBank(mcAudioManager, folder_content + "\\" + AUDIO_FOLDER_PATH + "\\" + "Music Wave Bank.xwb", 0, (short)MAX_SIMULTANEOUS_MUSIC_SONGS);
            }
            catch
            {
                //
                // if the audio can't be loaded, disable ALL sounds and music
                //
                mcAudioManager = null;
                mWaveBank = null;
                mMusicWaveBank = null;
                mSoundBank = null;
            }

            //
            // initialise the XACT Categories
            //
            if (mcAudioManager != null)
            {
                mCategory_Global = mcAudioManager.GetCategory("Global");
                mCategory_Default = mcAudioManager.GetCategory("Default");
                mCategory_Music = mcAudioManager.GetCategory("Music");
                mCategory_AmbientLoops = mcAudioManager.GetCategory("AmbientLoops");      
                mCategory_CustomMachines = mcAudioManager.GetCategory("CustomMachines");    
            }

            // One Update right away so the engine starts processing the freshly loaded banks and
            // the timestamp is current.
            Update(game_time);
        }
        #endregion

        /// <summary>
        /// The banks are released before the engine they were created from.
        /// </summary>
        public void Dispose(bool disposing)            
        {
            try
            {
                if (disposing)
                {
                    // Dispose the bank objects
                    if (mSoundBank != null) mSoundBank.Dispose();
                    if (mWaveBank != null) mWaveBank.Dispose();
                    if (mMusicWaveBank != null) mMusicWaveBank.Dispose();
                    if (mcAudioManager != null) mcAudioManager.Dispose();
                }
            }
            finally
            {
                //
                // nothing to do here
                //
            }
        }

        public void Update(GameTime game_time)
        {
            // Without an engine nothing is updated, including the ambient and jukebox helpers.
            if (mcAudioManager == null) return;

            //
            // grab the game time to keep track of when we play audio cues
            //
            mCurrentGameTime = (float)game_time.TotalGameTime.TotalMilliseconds;
            
            // update our 3D Sound Cues locations
            UpdateAllActiveAudio(game_time);

            //
            // update machine ambient audio
            //
            mMachineAmbientAudio.Update(game_time);

            //
            // update jukebox
            //
            mJukebox.Update(game_time);
        }

        private void UpdateAllActiveAudio(GameTime game_time)
        {
            //
            // recycle stopped cues, reposition the remaining ones as necessary
            //
            int loop = 0;
            // The index advances only when nothing is removed, because RemoveAt shifts the next
            // cue into the current slot.
            while (loop < activeCues.Count)
            {
                Cue3D cue_3d = activeCues[loop];

                if (cue_3d.Cue.IsStopped == true)
                {
                    // The Cue is disposed before its wrapper goes back to the pool. A reused
                    // wrapper always gets a fresh Cue from GetCue.
                    cue_3d.Cue.Dispose();
                    cuePool.Push(cue_3d);
                    activeCues.RemoveAt(loop);
                }
                else
                {
                    // the cue is still alive, so reposition it based on its emitter
                    //
                    Apply3D(cue_3d);
                    loop++;
                }
            }

            // The engine is updated after the 3D positions are applied, so the new positions take
            // effect this frame.
            mcAudioManager.Update();            
        }


        public Cue Play3DCue(string cueName, IAudioEmitter emitter)
        {
            return Play3DCue(cueName, emitter, -1, -1);
        }
        public Cue Play3DCue(string cueName, IAudioEmitter emitter, int unique_machine_identifier, int arcade_machine_index)
        {
            if (mcAudioManager == null) return null;
            // Callers must handle a null Cue. One comes back when audio is off, when the name is
            // empty, and when music is blocked or not ready.
            if (cueName == "") return null;

            //
            // music cues from the music wave bank need extra checks before playing
            //
            Cue audioCue;
            // These cues come from the streamed music bank. The null checks above guarantee
            // mMusicWaveBank is loaded here.
            if ((cueName == "MUSIC_Insert Coin")
                || (cueName == "Insert Coin")
                || (cueName == "Binary War")
                || (cueName == "Final Boss")
                || (cueName == "Fistful of Quarters")
                || (cueName == "High Score")
                || (cueName == "Power Up")
                || (cueName == "Metal Hail")
                )
            {
                // skip while the insert coin music is playing
                if (IsPlaying("MUSIC_Insert Coin") == true) return null;

                // otherwise if the music wavebank is not prepared yet leave early
                if (mMusicWaveBank.IsPrepared == false)
                {                    
                    return null;
                }
            }

            //
            // make space for the new cue if needed
            //
            StopOldestCueIfMaxedOut();
            
            // create a new 3Dcue
            Cue3D cue_3d;
            if (cuePool.Count > 0)
            {
                cue_3d = cuePool.Pop();
            }
            else
            {
                cue_3d = new Cue3D();
            }

            cue_3d.Cue = mSoundBank.GetCue(cueName);
            cue_3d.Emitter = emitter;
            // This is the time of the last Update, not the exact start time. It is in milliseconds
            // and is used only to pick the oldest cue for eviction.
            cue_3d.CurrentGameTime = mCurrentGameTime;

            //
            // store the unique machine identifier and index in the cue 3d if the unique identifier is relevant, otherwise set them both to -1
            //
            if (unique_machine_identifier != -1)
            {
                cue_3d.CueIsTiedToAnArcadeMachine = true;
                cue_3d.UniqueMachineIdentifier = unique_machine_identifier;
                cue_3d.ArcadeMachineIndex = arcade_machine_index;
            }
            else
            {
                cue_3d.CueIsTiedToAnArcadeMachine = false;
                cue_3d.UniqueMachineIdentifier = -1;
                cue_3d.ArcadeMachineIndex = -1;
            }    

            // initialize the newly created cue
            Apply3D(cue_3d);
            cue_3d.Cue.Play();

            // store the cue in our active Cue list, and return the Cue
            activeCues.Add(cue_3d);
            // The mark only ever grows by one per added cue, and each successful Stop3DCue lowers
            // it by one.
            if (activeCues.Count > activeCues_highWaterMark) { activeCues_highWaterMark++; }

            return cue_3d.Cue;
        }

        /// <summary>
        /// Eviction runs only in the GAMESTATE_GAME state, so outside play the list can grow past
        /// NUM_MAX_SIMULTANEOUS_AUDIO_SFX_PLAYING. Exempt cues are never chosen. If every active
        /// cue is exempt, nothing is stopped and the new cue is still added.
        /// </summary>
        private void StopOldestCueIfMaxedOut()
        {
            if (this.ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME) return;
            //
            // new game cue wants to play, so make sure some cue is free
            // 
            if (activeCues.Count < NUM_MAX_SIMULTANEOUS_AUDIO_SFX_PLAYING) return;

            // active cues are maxed out!  Must find and stop one to make room for the new cue...
            // ONLY kill cues that are not exempt from stopping
            int active_cue_index_to_stop = -1;
            float oldest_current_game_time_found_so_far = 0f;
            for (int loop = 0; loop < activeCues.Count; loop++)
            {
                Cue3D cue_3d = activeCues[loop];

                //
                // if the cue is on the exempt list, disregard it and skip the rest of this iteration
                //
                bool cue_is_exempt = AudioCueIsExemptFromStopping(cue_3d.Cue.Name);
                if (cue_is_exempt == true) continue;

                //
                // keep track of the cue that started playing the earliest
                //
                if (active_cue_index_to_stop == -1)
                {
                    oldest_current_game_time_found_so_far = cue_3d.CurrentGameTime;
                    active_cue_index_to_stop = loop;
                }
                else if(cue_3d.CurrentGameTime < oldest_current_game_time_found_so_far)
                {
                    oldest_current_game_time_found_so_far = cue_3d.CurrentGameTime;
                    active_cue_index_to_stop = loop;
                }
            }

            if (active_cue_index_to_stop == -1) return;

            Cue3D cue_3d_to_stop = activeCues[active_cue_index_to_stop];
            if (cue_3d_to_stop.Cue.IsPlaying)
            {
                // activeCues keeps start order, because Add appends and RemoveAt preserves order.
                // So the first live cue with this name is the one selected above. The stopped cue
                // stays in the list until the next Update recycles it, so 15 entries plus the new
                // cue briefly gives 16.
                Stop3DCue(cue_3d_to_stop.Cue.Name);
            }
        }

        public bool AudioCueIsExemptFromStopping(string cueName)
        {            
            // Contains matches "MUSIC_" or "AmbientGenre_" anywhere in the name. "ArcadeAmbience"
            // must match exactly.
            if (cueName.Contains("MUSIC_")) return true;
            else if (cueName == "ArcadeAmbience") return true;
            // to prevent script-looping audio from cutting out...
            else if (cueName.Contains("AmbientGenre_")) return true;

            return false;
        }

        public void StopAllAudioExceptMusic()
        {
            if (mcAudioManager == null) return;

            // custom audio stuff may be playing from the player's choosing
            StopAnyCustomAudioPlaying();

            // The Music category is left alone. The custom-machine category is stopped first by
            // the call above. Stopped cues leave activeCues on the next Update.
            mCategory_Default.Stop(AudioStopOptions.Immediate);
            mCategory_AmbientLoops.Stop(AudioStopOptions.Immediate);
        }


        public void StopAnyCustomAudioPlaying()
        {
            if (mcAudioManager == null) return;

            mCategory_CustomMachines.Stop(AudioStopOptions.Immediate);
        }

        /// <summary>
        /// One shared AudioEmitter is refilled for every cue. Its values are copied from the cue's
        /// emitter each call, so nothing else may hold on to it.
        /// </summary>
        private void Apply3D(Cue3D cue3D)
        {
            emitter.Position = cue3D.Emitter.Position;
            emitter.Forward = cue3D.Emitter.Forward;
            emitter.Up = cue3D.Emitter.Up;
            emitter.Velocity = cue3D.Emitter.Velocity;

            // Apply 3D coordinates to the cue
            cue3D.Cue.Apply3D(listener, emitter);
        }

        /// <summary>
        /// Only the first live cue with this name is stopped. It stays in activeCues until Update
        /// recycles it. Returns false when no live cue matches.
        /// </summary>
        public bool Stop3DCue(string cueName)
        {
            for (int loop = 0; loop < activeCues.Count; loop++)
            {
                Cue3D cue_3d = activeCues[loop];

                //
                // skip any cues that are long gone...
                //
                if (cue_3d.Cue.IsStopped) continue;

                // locate the cue in our active list, and stop it
                //
                if (cue_3d.Cue.Name == cueName)
                {
                    cue_3d.Cue.Stop(AudioStopOptions.Immediate);
                    activeCues_highWaterMark--;

                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Cues not tied to a machine store -1, so passing -1 matches the first live untied cue.
        /// </summary>
        public bool Stop3DCue(int unique_machine_identifier)
        {
            for (int loop = 0; loop < activeCues.Count; loop++)
            {
                Cue3D cue_3d = activeCues[loop];

                //
                // skip any cues that are long gone...
                //
                if (cue_3d.Cue.IsStopped) continue;

                // locate the cue in our active list, and stop it
                //
                if (cue_3d.UniqueMachineIdentifier == unique_machine_identifier)
                {
                    cue_3d.Cue.Stop(AudioStopOptions.Immediate);
                    activeCues_highWaterMark--;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only cues started through Play3DCue are seen, because the lookup walks activeCues.
        /// </summary>
        public bool IsPlaying(string cueName)
        {
            for (int loop = 0; loop < activeCues.Count; loop++)
            {
                Cue3D cue_3d = activeCues[loop];

                // ignore any cues that are not playing
                if (cue_3d.Cue.IsPlaying == false) continue;

                if (cue_3d.Cue.Name == cueName)
                {
                    return true;
                }

            }
            return false;
        }

        /// <summary>
        /// Going in list order means each Stop3DCue by name hits the current entry, since earlier
        /// ones with that name are already stopped. With no engine the list is empty, because
        /// Play3DCue returns early.
        /// </summary>
        public void StopAllAudio()
        {
            for (int loop = 0; loop < activeCues.Count; loop++)
            {
                Cue3D cue_3d = activeCues[loop];

                // ignore any cues that are not playing
                if (cue_3d.Cue.IsPlaying == false) continue;

                // stop the cue found
                Stop3DCue(cue_3d.Cue.Name);
            }
        }

        public void PauseAllAudio()
        {
            if (mcAudioManager == null) return;

            //
            // audio engine "pause"
            //
            for (int loop = 0; loop < activeCues.Count; loop++)
            {
                Cue3D cue_3d = activeCues[loop];

                // ignore any cues that are not playing
                if (cue_3d.Cue.IsPlaying == false) continue;

                // pause the cue found
                cue_3d.Cue.Pause();
            }

            mJukebox.PauseAllAudio();
        }

        public void ResumeAllAudio()
        {
            if (mcAudioManager == null) return;

            for (int loop = 0; loop < activeCues.Count; loop++)
            {
                Cue3D cue_3d = activeCues[loop];

                // ignore any cues that are not playing
                if (cue_3d.Cue.IsPlaying == false) continue;

                // resume the cue found
                cue_3d.Cue.Resume();
            }

            mJukebox.ResumeAllAudio();
        }

        public void SetVolume(AudioCategory category, float volume)
        {
            if (mcAudioManager == null) return;

            // Clamp to [0, 1]. For example, 1.3 becomes 1 and -0.2 becomes 0.
            if (volume < 0.0) volume = 0.0f;
            if (volume > 1.0) volume = 1.0f;

            category.SetVolume(volume);
        }

        public int GetNumActiveAudioCues()
        {
            return activeCues.Count;
        }
        public int GetHighWaterMarkForAudioCues()
        {
            return activeCues_highWaterMark;
        }

        private void PlayAmbientAudio(AudioCategory category, float ship_distance_to_object, float range_distance, string audio_to_play, IAudioEmitter object_emitter)
        {
            // if the effects volume is set to zero, skip doing any processing since it will play back at zero volume
            if (this.ArcadecraftGame.GetUserPreferences_EffectsVolume() == 0f) return;
            
            // The result is the fraction of the range still ahead of the object. For example,
            // range 100 and distance 25 give 0.75, and with effects volume 0.8 the output is 0.6.
            // A distance past the range gives a negative value, which SetVolume clamps to 0.
            // range_distance must be nonzero.
            float midway_distance = (range_distance - ship_distance_to_object) / range_distance;
            float output_volume = MathHelper.Lerp(0f, this.ArcadecraftGame.GetUserPreferences_EffectsVolume(), midway_distance);
            // This sets the volume of the whole category, not of this one cue.
            SetVolume(category, output_volume);

            // if it isn't playing, play the cue
            if (this.ArcadecraftGame.mcAudioManager.IsPlaying(audio_to_play) == false){
                Play3DCue(audio_to_play, object_emitter);
            }
        }

        /// <summary>
        /// starts playing music from the jukebox at the given machine index
        /// </summary>        
        public void PlayMusicFromJukeBox(int machine_index)
        {
            // leave if audio is unavailable
            if (mcAudioManager == null) return;

            mJukebox.PlayMusicFromJukeBox(machine_index);
        }
        public void StopMusic()
        {
            // leave if audio is unavailable
            if (mcAudioManager == null) return;

            mJukebox.StopMusic();
        }
        #region Machine Lifecycle
        public void DropMachine(bool is_active_jukebox, int machine_index)
        {
            if (mcAudioManager == null) return;

            //
            // machine index tied audio       
            //
            ArcadeMachineEntity arcade_machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
            if (arcade_machine != null)
            {
                // The generic drop sound plays whether or not the placement audio below plays.
                PlayDropMachineEffect(arcade_machine);
                
                // don't play while the machine's coin slot mini game is running
                //
                if (arcade_machine.IsActive() && (arcade_machine.IsCoinSlotMiniGameActive() == false))
                {
                    mMachinePlacementAudio.DropMachine(arcade_machine);
                }
            }

            if (is_active_jukebox)
            {
                mJukebox.DropMachine(machine_index);
            }
            else
            {
                // For a non-jukebox drop, ambient audio needs a resolved machine. The jukebox
                // branch above uses only the index.
                if (arcade_machine == null) return;

                if (arcade_machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
                {
                    //
                    // don't play any ambient audio for a jukebox
                    //

                    // if no active jukeboxes are on the floor, stop the music
                    if (this.ArcadecraftGame.GetNumberOfActiveJukeboxesOnTheFloor() == 0)
                    {
                        StopMusic();
                    }
                }
                else
                {                    
                    mMachineAmbientAudio.DropMachine(machine_index);
                }
            }
        }

        private void PlayDropMachineEffect(ArcadeMachineEntity arcade_machine)
        {
            if (arcade_machine == null) return;

            //
            // skip the generic sound while the positive drop sound is playing
            //
            if (IsPlaying("MachineDroppedPositiveSound") == false)
            {
                Play3DCue("MachinePlaceDownGeneric", arcade_machine);
            }
        }

        public void PickupMachine(bool is_active_jukebox, int machine_index)
        {
            if (mcAudioManager == null) return;

            //
            // machine index tied audio       
            //
            ArcadeMachineEntity arcade_machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);

            // The jukebox hands off its music only when music is playing. Otherwise the normal
            // pickup sound plays.
            if (is_active_jukebox && mJukebox.IsMusicPlaying())
            {
                mJukebox.PickupMachine(arcade_machine);
            }
            else if (arcade_machine != null)
            {
                Play3DCue("MachinePickedUp", arcade_machine);
            } 
        }
        public void AddMachineAudioInfo(string machine_name)
        {
            if (mcAudioManager == null) return;

            mMachinePlacementAudio.AddMachineAudioInfo(machine_name);
        }
        public void PlayMachineSpecificAudio(string machine_name, IAudioEmitter emitter)
        {
            if (mcAudioManager == null) return;

            mMachinePlacementAudio.PlayMachineSpecificAudio(machine_name, emitter);
        }
        #endregion
        #region Arcade Options Menu
        public void EnableAvatar(int machine_index)
        {
            if (mcAudioManager == null) return;

            // skip playing any audio if the sim engine is off
            if (this.ArcadecraftGame.IsSimEngineEnabled() == false)
            {
                return;
            }

            ArcadeMachineEntity arcade_machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
            if (arcade_machine != null)
            {
                Play3DCue("AvatarEnabled", arcade_machine);
            }
        }

        public void DisableAvatar(int machine_index)
        {
            if (mcAudioManager == null) return;

            // skip playing any audio if the sim engine is off
            if (this.ArcadecraftGame.IsSimEngineEnabled() == false)
            {
                return;
            }

            ArcadeMachineEntity arcade_machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
            if (arcade_machine != null)
            {
                Play3DCue("AvatarDisabled", arcade_machine);
            }
        }

        public void SellMachineConfirmed(int machine_index)
        {
            if (mcAudioManager == null) return;

            ArcadeMachineEntity arcade_machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
            if (arcade_machine != null)
            {
                if (arcade_machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
                {
                    // A sold jukebox that is still active is counted in the floor total, so the
                    // threshold is 1. An inactive one isn't counted, so the threshold is 0.
                    // Selling the only active jukebox gives 1 <= 1, which stops the music.
                    int num_active_machines_threshold = 1;
                    bool arcade_machine_is_active = arcade_machine.IsActive();
                    if (arcade_machine_is_active == false)
                    {
                        num_active_machines_threshold -= 1;
                    }
                    if (this.ArcadecraftGame.GetNumberOfActiveJukeboxesOnTheFloor() <= num_active_machines_threshold){
                        // when the last jukebox is sold, the music should stop
                        StopMusic();
                    }
                }
            }
        }
        #endregion Arcade Options Menu
        #region Damage and Repairing       
        public void MachineJustGotDamaged(int machine_index)
        {
            if (mcAudioManager == null) return;

            ArcadeMachineEntity arcade_machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
            if (arcade_machine != null)
            {
                // play the cue
                if (arcade_machine.GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL)
                {
                    Play3DCue("MachineCoinBoxFull", arcade_machine);
                }
                else
                {
                    Play3DCue("MachineBreaks", arcade_machine);
                }


                if (arcade_machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
                {

                    // stop the music when no active jukebox is left on the floor
                    if (this.ArcadecraftGame.GetNumberOfActiveJukeboxesOnTheFloor() <= 0)
                    {
                        this.ArcadecraftGame.mcAudioManager.StopMusic();                        
                    }                    
                }   

            }
        }
        
        public void MachineJustGotRepaired(int machine_index)
        {
            if (mcAudioManager == null) return;

            ArcadeMachineEntity arcade_machine = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
            if (arcade_machine != null)
            {
                // play the cue at the machine
                Play3DCue("MachinePlaceDownGeneric", arcade_machine);

                //
                // if the machine is an active jukebox, play its music
                //
                if (arcade_machine.IsActive())
                {
                    if (arcade_machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
                    {
                        this.ArcadecraftGame.mcAudioManager.PlayMusicFromJukeBox(machine_index);
                    }
                }
            }
        }
        #endregion 

        public int GetNumMachinesAmbientAudioPlaying()
        {
            if (mMachineAmbientAudio == null) return 0;

            return mMachineAmbientAudio.GetNumMachinesAmbientAudioPlaying();
        }
        public int GetArcadeMachineIndex(int cue_index)
        {
            // There is no bounds check, so cue_index must be below GetNumActiveAudioCues. The list
            // can include stopped cues that are not yet recycled. The result is -1 for cues not
            // tied to a machine.
            return activeCues[cue_index].ArcadeMachineIndex;
        }

        public void TriggerPowerFailure(GameTime game_time)

        {
            if (mcAudioManager == null) return;

            this.ArcadecraftGame.mcAudioManager.StopMusic();

            //
            // play power down
            //
            this.ArcadecraftGame.mcAudioManager.Play3DCue("PowerDown", this.ArcadecraftGame.GetAudioCameraObject());
        }

        public string GetCurrentSongsName()
        {
            return mJukebox.GetCurrentSongsName();
        }
        public string GetCurrentSongsElapsedTime()
        {
            return mJukebox.GetCurrentSongsElapsedTime();
        }
        
        public void DrawText(SpriteBatch sprite_batch)
        {
            // leave if audio is unavailable
            if (mcAudioManager == null) return;

            //
            // machine ambience counter text
            // 
            mMachineAmbientAudio.DrawText(sprite_batch);


            mJukebox.DrawText(sprite_batch);
        }

        public void Game_Resume(GameTime game_time)

        {
            if (mcAudioManager == null) return;
            
            // Only machine ambience needs restarting on resume.
            mMachineAmbientAudio.Game_Resume(game_time);
        }

        public void Game_End(GameTime game_time)
        {
            StopAllAudio();
            // StopAllAudio needs no engine check because the list is empty without one. StopMusic
            // checks for itself.
            StopMusic();
        }

    }
}
