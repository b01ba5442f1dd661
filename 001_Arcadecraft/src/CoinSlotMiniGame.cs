using System;
using System.Linq;

#region XNA Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Microsoft.Xna.Framework.Graphics;
#endregion


namespace Arcadecraft
{
    public class CoinSlotMiniGame
    {
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        #region Minigame States
        /// <summary>
        /// WAITING -&gt; PICKED_UP on pickup, PICKED_UP -&gt; ACTIVE on a quick drop, and any
        /// non-WAITING state falls back to WAITING after COIN_SLOT_MINIGAME_IS_ACTIVE_TIME ms with
        /// no pickup or drop.
        /// </summary>
        public enum eCoinSlotMiniGameState
        {
            COIN_SLOT_MINIGAME_STATE__WAITING,          // The machine is ready to put into minigame mode
            COIN_SLOT_MINIGAME_STATE__PICKED_UP,        // The machine is being inspected/watched as the machine is questionable
            COIN_SLOT_MINIGAME_STATE__ACTIVE,          // The minigame is afoot
        }

        public enum Actions
        {
            SIM_ENGINE_STATE_INACTIVE,
            SIM_ENGINE_STATE_ACTIVE,
            Count,  // This is a convenient way to drive the enumeration count
        }

        #endregion

        #region Members
        ArcadeMachineEntity mArcadeMachineEntity = null;
        ArcadeMachineDefinition mMachineDefinition = null;
        public int mMachineIndex = -1;

        public eCoinSlotMiniGameState mState;

        private const int MIN_COIN_SLOT_TIMES_REQUIRED_FOR_REPAIR = 5;
        private const float SLOT_JUST_CLEARED_PICKUP_TIMER = 1000.0f;
        /// <summary>
        /// Window in milliseconds between pickup and drop actions. Every pickup or drop restarts
        /// mTimer, so the player has to keep shaking within 800 ms to stay in the mini-game.
        /// </summary>
        private float COIN_SLOT_MINIGAME_IS_ACTIVE_TIME = 800.0f;
        public TimeSpan mTimer;
        public bool mMiniGameActive;

        /// <summary>
        /// This will be incremented with each change from start here to end here:
        ///     MachinePhysics.cs->UpdateCoinSlotTimers() if( this.mMiniGame.mState != CoinSlotMiniGame.eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__WAITING )
        /// </summary>
        public int mCoinSlotUnjammingCounter;

        /// <summary>
        /// Lockout after a repair. While it is above zero, IsValidTimeToPickupMachine returns
        /// false.
        /// </summary>
        private TimeSpan mSlotJustClearedPickupTimer = TimeSpan.Zero;
        #endregion

        #region Public Methods
        #region Init/Clean
        public void Initialize( ArcadecraftGame arcadecraft_game, ArcadeMachineEntity arcade_machine )
        {
            ArcadecraftGame = arcadecraft_game;
            mArcadeMachineEntity = arcade_machine;

            mMachineDefinition = this.ArcadecraftGame.GetArcadeMachineDefinition_FromGameTitle( mArcadeMachineEntity.GetFakeGameTitle_FIXED() );
            Init();
        }

        private void Init()
        {
            mState = eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__WAITING;
            mTimer = TimeSpan.Zero;
            mMiniGameActive = false;
            mCoinSlotUnjammingCounter = 0;

            mSlotJustClearedPickupTimer = TimeSpan.Zero;
        }

        /// <summary>
        /// Restores the 41-degree FOV only if the mini-game had narrowed it, then clears all state,
        /// including the unjam counter.
        /// </summary>
        public void Reset()
        {
            // Rese the FOV if the slot was about to be repaired, we're popping back to normal fov if the machine is being picked up
            if (mState != eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__WAITING)
            {
                this.ArcadecraftGame.SetCameraFOVToReach( 41.0f, 2.0f );
            }

    		Init();
	    }

        public void LoadContent()
        {
        }

        public void UnloadContent()
        {
        }
        #endregion

        #region Update
        public void Update( GameTime game_time )
        {
            mTimer += game_time.ElapsedGameTime;
            
            // This resets the MiniGame if no input on mini-game for COIN_SLOT_MINIGAME_IS_ACTIVE_TIME milliseconds
            if (mState != eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__WAITING)
            {
                // With about 16 ms frames, roughly 50 idle frames pass before this trips and the
                // progress toward a repair is lost.
                if (mTimer > TimeSpan.FromMilliseconds(COIN_SLOT_MINIGAME_IS_ACTIVE_TIME))
                {
                    Reset();

                    // We don't want to enable a sequel for the unmachine
                    if (mArcadeMachineEntity.IsBeingEdited() == false)
                    {
                        this.ArcadecraftGame.EnableSequelCheckNextFrame(mMachineIndex);
                    }
                }
            }

            if (mSlotJustClearedPickupTimer > TimeSpan.Zero)
            {
                mSlotJustClearedPickupTimer -= game_time.ElapsedGameTime;

                if (mSlotJustClearedPickupTimer <= TimeSpan.Zero)
                {
                    // Clamped to exactly zero because IsValidTimeToPickupMachine tests for
                    // equality with zero.
                    mSlotJustClearedPickupTimer = TimeSpan.Zero;
                }
            }        
        }
        #endregion

