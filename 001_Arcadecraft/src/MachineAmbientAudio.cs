/*
 * Keeps a bounded set of genre-specific ambient sounds playing on arcade machines, using the audio
 * manager's activeCues list as its only record of what is playing. During gameplay, each Update
 * starts at most one new sound when fewer than five machine-tied cues exist. It chooses the first
 * eligible machine whose per-machine delay, kept by the game, has run out, then stops cues whose
 * machine is gone or inactive. Playing a sound sets that machine's next delay to a random 0–3
 * seconds. DropMachine makes room by stopping the oldest cue and zeroes the delay, Game_Resume
 * reseeds every delay, and DrawText labels playing cues in debug mode.
 */
using Microsoft.Xna.Framework;
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Audio;

namespace Arcadecraft
{
    public class MachineAmbientAudio
    {
        /// <summary>
        /// Cap on machine-tied cues as counted by GetNumMachinesAmbientAudioPlaying; Update stops
        /// adding at this count, and DropMachine stops the oldest cue when it is reached.
        /// </summary>
        private const int MAX_MACHINES_AMBIENT_AUDIO_ALLOWED = 5;
        /// <summary>
        /// Delay written for a machine as it is dropped; zero makes it eligible in the next Update.
        /// </summary>
        private const float NUM_SECONDS_BEFORE_PLAYING_EFFECT_ON_DROPPING_MACHINE = 0f;
        /// <summary>
        /// Bounds in seconds for the random delay set after a sound starts and on resume.
        /// </summary>
        private const float MIN_SECONDS_BEFORE_PLAYING_NEXT_EFFECT = 0f;
        private const float MAX_SECONDS_BEFORE_PLAYING_NEXT_EFFECT = 3f;

        // Reference variables..
        private ArcadecraftGame arcadecraft_game;
        /// <summary>
        /// Its activeCues list is scanned here but changed only through Play3DCue and Stop3DCue.
        /// </summary>
        private AudioManager mAudioManager;

        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// Label height above a machine, added after the machine's position is divided by 100 in
        /// DrawText.
        /// </summary>
        private float DEBUG_TEXT_OFFSET_Y = 2.5f;

        public MachineAmbientAudio()
        {
        }

        /// <summary>
        /// Must run before the other methods, which all use the game reference or the audio
        /// manager.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, AudioManager audio_manager)
        {
            ArcadecraftGame = arcadecraft_game;
            mAudioManager = audio_manager;
        }

        public void Update(GameTime game_time)
        {
            // Only playing machine audio in game state..
            if (ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME)
            {
                return;
            }

            // Starts at most one sound per Update, so when several machines are ready they begin
            // on successive frames.
            int num_machines_ambient_audio_active = GetNumMachinesAmbientAudioPlaying();
            if (num_machines_ambient_audio_active < MAX_MACHINES_AMBIENT_AUDIO_ALLOWED)
            {
                ArcadeMachineEntity arcade_machine = FindMachineToPlayAmbientAudioOn(game_time);
                if (arcade_machine != null)
                {
                    PlayMachinesAmbientAudio(arcade_machine);
                }
            }

            // Go through the active cues and make sure all are playing..
            for (int i = 0; i < mAudioManager.activeCues.Count; i++)
            {
                // Stops a cue whose machine index no longer resolves to a machine, or whose
                // machine is inactive; cues not tied to a machine are left alone.
                Cue3D cue3d = mAudioManager.activeCues[i];
                if (cue3d.CueIsTiedToAnArcadeMachine)
                {
                    ArcadeMachineEntity arcade_machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(cue3d.ArcadeMachineIndex);
                    if (arcade_machine == null || !arcade_machine.IsActive())
                    {
                        StopMachinesAmbientAudio(cue3d.UniqueMachineIdentifier);
                    }
                }
            }
        }

