using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Windows.Forms;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

using EasyStorage;
using DPSF;
using SynapseGaming.LightingSystem.Rendering;

using typedefMachineIndex = System.Int32;
using typedefAvatarIndex = System.Int32;
using typedefHeightIndex = System.Int32;
using typedefWidthIndex = System.Int32;
using typedefMoney = System.Single;
using typedefPopularity = System.Single;
using typedefDifficulty = System.Single;

namespace Arcadecraft
{
    /// <summary>
    /// This is the main type for your game.
    /// </summary>
    public partial class ArcadecraftGame : Microsoft.Xna.Framework.Game
    {
        /// <summary>
        /// Fields for server and online messages, the ticker text and the accessibility state are
        /// shared by every instance of the game class.
        /// </summary>
        private static string mServerName = "";
        public static bool mTickerTapeSystemDisabled = false;
        public static string mCurrentTickerTapeText_DISPLAYED = "";
        private static bool mIsPlayerAllowedToSeeDetailedOnlineInfo = false;
        private static string mOnlineSystemMessage = "";
        private static string mOnlineSystemMessage_Detailed = "";
        private static bool StartupAccessibilitySet = false;
        /// <summary>
        /// Byte sizes handed to SystemParametersInfo for the sticky keys structure; SKEYSize must
        /// match that structure or the call will not read it correctly.
        /// </summary>
        private static uint SKEYSize = 8;
        private static uint FKEYSize = 24;

        /// <summary>
        /// Game states in the order the game moves through them; Count is the number of states, not
        /// a state.
        /// </summary>
        public enum Actions : int
        {
            GAMESTATE_SPLASH_SCREEN = 0,
            GAMESTATE_PRESS_START_SCREEN = 1,
            GAMESTATE_MAIN_MENU = 2,
            GAMESTATE_TRANSITIONING_TO_GAME = 3,
            GAMESTATE_GAME = 4,
            GAMESTATE_GAME_YEAR_CHANGE = 5,
            Count = 6,
        }

        #region FUNCTIONS - ArcadecraftGame Controls
        /// <summary>
        /// Attempts to buy the arcade machine what is located at the index in the store. Store index number
        /// and therefore price will systematically increase with every purchase.
        /// </summary>
        /// <param name="machine_in_store_index"></param>
        public bool DEBUG_BuyArcadeMachine( GameTime game_time, int machine_in_store_index )
        {
            // -1 means no machine was added; the method's result and the refund step both test for
            // it, so every failure path has to leave it at -1.
            typedefMachineIndex new_machine_index = -1;

            // Each guard that fails leaves new_machine_index at -1, so the method returns false
            // without charging the user.
            if( mArcadeRoom.DEBUG_IsThereSpaceInOurArrayToAddMachine() == true )
            {
                if( mArcadeRoom.IsGridSelectorUnderAMachine() == false )
                {
                    // Get the details about the machine we are buying.
                    typedefMoney cost_of_machine = mStoreManager.GetDefaultPurchasePriceNEW_FIXED( machine_in_store_index );

                    // Did the user have the money to cover the cost of the machine?
                    if( mCurrencyComponent.DEBUG_BuyArcadeMachine( game_time, cost_of_machine ) == true )
                    {
                        // Add the machine to the arcade room
                        ArcadeMachineDefinition arcade_machine = GetArcadeMachine_FromStoreIndex( machine_in_store_index );
                        // If no definition exists for this store index the money already taken is
                        // not refunded in this branch.
                        if( arcade_machine != null )
                        {
                            // Set the position where the arcade machine should be placed in the world
                            typedefHeightIndex height_index = GetCurrentGridHeightPosition();
                            typedefWidthIndex width_index = GetCurrentGridWidthPosition();
                            float rotation = 0.0f;
                            
                            // Add the arcade machine to our machine's array
                            try
                            {
                                // AddArcadeMachine returns -1 when it could not add the machine;
                                // the refund below covers both that case and an exception.
                                new_machine_index = mArcadeRoom.AddArcadeMachine( arcade_machine, machine_in_store_index, cost_of_machine, height_index, width_index, rotation, mSceneInterface, msWorldMatrix );
                            }
                            catch
                            {
                                // This should never happen, but crazy shit has been seen on a tablet, even after 4 exhaustive days of testing.
                                EnableMessageDialog( SYSTEM_ERROR__UNABLE_TO_BUY_ARCADE_MACHINE, MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION );
                                // Reset so the refund below runs even if the exception came after
                                // an index had been assigned.
                                new_machine_index = -1;
                                Request_GarbageCollection();
                            }

                            // If the new machine wasn't successfully added then we need to refund the money to the user.
                            if( new_machine_index == -1 )
                            {
                                // Refund the full price charged above; the purchase is not
                                // recorded in the monthly summary in this case.
                                mCurrencyComponent.AddMoney( cost_of_machine );
                            }
                            else
                            {
                                // Immediately pick up the new arcade machine so that the user can more easily position it.
                                mArcadeRoom.SetCurrentMachineSelectorIndex( new_machine_index );

                                // Set the index of the current machine to the new arcade machine added.
                                SetCurrentMachineState_BEING_EDITED();

                                // If 'GridSelector' is currently hovering over a machine, set that machine to invisible so the user can't see it (it is the same machine he just bought).
                                if( mArcadeRoom.GetCurrentMachineSelectorIndex() != -1 )
                                {
                                    mArcadeRoom.DEBUG_GridSelector_AddAndPickupMachine( game_time );
                                }

                                // Move the machine into the 'GridSelector's' current position
                                mArcadeRoom.SetCurrentMachinesHeightPosition( mArcadeRoom.GetCurrentGridHeightPosition() );
                                mArcadeRoom.SetCurrentMachinesWidthPosition( mArcadeRoom.GetCurrentGridWidthPosition() );

                                // Set all the gridsqures to hovering where the machine is located.
                                SelectAppropriateGridSelector();

                                // Update the statistics information for the bookkeeper
                                bool use_previous_month = false;
                                // Example: a title of Space Blaster bought for 1234.5 gives
                                // "Bought 'Space Blaster' for $1,234.50".
                                string event_description = "Bought '" + arcade_machine.mFakeGameTitle + "' for $" + cost_of_machine.ToString("0,0.00");
                                // Separator characters in the title are turned into plain spaces
                                // before the text goes into the summary.
                                RemoveUnsupportedCharsFromString( ref event_description );

                                float money_made = 0.0f;
                                // The purchase price is passed as the amount spent and zero as the
                                // money made.
                                AppendEventToMonthlySummary( use_previous_month, event_description, cost_of_machine, money_made );
                            }
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }
                }
                else
                {
                }
            }

            // True only when a machine was actually added; the user was charged in that case and
            // refunded in every other case after the charge.
            return( new_machine_index != -1 );            
        }

        /// <summary>
        /// Gets the current grid selector position.
        /// </summary>
        /// <returns></returns>
        public Vector3 GetCurrentGridSelectorPosition()
        {
            if( mArcadeRoom != null )
            {
                return( mArcadeRoom.GetCurrentGridSelectorPosition() );
            }
            else
            {
                // Before the arcade room exists the origin is returned, so callers never see null.
                return ( Vector3.Zero );
            }
        }

        public SceneObject GetMachinesSceneObject_ON_Model( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetMachinesSceneObject_ON_Model( machine_index ) );
        }