        #region PickupMachine
        public void PickupMachine(GameTime game_time)
        {
            // Picking up in PICKED_UP does not restart the timer, so the drop must follow within
            // 800 ms of the first pickup.
            if (mState == eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__WAITING)
            {
                mState = eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__PICKED_UP;
                mTimer = TimeSpan.Zero;
            }
            else if (mState == eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__ACTIVE)
            {
                mTimer = TimeSpan.Zero;
            }
        }
        #endregion

        #region DropMachine
        /// <summary>
        /// Called from MiniGame when shaking in a drop motion
        /// </summary>
        /// <param name="game_time"></param>
        public void DropMachine(GameTime game_time)
        {
            // Drop of a machine current picked up
            if ( mState == eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__PICKED_UP )
            {
                // A drop that comes later than the window leaves the state at PICKED_UP. Update
                // then resets it.
                if (mTimer < TimeSpan.FromMilliseconds(COIN_SLOT_MINIGAME_IS_ACTIVE_TIME))
                {
                    mState = eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__ACTIVE;
                    // Camera perspective change
                    this.ArcadecraftGame.SetCameraFOVToReach( 30.0f, 2.0f );
                    mTimer = TimeSpan.Zero;

                    // Drop more coin audio, but only if it's not already playing
                    if ( ! this.ArcadecraftGame.mcAudioManager.IsPlaying( "CoinsDropping" ) )
                    {
                        this.ArcadecraftGame.mcAudioManager.Play3DCue( "CoinsDropping", mArcadeMachineEntity );
                    }
                }
            }
            // Successive Coin Slot Drops for non-fully broken machines
            else if (mState == eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__ACTIVE)
            {
                // If it is the jammed coin slot time where the machine is active and diagnosed is jammed, we smack until it is unjammed
                if (mTimer < TimeSpan.FromMilliseconds(COIN_SLOT_MINIGAME_IS_ACTIVE_TIME))
                {
                    // We're going through the coin slot repair time, some one has shook the unit
                    mCoinSlotUnjammingCounter++;

                    // Drop more coin audio, but only if it's not already playing
                    if ( ! this.ArcadecraftGame.mcAudioManager.IsPlaying( "CoinsDropping" ) )
                    {
                        this.ArcadecraftGame.mcAudioManager.Play3DCue( "CoinsDropping", mArcadeMachineEntity );
                    }

                    // We cleared the slot
                    if (mCoinSlotUnjammingCounter > MIN_COIN_SLOT_TIMES_REQUIRED_FOR_REPAIR)
                    {   
                        // Reset runs first so the state is WAITING and the FOV is restored before
                        // the repair is confirmed.
                        Reset();
                        // The cost is set to zero before RepairMachineConfirmed so this repair is
                        // free.
                        this.ArcadecraftGame.mRepairMachineInCue_RepairCost = 0.0f;
                        this.ArcadecraftGame.RepairMachineConfirmed(game_time, mMachineDefinition, mMachineIndex);

                        // Do not allow picking the machine up again right away
                        mSlotJustClearedPickupTimer = TimeSpan.FromMilliseconds(1000.0);

                        bool hasMoney = false;
                        mArcadeMachineEntity.DoCoinSlotEffect(hasMoney, Color.White, mArcadeMachineEntity.NUM_COINS_SPEWED_ON_REPAIR);
                        this.ArcadecraftGame.mcAudioManager.Play3DCue("CoinSlotRepaired", mArcadeMachineEntity);

                        float cameraShakeLength = 0.1f;
                        float cameraShakeIntensity = 1.0f;
                        this.ArcadecraftGame.DoCameraShake(cameraShakeLength, cameraShakeIntensity);

                        // Do a wobble
                        bool justWobbleBase = true;
                        bool wobbleDependsOnDamage = false;
                        mArcadeMachineEntity.ApplyWobble(justWobbleBase, MachineWobble.eWobbleDirections.WOBBLE_DIRECTION__BASED_ON_CAMERA, wobbleDependsOnDamage);

                        // We need to send the info to the back end
                        this.ArcadecraftGame.EnableSequelCheckNextFrame(mMachineIndex);
                        mArcadeMachineEntity.SetNextTimeToCheckForDamage();
                    }
                }
                // Any drop while ACTIVE restarts the window, even a late one that did not count
                // toward the unjam counter.
                mTimer = TimeSpan.Zero;
            }
        }
        #endregion

        public bool IsCoinSlotMiniGameActive()
        {
            return( mState == eCoinSlotMiniGameState.COIN_SLOT_MINIGAME_STATE__ACTIVE );
         }

        public bool IsValidTimeToPickupMachine()
        {
            return( mSlotJustClearedPickupTimer == TimeSpan.Zero );
        }
        #endregion
    }
}
