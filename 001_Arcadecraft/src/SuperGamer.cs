/*
 * Runs the visiting player who tries to beat a machine's high score, as a three-state machine of
 * idle, requesting and playing. While idle, Update counts down a request timer. When it expires,
 * Enable picks the most popular active machine on the floor, shows the super gamer avatar and
 * opens the bookkeeper offer and rules dialogs. SetSuperGamerState moves the visit on: returning
 * to idle hides the avatar, while playing empties that machine's coin box into currency, clears
 * its other avatars and starts a 150-second play timer. When the play timer runs out, a 75% roll
 * decides between a won dialog with a popularity boost and a lost dialog.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

using System.Windows;

using System.IO;


//
// THIS CLASS REPRESENTS THE GUY WHO SHOWS UP TO BREAK THE HIGH SCORE!
//
namespace Arcadecraft
{
    public class SuperGamer
    {
        /// <summary>
        /// INVALID is the idle state in which Update waits for the next request. Count is not a
        /// state but the number of entries before it.
        /// </summary>
        public enum eSuperGamerState
        {
            SUPER_GAMER_TYPE__INVALID = 0,
            SUPER_GAMER_TYPE__REQUESTING_TO_PLAY,
            SUPER_GAMER_TYPE__PLAYING,

            Count
        };
        private eSuperGamerState mSuperGamerState = eSuperGamerState.SUPER_GAMER_TYPE__INVALID;
        
        /// <summary>
        /// Arcade room index of the machine the visit is for, or -1 when none has been picked.
        /// </summary>
        private int mRequestedMachineIndex = -1;


        /// <summary>
        /// Time left before the next attempt to start a visit; it is only counted down while idle.
        /// </summary>
        TimeSpan mHighScore_REQUEST_Timer = TimeSpan.Zero;

        /// <summary>
        /// Time left in a visit once playing; it is zeroed whenever the next request time is
        /// scheduled.
        /// </summary>
        TimeSpan mHighScore_PLAYING_Timer = TimeSpan.Zero;


        //----------------------
        ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        //------------------------
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            ArcadecraftGame = arcadecraft_game;
            Init();

        }

        /// <summary>
        /// Returns to idle and schedules the next request at the normal, longer interval.
        /// </summary>
        private void Init()
        {
            //--------------------
            mSuperGamerState = eSuperGamerState.SUPER_GAMER_TYPE__INVALID;
            mRequestedMachineIndex = -1;

            bool check_next_for_request_sooner_than_normal = false;
            SetNextTimeToCheckForAHighScoreRequest(check_next_for_request_sooner_than_normal);
        }

        public bool Enable(GameTime game_time)
        {
            // Each early return leaves the state idle, and the caller then retries sooner than
            // normal.
            if (!ArcadecraftGame.IsValidTimeToEnableSuperGamer())
            {
                return false;
            }

            // ----------------

            //------------------------------
            bool exclude_the_titlescreen_demo_text = true;
            bool consider_idle_locked_broken_machines = false;
            bool only_consider_machines_the_user_is_the_maintenance_man_for = false;
            int num_arcades_machine_on_the_floor = ArcadecraftGame.GetNumberOfMachinesOnTheFloor(exclude_the_titlescreen_demo_text, consider_idle_locked_broken_machines, only_consider_machines_the_user_is_the_maintenance_man_for);
            if (num_arcades_machine_on_the_floor == 0)
            {
                return false;
            }

            // ----------------
            mRequestedMachineIndex = ArcadecraftGame.GetActiveMachineWithTheHighestPopularityOnTheFloor();
            if (mRequestedMachineIndex == -1)
            {
                return false;
            }

            // ----------------
            mSuperGamerState = eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY;
            bool enabled_avatar = ArcadecraftGame.EnableSuperGamerAvatar(mSuperGamerState);
            if (enabled_avatar)
            {
                ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUPER_GAMER_OFFER, game_time);

                // The rules and confirmation dialog follows the offer, and the chosen machine's
                // title is set on the bookkeeper first.
                ArcadeMachineEntity machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(mRequestedMachineIndex);
                ArcadecraftGame.Bookkeeper_SetCurrentMachineName(machine.GetFakeGameTitle_FIXED());
                ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_SUPER_GAMER_RULES_AND_CONFIRMATION, game_time);
            }
            else
            {
                mSuperGamerState = eSuperGamerState.SUPER_GAMER_TYPE__INVALID;
            }
            return enabled_avatar;
        }

        public void Disable()
        {
            Init();
        }

        //--------------------
        public void SetSuperGamerState(eSuperGamerState state)
        {
            // Going from requesting straight to idle only hides the avatar; no timers or machine
            // state change.
            if (mSuperGamerState == eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY && state == eSuperGamerState.SUPER_GAMER_TYPE__INVALID)
            {
                ArcadecraftGame.DisableSuperGamerAvatar();
                mSuperGamerState = state;
            }
            else
            {
                // Any other change first puts the player's avatar back at its default position and
                // rotation.
                ArcadecraftGame.SetUsersAvatarToDefaultPositionRotation();
                mSuperGamerState = state;
                if (mSuperGamerState == eSuperGamerState.SUPER_GAMER_TYPE__PLAYING)
                {
                    // Starting play takes the machine's coin box takings, clears the avatars
                    // already on it and resets its cool-off period. It then shows the super gamer
                    // in the playing state.
                    ArcadecraftGame.MoveAllMoneyFromCoinBoxToCurrency(mRequestedMachineIndex);

                    //--
                    ArcadecraftGame.DisableAllAvatarsOnThisMachine(mRequestedMachineIndex);
                    ArcadecraftGame.ResetMachinesCoolOffPeriod(mRequestedMachineIndex);

                    bool enabled_avatar = ArcadecraftGame.EnableSuperGamerAvatar(state);
                    if (enabled_avatar)
                    {
                        mHighScore_PLAYING_Timer = TimeSpan.FromSeconds(150);
                    }
                    else
                    {
                        // If the playing avatar cannot be shown, the visit is abandoned and
                        // Disable returns to idle with a normal-length wait.
                        ArcadecraftGame.DisableSuperGamerAvatar();
                        Disable();
                    }
                }
            }
        }
        
        public eSuperGamerState GetSuperGamerState()
        {
            return mSuperGamerState;
        }

        public int GetSuperGamersRequestedMachineIndex()
        {
            return mRequestedMachineIndex;
        }

        public void LoadContent()
        {
        }

        public void UnloadContent()
        {
        }

        public void Update(GameTime game_time)
        {
            if (!ArcadecraftGame.IsSimEngineEnabled())
            {
                return;
            }

            // The requesting state is not advanced here; it stays until SetSuperGamerState or a
            // resume changes it.
            if (mSuperGamerState == eSuperGamerState.SUPER_GAMER_TYPE__INVALID)
            {
                Update_CheckIfItsTimeForAHighScoreRequest(game_time);
            }
            else if (mSuperGamerState == eSuperGamerState.SUPER_GAMER_TYPE__PLAYING)
            {
                Update_CheckIfWereDonePlaying(game_time);
            }
        }

        private void Update_CheckIfItsTimeForAHighScoreRequest(GameTime game_time)
        {
            // Elapsed game time drives the countdown, and the countdown only runs while the
            // simulation engine is enabled.
            mHighScore_REQUEST_Timer -= game_time.ElapsedGameTime;
            if (mHighScore_REQUEST_Timer <= TimeSpan.Zero)
            {
                mHighScore_REQUEST_Timer = TimeSpan.Zero;

                // Both branches reschedule. A failed attempt retries after 25 seconds, while a
                // successful one waits the normal interval.
                bool enabled_high_score_attempt = Enable(game_time);
                if (!enabled_high_score_attempt)
                {
                    bool check_next_for_request_sooner_than_normal = true;
                    SetNextTimeToCheckForAHighScoreRequest(check_next_for_request_sooner_than_normal);
                }
                else
                {
                    bool check_next_for_request_sooner_than_normal = false;
                    SetNextTimeToCheckForAHighScoreRequest(check_next_for_request_sooner_than_normal);
                }
            }
        }

        public void SetNextTimeToCheckForAHighScoreRequest(bool check_next_for_request_sooner_than_normal)
        {
            if (check_next_for_request_sooner_than_normal)
            {
                mHighScore_REQUEST_Timer = TimeSpan.FromSeconds(25);
            }
            else
            {
                // The normal interval is a multiple of 37.5 seconds: a draw of 20 gives 750
                // seconds (12.5 minutes), and 24 gives 900 seconds.
                int time_to_multiply = RNG.GetRandomInt(20, 24);
                mHighScore_REQUEST_Timer = TimeSpan.FromSeconds(37.5f * time_to_multiply);
            }

            mHighScore_PLAYING_Timer = TimeSpan.Zero;

        }

        // TIMING OUT A SUPER GAMER
        private void Update_CheckIfWereDonePlaying(GameTime game_time)
        {
            // An index outside the room's machine list hides the avatar and ends without showing a
            // result.
            if (mRequestedMachineIndex < 0 ||
                mRequestedMachineIndex >= ArcadecraftGame.mArcadeRoom.mArcadeMachines.Count)
            {
                ArcadecraftGame.DisableSuperGamerAvatar();
                return;
            }

            if (mRequestedMachineIndex == -1)
            {
                return;
            }

            mHighScore_PLAYING_Timer -= game_time.ElapsedGameTime;
            if (mHighScore_PLAYING_Timer <= TimeSpan.Zero)
            {
                mHighScore_PLAYING_Timer = TimeSpan.Zero;

                string game_name = ArcadecraftGame.GetFakeGameTitle_FIXED(mRequestedMachineIndex);
                ArcadecraftGame.Bookkeeper_SetCurrentMachineName(game_name);

                // 75% of visits end in a won result that sets the machine's super gamer popularity
                // timer. The other 25% show the lost dialog with no boost.
                float rand_for_bk_popup = RNG.GetRandomFloat(0.0f, 1.0f);
                if (rand_for_bk_popup < 0.75f)
                {
                    // Give Super Popularity!
                    ArcadecraftGame.SetMachinesSuperGamerPopularityTimer(mRequestedMachineIndex);
                    ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUPER_GAMER_WON_HIGHEST_SCORE, game_time);
                }
                else
                {
                    ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__SUPER_GAMER_LOST_HIGHEST_SCORE, game_time);
                }

                //--
                ArcadecraftGame.DisableSuperGamerAvatar();
            }
        }

        public TimeSpan GetSuperGamer_PLAYING_Timer()
        {
            return mHighScore_PLAYING_Timer;
        }

        /// <summary>
        /// Init runs after the shared start code, so a new game begins idle with a normal wait.
        /// </summary>
        public void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            Init();
        }

        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            //
            if (mSuperGamerState == eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY)
            {
                mSuperGamerState = eSuperGamerState.SUPER_GAMER_TYPE__INVALID;

                bool check_next_for_request_sooner_than_normal = true;
                SetNextTimeToCheckForAHighScoreRequest(check_next_for_request_sooner_than_normal);
            }
            else if (mSuperGamerState == eSuperGamerState.SUPER_GAMER_TYPE__PLAYING)
            {
                // A visit in progress keeps its saved play timer, and only the avatar has to be
                // shown again.
                bool enabled_avatar = ArcadecraftGame.EnableSuperGamerAvatar(mSuperGamerState);
                if (!enabled_avatar)
                {
                    mSuperGamerState = eSuperGamerState.SUPER_GAMER_TYPE__INVALID;
                    Disable();
                }

            }
        }

        public void Game_StartNewOrResume(GameTime game_time)
        {
        }

        public void Game_End()
        {
        }

        //-----------------------------------------

        public bool Serialize(BinaryReader reader, BinaryWriter writer, string version_number)
        {
            bool is_valid = false;

            // One method handles both directions: a non-null writer saves, otherwise the reader
            // loads. The chapter tag is written first so a load can check it is reading this
            // section.
            string chapter_id = "SUPER_GAMER";

            try
            {
                if (writer != null)
                {
                    writer.Write(chapter_id);

                    // Drop a pending Super Gamer request
                    if (mSuperGamerState == eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY)
                    {
                        // Writing also changes the live state, so a pending request is stored and
                        // kept as idle.
                        mSuperGamerState = eSuperGamerState.SUPER_GAMER_TYPE__INVALID;
                    }

                    writer.Write((int)mSuperGamerState);
                    writer.Write(mRequestedMachineIndex);
                    // Timers are saved as seconds in doubles and rebuilt with TimeSpan.FromSeconds
                    // on load.
                    writer.Write(mHighScore_REQUEST_Timer.TotalSeconds);
                    writer.Write(mHighScore_PLAYING_Timer.TotalSeconds);

                    is_valid = true;
                    return is_valid;
                }


                //--------------------------------------
                string read_data = reader.ReadString();
                // A mismatched tag returns false without reading further. A read error, such as a
                // truncated stream, also ends as false through the catch.
                if (read_data == chapter_id)
                {
                    mSuperGamerState = (eSuperGamerState)reader.ReadInt32();
                    mRequestedMachineIndex = reader.ReadInt32();
                    mHighScore_REQUEST_Timer = TimeSpan.FromSeconds(reader.ReadDouble());
                    mHighScore_PLAYING_Timer = TimeSpan.FromSeconds(reader.ReadDouble());

                    is_valid = true;
                    return is_valid;
                }
            }
            catch
            {
                is_valid = false;
            }

            return is_valid;
        }



    }
}
