/*
 * Runs a timed event in which a collector offers to buy one of the player's arcade machines.
 * Update counts a timer down while no request is active; when it expires, Enable picks the oldest
 * available machine on the floor, shows the collector avatar, stores the machine's name, default
 * price and definition, and opens the bookkeeper offer dialog. Other game code reads the stored
 * request through the getters and ends it by setting the state back to INVALID. Serialize saves
 * and loads only the state and the remaining timer, never the request details.
 */
using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using Microsoft.Xna.Framework.Media;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Rendering;

///////////////////////////////////////////////////////////////////////////////////////////////

namespace Arcadecraft
{
    public class GameCollector
    {
        #region CLASS MEMBER VARS

        private             ArcadecraftGame     arcadecraft_game                            = null;
        public              ArcadecraftGame     ArcadecraftGame
        {
            get
            {
                return this.arcadecraft_game;
            }
            set
            {
                this.arcadecraft_game = value;
            }
        }

        /// <summary>
        /// INVALID means no request is active; Count only marks the number of states.
        /// </summary>
        public enum eGameCollectorState
        {
            GAME_COLLECTOR_TYPE__INVALID = 0,
            GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY,

            Count,
        }

        private             eGameCollectorState mGameCollectorState                         = GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID;

        /// <summary>
        /// Arcade room index of the machine being asked for, or -1 when there is none; the early
        /// failure returns in Enable leave the previous value in place.
        /// </summary>
        private             int                 mRequestedMachineIndex                      = -1;
        private             ArcadeMachineDefinition mRequestedMachineDefinition             = null;

        /// <summary>
        /// Seconds left until the next attempt to make a request; it only counts down while the
        /// state is INVALID and the year is 1981 or later.
        /// </summary>
        private             TimeSpan            mGameCollector_REQUEST_timer                = TimeSpan.Zero;

        /// <summary>
        /// Asking price of the requested machine, taken from its default purchase price.
        /// </summary>
        private             float               mRequestedOffer                             = 0f;

        #endregion
        #region CLASS PROPERTIES

        #endregion
        #region CLASS MEMBER FUNCTIONS
        
        #region ALL GAME STATE FUNCTIONS..

        /// <summary>
        /// The game reference must be set before Init runs, because Init does not use it but every
        /// later call does.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;

            this.Init();
        }

        /// <summary>
        /// Clears any request and restarts the long wait, so a fresh or disabled collector waits
        /// roughly 750 seconds or more before its first request.
        /// </summary>
        private void Init()
        {
            mGameCollectorState = GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID;

            mRequestedMachineIndex = -1;
            
            bool check_next_for_request_sooner_than_normal = false;
            SetNextTimeToCheckForAGameToBuyRequest(check_next_for_request_sooner_than_normal);

            mRequestedOffer = 0f;

            mRequestedMachineDefinition = null;
        }

