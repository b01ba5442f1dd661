/*
 * Runs the game's screen-to-screen transitions: splash, press start, main menu, loading, year
 * change, in-game, machine info and the two environments. Each public Transition method is meant
 * to be called again and again. Until ArcadecraftGame reports a fully black screen, a call only
 * requests a fade; on the call where the screen is black, it does the whole switch at once (game
 * state, GUI, camera, audio, dates, saving). The ArcadecraftGame reference comes from Initialize
 * and must be set before any transition runs. Flags such as mLoadingGameAfterPressStart carry
 * progress from one call to the next.
 */
using Microsoft.Xna.Framework;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;

namespace Arcadecraft
{
    public class GameTransitioners
    {
        /// <summary>
        /// Backing field for the game object; it stays null until Initialize or the setter runs,
        /// and every transition method dereferences it without a check.
        /// </summary>
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// Stores the game reference and then resets mFirstTimeIn through Init, so it must be
        /// called once before any transition method.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
            Init();
        }

        /// <summary>
        /// Resets only mFirstTimeIn; mLoadingGameAfterPressStart, mHasSetDefaultTickerTapeTextOnce
        /// and the message flag keep whatever values they already had.
        /// </summary>
        public void Init()
        {
            mFirstTimeIn = true;
        }
        ////////////////////////////////////////////////////////////////////////////////////
        //START MAIN MENU CODE
        ////////////////////////////////////////////////////////////////////////////////////
        public void TransitionFromGameToMainMenu(GameTime game_time)
        {
            // Cleared on every call, including the calls that only request the fade, so the
            // request is dropped as soon as this transition starts.
            ArcadecraftGame.mbIsExitingToMainMenu = false;

            // Fade gate used by every transition here: while the screen is not fully black the
            // call only asks for the fade, and the else branch runs on a later call once the fade
            // has finished.
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 7);
            }
            else
            {
                mFirstTimeIn = true;

                // Audio is stopped before the state switch and before Game_End, so nothing from
                // the session keeps playing into the menu.
                ArcadecraftGame.mcAudioManager.StopAllAudio();

                ArcadecraftGame.SetGameState(ArcadecraftGame.Actions.GAMESTATE_MAIN_MENU);

                 //If the user has yet to name his arcade, make sure all 
                //upgrades and such are turned off until they name it
                if (ArcadecraftGame.GetArcadeName() == "")
                {
                    ArcadecraftGame.DisableAllCustomizedItems();
                }

                // Only ENVIRONMENT_2 gets a new camera target here; in any other environment the
                // camera target is left as it was.
                if (ArcadecraftGame.mEnvironmentManager.GetCurrentEnvironment() ==
                    EnvironmentManager.eEnvironments.ENVIRONMENT_2)
                {
                    ArcadecraftGame.SetCameraViewTarget(ArcadecraftGame.mEnvironmentManager.CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_END);
                }

                ArcadecraftGame.SetCameraFOVToReach_MENUS();

                ArcadecraftGame.LockFrameRate();

                ArcadecraftGame.mSkyboxManager.EnableSkyboxBasedOnCurrentTime(game_time);

                // Game_End runs last, after the menu state, camera, frame-rate lock and skybox are
                // already in place.
                ArcadecraftGame.Game_End(game_time);
            }
        }
        ////////////////////////////////////////////////////////////////////////////////////
        //END MAIN MENU CODE
        ////////////////////////////////////////////////////////////////////////////////////

        ////////////////////////////////////////////////////////////////////////////////////
        //START GAME CODE
        ////////////////////////////////////////////////////////////////////////////////////
        public void TransitionFromGameToNewYear(GameTime game_time)
        {
            // Set on every call while the fade runs and cleared in the else branch, so it reads
            // true for the whole fade and false once the slate is set up.
            ArcadecraftGame.mIsTransitioningToYearChangeSlate = true;
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 10);
            }
            else
            {
                ArcadecraftGame.mIsTransitioningToYearChangeSlate = false;

                // The toggle only runs when IsMachineInfoEnabled reports true; a hidden machine
                // info view is left alone.
                if (ArcadecraftGame.IsMachineInfoEnabled())
                {
                    ArcadecraftGame.ToggleMachineInfo(game_time);
                }

                // The date rolls to the first day of the next year, for example year 1983 becomes
                // year 1984, month 1, day 1.
                ArcadecraftGame.SetCurrentYear(ArcadecraftGame.GetCurrentYear() + 1);

                ArcadecraftGame.SetCurrentMonth(1);
                ArcadecraftGame.SetCurrentDay(1);

                ArcadecraftGame.YearChange_Enable();

                // The year-change state is set after YearChange_Enable, and NewYearEnding runs
                // only after both.
                ArcadecraftGame.SetGameState(ArcadecraftGame.Actions.GAMESTATE_GAME_YEAR_CHANGE);

                ArcadecraftGame.NewYearEnding(game_time);                
            }            
        }

        /// <summary>
        /// Leaves the year-change slate for play. Unlike the forward transition, it does not touch
        /// mIsTransitioningToYearChangeSlate.
        /// </summary>
        public void TransitionFromNewYearToGame(GameTime game_time)
        {
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 11);
            }
            else
            {
                ArcadecraftGame.YearChange_Disable();
                ArcadecraftGame.SetGameState(ArcadecraftGame.Actions.GAMESTATE_GAME);

                // The start-of-year message is enabled before the queue checks below, so those
                // checks see the state this call leaves.
                if(ArcadecraftGame.IsTheBeginningOfTheYear_ButNotTheFinalYear())
                {
                    ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__START_OF_NEW_YEAR_MESSAGE, game_time);                    
                }

                // The bookkeeper queue comes first. The message box queue is checked only when the
                // bookkeeper queue is empty, so at most one queued item is enabled per transition.
                if (ArcadecraftGame.mBookkeeperDialog_Queue.Count > 0)
                {
                    ArcadecraftGame.EnableTheNextBookKeeperDialogInQueue(game_time);
                }
                else if (ArcadecraftGame.mMessageBox_Queue.Count > 0)
                {
                    ArcadecraftGame.EnableTheNextMessageBoxWaitingInQueue(game_time);
                }

                // The sim engine is on only for the single date pass and the date-string refresh,
                // then switched off again, so it is disabled when this method returns.
                ArcadecraftGame.EnableSimEngine();
                ArcadecraftGame.SimEngine_HandleDateChange(game_time);//Let the Sim Engine run 1 pass to update the date
                ArcadecraftGame.SetCurrentDateAsString();
                ArcadecraftGame.DisableSimEngine();

                // The HUD is installed only when a bookkeeper dialog is not the current screen, so
                // a dialog opened above is not replaced.
                if (ArcadecraftGame.mGUIManager.GetCurrentGUIScreen() != GUIManager.eGUIScreens.GUI_SCREEN__BOOKKEEPER_DIALOG)
                {
                    SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__INGAME_HUD);
                }                

                ArcadecraftGame.NewYearStarting(game_time);
            }            
        }
        ////////////////////////////////////////////////////////////////////////////////////
        //END GAME CODE
        ////////////////////////////////////////////////////////////////////////////////////

        public void TransitionFromSplashScreenToPressStartScreen(GameTime game_time)
        {
            // Uses the same fade gate. Once the screen is black, it drops the splash content,
            // requests a collection and optimizes the scene's objects before resetting to the
            // press-start screen.
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 1);
            }
            else
            {
                ArcadecraftGame.UnloadContentManager_SPLASHSCREEN();
                ArcadecraftGame.Request_GarbageCollection();

                // The text passed here names the call on the next line.
                ArcadecraftGame.DisplayWhatsBeingLoaded("mSceneInterface.ObjectManager.Optimize()");
                ArcadecraftGame.mSceneInterface.ObjectManager.Optimize();

                ArcadecraftGame.ResetToPressStartScreen(game_time);
            }
        }

        /// <summary>
        /// Each call ends in one of three ways. It returns at once while the save device is not
        /// ready or sign-in is required. The first eligible call sets mLoadingGameAfterPressStart
        /// and starts the load. Later calls wait, then hand off to
        /// TransitionFromPressStartScreenToMainMenu, which clears the flag.
        /// </summary>
        public void TransitionFromPressStartScreenToLoadingGame(GameTime game_time)
        {
            if (!ArcadecraftGame.IsSaveDeviceReady() || ArcadecraftGame.IsSignInRequired())
            {
                return;
            }
            else if (mLoadingGameAfterPressStart)
            {
                // While any fade is active this call does nothing; the hand-off happens on the
                // first call after the fade system goes idle.
                if (ArcadecraftGame.IsFadeToBlackSystemActive())
                {

				}
                else
                {
                    TransitionFromPressStartScreenToMainMenu(game_time);
                }
            }
            else
            {
                mLoadingGameAfterPressStart = true;
                ArcadecraftGame.LoadGameAndAvatarsAfterUserPressesStart(game_time);
            }
        }

        /// <summary>
        /// Final step of the press-start flow, reached from
        /// TransitionFromPressStartScreenToLoadingGame; it resets the menu, walls and camera once
        /// the screen is black.
        /// </summary>
        public void TransitionFromPressStartScreenToMainMenu(GameTime game_time)
        {
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 2);
            }//end if not faded to black yet, call it again
            else
            {
                ArcadecraftGame.MainMenu_ResetToFullMenu();

                ArcadecraftGame.mEnvironmentManager.ShowAllWalls();

                ArcadecraftGame.CameraManager_Reset();

                // The default ticker text is set at most once for the lifetime of this object,
                // since Init does not reset this flag.
                if (!mHasSetDefaultTickerTapeTextOnce)
                {
                    mHasSetDefaultTickerTapeTextOnce = true;
                    ArcadecraftGame.SetDefaultTickerTapeText();
                }

                // In trial mode no options are loaded here and the ticker text is left as set
                // above.
                if (!ArcadecraftGame.IsTrialMode())
                {
                    ArcadecraftGame.LoadGameOptions();

                    //Make sure we pull the saved game's ticker tape text up
                    if (ArcadecraftGame.GetCurrentTickerTapeTextToDisplay() == "")
                    {
                        ArcadecraftGame.SetDefaultTickerTapeText();
                    }
                }

                // This result is also checked in trial mode, where LoadGameOptions was not called
                // here, so it holds whatever the last options load produced.
                if (ArcadecraftGame.mLastLoadOptionResults == SaveLoadManager.eLoadGameResults.LOAD_GAME_RESULT__GAMERTAG_CHANGED)
                {
                    ArcadecraftGame.HandleTheUsersGamertagChanging(game_time);
                }

                // Clearing the flag lets the next press-start transition begin a fresh load
                // instead of going straight to the menu.
                mLoadingGameAfterPressStart = false;
                ArcadecraftGame.SetGameState(ArcadecraftGame.Actions.GAMESTATE_MAIN_MENU);
            }            
        }

        public void TransitionFromMainMenuToPressStartScreen(GameTime game_time)
        {
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 3);
            }
            else
            {
                // The menu is reset and the player signed out before the press-start screen is
                // restored, so the press-start flow starts again with no player.
                ArcadecraftGame.MainMenu_SetMainMenuFreshFromASaveGame(game_time);

                ArcadecraftGame.SignPlayerOut();

                ArcadecraftGame.ResetToPressStartScreen(game_time);
            }            
        }

        public void TransitionFromMainMenuToLoadingScreen(GameTime game_time)
        {
            // Like the year-change transition, this flag stays true for the whole fade and is
            // cleared once the screen is black.
            ArcadecraftGame.mIsTransitioningToYearChangeSlate = true;
            
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 4);
            }
            else
            {
                // Here customized items are disabled only when the arcade already has a name;
                // TransitionFromGameToMainMenu disables them only when the name is empty.
                if (ArcadecraftGame.GetArcadeName() != "")
                {
                    ArcadecraftGame.DisableAllCustomizedItems();
                }
                
                ArcadecraftGame.mIsTransitioningToYearChangeSlate = false;
                // The current game is deleted first, then the menu, the default date and the
                // year-change slate are set up for a new game.
                ArcadecraftGame.DeleteGame();

                ArcadecraftGame.MainMenu_SetMainMenuFreshFromASaveGame(game_time);

                ArcadecraftGame.SimEngine_SetDefaultDate();

                ArcadecraftGame.YearChange_Enable();
                
                ArcadecraftGame.DisableWeather();

                ArcadecraftGame.JostleReleaseMonthsForAllMachines();

                // Environment 1 is loaded only when it is not already current. The background
                // loading thread runs only around that load, and the music cue starts only if it
                // is not already playing.
                if (ArcadecraftGame.mEnvironmentManager.GetCurrentEnvironment() !=
                    EnvironmentManager.eEnvironments.ENVIRONMENT_1)
                {
                    ArcadecraftGame.mcAudioManager.StopAllAudio();

                    ArcadecraftGame.SetupBackgroundLoadingThread(game_time);

                    ArcadecraftGame.mEnvironmentManager.LoadEnvironment_1(
                        ArcadecraftGame, game_time);

                    ArcadecraftGame.StopBackgroundLoadingThread();

                    if (!ArcadecraftGame.mcAudioManager.IsPlaying("MUSIC_Insert Coin"))
                    {
                        ArcadecraftGame.mcAudioManager.Play3DCue("MUSIC_Insert Coin", ArcadecraftGame.GetAudioCameraObject());
                    }
                }

                ArcadecraftGame.Request_GarbageCollection();

                // The transition ends on the year-change slate; after this the game is not in the
                // in-game state.
                ArcadecraftGame.SetGameState(ArcadecraftGame.Actions.GAMESTATE_GAME_YEAR_CHANGE);

            }
        }

        /// <summary>
        /// Public one-shot flag: when set elsewhere, the next completed machine info toggle shows
        /// the sold message once and clears it.
        /// </summary>
        public bool mDisplay_MessageHasBeenSolved_Message = false;
        public void TransitionToggleToMachineInfoScreen(GameTime game_time)
        {
            ArcadecraftGame.mIsTransitioningToMachineInfoHUD = true;
            
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                // This fade passes 800f where the other transitions pass 350.
                ArcadecraftGame.DoFadeToBlack(800f, 9);
            }//end if not faded to black yet, call it again
            else
            {
                ArcadecraftGame.mIsTransitioningToMachineInfoHUD = false;

                ArcadecraftGame.ToggleMachineInfo(game_time);

                //Display a message about the machine they targeted and sold
                if (mDisplay_MessageHasBeenSolved_Message)
                {
                    mDisplay_MessageHasBeenSolved_Message = false;
                    ArcadecraftGame.EnableMessageDialog("Your machine has been sold!", MessageDialog.eMessageIcon.MESSAGE_ICON__DOLLAR);
                }
            }            
        }

        /// <summary>
        /// Moves from loading to the bookkeeper tutorial. The state is set to the main menu and the
        /// year-change slate is turned off.
        /// </summary>
        public void TransitionFromLoadingScreenToBookKeeperTutorial(GameTime game_time)
        {
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 5);
            }//end if not faded to black yet, call it again
            else
            {
                ArcadecraftGame.SetGameState(ArcadecraftGame.Actions.GAMESTATE_MAIN_MENU);

                ArcadecraftGame.YearChange_Disable();

                ArcadecraftGame.SetBookKeeperTutorialState();

                ArcadecraftGame.SimEngine_SetDefaultDate();
                // The date and sim time are set before the three lighting systems and the skybox
                // are updated, so those updates run against the new time.
                ArcadecraftGame.SetSimTime_ForNameEntryScreen();

                ArcadecraftGame.mLightingSystem_Directional.Update(game_time);
                ArcadecraftGame.mLightingSystem_Ambient.Update(game_time);
                ArcadecraftGame.mLightingSystem_Point.Update(game_time);

                ArcadecraftGame.mSkyboxManager.EnableSkyboxBasedOnCurrentTime(game_time);

                // The new-game bookkeeper chapter is enabled before NewYearStarting runs.
                ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__START_NEW_GAME, game_time);
                ArcadecraftGame.NewYearStarting(game_time);
                
            }
        }

        public void TransitionFromMainMenuToGame(GameTime game_time)
        {
            // Set on every call, including fade-only calls; it is replaced by GAMESTATE_GAME once
            // the screen is black.
            ArcadecraftGame.SetGameState(ArcadecraftGame.Actions.GAMESTATE_TRANSITIONING_TO_GAME);

            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 6);
            }//end if not faded to black yet, call it again
            else
            {
                ArcadecraftGame.SaveGameOptions();

                ArcadecraftGame.SetGameState(ArcadecraftGame.Actions.GAMESTATE_GAME);

                ArcadecraftGame.LockFrameRate();

                // The server name and both online messages are cleared to empty strings on entry
                // to play.
                ArcadecraftGame.SetServerName("");
                ArcadecraftGame.SetOnlineSystemMessage("");
                ArcadecraftGame.SetOnlineSystemMessage_Detailed("");
                ArcadecraftGame.SetSleepDurationTime_ForGame();

                ArcadecraftGame.ArcadeRoom_HideWallsOnGameStartOrResume();

                // The camera is moved to the front wall only in ENVIRONMENT_2, while the field of
                // view below is set in every environment.
                if (ArcadecraftGame.mEnvironmentManager.GetCurrentEnvironment() ==
                    EnvironmentManager.eEnvironments.ENVIRONMENT_2)
                {
                    ArcadecraftGame.SetCameraPosition(ArcadecraftGame.mEnvironmentManager.CAM_POS__FRONT_WALL);
                    ArcadecraftGame.SetCameraViewTarget(ArcadecraftGame.GetCenterOfRoomPosition());                
                }

                ArcadecraftGame.SetCameraFOVToReach_IN_GAME(5f);

                SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__INGAME_HUD);                

                // Resume and new game both share the setup above. Only a new game also opens the
                // welcome bookkeeper chapter.
                if (ArcadecraftGame.MainMenu_ResumeGameOptionSelected())
                {//Resume game
                    ArcadecraftGame.Game_Resume(game_time);
                }//end if resume a game
                else
                {//Start fresh game
                    ArcadecraftGame.Game_StartNew(game_time);

                    ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__WELCOME_TO_YOUR_ARCADE, game_time);                    
                }//end else start a fresh game

                /*Stop the insert coin song if its playing*/
                if (ArcadecraftGame.mcAudioManager.IsPlaying("MUSIC_Insert Coin"))
                {
                    ArcadecraftGame.mcAudioManager.Stop3DCue("MUSIC_Insert Coin");
                }

                ArcadecraftGame.DisableWeather();

                // The first save happens only when the date reads exactly 1 January 1980. A
                // resumed game whose date has moved past that skips it.
                if (ArcadecraftGame.GetCurrentYear() == 1980 &&
                    ArcadecraftGame.GetCurrentMonth() == 1 &&
                    ArcadecraftGame.GetCurrentDay() == 1)
                {
                    bool result = ArcadecraftGame.SaveGame(game_time);
                    // The score-save flag is cleared right after this first save.
                    ArcadecraftGame.SetGameNeedsToSaveScores(false);
                }//end save the game for the first time

                // The arcade room is marked ready only after the GUI, camera, audio and save steps
                // above have run.
                ArcadecraftGame.SetArcadeRoomStateReady();
            }//end if fully faded then go ahead and transition screen

        }

        /// <summary>
        /// Set back to true by Init and by TransitionFromGameToMainMenu.
        /// </summary>
        public bool mFirstTimeIn = true;
        /// <summary>
        /// True from the moment the post-press-start load begins until
        /// TransitionFromPressStartScreenToMainMenu completes.
        /// </summary>
        private bool mLoadingGameAfterPressStart = false;
        /// <summary>
        /// Ensures the default ticker text is applied only on the first main-menu entry.
        /// </summary>
        private bool mHasSetDefaultTickerTapeTextOnce = false;

        /// <summary>
        /// Sets the current environment before launching it, so LaunchTheNewEnvironment starts from
        /// the value just set.
        /// </summary>
        public void TransitionFromEnvironment1ToEnvironment2(GameTime game_time)
        {
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 12);
            }
            else
            {
                ArcadecraftGame.mEnvironmentManager.SetCurrentEnvironment(EnvironmentManager.eEnvironments.ENVIRONMENT_2);
                ArcadecraftGame.mEnvironmentManager.LaunchTheNewEnvironment(game_time);
            }
        }

        /// <summary>
        /// Mirror of the previous transition for ENVIRONMENT_1, with the same set-then-launch
        /// order.
        /// </summary>
        public void TransitionFromEnvironment2ToEnvironment1(GameTime game_time)
        {
            if (!ArcadecraftGame.IsFadeToBlackFullyBlack())
            {
                ArcadecraftGame.DoFadeToBlack(350, 13);
            }
            else
            {
                ArcadecraftGame.mEnvironmentManager.SetCurrentEnvironment(EnvironmentManager.eEnvironments.ENVIRONMENT_1);
                ArcadecraftGame.mEnvironmentManager.LaunchTheNewEnvironment(game_time);
            }
        }









        /// <summary>
        /// Selects the screen first, because EnableAllWidgetsForCurrentScreen acts on whichever
        /// screen is current when it runs.
        /// </summary>
        private void SetupGUI(GUIManager.eGUIScreens gui_screen)
        {
            ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);
            ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();
        }
    }//end GameTransitioners

}//end Arcadecraft namespace
