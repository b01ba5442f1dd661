/*
 * Picks, now and then, a machine on the floor that is at least 7 months old, marks it as having a
 * home version and announces it through the bookkeeper dialog. Update counts a timer down only
 * while the sim engine is enabled, and when it runs out, Enable tries to pick a machine. The timer
 * is then rearmed: shorter after a failed pick and longer after a successful one. Init, which
 * Initialize, Disable and Game_StartNew all call, clears the chosen index to -1 and arms a
 * normal-length timer. Serialize saves and restores the index and the remaining time.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Rendering;
using SkinnedModel;

namespace Arcadecraft
{
    public class HomeVersion
    {
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }


        //-------------------------------------

        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
            Init();
        }

        /// <summary>
        /// Resets the chosen machine to none and arms a normal-length wait.
        /// </summary>
        private void Init()
        {
            //Home Version
            mHomeVersionMachineIndex = -1;
            bool check_next_for_request_sooner_than_normal = false;
            SetNextTimeToCheckForAHomeVersion(check_next_for_request_sooner_than_normal);
        }

        /// <summary>
        /// Returns false when the game reports a bad moment, when the floor has no machines or when
        /// no machine is old enough. On success, it marks the chosen machine and opens the
        /// home-version chapter with its title.
        /// </summary>
        public bool Enable(GameTime game_time)
        {
            //Called at random (start of game, and after each cheat)
            if (!ArcadecraftGame.IsValidTimeToEnableHomeVersion())
            {
                return false;
            }

            bool required_condition = false;
            bool required_error_condition = false;
            bool ignore_broken_machines = false;
            // The three false flags are passed straight to the game's counter; only a count of
            // zero stops the pick.
            if (ArcadecraftGame.GetNumberOfMachinesOnTheFloor(required_condition, required_error_condition, ignore_broken_machines) == 0)
            {
                //No machines on the floor
                return false;
            }

            //Pick a machine
            int at_least_this_number_of_months_old = 7; //7 months = 6 months + buffer zone
            // Returns -1 when no machine on the floor is old enough, which is also the stored
            // value for none.
            mHomeVersionMachineIndex = ArcadecraftGame.PickOneOfTheMachinesOnTheFloorThatsAttLeastThisMonthOld(at_least_this_number_of_months_old);
            if (mHomeVersionMachineIndex == -1)
            {
                return false;
            }

            //Set status machine that it is now a home version
            ArcadecraftGame.SetHomeVersionAvailable(mHomeVersionMachineIndex, true);

            //Let plyaer know via parental smokes
            string host_machine_name = ArcadecraftGame.GetFakeGameTitle_FIXED(mHomeVersionMachineIndex);
            ArcadecraftGame.Bookkeeper_SetCurrentMachineName(host_machine_name);
            ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__HOME_VERSION, game_time);

            return true;
        }

        /// <summary>
        /// Clears the current pick and rearms the normal timer through Init.
        /// </summary>
        public void Disable()
        {
            Init();
        }


        /// <summary>
        /// Gives -1 when no machine has been picked.
        /// </summary>
        public int GetGameCollectorRequestedMachineIndex()
        {
            return mHomeVersionMachineIndex;
        }




        public void LoadContent()
        {
        }

        public void UnloadContent()
        {
        }

        public void Update(GameTime game_time)
        {
            // While the sim engine is off, the timer is not decremented, so the wait pauses.
            if (!ArcadecraftGame.IsSimEngineEnabled())
            {
                return;
            }

            Update_CheckIfItsTimeToCheckForAHomeVersion(game_time);
        }

        private void Update_CheckIfItsTimeToCheckForAHomeVersion(GameTime game_time)
        {
            mHomeVersion_Timer -= game_time.ElapsedGameTime;
            if (mHomeVersion_Timer <= TimeSpan.Zero) //Time to enable a new version
            {
                // Clamped to zero before Enable so a large overshoot is not carried over; both
                // branches below replace the timer anyway.
                mHomeVersion_Timer = TimeSpan.Zero;
                bool enable_successful = Enable(game_time);


                if (!enable_successful)
                {
                    //Reset right away (since we didnt get a machine), and check for a request sooner than normal
                    bool check_next_for_request_sooner_than_normal = true;
                    SetNextTimeToCheckForAHomeVersion(check_next_for_request_sooner_than_normal);
                }
                else
                {
                    //We have a machine, disable one off, and set normal random check timer
                    bool check_next_for_request_sooner_than_normal = false;
                    SetNextTimeToCheckForAHomeVersion(check_next_for_request_sooner_than_normal);
                }
            }            
        }
        /// <summary>
        /// Waits a random base from RNG.GetRandomInt(2, 4), plus 4 after a failed pick or plus
        /// RNG.GetRandomInt(16, 20) otherwise, with each unit lasting 37.5 seconds.
        /// </summary>
        public void SetNextTimeToCheckForAHomeVersion(bool check_next_for_request_sooner_than_normal)
        {
            //Random time based on the time the sim speed is in

            int random_time_in_minutes = RNG.GetRandomInt(2, 4);

            if (check_next_for_request_sooner_than_normal)
            {
                //add a few minutes
                random_time_in_minutes += 4;
            }
            else
            {
                //add several minutes
                random_time_in_minutes += RNG.GetRandomInt(16, 20);
            }


            // For example, a base of 3 plus 4 gives 7 units, or 262.5 seconds; a base of 3 plus 18
            // gives 21 units, or 787.5 seconds.
            mHomeVersion_Timer = TimeSpan.FromSeconds(37.5f * random_time_in_minutes);
        }


        public void Game_StartNew(GameTime game_time)
        {
            // Runs the shared start hook first, then Init, so a new game drops any pick that was
            // loaded and rearms the timer.
            Game_StartNewOrResume(game_time);
            Init();
        }
        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }
        public void Game_StartNewOrResume(GameTime game_time)
        {

        }

        public void Game_End()
        {
        }



        /// <summary>
        /// Writes when a writer is given and reads otherwise. The data is the header, the index as
        /// an Int32 and the remaining time as a double number of seconds. A header that does not
        /// match, or any exception, returns false.
        /// </summary>
        public bool Serialize(System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number)
        {
            bool success = false;
            string header = "GAME_COLLECTOR";

            try
            {
                if (writer != null)
                {
                    writer.Write(header);
                    writer.Write(mHomeVersionMachineIndex);
                    writer.Write(mHomeVersion_Timer.TotalSeconds);
                    success = true;
                }
                else
                {
                    string check_header = reader.ReadString();
                    if (check_header == header)
                    {
                        mHomeVersionMachineIndex = reader.ReadInt32();
                        mHomeVersion_Timer = TimeSpan.FromSeconds(reader.ReadDouble());
                        success = true;
                    }
                }
            }
            catch
            {
                success = false;
            }

            return success;
        }

        //-------------------------------------

        private int mHomeVersionMachineIndex = -1; //invalid index
        /// <summary>
        /// Remaining wait before the next pick attempt; it starts at zero until Init arms it.
        /// </summary>
        private TimeSpan mHomeVersion_Timer = TimeSpan.Zero;
    }
}
