using System;
using System.Linq;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using DPSF;
using DPSF.ParticleSystems;

namespace Arcadecraft
{
    public class CoinBox
    {
        //
        // The Arcadecraft game
        private ArcadecraftGame arcadecraft_game = null;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        //
        // Money in the coin box
        public float mMoneyInCoinBox;
        //
        // The machine that this coin box belongs to
        private ArcadeMachineEntity mArcadeMachineEntity = null;

        //
        // Emptying Coin Box
        public ArcadeMachineEntity.Actions mLastStateBeforeEmptyingCoinBox;
        public bool mIsEmptyingCoinBox;
        public float COIN_BOX_EMPTYING__SPEED_TIMER;
        public TimeSpan mIsEmptyingCoinBox_Timer;
        public bool mJustEmptiedCoinBox_ButtonStillDown;

        //
        // Is this coin box part of a change boy?
        private bool mIsChangeBoy = false;

        //
        // Did we hit the empty coin box button with the mouse
        public bool mIsEmptyingWithMouse = false;

        /*/
         * Initialize
         */
        public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeMachineEntity arcade_machine)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mArcadeMachineEntity = arcade_machine;
            Init();
        }

        /*/
         * Init
         */ 
        private void Init()
        {
            // Init resets everything, including the stored money, so calling Initialize again
            // empties the box without paying the player.
            mMoneyInCoinBox = 0.0f;

            mLastStateBeforeEmptyingCoinBox = ArcadeMachineEntity.Actions.ARCADE_MACHINE_STATE_INACTIVE;
            mIsEmptyingCoinBox = false;
            COIN_BOX_EMPTYING__SPEED_TIMER = 20;
            mIsEmptyingCoinBox_Timer = System.TimeSpan.Zero;
            mJustEmptiedCoinBox_ButtonStillDown = false;

            mIsChangeBoy = false;
            mIsEmptyingWithMouse = false;
        }

        /*/
         * Update
         */
        public void Update(GameTime game_time)
        {
            Update_EmptyingCoinBox(game_time);
        }

        /*/
         * Update_EmptyingCoinBox
         */
        public void Update_EmptyingCoinBox(GameTime game_time)
        {
            //
            // Check if we should mJustEmptiedCoinBox_ButtonStillDown=false because they let up the button
            if (!mIsChangeBoy)
            {
                //
                // We need to check if the mouse button, the key or the GamePad button are still down
                bool button_is_pressed = false;

                //
                // Check if the right mouse button is still down
                InputManager.tMouseInfo mouse_info = ArcadecraftGame.mInputManager.mMouseInfo;
                if (mouse_info.mMouseRightDown)
                {
                    button_is_pressed = true;
                }


                //
                // Check if the key is still down
                if (mJustEmptiedCoinBox_ButtonStillDown)
                {
                    //
                    // STOP Emptying?
                    if (!ArcadecraftGame.IsEmptyingMachinesStillAllowed())
                    {
                        // Once emptying is no longer allowed the hold is dropped, and the next
                        // check below ends the emptying.
                        mJustEmptiedCoinBox_ButtonStillDown = false;
                    }
                    else
                    {
                        //
                        // Check to see if we're doing this with the mouse, and that the right mouse click is still being pressed
                        if ((mIsEmptyingWithMouse == true) && (!button_is_pressed))
                        {
                            mJustEmptiedCoinBox_ButtonStillDown = false;
                        }
                        else if ((mIsEmptyingWithMouse == false) && 
                                 (!ArcadecraftGame.KeyIsDown(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EmptyCoins.mKey)) &&
                                 (!ArcadecraftGame.ButtonIsDown(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EmptyCoins.mButton)))
                        {
                            mJustEmptiedCoinBox_ButtonStillDown = false;
                        }
                    }
                }
            }

            //
            // Check to see if we're even emptying the coin box
            if (mIsEmptyingCoinBox == false)
            {
                return;
            }

            //
            // Check if we just pressed and let go on the button
            bool wobble_one_last_time = false;
            if (!mIsChangeBoy)
            {
                if (mJustEmptiedCoinBox_ButtonStillDown == false)
                {
                    //
                    // End the emptying
                    mArcadeMachineEntity.EmptyingCoinBox_End(wobble_one_last_time);
                    //
                    // Done
                    return;
                }
                //
                // Check to see if we've moved and are no longer in the machines grid position
                else if ((this.ArcadecraftGame.GetCurrentGridHeightPosition() != mArcadeMachineEntity.GetCurrentGridHeightPosition()) ||
                         (this.ArcadecraftGame.GetCurrentGridWidthPosition() != mArcadeMachineEntity.GetCurrentGridWidthPosition()))
                {
                    //
                    // End the emptying
                    mArcadeMachineEntity.EmptyingCoinBox_End(wobble_one_last_time);
                    //
                    // Done
                    return;
                }
            }

            //
            // Update the time to take away another quarter
            mIsEmptyingCoinBox_Timer -= game_time.ElapsedGameTime;
            if (mIsEmptyingCoinBox_Timer <= System.TimeSpan.Zero)
            {
                //
                // Check to see if we're empty
                if ((mMoneyInCoinBox == 0.0f) || (!ArcadecraftGame.IsEmptyingMachinesStillAllowed()))
                {
                    //
                    // End the emptying
                    if(!mIsChangeBoy)
                        mArcadeMachineEntity.EmptyingCoinBox_End(wobble_one_last_time);
                    else
                        ArcadecraftGame.ChangeBoy_ForceEndEmptyingThisMachineThisMachine((int)mArcadeMachineEntity.GetMachineIndex(), wobble_one_last_time);
                }
                else
                {
                    //
                    // Remove from the coin box and give to the player
                    mIsEmptyingCoinBox_Timer = System.TimeSpan.FromMilliseconds(COIN_BOX_EMPTYING__SPEED_TIMER);

                    //
                    // Remove it from the coin box
                    float moneyEarned = 0.0f;
                    float CoinBoxEmptying__CoinReward = 0;
                    if(!mIsChangeBoy)
                        CoinBoxEmptying__CoinReward = 5;
                    else
                        CoinBoxEmptying__CoinReward = 5;
                    // Each tick pays at most 5, and the last tick pays whatever is left. For
                    // example, 12.5 in the box pays 5, 5, then 2.5 and leaves exactly 0, which
                    // lets the zero check above end the emptying.
                    if (mMoneyInCoinBox >= CoinBoxEmptying__CoinReward)
                    {
                        moneyEarned = CoinBoxEmptying__CoinReward;
                    }
                    else
                    {
                        moneyEarned = mMoneyInCoinBox;
                    }
                    mMoneyInCoinBox -= moneyEarned;


                    //
                    // Now give it to them
                    ArcadecraftGame.AddMoney_WithEffect(moneyEarned);

                    //
                    // Update the End of Day summary
                    float RevenueForTheEndOfDaySummary = ArcadecraftGame.RoundToTheNearestQuarter(moneyEarned);
                    ArcadecraftGame.AddRevenueToSummary(RevenueForTheEndOfDaySummary);
                }
            }
        }

        /*/
         * AddEarnings
         */
        public void AddEarnings(float earnings_this_frame)
        {
            // There is no upper limit here. The 500 threshold is handled by the damage logic in
            // the machine.
            mMoneyInCoinBox += earnings_this_frame;
        }

        /*/
         * Clear
         */
        public void Clear()
        {
            mMoneyInCoinBox = 0.0f;
        }

        /*/
         * EmptyCoinBox
         */
        public void EmptyCoinBox(bool is_change_boy)
        {
            // The early return makes a repeated call harmless while the box is already being
            // emptied.
            if (mIsEmptyingCoinBox == true)
            {
                return;
            }
            else if (mMoneyInCoinBox < 0.25f)
            {
                return;
            }

            //
            // Are we part of the change boy?
            mIsChangeBoy = is_change_boy;
            
            //
            // Start the Cash Register Dinging away
            if (!ArcadecraftGame.mcAudioManager.IsPlaying("CoinBoxEmptying"))
            {
                ArcadecraftGame.mcAudioManager.Play3DCue("CoinBoxEmptying", ArcadecraftGame.GetAudioCameraObject());
            }

            //
            // Make sure we don't NaN and get a floating point error in the calculation
            if ((mMoneyInCoinBox >= 500.0f) && (mMoneyInCoinBox <= 501.0f))
            {
                mMoneyInCoinBox = 500.0f;
            }

            //
            // Save the current state
            if (mArcadeMachineEntity.IsBeingEdited())
            {
                mLastStateBeforeEmptyingCoinBox = ArcadeMachineEntity.Actions.ARCADE_MACHINE_STATE_BEING_EDITED;
            }
            else if(mArcadeMachineEntity.GetCurrentDamageType() != ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__INVALID)
            {
                if (!mArcadeMachineEntity.IsBeingEdited())
                {
                    mLastStateBeforeEmptyingCoinBox = ArcadeMachineEntity.Actions.ARCADE_MACHINE_STATE_ACTIVE;
                }
            }
            else
            {
                if (ArcadecraftGame.IsMachineInStorageRoom(mArcadeMachineEntity.GetMachineIndex()))
                {
                    mLastStateBeforeEmptyingCoinBox = ArcadeMachineEntity.Actions.ARCADE_MACHINE_STATE_INACTIVE;
                }
                else
                {
                    mLastStateBeforeEmptyingCoinBox = ArcadeMachineEntity.Actions.ARCADE_MACHINE_STATE_ACTIVE;
                }
            }

            //
            // Set this state to inactive
            mArcadeMachineEntity.SetMachineState_INACTIVE();

            //
            // Set the Emptying State
            mIsEmptyingCoinBox = true;
            mIsEmptyingCoinBox_Timer = System.TimeSpan.Zero;
            if (!mIsChangeBoy)
            {
                // Only the player needs the button held. The change boy's emptying runs until the
                // box is empty or it is ended from outside.
                mJustEmptiedCoinBox_ButtonStillDown = true;
            }

            //
            // Apply the wobble
            bool ApplyWobble__EmptyAllFirst = false;
            bool ApplyWobble__InfinityWobble = true;
            // The wobble runs without end while emptying and is released by UnPauseWobble in
            // EmptyingCoinBox_End.
            mArcadeMachineEntity.ApplyWobble(ApplyWobble__EmptyAllFirst, MachineWobble.eWobbleDirections.WOBBLE_DIRECTION__MACHINE_FORWARD_AND_BACK, ApplyWobble__InfinityWobble);
        }

        /*/
         * EmptyingCoinBox_End
         */
        public void EmptyingCoinBox_End(bool force_end_without_wobble_animation)
        {
            //
            // Check to see if we're even emptying the coin box
            if (mIsEmptyingCoinBox == false)
            {
                // Ending twice does nothing, so the state restore, wobble release and sounds
                // happen once per emptying.
                return;
            }


            //
            // Do we need to release the book keeping on this machine entity?
            if (mArcadeMachineEntity.GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL)
            {
                //
                // Check the value left in the coin box
                float MachineMaintenanceCost = mArcadeMachineEntity.GetMoneyInCoinBox();
                // The full-box fault is only repaired once the remaining amount drops below 500.
                // Stopping earlier keeps the machine damaged.
                if(MachineMaintenanceCost < 500.0f)
                {
                    //
                    // The coin box is no longer full, the machine is repaired
                    float lost_so_far = 0f;
                    mArcadeMachineEntity.MachineJustGotRepaired(lost_so_far);
                }
            }


            //
            // Set the variable
            mIsEmptyingCoinBox = false;
            mIsEmptyingCoinBox_Timer = System.TimeSpan.Zero;

            //
            // Set the state back to what it was before (active)
            mArcadeMachineEntity.mState = mLastStateBeforeEmptyingCoinBox;
            if (mArcadeMachineEntity.mState == ArcadeMachineEntity.Actions.ARCADE_MACHINE_STATE_ACTIVE)
            {
                mArcadeMachineEntity.SetMachineState_ACTIVE();
            }
            else if (mArcadeMachineEntity.mState == ArcadeMachineEntity.Actions.ARCADE_MACHINE_STATE_INACTIVE)
            {
                mArcadeMachineEntity.SetMachineState_INACTIVE();
            }
            else if (mArcadeMachineEntity.mState == ArcadeMachineEntity.Actions.ARCADE_MACHINE_STATE_BEING_EDITED)
            {
                mArcadeMachineEntity.SetMachineState_BEING_EDITED();
            }
            else
            {
            }


            //
            // Start the transition out process, the wobbling shouldn't really be stopped til the end
            mArcadeMachineEntity.UnPauseWobble(force_end_without_wobble_animation);

            //
            // Stop the Cash Register Dinging away
            if (ArcadecraftGame.ChangeBoy_IsEmptying() == false)
            {
                if (ArcadecraftGame.IsUserEmptyingCoinBox() == false)
                {
                    ArcadecraftGame.mcAudioManager.Stop3DCue("CoinBoxEmptying");
                }
            }

            //
            // Play the final cash register ding to signal that we're done
            if (ArcadecraftGame.mcAudioManager.IsPlaying("CashRegister") == false)
            {
                ArcadecraftGame.mcAudioManager.Play3DCue("CashRegister", ArcadecraftGame.GetAudioCameraObject());
            }
        }

        /*/
         * Game_StartNew
         */
        public void Game_StartNew(GameTime game_time)
        {
        }

        /*/
         * Game_Resume
         */
        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        /*/
         * Game_StartNewOrResume
         */
        public void Game_StartNewOrResume(GameTime game_time)
        {
            // An emptying in progress is not carried into a resumed game. Only the flag is cleared
            // here; the machine state and the amount stay as they are.
            mIsEmptyingCoinBox = false;
        }

        /*/
         * Game_End
         */
        public void Game_End(GameTime game_time)
        {
        }

        /*/
         * Serialize
         */
        public bool Serialize(System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number)
        {
            bool bRetVal = false;

            string NameDescriptor = "COIN_BOX";
            try
            {
                // A non-null writer selects saving and the reader is then ignored; with a null
                // writer the reader is used and must not be null.
                if (writer != null)
                {
                    writer.Write(NameDescriptor);
                    writer.Write(mMoneyInCoinBox);
                    bRetVal = true;
                }
                else
                {
                    string read_back_name_descriptor = reader.ReadString();

                    if (read_back_name_descriptor == NameDescriptor)
                    {
                        mMoneyInCoinBox = reader.ReadSingle();
                        bRetVal = true;
                    }
                }
            }
            catch (Exception)
            {
                bRetVal = false;
            }

            return bRetVal;
        }


    }
}