        private ArcadeMachineEntity FindMachineToPlayAmbientAudioOn(GameTime game_time)
        {
            // Scans floor indices in ascending order and returns the first eligible machine, so
            // lower indices win when several are ready.
            int num_machines_on_floor = ArcadecraftGame.GetNumberOfMachinesOnTheFloor();
            for (int i = 0; i < num_machines_on_floor; i++)
            {
                ArcadeMachineEntity arcade_machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(i);
                if (arcade_machine != null && arcade_machine.IsActive() &&
                    ArcadecraftGame.IsMachineAnArcadeMachine(arcade_machine))
                {
                    bool can_play_audio = true;
                    // When the game says it is not a valid time for machine audio, only machines
                    // with a super gamer attached may still play.
                    if (!ArcadecraftGame.IsValidTimeToPlayMachineAudio())
                    {
                        can_play_audio = false;

                        if (ArcadecraftGame.DoesMachineHaveSuperGamerAttached(i))
                        {
                            can_play_audio = true;
                        }
                    }

                    if (!can_play_audio)
                    {
                        continue;
                    }

                    // Make sure this machine isn't already playing..
                    bool machine_is_already_playing = false;
                    // A machine with any active cue carrying its index is skipped, so each machine
                    // has at most one ambient cue at a time.
                    for (int j = 0; j < mAudioManager.activeCues.Count; j++)
                    {
                        Cue3D cue3d = mAudioManager.activeCues[j];
                        if (cue3d.ArcadeMachineIndex == i)
                        { 
                            machine_is_already_playing = true;
                            break;
                        }
                    }

                    if (!machine_is_already_playing)
                    {
                        // The delay is counted down only for machines that reach this point;
                        // because the loop returns on the first ready machine, machines after it
                        // miss their countdown that frame.
                        TimeSpan delay_before_playing_ambient_audio = ArcadecraftGame.DecrementDelayBeforePlayingMachinesNextAmbientAudioEffect
                            (game_time, arcade_machine.GetMachineIndex());
                        if (delay_before_playing_ambient_audio <= TimeSpan.Zero)
                        {
                            return arcade_machine;
                        }
                    }
                }
            }
            return null;
        }

        public void PlayMachinesAmbientAudio(ArcadeMachineEntity arcade_machine)
        {
            // A null machine is ignored, with no sound and no delay change.
            if (arcade_machine == null)
            {
                return;
            }
            string audio_effect_to_play = "";
            // Each listed genre maps to five cue names, one of which is chosen at random by
            // GetRandomAmbientAudioBasedOnGenre.
            ArcadeMachineDefinition.eGenres genre = arcade_machine.GetGenre();
            if (genre == ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_ACTION)
            {
                audio_effect_to_play = GetRandomAmbientAudioBasedOnGenre("AmbientGenre_Action1",
                                                                         "AmbientGenre_Action2",
                                                                         "AmbientGenre_Action3",
                                                                         "AmbientGenre_Action4",
                                                                         "AmbientGenre_Action5");
            }
            else if (genre == ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_MAZE)
            {
                audio_effect_to_play = GetRandomAmbientAudioBasedOnGenre("AmbientGenre_Maze1",
                                                                         "AmbientGenre_Maze2",
                                                                         "AmbientGenre_Maze3",
                                                                         "AmbientGenre_Maze4",
                                                                         "AmbientGenre_Maze5");
            }
            else if (genre == ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_PLATFORMER)
            {
                audio_effect_to_play = GetRandomAmbientAudioBasedOnGenre("AmbientGenre_Platformer1",
                                                                         "AmbientGenre_Platformer2",
                                                                         "AmbientGenre_Platformer3",
                                                                         "AmbientGenre_Platformer4",
                                                                         "AmbientGenre_Platformer5");
            }
            else if (genre == ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_RACING)
            {
                audio_effect_to_play = GetRandomAmbientAudioBasedOnGenre("AmbientGenre_Racing1",
                                                                         "AmbientGenre_Racing2",
                                                                         "AmbientGenre_Racing3",
                                                                         "AmbientGenre_Racing4",
                                                                         "AmbientGenre_Racing5");
            }
            else if (genre == ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_SHOOTER)
            {
                audio_effect_to_play = GetRandomAmbientAudioBasedOnGenre("AmbientGenre_Shooter1",
                                                                         "AmbientGenre_Shooter2",
                                                                         "AmbientGenre_Shooter3",
                                                                         "AmbientGenre_Shooter4",
                                                                         "AmbientGenre_Shooter5");
            }
            else if (genre == ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_SPORTS)
            {
                audio_effect_to_play = GetRandomAmbientAudioBasedOnGenre("AmbientGenre_Sports1",
                                                                         "AmbientGenre_Sports2",
                                                                         "AmbientGenre_Sports3",
                                                                         "AmbientGenre_Sports4",
                                                                         "AmbientGenre_Sports5");
            }
            else if (genre == ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_FIGHTER)
            {
                audio_effect_to_play = GetRandomAmbientAudioBasedOnGenre("AmbientGenre_Fighter1", 
                                                                         "AmbientGenre_Fighter2", 
                                                                         "AmbientGenre_Fighter3",
                                                                         "AmbientGenre_Fighter4", "AmbientGenre_Fighter5");
            }
            else if (genre == ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_PUZZLE)
            {
                audio_effect_to_play = GetRandomAmbientAudioBasedOnGenre("AmbientGenre_Puzzle1", 
                                                                         "AmbientGenre_Puzzle2", 
                                                                         "AmbientGenre_Puzzle3",
                                                                         "AmbientGenre_Puzzle4", "AmbientGenre_Puzzle5");
            }
            else if (genre == ArcadeMachineDefinition.eGenres.ARCADE_MACHINE_GENRE_PINBALL_MACHINE)
            {
                audio_effect_to_play = GetRandomAmbientAudioBasedOnGenre("AmbientGenre_Pinball1", 
                                                                         "AmbientGenre_Pinball2", 
                                                                         "AmbientGenre_Pinball3",
                                                                         "AmbientGenre_Pinball4", "AmbientGenre_Pinball5");
            }
            else
            {
                // play nothing...
            }
            
            // play machine's audio..
            mAudioManager.Play3DCue(audio_effect_to_play, arcade_machine, arcade_machine.GetUniqueMachineIdentifier(),
                                    arcade_machine.GetMachineIndex());

            // The machine's unique identifier and index are passed with the cue; Update and
            // FindMachineToPlayAmbientAudioOn read the cues' UniqueMachineIdentifier and
            // ArcadeMachineIndex to match them back to machines. A fresh random delay of 0 to 3
            // seconds then gates this machine's next sound.
            float delay_before_playing_ambient_audio = RNG.GetRandomFloat(MIN_SECONDS_BEFORE_PLAYING_NEXT_EFFECT,
                                                                         MAX_SECONDS_BEFORE_PLAYING_NEXT_EFFECT);
            ArcadecraftGame.SetDelayBeforePlayingMachinesNextAmbientAudioEffect(arcade_machine.GetMachineIndex(),
                                                                            delay_before_playing_ambient_audio);
        }