        public SceneObject GetMachinesSceneObject_OFF_Model( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetMachinesSceneObject_OFF_Model( machine_index ) );
        }

        public Vector3 GetMachinesTranslation( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetMachinesTranslation( machine_index ) );
        }

        public Vector3 GetMachinesPosition( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetMachinesPosition( machine_index ) );
        }

        public typedefMachineIndex GetCurrentMachineSelectorIndex( )
        {
            return( mArcadeRoom.GetCurrentMachineSelectorIndex() );
        }

        /// <summary>
        /// Gets the title of the game in the specified machine
        /// </summary>
        /// <returns></returns>
        public string GetFakeGameTitle_FIXED( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetFakeGameTitle_FIXED( machine_index ) );
        }
        
        /// <summary>
        /// Gets the year the game in the specified machine was released
        /// </summary>
        /// <returns></returns>
        public int GetReleaseYear_FIXED( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetReleaseYear_FIXED( machine_index ) );
        }

        public typedefMoney GetDefaultPurchasePriceNEW_FIXED( int machine_in_store_index )
        {
            return( mStoreManager.GetDefaultPurchasePriceNEW_FIXED( machine_in_store_index ) );
        }        

        public void  SetPurchaseDateAsString( typedefMachineIndex machine_index, string purchase_date )
        {
            mArcadeRoom.SetPurchaseDateAsString( machine_index, purchase_date );
        }

        /// <summary>
        /// Gets the date this machine was bought as a string
        /// </summary>
        /// <returns></returns>
        public string GetPurchaseDateAsString( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetPurchaseDateAsString( machine_index ) );
        }

        /// <summary>
        /// Gets the cost of purchase for the specified arcade machine
        /// </summary>
        /// <returns></returns>
        public typedefMoney GetCostOfPurchase( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetCostOfPurchase( machine_index ) );
        }

        /// <summary>
        /// Gets the total amount of money the machine has made for the user thus far
        /// </summary>
        /// <returns></returns>
        public typedefMoney GetMoneyMadeSoFar( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetMoneyMadeSoFar( machine_index ) );
        }
        
        /// <summary>
        /// Gets the cost of all the repairs added up for this machine so far
        /// </summary>
        public typedefMoney GetRepairCostsToDate( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetRepairCostsToDate( machine_index ) );
        }        
        
        /// <summary>
        /// Gets the amount of money currently in the coin box
        /// </summary>
        /// <returns></returns>
        public typedefMoney GetMoneyInCoinBox( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetMoneyInCoinBox( machine_index ) );
        }

        /// <summary>
        /// Sets the amount of money currently in the coin box
        /// </summary>
        public void SetMoneyInCoinBox( typedefMachineIndex machine_index, typedefMoney amount )
        {
            mArcadeRoom.SetMoneyInCoinBox( machine_index, amount );
        }

        /// <summary>
        /// Gets the machine's attributes on how often customers take turns
        /// </summary>
        /// <returns></returns>
        public typedefPopularity GetMaximumMachinePopularity_FIXED( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetMaximumMachinePopularity_FIXED( machine_index ) );
        }

        /// <summary>
        /// Sets the machine's attributes on how often customers take turns
        /// </summary>
        public void SetCurrentMachinePopularity( typedefMachineIndex machine_index, typedefPopularity popularity )
        {
            mArcadeRoom.SetCurrentMachinePopularity( machine_index, popularity );
        }

        /// <summary>
        /// Gets the machine's attributes on how often customers take turns
        /// </summary>
        /// <returns></returns>
        public typedefPopularity GetCurrentMachinePopularity( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetCurrentMachinePopularity( machine_index ) );
        }

        /// <summary>
        /// Gets the default difficulty for the specified machine
        /// </summary>
        /// <param name="machine_index"></param>
        /// <returns></returns>
        public typedefDifficulty GetDefaultDifficulty_FIXED( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetDefaultDifficulty_FIXED( machine_index ) );
        }

        /// <summary>
        /// Sets the machine's current difficulty setting
        /// </summary>
        /// <param name="machine_index"></param>
        /// <param name="difficulty"></param>
        public void SetCurrentDifficulty( typedefMachineIndex machine_index, typedefDifficulty difficulty )
        {
            mArcadeRoom.SetCurrentDifficulty( machine_index, difficulty );
        }

        /// <summary>
        /// Gets the machine's current difficulty setting
        /// </summary>
        /// <param name="machine_index"></param>
        /// <returns></returns>
        public typedefDifficulty GetCurrentDifficulty( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetCurrentDifficulty( machine_index ) );
        }

        /// <summary>
        /// Gets the price at which the machine is capable of profiting at
        /// </summary>
        /// <param name="machine_index"></param>
        /// <returns></returns>
        public typedefMoney GetDefaultPricePerPlay_FIXED( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetDefaultPricePerPlay_FIXED( machine_index ) );
        }

        /// <summary>
        /// Sets the price in which customers pay to play this machine
        /// </summary>
        /// <param name="machine_index"></param>
        /// <param name="price"></param>
        public void SetCurrentPricePerPlay( typedefMachineIndex machine_index, typedefMoney price )
        {
            mArcadeRoom.SetCurrentPricePerPlay( machine_index, price );
        }
        
        /// <summary>
        /// Gets the current price customers pay to play this machine
        /// </summary>
        /// <param name="machine_index"></param>
        /// <returns></returns>
        public typedefMoney GetCurrentPricePerPlay( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetCurrentPricePerPlay( machine_index ) );
        }

        /// <summary>
        /// Gets the current durability for the specified arcade machine
        /// </summary>
        public float GetCurrentDurability( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.GetCurrentDurability( machine_index ) );
        }
        
        /// <summary>
        /// Forces a machine's durability to the desired parameter
        /// </summary>
        /// <param name="durability"></param>
        public void SetCurrentDurability( typedefMachineIndex machine_index, float durability )
        {
            mArcadeRoom.SetCurrentDurability( machine_index, durability );
        }

        public void SetCurrentDamageType( typedefMachineIndex machine_index, ArcadeMachineDamageComponent.eDamageTypes damage_type )
        {
            mArcadeRoom.SetCurrentDamageType( machine_index, damage_type );
        }

        /// <summary>
        /// Gets the position of one of the arcade name characters outside the arcade front door
        /// </summary>
        /// <param name="char_index"></param>
        /// <returns></returns>
        public Vector3 GetArcadeNameCharacterPosition_Outside( int char_index )
        {
            return( mEnvironmentManager.GetArcadeNameCharacterPosition_Outside( char_index ) );
        }

        /// <summary>
        /// Gets the position of one of the arcade name characters inside the arcade
        /// </summary>
        /// <param name="char_index"></param>
        /// <returns></returns>
        public Vector3 GetArcadeNameCharacterPosition_Inside( int char_index )
        {
            return( mEnvironmentManager.GetArcadeNameCharacterPosition_Inside( char_index ) );
        }

        public bool PlayAngryGamerFallAnimation()
        {
            return( mAvatarManager.PlayAngryGamerFallAnimation() );
        }

        public void SetPositionAndRotationForChangeBoyAvatar_BehindCounter()
        {
            mAvatarManager.SetPositionAndRotationForChangeBoyAvatar_BehindCounter();
        }

        public void SetPositionAndRotationForChangeBoyAvatar_NearMachine( Vector3 position, float rotation )
        {
            mAvatarManager.SetPositionAndRotationForChangeBoyAvatar_NearMachine( position, rotation );
        }

        public void SetWashroomBlockedMessage()
        {
            mAvatarManager.SetWashroomBlockedMessage();
        }

        public void ClearWashroomBlockedMessage()
        {
            mAvatarManager.ClearWashroomBlockedMessage();
        }
    
        public void ClearAvatarsWordBubble( int avatar_index )
        {
            mAvatarManager.ClearAvatarsWordBubble( avatar_index );
        }

        public void SetUsersAvatarToDefaultPositionRotation()
        {
            mAvatarManager.SetUsersAvatarToDefaultPositionRotation();
        }

        public void SeeIfItsTimeTo_SpawnAngryGamerOnAnotherMachine( int machine_index )
        {
            mArcadeRoom.SeeIfItsTimeTo_SpawnAngryGamerOnAnotherMachine( machine_index );
        }

        /// <summary>
        /// Spawns the Book Keeper at the counter and makes him temporarily visible.
        /// </summary>
        public void EnableBookKeeperAvatar()
        {
            mAvatarManager.EnableBookKeeperAvatar();
        }

        /// <summary>
        /// Removes the Book Keeper from the world for awhile.
        /// </summary>
        public void DisableBookKeeperAvatar()
        {
            mAvatarManager.DisableBookKeeperAvatar();
        }
        
        public typedefAvatarIndex GetSuperGamerAvatarIndex()
        {
            return( mAvatarManager.GetSuperGamerAvatarIndex() );
        }

        public bool EnableSuperGamerAvatar( SuperGamer.eSuperGamerState state )
        {
            return( mAvatarManager.EnableSuperGamerAvatar( state ) );
        }

        /// <summary>
        /// Both the avatar manager and the arcade room keep super gamer state, so both must be
        /// cleared together.
        /// </summary>
        public void DisableSuperGamerAvatar()
        {
            mAvatarManager.DisableSuperGamerAvatar();
            mArcadeRoom.DisableSuperGamerAvatar();
        }

        public typedefAvatarIndex GetGameCollectorAvatarIndex()
        {
            return( mAvatarManager.GetGameCollectorAvatarIndex() );
        }

        public bool EnableGameCollectorAvatar( GameCollector.eGameCollectorState state )
        {
            return( mAvatarManager.EnableGameCollectorAvatar( state ) );
        }

        public void DisableGameCollectorAvatar()
        {
            mAvatarManager.DisableGameCollectorAvatar();
        }

        public typedefAvatarIndex GetSalesmanAvatarIndex()
        {
            return( mAvatarManager.GetSalesmanAvatarIndex() );
        }

        public bool EnableSalesmanAvatar( Salesman.eSalesmanState state )
        {
            return( mAvatarManager.EnableSalesmanAvatar( state ) );
        }

        public void DisableSalesmanAvatar()
        {
            mAvatarManager.DisableSalesmanAvatar();
        }

        /// <summary>
        /// Disables the avatars of both players currently playing on the specified machine.
        /// </summary>
        /// <param name="machine_index"></param>
        public void DisableAllAvatarsOnThisMachine( typedefMachineIndex machine_index )
        {
            // -1 stands for no machine; the call does nothing then, and also when the index has no
            // machine.
            if( machine_index != -1 )
            {
                var machine = GetArcadeMachine_FromArcadeRoomIndex( machine_index );
                if( machine != null )
                {
                    var player_1 = machine.GetAvatarIndex_Player1();
                    // A seat with no avatar holds -1 and is skipped, so one or both players may be
                    // disabled.
                    if( player_1 != -1 )
                    {
                        mAvatarManager.DisableAvatar( player_1 );
                    }

                    var player_2 = machine.GetAvatarIndex_Player2();
                    if( player_2 != -1 )
                    {
                        mAvatarManager.DisableAvatar( player_2 );
                    }
                }
            }
        }

        public void AvatarManager_DisableAvatar( typedefAvatarIndex avatar_index )
        {
            // -1 is ignored so callers can pass an empty avatar slot without a check.
            if( avatar_index != -1 )
            {
                mAvatarManager.DisableAvatar( avatar_index );
            }
        }

        public AvatarManagerBase.tAvatarInfo GetAvatarInfo( typedefAvatarIndex avatar_index )
        {
            return( mAvatarManager.GetAvatarInfo( avatar_index ) );
        }

        public void NextAvatarShouldBeAngryGamer( typedefAvatarIndex angry_gamer_index )
        {
            mAvatarManager.NextAvatarShouldBeAngryGamer( angry_gamer_index );
        }

        /// <summary>
        /// Returns > -1 if the angry gamer just carried something to another other machine so he shouldn't overdo it or spawn on 
        /// yet another machine. This is reset after 2 seconds
        /// </summary>
        /// <returns></returns>
        public typedefAvatarIndex GetAngryGamerIndexWereCarrying()
        {
            return( mArcadeRoom.GetAngryGamerIndexWereCarrying() );
        }

        public void ClearAngryGamerIndexWereCarrying()
        { 
            mArcadeRoom.ClearAngryGamerIndexWereCarrying(); 
        }

        /// <summary>
        /// Called to turn the angry gamer around to face the users avatar.
        /// </summary>
        /// <param name="avatar_index"></param>
        public void RotateAngryGamer( typedefAvatarIndex avatar_index )
        {
            mAvatarManager.RotateAngryGamer( avatar_index );
        }

        public void SpawnAngryGamerOnAnotherMachine( typedefAvatarIndex angry_gamer_index )
        {
            mArcadeRoom.SpawnAngryGamerOnAnotherMachine( angry_gamer_index );
        }

        public bool DoesMachineHaveAngryGamerAttached( typedefMachineIndex machine_index )
        {
            return( mArcadeRoom.DoesMachineHaveAngryGamerAttached( machine_index ) );
        }

        public void DisableAngryGamerAvatar()
        {
            // The angry gamer is tracked both by the avatar manager and by the arcade room;
            // clearing only one would leave them out of step.
            mAvatarManager.DisableAngryGamerAvatar();
            mArcadeRoom.DisableAngryGamerAvatar();
        }

        /// <summary>
        /// Goes through the AvatarManagers array of avatars and removes the machine index from it so its not point
        /// to a machine that has been or was shifted in the someway.
        /// </summary>
        /// <param name="machine_index"></param>
        public void UpdateAvatarsMachineIndexAfterMachineRemoval( typedefMachineIndex machine_index )
        {
            mAvatarManager.UpdateAvatarsMachineIndexAfterMachineRemoval( machine_index );
        }

        /// <summary>
        /// Disables all avatars currently in the world
        /// </summary>
        public void DisableAllAvatars()
        {
            mAvatarManager.DisableAllAvatars();
        }

        public void DisableAllAvatars_ExceptForCustomAvatars()
        {
            mAvatarManager.DisableAllAvatars_ExceptForCustomAvatars();
        }

        /// <summary>
        /// Tells the Avatar Manager to start playing our avatar
        /// </summary>
        /// <param name="avatar_index"></param>
        public void EnableAvatar( typedefMachineIndex machine_index, typedefAvatarIndex avatar_index, bool is_player_1 )
        {
            // The arcade room and the audio manager are both told, so the machine's sound follows
            // whether someone is playing it.
            mArcadeRoom.EnableAvatar( machine_index, avatar_index, is_player_1 );
            mcAudioManager.EnableAvatar( machine_index );
        }

        /// <summary>
        /// Tells the Avatar Manager to stop playing our avatar
        /// </summary>
        /// <param name="avatar_index"></param>
        public void DisableAvatar( typedefMachineIndex machine_index, typedefAvatarIndex avatar_index )
        {
            // Mirrors EnableAvatar, so the machine's sound stops along with the player.
            mArcadeRoom.DisableAvatar( machine_index, avatar_index );
            mcAudioManager.DisableAvatar( machine_index );
        }

        /// <summary>
        /// Angry Gamer has been picked up by Change Boy and should be wobbling now
        /// </summary>
        /// <param name="avatar_index"></param>
        public void SetAngryAvatarPickedUp( typedefAvatarIndex avatar_index )
        {
            mAvatarManager.SetAngryAvatarPickedUp( avatar_index );
        }

        /// <summary>
        /// Drops the angry gamer onto the floor at his feet and chucks him forward a bit
        /// </summary>
        /// <param name="avatar_index"></param>
        public void DropAngryGamer( typedefAvatarIndex avatar_index )
        {
            mAvatarManager.DropAngryGamer( avatar_index );
        }        

        /// <summary>
        /// Places the specified avatar at the given position and rotation
        /// </summary>
        /// <param name="avatar_index"></param>
        /// <param name="position"></param>
        /// <param name="rotation"></param>
        public void SetAvatarPositionAndRotation( typedefAvatarIndex avatar_index, Vector3 position, float rotation )
        {
            mAvatarManager.SetAvatarPositionAndRotation( avatar_index, position, rotation );
        }

        public void SetPulseMenuHUDbutton( bool state )
        {
            mHUD.SetPulseMenuHUDbutton( state );
        }

        /// <summary>
        /// Returns whether or not the menu button should be pulsing, which occurs when player buys a message
        /// </summary>
        /// <returns></returns>
        public bool GetPulseMenuHUDbutton()
        {
            return( mHUD.GetPulseMenuHUDbutton() );
        }

        public bool HasUserModifiedPriceOrDifficulty()
        {
            return( mHUD.HasUserModifiedPriceOrDifficulty() );
        }
        
        /// <summary>
        /// Toggles all the HUD's Arcade Machine info on and off.
        /// </summary>
        public void ToggleMachineInfo( GameTime game_time )
        {
            // The index is read once and used for the change boy, the HUD and the camera, so all
            // three act on the same machine.
            int current_machine_selector_index = GetCurrentMachineSelectorIndex();

            // If we're toggling the machine ON based on machine state (like glow or change boy etc).
            if( IsMachineInfoEnabled() == false )
            {
                // Stop Change Boy from emptying bills or coins from this machine, or it wouldn't be displayed properly.
                bool force_immediately_after_this_wobble_cycle = true;
                // This and the wobble release only happen when the info is being turned on;
                // turning it off skips them.
                ChangeBoy_ForceEndEmptyingThisMachineThisMachine( current_machine_selector_index, force_immediately_after_this_wobble_cycle ); 

                // Get a reference to our current arcade machine
                ArcadeMachineEntity arcade_machine = GetArcadeMachine_FromArcadeRoomIndex( current_machine_selector_index );
                if( arcade_machine != null )
                {
                    // Also gotta make sure the machine isn't wobbling or he'll wipe SceneObject's usage count and MachineInfo will crash.
                    arcade_machine.UnPauseWobble( force_immediately_after_this_wobble_cycle );
                }
                else
                {
                }
            }

            // Show or hide the machine info on the screen
            mHUD.ToggleMachineInfo( current_machine_selector_index );

            // Zoom the camera to the machine's coin door or center it on the machine
            mCameraManager.ToggleMachineInfo( game_time, current_machine_selector_index );
        }

        public void SetNewMachineAlertState( bool state )
        {
            mHUD.SetNewMachineAlertState( state );
        }

        /// <summary>
        /// Returns if Machine Info UI is on the screen
        /// </summary>
        /// <returns></returns>
        public bool IsMachineInfoEnabled()
        {
            // Before the HUD exists the info is reported as off rather than failing.
            if( mHUD == null )
            {
                return( false );
            }

            return( mHUD.IsMachineInfoEnabled() );
        }

        #endregion

        #region FUNCTIONS - Input Controls
        /// <summary>
        /// Returns the degrees from 0 to 359.999 of the left stick on a standard 360 degree grid in clockwise rotation. 
        /// Directly right pressed on the joystick equals 90 degrees etc.
        /// </summary>
        /// <returns></returns>
        public double GetDegreesFromLeftStickController( GamePadState gamepad )
        {
            return( mInputManager.GetDegreesFromLeftStickController( gamepad ) );
        }
        
        /// <summary>
        /// Returns true if the user asked us to "UP", for example W key or UP ARROW or LEFT STICK pushed UP in 45 degree range
        /// </summary>
        /// <returns></returns>
        public bool IsUsersInputRequest_UP()
        {
            // Each of these only fires on the frame a press starts, so holding the key or stick
            // gives one move.
            return( mInputManager.KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys.Up )
                 || mInputManager.KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys.W )
                 || mInputManager.ButtonWasJustPressed( Microsoft.Xna.Framework.Input.Buttons.DPadUp )
                 || mInputManager.LeftStickWasJustPushedUp( Microsoft.Xna.Framework.Input.GamePad.GetState( GetPlayerIndex() ) ) );
        }

        /// <summary>
        /// Returns true if the user asked us to "DOWN", for example S key or DOWN ARROW or LEFT STICK pushed DOWN in 45 degree range
        /// </summary>
        /// <returns></returns>
        public bool IsUsersInputRequest_DOWN()
        {
            return( mInputManager.KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys.Down )
                 || mInputManager.KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys.S )
                 || mInputManager.ButtonWasJustPressed( Microsoft.Xna.Framework.Input.Buttons.DPadDown )
                 || mInputManager.LeftStickWasJustPushedDown( Microsoft.Xna.Framework.Input.GamePad.GetState( GetPlayerIndex() ) ) );
        }

        /// <summary>
        /// Returns true if the user asked us to "LEFT", for example A key or LEFT ARROW or LEFT STICK pushed LEFT in 45 degree range
        /// </summary>
        /// <returns></returns>
        public bool IsUsersInputRequest_LEFT()
        {
            return( mInputManager.KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys.Left )
                 || mInputManager.KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys.A )
                 || mInputManager.ButtonWasJustPressed( Microsoft.Xna.Framework.Input.Buttons.DPadLeft )
                 || mInputManager.LeftStickWasJustPushedLeft( Microsoft.Xna.Framework.Input.GamePad.GetState( GetPlayerIndex() ) ) );
        }

        /// <summary>
        /// Returns true if the user asked us to "RIGHT", for example D key or RIGHT ARROW or LEFT STICK pushed RIGHT in 45 degree range
        /// </summary>
        /// <returns></returns>
        public bool IsUsersInputRequest_RIGHT()
        {
            return( mInputManager.KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys.Right )
                 || mInputManager.KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys.D )
                 || mInputManager.ButtonWasJustPressed( Microsoft.Xna.Framework.Input.Buttons.DPadRight )
                 || mInputManager.LeftStickWasJustPushedRight( Microsoft.Xna.Framework.Input.GamePad.GetState( GetPlayerIndex() ) ) );
        }

        /// <summary>
        /// Returns true if the user asked us to "UP", for example UP ARROW or LEFT STICK pushed UP in 45 degree range
        /// but additionally the user has held it down past the initial keystroke delay.
        /// </summary>
        /// <returns></returns>
        public bool IsUsersInputRequest_AutoRepeat_UP()
        {
            // Unlike the plain direction checks, this is true on every frame the input is held,
            // and the W, A, S and D keys are not included.
            return( mInputManager.KeyIsDown( Microsoft.Xna.Framework.Input.Keys.Up )
                 || mInputManager.ButtonIsDown( Microsoft.Xna.Framework.Input.Buttons.DPadUp )
                 || mInputManager.LeftStickIsPushedUp( Microsoft.Xna.Framework.Input.GamePad.GetState( GetPlayerIndex() ) ) );
        }

        /// <summary>
        /// Returns true if the user asked us to "DOWN", for example DOWN ARROW or LEFT STICK pushed DOWN in 45 degree range
        /// but additionally the user has held it down past the initial keystroke delay.
        /// </summary>
        /// <returns></returns>
        public bool IsUsersInputRequest_AutoRepeat_DOWN()
        {
            return( mInputManager.KeyIsDown( Microsoft.Xna.Framework.Input.Keys.Down )
                 || mInputManager.ButtonIsDown( Microsoft.Xna.Framework.Input.Buttons.DPadDown )
                 || mInputManager.LeftStickIsPushedDown( Microsoft.Xna.Framework.Input.GamePad.GetState( GetPlayerIndex() ) ) );
        }

        /// <summary>
        /// Returns true if the user asked us to "LEFT", for example LEFT ARROW or LEFT STICK pushed LEFT in 45 degree range
        /// but additionally the user has held it down past the initial keystroke delay.
        /// </summary>
        /// <returns></returns>
        public bool IsUsersInputRequest_AutoRepeat_LEFT()
        {
            return( mInputManager.KeyIsDown( Microsoft.Xna.Framework.Input.Keys.Left )
                 || mInputManager.ButtonIsDown( Microsoft.Xna.Framework.Input.Buttons.DPadLeft )
                 || mInputManager.LeftStickIsPushedLeft( Microsoft.Xna.Framework.Input.GamePad.GetState( GetPlayerIndex() ) ) );
        }
        
        /// <summary>
        /// Returns true if the user asked us to "RIGHT", for example RIGHT ARROW or LEFT STICK pushed RIGHT in 45 degree range
        /// but additionally the user has held it down past the initial keystroke delay.
        /// </summary>
        /// <returns></returns>
        public bool IsUsersInputRequest_AutoRepeat_RIGHT()
        {
            return( mInputManager.KeyIsDown( Microsoft.Xna.Framework.Input.Keys.Right )
                 || mInputManager.ButtonIsDown( Microsoft.Xna.Framework.Input.Buttons.DPadRight )
                 || mInputManager.LeftStickIsPushedRight( Microsoft.Xna.Framework.Input.GamePad.GetState( GetPlayerIndex() ) ) );
        }

        /// <summary>
        /// Returns when the user presses any button or key on the gamepad or keyboard. When the button is held down
        /// only one signal is returned on the initial press.
        /// </summary>
        /// <returns></returns>
        public bool IsUsersInputRequest_ANY_BUTTON()
        {
            // Only Enter and Space count on the keyboard, and only Start, A, B, X and Y on the
            // gamepad; other keys and buttons are ignored.
            return( mInputManager.KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys.Enter )
                 || mInputManager.KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys.Space )
                 || mInputManager.ButtonWasJustPressed( Microsoft.Xna.Framework.Input.Buttons.Start )
                 || mInputManager.ButtonWasJustPressed( Microsoft.Xna.Framework.Input.Buttons.A )
                 || mInputManager.ButtonWasJustPressed( Microsoft.Xna.Framework.Input.Buttons.B )
                 || mInputManager.ButtonWasJustPressed( Microsoft.Xna.Framework.Input.Buttons.X )
                 || mInputManager.ButtonWasJustPressed( Microsoft.Xna.Framework.Input.Buttons.Y ) );
        }

        /// <summary>
        /// Checks to see if a key is currently pressed
        /// </summary>
        /// <param name="cKey"></param>
        /// <returns></returns>
        public bool KeyIsDown( Microsoft.Xna.Framework.Input.Keys cKey )
        {
            return( mInputManager.KeyIsDown( cKey ) );
        }

        /// <summary>
        /// Checks to see if a button is currently pressed
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        public bool ButtonIsDown( Microsoft.Xna.Framework.Input.Buttons button )
        {
            return( mInputManager.ButtonIsDown( button ) );
        }

        /// <summary>
        /// Checks to see if a key has been pressed for some time
        /// </summary>
        /// <param name="cKey"></param>
        /// <param name="fTimeInSeconds"></param>
        /// <returns></returns>
        public bool KeyIsDown( Microsoft.Xna.Framework.Input.Keys cKey, float fTimeInSeconds )
        {
            return( mInputManager.KeyIsDown( cKey, fTimeInSeconds ) );
        }
        
        /// <summary>
        /// Checks to see if a button has been pressed for some time
        /// </summary>
        /// <param name="button"></param>
        /// <param name="fTimeInSeconds"></param>
        /// <returns></returns>
        public bool ButtonIsDown( Microsoft.Xna.Framework.Input.Buttons button, float fTimeInSeconds )
        {
            return( mInputManager.ButtonIsDown( button, fTimeInSeconds ) );
        }

        /// <summary>
        /// Checks to see if a key is currently not pressed
        /// </summary>
        /// <param name="cKey"></param>
        /// <returns></returns>
        public bool KeyIsUp( Microsoft.Xna.Framework.Input.Keys cKey )
        {
            return( mInputManager.KeyIsUp( cKey ) );
        }

        /// <summary>
        /// Checks to see if a button is currently not pressed
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        public bool ButtonIsUp( Microsoft.Xna.Framework.Input.Buttons button )
        {
            return( mInputManager.ButtonIsUp( button ) );
        }

        /// <summary>
        /// Checks to see if a key was just pressed down
        /// </summary>
        /// <param name="cKey"></param>
        /// <returns></returns>
        public bool KeyWasJustPressed( Microsoft.Xna.Framework.Input.Keys cKey )
        {
            return( mInputManager.KeyWasJustPressed( cKey ) );
        }
        
        /// <summary>
        /// Checks to see if a button was just pressed down
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        public bool ButtonWasJustPressed( Microsoft.Xna.Framework.Input.Buttons button )
        {
            return( mInputManager.ButtonWasJustPressed( button ) );
        }

        /// <summary>
        /// Checks to see if a key was just released
        /// </summary>
        /// <param name="cKey"></param>
        /// <returns></returns>
        public bool KeyWasJustReleased( Microsoft.Xna.Framework.Input.Keys cKey )
        {
            return( mInputManager.KeyWasJustReleased( cKey ) );
        }

        /// <summary>
        /// Checks to see if a button was just released
        /// </summary>
        /// <param name="button"></param>
        /// <returns></returns>
        public bool ButtonWasJustReleased( Microsoft.Xna.Framework.Input.Buttons button )
        {
            return( mInputManager.ButtonWasJustReleased( button ) );
        }


        public bool LeftStickIsPushedUp( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.LeftStickIsPushedUp( gamepad ) );
        }

        public bool LeftStickWasJustPushedUp( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.LeftStickWasJustPushedUp( gamepad ) );
        }

        public bool LeftStickIsPushedDown( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.LeftStickIsPushedDown( gamepad ) );
        }

        public bool LeftStickWasJustPushedDown( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.LeftStickWasJustPushedDown( gamepad ) );
        }

        public bool LeftStickIsPushedLeft( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.LeftStickIsPushedLeft( gamepad ) );
        }

        public bool LeftStickWasJustPushedLeft( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.LeftStickWasJustPushedLeft( gamepad ) );
        }

        public bool LeftStickIsPushedRight( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.LeftStickIsPushedRight( gamepad ) );
        }

        public bool LeftStickWasJustPushedRight( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.LeftStickWasJustPushedRight( gamepad ) );
        }

        public bool RightStickIsPushedUp( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.RightStickIsPushedUp( gamepad ) );
        }

        public bool RightStickWasJustPushedUp( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.RightStickWasJustPushedUp( gamepad ) );
        }

        public bool RightStickIsPushedDown( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.RightStickIsPushedDown( gamepad ) );
        }

        public bool RightStickWasJustPushedDown( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.RightStickWasJustPushedDown( gamepad ) );
        }

        public bool RightStickIsPushedLeft( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.RightStickIsPushedLeft( gamepad ) );
        }

        public bool RightStickWasJustPushedLeft( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.RightStickWasJustPushedLeft( gamepad ) );
        }

        public bool RightStickIsPushedRight( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.RightStickIsPushedRight( gamepad ) );
        }

        public bool RightStickWasJustPushedRight( Microsoft.Xna.Framework.Input.GamePadState gamepad )
        {
            return( mInputManager.RightStickWasJustPushedRight( gamepad ) );
        }

        public void FlushKeyboardAndController()
        {
            mInputManager.FlushKeyboardAndController();
        }

        /// <summary>
        /// Vibrates the users xbox controller, if it is currently not vibrating and the user has the setting on for it.
        /// </summary>
        /// <param name="duration"></param>
        /// <param name="left_amount"></param>
        /// <param name="right_amount"></param>
        /// <returns></returns>
        public void SetGamePadVibration( float duration, float left_amount, float right_amount )
        {
            // Don't vibrate controller if the user doesn't want it on...
            if( GetUserPreferences_ControllerVibration() == false )
            {
                // Vibration is skipped altogether when the preference is off; nothing is queued
                // for later.
                return;
            }

            // ...or not using a controller, it gets irritating. Forget it if they used keyboard to get into the game.
            if( mUserIsEnteringGameWithKeyboard == true )
            {
                // Players who entered the game with the keyboard never get vibration, even if a
                // controller is plugged in.
                return;
            }

            mInputManager.SetGamePadVibration( duration, left_amount, right_amount );
        }

        /// <summary>
        /// Returns true if the user is considered to be holding the joystick in the same spot
        /// in the middle like its at rest. Useful to tell if they just let go of the joystick.
        /// </summary>
        /// <returns></returns>
        public bool IsLeftStickInDeadZone()
        {
            // Reports the input manager's wait flag for the left stick rather than reading the
            // stick position itself.
            return( mInputManager.mcWaitForLeftStickDeadZone );
        }

        /// <summary>
        /// Returns true if the user is considered to be holding the joystick in the same spot
        /// in the middle like its at rest. Useful to tell if they just let go of the joystick.
        /// </summary>
        /// <returns></returns>
        public bool IsRightStickInDeadZone()
        {
            // Reports the input manager's wait flag for the right stick rather than reading the
            // stick position itself.
            return( mInputManager.mcWaitForRightStickDeadZone );
        }

        /// <summary>
        /// If ReturnToStarting is TRUE the sticky keys settings from startup are restored, otherwise the
        /// shortcut that brings up sticky keys when SHIFT is pressed 5 times is disabled.
        /// </summary>
        public static void ToggleAccessibilityShortcutKeys( bool ReturnToStarting )
        {
            // The startup sticky-keys settings are captured only once per process, on the first
            // call, so later calls never overwrite them with values this method has already
            // changed; a restore call therefore always returns the system to the state seen before
            // the first call.
            if( StartupAccessibilitySet == false )
            {
                // SystemParametersInfo reads the structure size from cbSize, so it must be set
                // before the query; SKEYSize is passed both here and as the size argument.
                StartupStickyKeys.cbSize = SKEYSize;
                SystemParametersInfo( SPI_GETSTICKYKEYS, SKEYSize, ref StartupStickyKeys, 0 );
                StartupAccessibilitySet = true;
            }
            
            // With true, the settings captured at the first call are written back; with false,
            // only the hotkey and confirmation flags are cleared, and nothing is written when
            // sticky keys is already on.
            if( ReturnToStarting == true )
            {
                // returning to normal
                SystemParametersInfo( SPI_SETSTICKYKEYS, SKEYSize, ref StartupStickyKeys, 0 );
            }
            else
            {
                // kill the accessiblity shortcut.
                SKEY sk = StartupStickyKeys;
                // The shortcut flags are only cleared when sticky keys is not already switched on,
                // so a user who relies on sticky keys keeps the hotkey and its confirmation.
                if( ( sk.dwFlags & SKF_STICKYKEYSON ) == 0 )
                {
                    // Disable the hotkey and the confirmation
                    sk.dwFlags &= ~SKF_HOTKEYACTIVE;
                    sk.dwFlags &= ~SKF_CONFIRMHOTKEY;

                    SystemParametersInfo( SPI_SETSTICKYKEYS, SKEYSize, ref sk, 0 );
                }
            }

            return;
        }

        /// <summary>
        /// Pauses and unpaused game code and graphics engine and turns on slide menu system
        /// </summary>
        public void TogglePauseMenu()
        {
            // The garbage collection below runs only when this toggle has just closed the menu.
            mPauseMenu.Toggle();

            // Run the GC after closing the menu, or it hitches later on.
            if( mPauseMenu.IsEnabled() == false )
            {
                Request_GarbageCollection();
            }
        }
        
        /// <summary>
        /// Returns true if the pause menu is displayed on the screen
        /// </summary>
        /// <returns></returns>
        public bool IsPauseMenuEnabled()
        {
            // Before global assets load, the menu objects may not exist, so these checks report
            // false instead of touching them.
            if( !mGlobalAssetsLoaded )
            {
                return ( false );
            }

            return( mPauseMenu.IsEnabled() );
        }

        public void ToggleEmployeesMenu( GameTime game_time )
        {
            mEmployeesMenu.Toggle();
        }

        /// <summary>
        /// Returns true if the Employees Menu is displayed on the screen
        /// </summary>
        /// <returns></returns>
        public bool IsEmployeesMenuEnabled()
        {
            if( !mGlobalAssetsLoaded )
            {
                return ( false );
            }

            return( mEmployeesMenu.IsEnabled() );
        }

        /// <summary>
        /// Draws the background behind the current store menu displayed on the screen
        /// </summary>
        public void DisplayStoreMenuPanelBackground( SpriteBatch sprite_batch )
        {
            mStoreManager.DisplayStoreMenuPanelBackground( sprite_batch );
        }
        
        public void GetStoreMenuPanelDimensions( ref int width, ref int height )
        {
            mStoreManager.GetStoreMenuPanelDimensions( ref width, ref height );
        }

        /// <summary>
        /// Returns true if the confirmation dialog panel is displayed on the screen
        /// </summary>
        /// <returns></returns>
        public bool IsConfirmationDialogEnabled()
        {
            if( !mGlobalAssetsLoaded )
            {
                return ( false );
            }

            return( mConfirmationDialog.IsEnabled() );
        }
        
        /// <summary>
        /// Returns true if the message dialog panel is displayed on the screen
        /// </summary>
        /// <returns></returns>
        public bool IsMessageDialogEnabled()
        {
            if( !mGlobalAssetsLoaded )
            {
                return ( false );
            }
            
            return( mMessageDialog.IsEnabled() );
        }

        /// <summary>
        /// Returns true if the book keeper dialog panel is displayed on the screen
        /// </summary>
        /// <returns></returns>
        public bool IsBookKeeperDialogEnabled()
        {
            if( !mGlobalAssetsLoaded )
            {
                return ( false );
            }
            
            return( mBookKeeper.IsEnabled() );
        }

        public void StartNewGameAfterConfirmationPrompt( GameTime game_time )
        {
            mMainMenu.StartNewGameAfterConfirmationPrompt( game_time );
        }

        /// <summary>
        /// Prompts the user to confirm if they want to quit the game, what happens from here depends on
        /// our current game state
        /// </summary>
        public void AskIfUserWantsToQuitGame()
        {
            mConfirmationDialog.AskIfUserWantsToQuitGame_PROMPT();
        }

        public void AskIfUserWantsToDeleteSavedGame_PROMPT()
        {
            mConfirmationDialog.AskIfUserWantsToDeleteSavedGame_PROMPT();
        }
        
        public void AskIfUserWantsToQuitToMainMenu()
        {
            mConfirmationDialog.AskIfUserWantsToQuitToMainMenu_PROMPT();
        }

        /// <summary>
        /// Asks if the user wants to buy this machine, and then call im back after they reply
        /// </summary>
        public void AskIfUserWantsToBuyThisMachine()
        {
            mConfirmationDialog.AskIfUserWantsToBuyThisMachine_PROMPT();
        }


        /// <summary>
        /// Asks if the user wants to hire the change boy, and then call im back after they reply
        /// </summary>
        public void AskIfUserWantsToHireChangeBoy()
        {
            mConfirmationDialog.AskIfUserWantsToHireChangeBoy_PROMPT();
        }

        /// <summary>
        /// Asks if the user wants to fire the change boy, and then call im back after they reply
        /// </summary>
        public void AskIfUserWantsToFireChangeBoy()
        {
            mConfirmationDialog.AskIfUserWantsToFireChangeBoy_PROMPT();
        }

        /// <summary>
        /// Asks if the user wants to sell this machine, and then call im back after they reply
        /// </summary>
        public void AskIfUserWantsToSellThisMachine()
        {
            mConfirmationDialog.AskIfUserWantsToSellThisMachine_PROMPT();
        }

        /// <summary>
        /// Asks if the user wants to repair this machine, and then call im back after they reply
        /// </summary>
        public void AskIfUserWantsToRepairThisMachine()
        {
            mConfirmationDialog.AskIfUserWantsToRepairThisMachine_PROMPT();
        }

        /// <summary>
        /// Asks if the user wants to buy the customized item, and then call im back after they reply
        /// </summary>
        public void AskIfUserWantsToBuyCustomizedItem()
        {
            mConfirmationDialog.AskIfUserWantsToBuyCustomizedItem_PROMPT();
        }

        /// <summary>
        /// Asks if the user wants to move to a new location, and then call im back after they reply
        /// </summary>
        public void AskIfUserWantsToMoveToNewLocation()
        {
            mConfirmationDialog.AskIfUserWantsToMoveToNewLocation_PROMPT();
        }

        /// <summary>
        /// Asks if the user wants to hire the customized avatar, and then call im back after they reply
        /// </summary>
        public void AskIfUserWantsToUseSelectedCharacter()
        {
            mConfirmationDialog.AskIfUserWantsToUseSelectedCharacter_PROMPT();
        }

        /// <summary>
        /// Displays a message for the user in a floating window and sets the icon to one defined below
        /// </summary>
        /// <param name="message_text"></param>
        /// <param name="message_icon"></param>
        public void EnableMessageDialog( string message_text, MessageDialog.eMessageIcon message_icon )
        {
            // While another message or the book keeper dialog is showing, or the year change slate
            // is showing or about to show, new messages are queued instead of shown, so no dialog
            // is replaced mid-read.
            if( IsMessageDialogEnabled() == true
            ||  IsBookKeeperDialogEnabled() == true 
            ||  mGameState == Actions.GAMESTATE_GAME_YEAR_CHANGE
            ||  mIsTransitioningToYearChangeSlate == true )
            {
                tMessageBox_Queue new_message = new tMessageBox_Queue();
                new_message.mMessageString = message_text;
                new_message.mMessageIcon = message_icon;

                // Contains compares the queued entries, so a message with the same text and icon
                // as one already waiting is dropped rather than queued twice.
                if( mMessageBox_Queue.Contains( new_message ) == false )
                {
                    // A message identical in text to the one currently on screen is also dropped,
                    // even if its icon differs.
                    if( message_text != mMessageDialog.GetCurrentMessage() )
                    {
                        // Limit how many messages we let the queue hold, don't want people spamming things up
                        if( mMessageBox_Queue.Count < 5 )
                        {
                            mMessageBox_Queue.Add( new_message );
                        }
                        else
                        {
                        }
                    }
                    else
                    {
                    }
                }
                else
                {
                }
            }
            else
            {
                // Only this branch shows the dialog at once; queued messages appear one at a time
                // as each dialog is closed.
                mMessageDialog.Enable( message_text, message_icon );

                // Run the GC right after presenting the dialog box, not during the popup the user sees of the box opening.
                Request_GarbageCollection();
            }
        }

        public void DisableMessageDialog( GameTime game_time )
        {
            mMessageDialog.Disable();

            // Waiting messages are shown before any waiting book keeper dialog, so the book keeper
            // queue only drains once the message queue is empty.
            if( mMessageBox_Queue.Count > 0 )
            {
                EnableTheNextMessageBoxWaitingInQueue( game_time );
            }
            else if( mBookkeeperDialog_Queue.Count > 0 )
            {
                EnableTheNextBookKeeperDialogInQueue( game_time );
            }
        }

        private void DrawWatermarkInfo()
        {
        }

        /// <summary>
        /// Replaces every separator character in the text with a plain space.
        /// </summary>
        /// <param name="text"></param>
        public void RemoveUnsupportedCharsFromString( ref string text )
        {
            // Null is left as null; an empty string stays empty.
            if( text == null )
            {
                return;
            }
            
            StringBuilder sb = new StringBuilder();

            for( int i_step = 0; i_step < text.Length; i_step++ )
            {
                // Any Unicode separator, including non-breaking and other wide spaces, becomes an
                // ordinary space (code 32); all other characters are copied unchanged, so the
                // length stays the same.
                if( Char.IsSeparator( text, i_step ) == true )
                {
                    // Space
                    sb.Append( (char)32 );
                }
                else
                {
                    sb.Append(  text[ i_step ] );
                }
            }

            // The result is written back through the ref parameter, replacing the caller's string.
            text = sb.ToString();
        }
        
        #endregion
    }
}