        /// <summary>
        /// Returns true only when the avatar could be shown and the offer dialog was opened. Any
        /// false return sends the caller to the short 35-second retry.
        /// </summary>
        public bool Enable(GameTime game_time)
        {
            if(this.ArcadecraftGame.IsValidTimeToEnableGameCollector() == false)
            {
                return false;
            }

            //Make sure there is any machines for it to choose from..
            bool skip_machines_on_pallet = false;
            // All three skip flags are false, so machines on pallets, on hold or marked sedan
            // still count towards the non-zero check.
            bool skip_machines_on_hold = false;
            bool skip_machines_sedan = false;
            if(this.ArcadecraftGame.GetNumberOfMachinesOnTheFloor(skip_machines_on_pallet, skip_machines_on_hold, skip_machines_sedan) == 0)
            {
                return false;
            }
            
            // The game chooses the machine, and -1 means none qualified even though the floor is
            // not empty.
            mRequestedMachineIndex = this.ArcadecraftGame.GameCollector_PickTheOldestAvailableMachinesOnTheFloor();
            if(mRequestedMachineIndex == -1)
            {
                return false;
            }
            else
            {
                // The state is set before the avatar is enabled, because EnableGameCollectorAvatar
                // receives it as an argument.
                mGameCollectorState = GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY;

                bool enabled = this.ArcadecraftGame.EnableGameCollectorAvatar(mGameCollectorState);
                if(enabled == true)
                {
                    string machine_name = this.ArcadecraftGame.GetFakeGameTitle_FIXED(mRequestedMachineIndex);

                    this.ArcadecraftGame.Bookkeeper_SetCurrentMachineName(machine_name);

                    //And then get the machine's details..
                    var arcade_machine_entity = this.ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(mRequestedMachineIndex);

                    // The price comes from the machine's in-store index, not its room index.
                    mRequestedOffer = this.ArcadecraftGame.GetDefaultPurchasePriceNEW_FIXED(arcade_machine_entity.GetMachineInStoreIndex());
                    this.ArcadecraftGame.Bookkeeper_SetCurrentMachinePrice(mRequestedOffer);


                    // The definition is looked up by the same title that was handed to the
                    // bookkeeper, so both refer to the same machine.
                    mRequestedMachineDefinition = this.ArcadecraftGame.GetArcadeMachineDefinition_FromGameTitle(machine_name);

                    //And then prompt the player ('The machine of XYZ wants X amount..')
                    this.ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GAME_COLLECTOR_OFFER, game_time);
                }
                else
                {
                    // If the avatar could not be shown, the request is dropped, but the chosen
                    // machine index is kept.
                    mGameCollectorState = GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID;
                }

                return enabled;
            }
        }

        /// <summary>
        /// Resets through Init, which restarts the long timer but does not hide the avatar;
        /// SetGameCollectorState is the path that does.
        /// </summary>
        public void Disable()
        {
            Init();
        }

        public void SetGameCollectorState(eGameCollectorState state)
        {
            // Only the move from requesting back to INVALID hides the avatar; every other change
            // just stores the new state.
            if(mGameCollectorState == GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY && state == GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID)
            {
                this.ArcadecraftGame.DisableGameCollectorAvatar();

                mGameCollectorState = state;
            }
            else
                mGameCollectorState = state;
        }

        public eGameCollectorState GetGameCollectorState()
        {
            return mGameCollectorState;
        }

        public int GetGameCollectorRequestedMachineIndex()
        {
            return this.mRequestedMachineIndex;
        }

        public float GetGameCollectorRequestedOffer()
        {
            return this.mRequestedOffer;
        }
        public ArcadeMachineDefinition GetGameCollectorRequestedMachineDefinition()
        {
            return this.mRequestedMachineDefinition;
        }
        
        
        

        public void LoadContent()
        {
              
        }

        public void UnloadContent()
        {

        }

        public void Update(GameTime game_time)
        {
            //Game must be running..
            if(this.ArcadecraftGame.IsSimEngineEnabled() == false)
            {
                return;
            }

            // While a request is active, the timer stays frozen until the state returns to
            // INVALID.
            if(mGameCollectorState == GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID)
            {
                Update_CheckIfItsTimeForAGameToBuyRequest(game_time);
            }
        }
        
        private void Update_CheckIfItsTimeForAGameToBuyRequest(GameTime game_time)
        {
            //Too 'early' of a year (i.e., not enough machines ON THE FLOOR yet?)
            if(this.ArcadecraftGame.GetCurrentYear() < 1981)
            {
                return;
            }

            // For example, with 750 seconds left and frames of about 16 ms, the request fires
            // after roughly 46,875 updates.
            mGameCollector_REQUEST_timer -= game_time.ElapsedGameTime;
            if(mGameCollector_REQUEST_timer <= TimeSpan.Zero)
            {
                // Clamped so that a large last frame does not leave a negative value before the
                // timer is set again below.
                mGameCollector_REQUEST_timer = TimeSpan.Zero;

                //Request to buy a machine..
                bool enabled = Enable(game_time);
                if(enabled == false)
                {
                    mGameCollectorState = GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID;

                    bool check_next_for_request_sooner_than_normal = true;
                    SetNextTimeToCheckForAGameToBuyRequest(check_next_for_request_sooner_than_normal);
                }
                else
                {
                    bool check_next_for_request_sooner_than_normal = false;
                    SetNextTimeToCheckForAGameToBuyRequest(check_next_for_request_sooner_than_normal);
                }
            }
        }

        /// <summary>
        /// A sooner check waits 35 seconds, and a normal one waits 37.5 seconds times a random
        /// integer starting at 20, so a draw of 20 gives 750 seconds and a draw of 24 gives 900.
        /// </summary>
        public void SetNextTimeToCheckForAGameToBuyRequest(bool check_next_for_request_sooner_than_normal)
        {
            if(check_next_for_request_sooner_than_normal == true)
            {
                mGameCollector_REQUEST_timer = TimeSpan.FromSeconds(35.0);
            }
            else
            {
                int rand_int = RNG.GetRandomInt(20, 28);
                mGameCollector_REQUEST_timer = TimeSpan.FromSeconds((double)(37.5f * rand_int));
            }
        }

        public void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            // Init runs last so that a new game always starts with no request and a long wait.
            this.Init();
        }

        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            // A request cannot survive a resume, so it is dropped and retried after 35 seconds
            // instead of the long wait.
            if(mGameCollectorState == GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY)
            {
                mGameCollectorState = GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID;

                bool check_for_next_request_sooner_than_normal = true;
                SetNextTimeToCheckForAGameToBuyRequest(check_for_next_request_sooner_than_normal);
            }
        }

        public void Game_StartNewOrResume(GameTime game_time)
        {
        
        }

        public void Game_End()
        {
            
        }

        /// <summary>
        /// A non-null writer selects saving; otherwise the method loads from reader. The format is
        /// the key string, then the state as Int32, then the remaining timer as a double in
        /// seconds. Any exception, including a null reader when loading, gives false.
        /// </summary>
        public bool Serialize(System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number)
        {
            bool serialized = false;

            string key = "GAME_COLLECTOR";

            try
            {
                if(writer != null)
                {
                    writer.Write(key);

                    // The live field is changed here as well as the saved value, so saving during
                    // a request leaves the collector in INVALID.
                    if(mGameCollectorState == GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY)
                    {
                        //Make sure we dont accidentialy continue her just becuase we were in the middle of requesting if we quit out, etc..
                        mGameCollectorState = GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID;
                    }
                    writer.Write((int)mGameCollectorState);
                    writer.Write(mGameCollector_REQUEST_timer.TotalSeconds);

                    serialized = true;
                }
                else
                {
                    // The key string is read before the check, so on a mismatch the stream has
                    // already moved past it and the method returns false without reading more.
                    string check_key = reader.ReadString();
                    
                    if(check_key == key)
                    {
                        // The request details are not restored here, so after a load they keep
                        // their values from before.
                        mGameCollectorState = (GameCollector.eGameCollectorState)reader.ReadInt32();
                        mGameCollector_REQUEST_timer = TimeSpan.FromSeconds(reader.ReadDouble());

                        serialized = true;
                    }
                }
            }
            catch
            {
                serialized = false;
            }

            return serialized;
        }

        #endregion

        #endregion
    }
}