        private string GetRandomAmbientAudioBasedOnGenre(string audio1, string audio2, string audio3, string audio4, string audio5)
        {
            // Splits the roll into five equal bands of 0.2: 0.55 falls in the third band and
            // returns audio3, and any roll of 0.80 or more returns audio5.
            float random_audio_effect = RNG.GetRandomFloat(0.0f, 1.0f);
            if (random_audio_effect < 0.20f)
            {
                return audio1;
            }
            else if (random_audio_effect < 0.40f)
            {
                return audio2;
            }
            else if (random_audio_effect < 0.60f)
            {
                return audio3;
            }
            else if (random_audio_effect < 0.80f)
            {
                return audio4;
            }
            return audio5;
        }

        public void StopMachinesAmbientAudio(int unique_machine_identifier)
        {
            // Stops by the machine's unique identifier, the same value passed to Play3DCue when
            // the sound started.
            mAudioManager.Stop3DCue(unique_machine_identifier);
        }

        public void DropMachine(int machine_index)
        {
            // When the cap is already reached, the oldest machine cue is stopped first so the
            // dropped machine has room.
            int num_machines_ambient_audio_playing = GetNumMachinesAmbientAudioPlaying();
            if (num_machines_ambient_audio_playing == MAX_MACHINES_AMBIENT_AUDIO_ALLOWED)
            {
                bool oldest_machine_audio_stopped = StopOldestMachineAmbientAudio();
            }

            ArcadeMachineEntity arcade_machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);

            // A zero delay lets FindMachineToPlayAmbientAudioOn pick this machine on the next
            // Update, if the cap and timing checks allow it.
            float delay_before_playing_ambient_audio = NUM_SECONDS_BEFORE_PLAYING_EFFECT_ON_DROPPING_MACHINE;
            ArcadecraftGame.SetDelayBeforePlayingMachinesNextAmbientAudioEffect(machine_index,
                                                                            delay_before_playing_ambient_audio);
        }

        private bool StopOldestMachineAmbientAudio()
        {
            // Finds the machine-tied cue with the smallest CurrentGameTime; with equal times the
            // earlier list entry wins, because the comparison is strict.
            int cue_idx_for_oldest_aud = -1;
            float oldest_game_time = 0;
            Cue3D cue3d;
            for (int i = 0; i < mAudioManager.activeCues.Count; i++)
            {
                cue3d = mAudioManager.activeCues[i];
                if (cue3d.CueIsTiedToAnArcadeMachine)
                {
                    if (cue_idx_for_oldest_aud == -1)
                    {
                        oldest_game_time = cue3d.CurrentGameTime;
                        cue_idx_for_oldest_aud = i;
                    }
                    else
                    {
                        // found old..
                        if (cue3d.CurrentGameTime < oldest_game_time)
                        {
                            oldest_game_time = cue3d.CurrentGameTime;
                            cue_idx_for_oldest_aud = i;
                        }
                    }
                }
            }

            // The cue is stopped by name only if it is still playing, but true is returned
            // whenever a machine-tied cue was found.
            if (cue_idx_for_oldest_aud != -1)
            {
                cue3d = mAudioManager.activeCues[cue_idx_for_oldest_aud];
                if (cue3d.Cue.IsPlaying)
                {
                    mAudioManager.Stop3DCue(cue3d.Cue.Name);
                }
                return true;
            }
            return false;
        }

        public int GetNumMachinesAmbientAudioPlaying()
        {
            // Counts every entry in activeCues that is tied to a machine, without checking whether
            // its cue is currently playing.
            int num_ambient_audios_playing = 0;
            Cue3D cue3d;
            for (int i = 0; i < mAudioManager.activeCues.Count; i++)
            {
                cue3d = mAudioManager.activeCues[i];
                if (cue3d.CueIsTiedToAnArcadeMachine)
                {
                    num_ambient_audios_playing++;
                }
            }
            return num_ambient_audios_playing;
        }

        public void Game_Resume(GameTime game_time)
        {
            // Gives every active arcade machine on the floor a new random delay of 0 to 3 seconds,
            // so sounds restart spread out after a resume.
            int num_machines_on_floor = ArcadecraftGame.GetNumberOfMachinesOnTheFloor();
            for (int i = 0; i < num_machines_on_floor; i++)
            {
                ArcadeMachineEntity arcade_machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(i);
                if (arcade_machine != null && arcade_machine.IsActive() &&
                    ArcadecraftGame.IsMachineAnArcadeMachine(arcade_machine))
                {
                    float delay_before_playing_ambient_audio = RNG.GetRandomFloat(MIN_SECONDS_BEFORE_PLAYING_NEXT_EFFECT,
                                                                         MAX_SECONDS_BEFORE_PLAYING_NEXT_EFFECT);
                    ArcadecraftGame.SetDelayBeforePlayingMachinesNextAmbientAudioEffect(arcade_machine.GetMachineIndex(),
                                                                            delay_before_playing_ambient_audio);
                }
            }
        }

        public void DrawText(SpriteBatch sprite_batch)
        {
            // Draws only when debug info is shown; each machine-tied cue has its name drawn above
            // its machine.
            if (!ArcadecraftGame.IsShowDebugInfo())
            {
                return;
            }

            Cue3D cue3d;
            for (int i = 0; i < mAudioManager.activeCues.Count; i++)
            {
                cue3d = mAudioManager.activeCues[i];
                if (cue3d.CueIsTiedToAnArcadeMachine)
                {
                    ArcadeMachineEntity arcade_machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(cue3d.ArcadeMachineIndex);
                    if (arcade_machine != null)
                    {
                        Vector3 global_position = arcade_machine.Position;
                        // Machine positions are divided by 100 before projecting and then raised
                        // by DEBUG_TEXT_OFFSET_Y.
                        global_position /= 100f;
                        global_position.Y += DEBUG_TEXT_OFFSET_Y;
                        Vector3 screen_pos = ArcadecraftGame.GetViewPort().Project(global_position, ArcadecraftGame.msProjectionMatrix, ArcadecraftGame.msViewMatrix, Matrix.Identity);

                        // culling the overlays that are outside our viewport view
                        if (screen_pos.Z < 0 || screen_pos.Z > 1)
                        {
                            // Projected depth outside 0 to 1 lies outside the view volume, such as
                            // behind the camera, so no label is drawn.
                            continue;
                        }

                        int x = (int)screen_pos.X;
                        int y = (int)screen_pos.Y;

                        SpriteFont font = ArcadecraftGame.mcFont_12;
                        string text = cue3d.Cue.Name;
                        text = text.Remove(0, 13);  // remove "AmbientGenre_"
                        Vector2 center = new Vector2(x, y);
                        
                        // center text..
                        Vector2 text_size = font.MeasureString(text);
                        // Only X is shifted, by half the measured width, so the label is centred
                        // horizontally on the projected point; Y is not adjusted.
                        center.X -= text_size.X / 2;

                        ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text, center, Color.White);
                    }
                }
            }
        }
    }
}
