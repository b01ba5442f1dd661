/*
 * Tracks six milestone achievements: their display data, unlocked flags, saving to a stream, and
 * mirroring to the CommunityExpress (Steam) achievement list. Gameplay hooks such as DropMachine
 * or NewYearStarting test a condition and call HandleAchievementUnlocked. That method sets the
 * local flag, unlocks the external achievement, queues the milestone for an in-game banner and
 * asks the game to save. In the game state each Update pulls the next queued milestone, shows it
 * for four seconds and pulses its alpha. DrawText draws either that banner or, once Toggle has
 * opened it, the full milestones screen with its close box. Initialize must run before LoadContent
 * and before any load or save, because it sets the game reference and fills the info table whose
 * Steam names fix the external list's order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
using System;
using System.Collections.Generic;
using System.IO;

namespace Arcadecraft
{
    /// <summary>
    /// One instance holds all milestone state, and nearly every method reaches the game through the
    /// ArcadecraftGame property, so that property must be set through Initialize before any other
    /// member is used.
    /// </summary>
    public class AchievementManager
    {
        /// <summary>
        /// Bounds of the banner's alpha pulse, in byte units; UpdateTextTransparency bounces
        /// between them and DrawAchievementsInGame casts the value to a byte.
        /// </summary>
        private const float MIN_TRANSPARENCY = 96;
        private const float MAX_TRANSPARENCY = 255;

        /// <summary>
        /// Widget index compared with GetLastWidgetClicked to detect a click on the close box.
        /// </summary>
        private const int CLOSE_BUTTON_WIDGET = 0;

        /// <summary>
        /// Close box positions are fractions; DrawCloseBoxWidget picks the menu pair in the main
        /// menu and the in-game pair during play.
        /// </summary>
        private const float CLOSE_BOX_IN_MENUS_X = 0.920f;
        private const float CLOSE_BOX_IN_MENUS_Y = 0.260f;

        private const float CLOSE_BOX_IN_GAME_X = 0.795f;
        private const float CLOSE_BOX_IN_GAME_Y = 0.260f;

        /// <summary>
        /// Background X is a fraction of screen width, used only outside the game state; the Y
        /// fraction of screen height is used in every state.
        /// </summary>
        private const float BACKGROUND_TEXTURE_POS_X = 0.280f;
        private const float BACKGROUND_TEXTURE_POS_IN_MENU_Y = 0.250f;

        /// <summary>
        /// Milestone grid layout: X and the second-column shift are multiplied by the background
        /// width, while Y and the row step are multiplied by screen height.
        /// </summary>
        private const float MENU_ACHIEVEMENT_TEXTURE_POS_X = 0.100f;
        private const float MENU_ACHIEVEMENT_TEXTURE_POS_Y = 0.380f;
        private const float MENU_ACHIEVEMENT_TEXTURE_POS_Y_INCREMENTS = 0.140f;
        private const float MENU_ACHIEVEMENT_TEXTURE_POS_X_SECOND_HALF = 0.42f;

        /// <summary>
        /// Text offsets from each icon; both are multiplied by the background width, so the small
        /// negative Y lifts the header slightly above the icon's top edge.
        /// </summary>
        private const float MENU_ACHIEVEMENT_TEXT__OFFSET_POS_X = 0.085f;
        private const float MENU_ACHIEVEMENT_TEXT__OFFSET_POS_Y = -0.004f;

        /// <summary>
        /// Gap between a milestone's header and its description, as a fraction of screen height.
        /// </summary>
        private const float MENU_ACHIEVEMENT_TEXT__CARRIAGE_RETURN = 0.034f;

        /// <summary>
        /// Checkmark offsets are multiplied by the checkmark's own scaled size, which places it
        /// slightly left of and below the icon's top-left corner.
        /// </summary>
        private const float MENU_ACHIEVEMENT_TEXTURE_CHECKMARK_OFFSET_X = -0.050f;
        private const float MENU_ACHIEVEMENT_TEXTURE_CHECKMARK_OFFSET_Y = 0.10f;

        /// <summary>
        /// Screen-height fractions for the two centred lines of the trial-mode message.
        /// </summary>
        private const float MODE_LOCKED_MESSAGE_1_Y = 0.490f;
        private const float MODE_LOCKED_MESSAGE_2_Y = 0.530f;

        /// <summary>
        /// Vertical placement factor for the banner title.
        /// </summary>
        private const float ACHIEVEMENT_UNLOCKED_TEXT_Y = 0.11f;
        /// <summary>
        /// Pixel gap between the banner icon and its title; it is subtracted along with the icon
        /// width, so the icon's right edge ends 10 pixels left of the title.
        /// </summary>
        private const float ACHIEVEMENT_UNLOCKED_ICON_X_OFFSET = -10;

        /// <summary>
        /// Banner separator lines: the top line starts at 30% of screen width and spans 35% of it,
        /// and the bottom line reuses the top line's end X.
        /// </summary>
        private const float TOP_LINE_X = 0.30f;
        private const float TOP_LINE_Y = 0.165f;

        private const float BOTTOM_LINE_X = 0.30f;

        private const float LINE_LENGTH = 0.35f;

        /// <summary>
        /// Per-milestone record with one slot per eAchievementType value, indexed by that value
        /// everywhere. The save key is written out when the milestone is unlocked, the Steam header
        /// text is the external achievement name, and the full text carries a newline so it draws
        /// as two lines.
        /// </summary>
        public struct tAchievementInfo
        {
            public eAchievementType mAchievementType;
            public Boolean          mAchievementUnlocked;
            public eAchievementKeys mAchievementSaveKey;
            public String           mAchievementHeaderText;
            public String           mAchievementSteamHeaderText;
            public String           mAchievementFullText;
            public Texture2D        mAchievementTexture;
        }
        /// <summary>
        /// Sized by MAX_ACHIEVEMENTS (6); the struct slots are changed in place through the array
        /// index, because copying a slot into a local would leave the table unchanged.
        /// </summary>
        tAchievementInfo[] mAchievementInfo = new tAchievementInfo[(int)eAchievementType.MAX_ACHIEVEMENTS];
        /// <summary>
        /// Index of the milestone whose banner is showing, or ACHIEVEMENT_TYPE__INVALID when none
        /// is; it is stored as an int so it can index mAchievementInfo directly.
        /// </summary>
        int mCurrentAchievementInQueueBeingDisplayed = (int)eAchievementType.ACHIEVEMENT_TYPE__INVALID;
        /// <summary>
        /// FIFO of milestones waiting for a banner: HandleAchievementUnlocked adds at the end, and
        /// GetNextAchievementToDisplay takes from index 0.
        /// </summary>
        List<eAchievementType> mAchievementsToDisplayQueue = new List<eAchievementType>((int)eAchievementType.MAX_ACHIEVEMENTS);
        /// <summary>
        /// Remaining banner time; set to four seconds when a banner starts and counted down by
        /// UpdateTextTransparency.
        /// </summary>
        TimeSpan mAchievementDisplayedTimer = TimeSpan.Zero;

        /// <summary>
        /// Signed alpha speed whose sign flips each time the alpha hits a bound, so it also records
        /// whether the pulse is brightening or fading, and keeps that state across banners.
        /// </summary>
        float mIN_GAME_ACHIEVEMENT_HUD_TRANSPARENCY_SPEED = 10.0f;
        /// <summary>
        /// Current banner alpha; it is never reset between banners, so a new banner continues the
        /// pulse where the last one left off.
        /// </summary>
        float mInGameAchievementHUDTransparency = 0;

        Texture2D mBackgroundTexture = null;
        /// <summary>
        /// Set by Enable and Disable and cleared by Init; DrawText and Update read it to choose
        /// between the full screen and the banner.
        /// </summary>
        public Boolean mAchievementsScreenEnabled = false;
        /// <summary>
        /// Whether the sim engine was running when the screen opened, so Disable restarts it only
        /// in that case.
        /// </summary>
        Boolean mEnableSIMWhenExiting = false;
        /// <summary>
        /// Whether the dim screen was already on when the screen opened in the game state; if so,
        /// Disable leaves it on.
        /// </summary>
        Boolean mEnableDimScreenWhenExiting = false;
        /// <summary>
        /// GUI screen that was active before Enable switched to the milestones screen; Disable
        /// restores it.
        /// </summary>
        GUIManager.eGUIScreens mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;
        Texture2D mCheckmarkTexure = null;
        /// <summary>
        /// External achievement list whose order follows the names passed in
        /// Init_SteamAchievements, which lets it be indexed by eAchievementType.
        /// </summary>
        CommunityExpressNS.Achievements mSteamAchievements = null;

        /// <summary>
        /// Banner bottom-line and screen-title positions as fractions; the title X is measured from
        /// the background's left edge.
        /// </summary>
        float MILESTONES_MENU_TEXT_HEADER_X = 0.025f;
        float MILESTONES_MENU_TEXT_HEADER_Y = 0.267f;
        float BOTTOM_LINE_Y = 0.270f;

        /// <summary>
        /// Values 0 to 5 index mAchievementInfo and the external list; MAX_ACHIEVEMENTS (6) sizes
        /// the arrays and bounds the loops, and INVALID (7) marks that no banner is showing.
        /// </summary>
        public enum eAchievementType
        {
            ACHIEVEMENT_TYPE__MILESTONE_1 = 0,
            ACHIEVEMENT_TYPE__MILESTONE_2,
            ACHIEVEMENT_TYPE__MILESTONE_3,
            ACHIEVEMENT_TYPE__MILESTONE_4,
            ACHIEVEMENT_TYPE__MILESTONE_5,
            ACHIEVEMENT_TYPE__MILESTONE_6,

            MAX_ACHIEVEMENTS,

            ACHIEVEMENT_TYPE__INVALID,
        };

        /// <summary>
        /// Numbers written to the save stream for unlocked milestones. Loading marks a milestone
        /// unlocked only when its line equals its own key, so a 0 or any other value reads as
        /// locked.
        /// </summary>
        public enum eAchievementKeys
        {
            ACHIEVEMENT_KEY__MILESTONE_1 = 45,
            ACHIEVEMENT_KEY__MILESTONE_2 = 19,
            ACHIEVEMENT_KEY__MILESTONE_3 = 84,
            ACHIEVEMENT_KEY__MILESTONE_4 = 126,
            ACHIEVEMENT_KEY__MILESTONE_5 = 136,
            ACHIEVEMENT_KEY__MILESTONE_6 = 199,

            MAX_ACHIEVEMENT_KEYS = 200,
        };

        public ArcadecraftGame ArcadecraftGame
        {
            get;
            set;
        }

        /// <summary>
        /// Order matters here: ResetAllAchievements fills the Steam names that
        /// Init_SteamAchievements hands to the external list, and Init then clears the screen and
        /// queue state.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            ArcadecraftGame = arcadecraft_game;

            ResetAllAchievements();

            Init_SteamAchievements();

            Init();
        }

        /// <summary>
        /// Returns the screen to closed, clears any banner and empties the queue, then calls Reset
        /// to clear every unlocked flag.
        /// </summary>
        private void Init()
        {
            mAchievementsScreenEnabled = false;
            mEnableDimScreenWhenExiting = false;
            mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

            mCurrentAchievementInQueueBeingDisplayed = (int)eAchievementType.ACHIEVEMENT_TYPE__INVALID;
            mAchievementDisplayedTimer = TimeSpan.Zero;

            // Empties the queue from the front, with one RemoveAt(0) per pass, until Count reaches
            // zero.
            for (; mAchievementsToDisplayQueue.Count > 0;
                   mAchievementsToDisplayQueue.RemoveAt(0))
            {
                eAchievementType achievement_to_remove = mAchievementsToDisplayQueue[0];
            }

            Reset();
        }

        private void Init_SteamAchievements()
        {
            ArcadecraftGame.REGISTRY_DEBUG_SetSetting("Init_SteamAchievements() - BEGIN");

            mSteamAchievements = ArcadecraftGame.CE_SDK.UserAchievements;

            // Builds the name array in mAchievementInfo order, so entry i of the external list
            // matches eAchievementType i. HandleAchievementUnlocked, LoadAchievements and
            // CopySteamAchievementsToLocal all index that list on this basis.
            String[] headers = new String[mAchievementInfo.Length];
            for (int i = 0; i < mAchievementInfo.Length; ++i)
            {
                headers[i] = mAchievementInfo[i].mAchievementSteamHeaderText;
            }
            mSteamAchievements.InitializeAchievementList(headers);

            ArcadecraftGame.REGISTRY_DEBUG_SetSetting("Init_SteamAchievements() - END");
        }

        /// <summary>
        /// Clears only the unlocked flags; texts, keys and textures are kept.
        /// </summary>
        public void Reset()
        {
            for (int i = 0; i < (int)eAchievementType.MAX_ACHIEVEMENTS; ++i)
            {
                mAchievementInfo[i].mAchievementUnlocked = false;
            }
        }

        public void LoadContent()
        {
            LoadTexturesBasedOnResolution();
        }

        public void LoadTexturesBasedOnResolution()
        {
            // The background and checkmark come from the game. The six icons load as
            // Textures/Milestones/Milestone1 to Milestone6, with i + 1 turning the zero-based
            // index into the file suffix.
            mBackgroundTexture = ArcadecraftGame.GetScoreboardTexture();
            mCheckmarkTexure = ArcadecraftGame.GetCheckMarkTexture();

            for (int i = 0; i < (int)eAchievementType.MAX_ACHIEVEMENTS; ++i)
            {
                String texture_name = "Textures/Milestones/Milestone" + (i + 1);
                ArcadecraftGame.JustLoadObjectProperly(ref mAchievementInfo[i].mAchievementTexture, texture_name);
            }
        }

        /// <summary>
        /// Reloads every texture, whichever way the resolution changed.
        /// </summary>
        public void VideoResolutionChanged(Boolean is_swapping_hi_low_res_textures)
        {
            {
                LoadTexturesBasedOnResolution();
            }
        }

        /// <summary>
        /// Disposes and nulls each loaded texture. The null checks let this run more than once, and
        /// LoadContent must run again before anything here draws.
        /// </summary>
        public void UnloadContent()
        {
            if (mBackgroundTexture != null)
            {
                mBackgroundTexture.Dispose();
                mBackgroundTexture = null;
            }
            if (mCheckmarkTexure != null)
            {
                mCheckmarkTexure.Dispose();
                mCheckmarkTexure = null;
            }

            for (int i = 0; i < (int)eAchievementType.MAX_ACHIEVEMENTS; ++i)
            {
                if (mAchievementInfo[i].mAchievementTexture != null)
                {
                    mAchievementInfo[i].mAchievementTexture.Dispose();
                    mAchievementInfo[i].mAchievementTexture = null;
                }
            }
        }

        /// <summary>
        /// Plays a select or back cue, then opens or closes the screen; the close path in
        /// ProcessInput_Achievements also goes through here.
        /// </summary>
        public void Toggle()
        {
            if (!mAchievementsScreenEnabled)
            {
                ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", ArcadecraftGame.GetAudioCameraObject());
                Enable();
            }
            else
            {
                ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", ArcadecraftGame.GetAudioCameraObject());
                Disable();
            }
        }

        /// <summary>
        /// Records the dim-screen and sim state before changing them so that Disable can restore
        /// both, then shows the menu mouse, saves the current GUI screen and switches to the
        /// in-game milestones screen.
        /// </summary>
        private void Enable()
        {
            mAchievementsScreenEnabled = true;

            // The dim screen is forced on only in the game state; if it was already on, Disable
            // will leave it on.
            if (ArcadecraftGame.GetGameState() == Arcadecraft.ArcadecraftGame.Actions.GAMESTATE_GAME)
            {
                mEnableDimScreenWhenExiting = false;
                if (ArcadecraftGame.IsDimScreenEnabled())
                {
                    mEnableDimScreenWhenExiting = true;
                }
                ArcadecraftGame.EnableDimScreen();
            }
            else
            {
                mEnableDimScreenWhenExiting = false;
            }


            // Pauses the simulation while the screen is open, remembering whether it had been
            // running.
            mEnableSIMWhenExiting = false;
            if (ArcadecraftGame.IsSimEngineEnabled())
            {
                mEnableSIMWhenExiting = true;
                ArcadecraftGame.DisableSimEngine();
            }


            ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();

            // Must be read before SetupGUI changes the current screen, or Disable would restore
            // the milestones screen itself.
            mPreviousGUIScreen = ArcadecraftGame.mGUIManager.GetCurrentGUIScreen();

            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__MILESTONES_INGAME);
        }

        /// <summary>
        /// Undoes Enable: the dim screen goes off unless it was on before (outside the game state
        /// the flag is false, so it always goes off), the sim restarts only if it was paused here,
        /// the mouse returns to non-menu visibility and the saved GUI screen comes back.
        /// </summary>
        private void Disable()
        {
            mAchievementsScreenEnabled = false;

            if (!mEnableDimScreenWhenExiting)
            {
                ArcadecraftGame.DisableDimScreen();
            }
            if (mEnableSIMWhenExiting)
            {
                ArcadecraftGame.EnableSimEngine();
            }


            ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuDisable();

            // The REAL previous screen we were at.  Either the Main Menu, or the IGPM.
            ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(mPreviousGUIScreen);
        }

        /// <summary>
        /// Switches the GUI manager to the given screen and enables all of that screen's widgets.
        /// </summary>
        private void SetupGUI(GUIManager.eGUIScreens gui_screen)
        {
            ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);
            ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();
        }

        public Boolean IsEnabled()
        {
            return mAchievementsScreenEnabled;
        }

        /// <summary>
        /// In the game state, first starts the next queued banner and then advances its timer and
        /// alpha, so a banner begins counting on the frame it is picked. Input is read only while
        /// the screen is open. Returns false when the screen is closed or has just closed, and true
        /// while it stays open or the game is fading to black.
        /// </summary>
        public Boolean Update(GameTime game_time)
        {
            if (ArcadecraftGame.GetGameState() == Arcadecraft.ArcadecraftGame.Actions.GAMESTATE_GAME)
            {
                GetNextAchievementToDisplay();
                UpdateTextTransparency(game_time);
            }

            Boolean done = false;
            if (IsEnabled())
            {
                done = ProcessInput(game_time);
            }

            return done;
        }

        public Boolean ProcessInput(GameTime game_time)
        {
            // Fading to black returns true before any input is read.
            if (ArcadecraftGame.IsFadingToBlack())
            {
                return true;
            }

            Boolean inside_milestone_screens = ProcessInput_Achievements(game_time);

            return inside_milestone_screens;
        }

        /// <summary>
        /// Free-camera debug mode ignores input and keeps the screen open. Otherwise the back key,
        /// the back button or a click on widget 0 closes the screen through Toggle and returns
        /// false; any other frame returns true.
        /// </summary>
        private Boolean ProcessInput_Achievements(GameTime game_time)
        {
            Boolean inside_milestone_screens = true;


            if (ArcadecraftGame.IsDebugMenu_FreeCam())
            {
                return inside_milestone_screens;
            }


            GamePadState controller_input = GamePad.GetState(ArcadecraftGame.GetPlayerIndex());


            //
            // BACKBUTTON
            //
            // Close menu ("B" / "BACK").
            //
            if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
                ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton) ||
                (ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_WIDGET))
            {
                Toggle();
                inside_milestone_screens = false;
                return inside_milestone_screens;
            }
            else
            {
                inside_milestone_screens = true;
                return inside_milestone_screens;
            }
        }

        /// <summary>
        /// Does nothing while the timer is zero or below. Each frame subtracts the elapsed time,
        /// and when it runs out the banner is cleared so GetNextAchievementToDisplay can start the
        /// next one. Otherwise the alpha moves by the frame step and bounces: at 250 with a step of
        /// +10 it reaches 260, is clamped to 255, and the speed turns negative.
        /// </summary>
        private void UpdateTextTransparency(GameTime game_time)
        {
            if (mAchievementDisplayedTimer > System.TimeSpan.FromSeconds(0))
            {
                mAchievementDisplayedTimer -= game_time.ElapsedGameTime;

                if (mAchievementDisplayedTimer <= System.TimeSpan.FromSeconds(0))
                {
                    mCurrentAchievementInQueueBeingDisplayed = (int)eAchievementType.ACHIEVEMENT_TYPE__INVALID;
                }
                else
                {
                    float transparency_amount = ArcadecraftGame.GetFrameBasedTimer(game_time, mIN_GAME_ACHIEVEMENT_HUD_TRANSPARENCY_SPEED);
                    mInGameAchievementHUDTransparency += transparency_amount;

                    if (mInGameAchievementHUDTransparency > MAX_TRANSPARENCY)
                    {
                        mInGameAchievementHUDTransparency = MAX_TRANSPARENCY;
                        mIN_GAME_ACHIEVEMENT_HUD_TRANSPARENCY_SPEED = -mIN_GAME_ACHIEVEMENT_HUD_TRANSPARENCY_SPEED;
                    }
                    else if (mInGameAchievementHUDTransparency < MIN_TRANSPARENCY)
                    {
                        mInGameAchievementHUDTransparency = MIN_TRANSPARENCY;
                        mIN_GAME_ACHIEVEMENT_HUD_TRANSPARENCY_SPEED = -mIN_GAME_ACHIEVEMENT_HUD_TRANSPARENCY_SPEED;
                    }
                }
            }
        }

        /// <summary>
        /// Fills the six slots in enum order with type, save key, display header, Steam name and
        /// two-line description, all locked, without touching textures. This slot order is what
        /// ties each slot to its Steam name and save key.
        /// </summary>
        public void ResetAllAchievements()
        {
            int i = 0;

            mAchievementInfo[i].mAchievementType = eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_1;
            mAchievementInfo[i].mAchievementUnlocked = false;
            mAchievementInfo[i].mAchievementSaveKey = eAchievementKeys.ACHIEVEMENT_KEY__MILESTONE_1;
            mAchievementInfo[i].mAchievementHeaderText = "Hoarder";
            mAchievementInfo[i].mAchievementSteamHeaderText = "HOARDER";
            mAchievementInfo[i].mAchievementFullText = "Fill arcade with\n30 machines";
            ++i;

            mAchievementInfo[i].mAchievementType = eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_2;
            mAchievementInfo[i].mAchievementUnlocked = false;
            mAchievementInfo[i].mAchievementSaveKey = eAchievementKeys.ACHIEVEMENT_KEY__MILESTONE_2;
            mAchievementInfo[i].mAchievementHeaderText = "Grey Market";
            mAchievementInfo[i].mAchievementSteamHeaderText = "GREY_MARKET";
            mAchievementInfo[i].mAchievementFullText = "Buy all\nimport machines";
            ++i;

            mAchievementInfo[i].mAchievementType = eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_3;
            mAchievementInfo[i].mAchievementUnlocked = false;
            mAchievementInfo[i].mAchievementSaveKey = eAchievementKeys.ACHIEVEMENT_KEY__MILESTONE_3;
            mAchievementInfo[i].mAchievementHeaderText = "Pop Trilogy";
            mAchievementInfo[i].mAchievementSteamHeaderText = "POP_TRILOGY";
            mAchievementInfo[i].mAchievementFullText = "Sequel 3 machines\ntogether";
            ++i;

            mAchievementInfo[i].mAchievementType = eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_4;
            mAchievementInfo[i].mAchievementUnlocked = false;
            mAchievementInfo[i].mAchievementSaveKey = eAchievementKeys.ACHIEVEMENT_KEY__MILESTONE_4;
            mAchievementInfo[i].mAchievementHeaderText = "Deck it Out";
            mAchievementInfo[i].mAchievementSteamHeaderText = "DECK_IT_OUT";
            mAchievementInfo[i].mAchievementFullText = "Buy one of each\ncustomizable items";
            ++i;

            mAchievementInfo[i].mAchievementType = eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_5;
            mAchievementInfo[i].mAchievementUnlocked = false;
            mAchievementInfo[i].mAchievementSaveKey = eAchievementKeys.ACHIEVEMENT_KEY__MILESTONE_5;
            mAchievementInfo[i].mAchievementHeaderText = "Golden Age";
            mAchievementInfo[i].mAchievementSteamHeaderText = "GOLDEN_AGE";
            // The year in this description is built by concatenation and matches the year
            // NewYearStarting checks.
            mAchievementInfo[i].mAchievementFullText = "Get to the\nyear " + 1987;
            ++i;
            
            mAchievementInfo[i].mAchievementType = eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_6;
            mAchievementInfo[i].mAchievementUnlocked = false;
            mAchievementInfo[i].mAchievementSaveKey = eAchievementKeys.ACHIEVEMENT_KEY__MILESTONE_6;
            mAchievementInfo[i].mAchievementHeaderText = "Points Spread";
            mAchievementInfo[i].mAchievementSteamHeaderText = "POINTS_SPREAD";
            mAchievementInfo[i].mAchievementFullText = "Own all 6 machines\nfrom Points";
        }

        public void DEBUG_TriggerAchievement(int achievement)
        {
            // Ignores indices outside 0 to 5; valid ones go through the normal unlock path,
            // including the save and the banner.
            if ((achievement < 0) || (achievement >= (int)eAchievementType.MAX_ACHIEVEMENTS))
            {
                return;
            }

            HandleAchievementUnlocked((eAchievementType)achievement);
        }

        public void DrawText(SpriteBatch sprite_batch)
        {
            // The open screen takes priority over the banner, and the close box is drawn after the
            // screen whenever the screen is open, so it sits on top.
            if (IsEnabled())
            {
                DrawAchievementsScreen(sprite_batch);
            }
            else if (ArcadecraftGame.GetGameState() == Arcadecraft.ArcadecraftGame.Actions.GAMESTATE_GAME)
            {
                DrawAchievementsInGame(sprite_batch);
            }

            if (mAchievementsScreenEnabled)
            {
                DrawCloseBoxWidget(sprite_batch);
            }
        }

        private void DrawCloseBoxWidget(SpriteBatch sprite_batch)
        {
            float close_x = 0;
            float close_y = 0;

            // In states other than the main menu or the game, both coordinates stay 0 when passed
            // to the main menu's drawer.
            if (ArcadecraftGame.GetGameState() == Arcadecraft.ArcadecraftGame.Actions.GAMESTATE_MAIN_MENU)
            {
                close_x = CLOSE_BOX_IN_MENUS_X;
                close_y = CLOSE_BOX_IN_MENUS_Y;
            }
            else if (ArcadecraftGame.GetGameState() == Arcadecraft.ArcadecraftGame.Actions.GAMESTATE_GAME)
            {
                close_x = CLOSE_BOX_IN_GAME_X;
                close_y = CLOSE_BOX_IN_GAME_Y;
            }

            ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, close_x, close_y);
        }

        public void DrawBackgroundTexture(SpriteBatch sprite_batch, ref float start_X_pos, ref float background_texture_width)
        {
            // Scales the background for the current resolution and returns its left edge and width
            // through the ref parameters; the rest of the screen's layout is measured from these.
            // In the game state it is centred: on a 1280-wide screen with an 800-wide scaled
            // texture, X is 640 − 400 = 240. Elsewhere it sits at 28% of the screen width.
            int background_texture_height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mBackgroundTexture.Height);
            background_texture_width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mBackgroundTexture.Width);

            start_X_pos = 0;
            float start_Y_pos = ArcadecraftGame.gScreenSize_Height * BACKGROUND_TEXTURE_POS_IN_MENU_Y;

            if (ArcadecraftGame.GetGameState() == Arcadecraft.ArcadecraftGame.Actions.GAMESTATE_GAME)
            {
                start_X_pos = ArcadecraftGame.gScreenSize_Width / 2.0f - background_texture_width / 2;
            }
            else
            {
                start_X_pos = ArcadecraftGame.gScreenSize_Width * BACKGROUND_TEXTURE_POS_X;
            }

            Color off_white = Color.White;

            sprite_batch.Draw(mBackgroundTexture,
                              new Rectangle((int)start_X_pos, (int)start_Y_pos,
                                            (int)background_texture_width, background_texture_height),
                                            null, off_white);
        }

        public void DrawBackgrounHeader(SpriteBatch sprite_batch, float background_start_X_pos, float background_texture_width)
        {
            // Places the MILESTONES title relative to the background's left edge, and switches to
            // the larger font when hi-def text assets are in use.
            int milestones_menu_text_header_x = (int)(background_start_X_pos + ArcadecraftGame.gScreenSize_Width * MILESTONES_MENU_TEXT_HEADER_X);
            int milestones_menu_text_header_y = 0 + (int)(ArcadecraftGame.gScreenSize_Height * (MILESTONES_MENU_TEXT_HEADER_Y));

            SpriteFont header_text_font = ArcadecraftGame.mcFont_17;
            if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                header_text_font = ArcadecraftGame.mcFont_22;
            }

            ArcadecraftGame.DrawStringWithShadow(sprite_batch,
                             header_text_font,
                             "MILESTONES",
                             new Vector2(milestones_menu_text_header_x, milestones_menu_text_header_y),
                             Color.White);
        }

        private void DrawAchievementsScreen(SpriteBatch sprite_batch)
        {
            // Draws the background and title, then the six milestones in two columns of three.
            // Each icon row sits at 0.38 of screen height plus 0.14 per row, so on a 720-high
            // screen the rows fall at about 273, 374 and 475. After index 2 (MAX_ACHIEVEMENTS / 2
            // − 1) the column X moves right by 0.42 of the background width and the row counter
            // restarts.
            float background_start_X_pos = 0;
            float background_texture_width = 0;
            DrawBackgroundTexture(sprite_batch, ref background_start_X_pos, ref background_texture_width);
            DrawBackgrounHeader(sprite_batch, background_start_X_pos, background_texture_width);


            Texture2D achievement_texture = null;
            float texture_pos_X = background_start_X_pos + background_texture_width * MENU_ACHIEVEMENT_TEXTURE_POS_X;
            int half_counter = 0;

            for (int i = 0; i < (int)eAchievementType.MAX_ACHIEVEMENTS; ++i)
            {
                Color off_white = Color.White;

                // In trial mode every element is drawn with alpha 64, and the locked message is
                // added after the loop.
                if (ArcadecraftGame.IsTrialMode())
                {
                    off_white.A = (byte)64;
                }

                achievement_texture = mAchievementInfo[i].mAchievementTexture;

                // Icons are scaled for the resolution every frame from their source size.
                int texture_height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(achievement_texture.Height);
                int texture_width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(achievement_texture.Width);

                float texture_pos_Y = ArcadecraftGame.gScreenSize_Height * MENU_ACHIEVEMENT_TEXTURE_POS_Y;
                texture_pos_Y += half_counter * (ArcadecraftGame.gScreenSize_Height * (MENU_ACHIEVEMENT_TEXTURE_POS_Y_INCREMENTS));
                ++half_counter;

                sprite_batch.Draw(achievement_texture, new Rectangle((int)texture_pos_X, (int)texture_pos_Y, texture_width, texture_height),
                                  null, off_white);

                if (mAchievementInfo[i].mAchievementUnlocked)
                {
                    // texture_width and texture_height are reused for the checkmark here, so the
                    // checkmark uses its own size, while the text below is placed from the
                    // background width and screen height instead.
                    texture_height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mCheckmarkTexure.Height);
                    texture_width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mCheckmarkTexure.Width);

                    int checkmark_pos_X = ((int)(texture_pos_X + texture_width * MENU_ACHIEVEMENT_TEXTURE_CHECKMARK_OFFSET_X));
                    int checkmark_pos_Y = ((int)(texture_pos_Y + texture_height * MENU_ACHIEVEMENT_TEXTURE_CHECKMARK_OFFSET_Y));

                    sprite_batch.Draw(mCheckmarkTexure, new Rectangle(checkmark_pos_X, checkmark_pos_Y, texture_width, texture_height),
                                      null, off_white);
                }

                // Draw header.
                string draw_string = mAchievementInfo[i].mAchievementHeaderText;

                // The header sits to the right of the icon by 0.085 of the background width.
                float text_pos_X = texture_pos_X + background_texture_width * MENU_ACHIEVEMENT_TEXT__OFFSET_POS_X;
                float text_pos_Y = texture_pos_Y + background_texture_width * MENU_ACHIEVEMENT_TEXT__OFFSET_POS_Y;

                ArcadecraftGame.DrawStringWithShadow(sprite_batch, ArcadecraftGame.mcFont_17, draw_string, new Vector2(text_pos_X, text_pos_Y), off_white);

                // Draw full text.
                draw_string = mAchievementInfo[i].mAchievementFullText;
                // The description starts one carriage-return gap below the icon's top and shares
                // the header's X; its embedded newline produces the second line.
                text_pos_Y = texture_pos_Y + ArcadecraftGame.gScreenSize_Height * MENU_ACHIEVEMENT_TEXT__CARRIAGE_RETURN;
                ArcadecraftGame.DrawStringWithShadow(sprite_batch, ArcadecraftGame.mcFont_12, draw_string, new Vector2(text_pos_X, text_pos_Y), off_white);


                // Second column.
                if (i == ((int)eAchievementType.MAX_ACHIEVEMENTS / 2) - 1)
                {
                    texture_pos_X += (background_texture_width * MENU_ACHIEVEMENT_TEXTURE_POS_X_SECOND_HALF);
                    half_counter = 0;
                }
            }

            if (ArcadecraftGame.IsTrialMode())
            {
                ShowModeLockedMessage(sprite_batch, background_start_X_pos, background_texture_width);
            }
        }

        private void ShowModeLockedMessage(SpriteBatch sprite_batch, float background_start_X_pos, float background_texture_width)
        {
            // Centres two lines on the background's middle: each X is the centre minus half the
            // string's measured width, so the centring holds if the text or font changes.
            int message1_text_pos_X = (int)(background_start_X_pos + background_texture_width / 2);
            int message1_text_pos_Y = (int)(ArcadecraftGame.gScreenSize_Height * MODE_LOCKED_MESSAGE_1_Y);

            Vector2 DrawPosition = new Vector2(message1_text_pos_X, message1_text_pos_Y);

            Vector2 message1_text_size = ArcadecraftGame.mcFont_17.MeasureString("BUY THE GAME TO ACCESS");
            DrawPosition.X -= message1_text_size.X / 2;

            ArcadecraftGame.DrawStringWithShadow(sprite_batch,
                                                 ArcadecraftGame.mcFont_17,
                                                 "BUY THE GAME TO ACCESS",
                                                 DrawPosition,
                                                 Color.Yellow);

            int message2_text_pos_X = message1_text_pos_X;
            int message2_text_pos_Y = (int)(ArcadecraftGame.gScreenSize_Height * MODE_LOCKED_MESSAGE_2_Y);

            DrawPosition = new Vector2(message2_text_pos_X, message2_text_pos_Y);

            message1_text_size = ArcadecraftGame.mcFont_17.MeasureString("ALL THE MILESTONES");
            DrawPosition.X -= message1_text_size.X / 2;

            ArcadecraftGame.DrawStringWithShadow(sprite_batch,
                                                 ArcadecraftGame.mcFont_17,
                                                 "ALL THE MILESTONES",
                                                 DrawPosition,
                                                 Color.Yellow);
        }

        private void DrawAchievementsInGame(SpriteBatch sprite_batch)
        {
            // Draws nothing while no banner is active. Otherwise it draws two separator lines, the
            // centred MILESTONE UNLOCKED! title, the milestone icon to its left and the
            // milestone's header below, with text and icon all tinted by the pulsing alpha.
            if (mCurrentAchievementInQueueBeingDisplayed == (int)eAchievementType.ACHIEVEMENT_TYPE__INVALID)
            {
                return;
            }

            Vector2 DrawPosition = Vector2.Zero;
            SpriteFont draw_font = ArcadecraftGame.mcFont_17;
            Color achievement_text_color = Color.White;
            // The alpha comes from the float pulse cast to a byte; UpdateTextTransparency keeps it
            // within 96 to 255 while a banner runs.
            achievement_text_color.A = (byte)mInGameAchievementHUDTransparency;

            int top_line_x = (int)(0 + ArcadecraftGame.gScreenSize_Width * TOP_LINE_X);
            int top_line_y = (int)(0 + ArcadecraftGame.gScreenSize_Height * TOP_LINE_Y);
            // Both separator lines end at this X, so their right edges line up.
            int top_line_xx = (int)(top_line_x + ArcadecraftGame.gScreenSize_Width * LINE_LENGTH);
            Vector2 line_pos1 = new Vector2(top_line_x, top_line_y);
            Vector2 line_pos2 = new Vector2(top_line_xx, top_line_y);

            DebugLines.DrawLine(sprite_batch, Color.White, line_pos1, line_pos2);

            int bottom_line_x = (int)(0 + ArcadecraftGame.gScreenSize_Width * BOTTOM_LINE_X);
            int bottom_line_y = (int)(0 + ArcadecraftGame.gScreenSize_Height * BOTTOM_LINE_Y);
            line_pos1 = new Vector2(bottom_line_x, bottom_line_y);
            line_pos2 = new Vector2(top_line_xx, bottom_line_y);

            DebugLines.DrawLine(sprite_batch, Color.White, line_pos1, line_pos2);

            String message = "MILESTONE UNLOCKED!";
            DrawPosition.X = ArcadecraftGame.SCREEN_WIDTH_CENTER;
            DrawPosition.Y = ArcadecraftGame.gScreenSize_Width * ACHIEVEMENT_UNLOCKED_TEXT_Y;

            Vector2 text_size = draw_font.MeasureString(message);
            // Subtracting half the measured size centres the title on the given point along both
            // axes.
            DrawPosition -= text_size / 2;

            ArcadecraftGame.DrawStringWithShadow(sprite_batch, draw_font, message, DrawPosition, achievement_text_color);

            // The early return guarantees this index is a real slot and not INVALID.
            Texture2D achievement_texture = mAchievementInfo[mCurrentAchievementInQueueBeingDisplayed].mAchievementTexture;
            Vector2 TexturePosition = DrawPosition;
            // The icon is drawn at its unscaled size with its right edge 10 pixels left of the
            // title's left edge: a 64-wide icon beside a title starting at 500 lands at X = 500 −
            // (64 + 10) = 426.
            TexturePosition.X -= (achievement_texture.Width - ACHIEVEMENT_UNLOCKED_ICON_X_OFFSET);

            float scale = 1.0f;
            int texture_x_center = achievement_texture.Width / 2;
            int texture_y_center = achievement_texture.Height / 2;

            sprite_batch.Draw(achievement_texture, TexturePosition, null, achievement_text_color, 0.0f, new Vector2(0, 0), scale, SpriteEffects.None, 0.0f);
            sprite_batch.Draw(achievement_texture, TexturePosition, null, achievement_text_color, 0.0f, new Vector2(0, 0), scale, SpriteEffects.None, 0.0f);

            // The header line returns to screen centre, 40 pixels lower, and drops 10 more when
            // hi-def assets are in use.
            DrawPosition.X = ArcadecraftGame.SCREEN_WIDTH_CENTER;
            DrawPosition.Y += 40;

            draw_font = ArcadecraftGame.mcFont_17;
            if (ArcadecraftGame.ShouldUseHiDefAssets())
            {
                draw_font = ArcadecraftGame.mcFont_17;

                DrawPosition.Y += 10;
            }


            message = mAchievementInfo[mCurrentAchievementInQueueBeingDisplayed].mAchievementHeaderText;

            DrawPosition -= text_size / 2;

            ArcadecraftGame.DrawStringWithShadow(sprite_batch, draw_font, message, DrawPosition, achievement_text_color);
        }

        private void GetNextAchievementToDisplay()
        {
            // Starts a banner only when none is showing and the queue has entries: plays the cue,
            // moves the front entry into the current slot and gives it four seconds. Because at
            // most one banner starts per call, queued milestones show one after another.
            if ((mCurrentAchievementInQueueBeingDisplayed == (int)eAchievementType.ACHIEVEMENT_TYPE__INVALID) &&
                (mAchievementsToDisplayQueue.Count > 0))
            {
                eAchievementType achievement_to_remove = mAchievementsToDisplayQueue[0];

                ArcadecraftGame.mcAudioManager.Play3DCue("MilestoneAchieved", ArcadecraftGame.GetAudioCameraObject());

                mCurrentAchievementInQueueBeingDisplayed = (int)mAchievementsToDisplayQueue[0];
                mAchievementsToDisplayQueue.RemoveAt(0);

                mAchievementDisplayedTimer = System.TimeSpan.FromSeconds(4);
            }
        }

        //
        // In-game achievement tracking.
        //
        private void HandleAchievementUnlocked(eAchievementType achievement)
        {
            // Central unlock path. Repeats are ignored, so each trigger may call it whenever its
            // condition holds. The local flag is set first, and the external unlock sits in a try,
            // so a failure only writes a debug note while the local unlock and save still happen.
            // The banner is queued only outside the main menu, with the queue capped at
            // MAX_ACHIEVEMENTS entries, and the save runs last so it includes this flag.
            Boolean did_achievement_already_unlock = mAchievementInfo[(int)achievement].mAchievementUnlocked;

            if (!did_achievement_already_unlock)
            {
                //
                // Enable LOCAL achievement bool.
                mAchievementInfo[(int)achievement].mAchievementUnlocked = true;

                //
                // Enable STEAM achievement bool.
                try
                {
                    // Indexes the external list by enum value, relying on the order set in
                    // Init_SteamAchievements.
                    ArcadecraftGame.CE_SDK.UserAchievements.UnlockAchievement(mSteamAchievements.AchievementList[(int)achievement], true);


                    ArcadecraftGame.AppendRegistryInfoToDebugInfoFile("CE_SDK.UserAchievements.UnlockAchievement() succeeded: " + mAchievementInfo[(int)achievement].mAchievementSteamHeaderText);
                }
                catch
                {
                    ArcadecraftGame.AppendRegistryInfoToDebugInfoFile("CE_SDK.UserAchievements.UnlockAchievement() failed: " + mAchievementInfo[(int)achievement].mAchievementSteamHeaderText);
                }

                //
                // If we got this achievement IN-GAME, add it the queue to display.
                if (ArcadecraftGame.GetGameState() != Arcadecraft.ArcadecraftGame.Actions.GAMESTATE_MAIN_MENU)
                {
                    if (mAchievementsToDisplayQueue.Count < (int)eAchievementType.MAX_ACHIEVEMENTS)
                    {
                        mAchievementsToDisplayQueue.Add(achievement);
                    }
                }

                ArcadecraftGame.SaveAchievements();
            }
        }

        public void DropMachine(ArcadeMachineEntity machine)
        {
            // A null machine or an already unlocked milestone 1 returns before any count is taken.
            if (machine == null)
            {
                return;
            }

            if (mAchievementInfo[0].mAchievementUnlocked)
            {
                return;
            }

            // Milestone 1 needs at least 30 machines both counting and excluding the storage room;
            // 29 by either count returns early.
            if (ArcadecraftGame.GetNumberOfMachinesOnTheFloor() < 30)
            {
                return;
            }
            else
            {
                if (ArcadecraftGame.GetNumberOfMachinesOnTheFloor_ExcludingStorageRoom() < 30)
                {
                    return;
                }
                else
                {
                    HandleAchievementUnlocked(eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_1);
                }
            }
        }

        public void MachineSequled(ArcadeMachineEntity machine)
        {
            // Unlocks milestone 3 when the machine has at least two sequel machines beside it,
            // three in total counting itself.
            if (mAchievementInfo[2].mAchievementUnlocked)
            {
                return;
            }

            if (machine.GetNumSequelMachinesBesideUs() < 2)
            {
                return;
            }
            else
            {
                HandleAchievementUnlocked(eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_3);
            }
        }

        public void BuyMachineConfirmed()
        {
            // Checks two milestones independently: milestone 2 when at least 7 machines have come
            // from the salesman, then milestone 6 when the game reports every Points machine
            // owned. The early return below only ends the method after the first check has run.
            if (!mAchievementInfo[1].mAchievementUnlocked)
            {
                int num_machines_purchased_from_saleman = ArcadecraftGame.GetNumMachinesPurchasedFromSalseman();
                bool do_has_1_of_each_import_machine = (num_machines_purchased_from_saleman >= 7);

                if (do_has_1_of_each_import_machine)
                {
                    HandleAchievementUnlocked(eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_2);
                }
            }

            if (!mAchievementInfo[5].mAchievementUnlocked)
            {
                if (!ArcadecraftGame.DoesUserOwnAllMachinesFrom_Points())
                {
                    return;
                }
                else
                {
                    HandleAchievementUnlocked(eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_6);
                }
            }
        }

        public void BuyCustomizedItemConfirmed()
        {
            // Unlocks milestone 4 once the game reports at least one of each customizable item
            // owned.
            if (!mAchievementInfo[3].mAchievementUnlocked)
            {
                if (!ArcadecraftGame.DoesUserOwnAtLeastOneOfEachCustomizedItem())
                {
                    return;
                }
                else
                {
                    HandleAchievementUnlocked(eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_4);
                }
            }
        }

        public void NewYearStarting(GameTime game_time)
        {
            if (mAchievementInfo[4].mAchievementUnlocked)
            {
                return;
            }

            // This is an equality test, so milestone 5 unlocks only when this is called while the
            // year is exactly 1987; a later year does not unlock it.
            if (ArcadecraftGame.GetCurrentYear() != 1987)
            {
                return;
            }
            else
            {
                HandleAchievementUnlocked(eAchievementType.ACHIEVEMENT_TYPE__MILESTONE_5);
            }
        }

        public void CopySteamAchievementsToLocal()
        {
            // Overwrites every local flag with IsAchieved from the external list by index, which
            // requires that list to hold at least six entries in eAchievementType order, then
            // saves so the file matches.
            IList<CommunityExpressNS.Achievement> steam_achievements = ArcadecraftGame.CE_SDK.UserAchievements.AchievementList;

            for (int i = 0; i < (int)eAchievementType.MAX_ACHIEVEMENTS; ++i)
            {
                mAchievementInfo[i].mAchievementUnlocked = steam_achievements[i].IsAchieved;
            }

            ArcadecraftGame.SaveAchievements();
        }

        public void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        public void Game_StartNewOrResume(GameTime game_time)
        {
            // Clears the current banner and empties the queue, so milestones queued in one session
            // are not shown in the next.
            mCurrentAchievementInQueueBeingDisplayed = (int)eAchievementType.ACHIEVEMENT_TYPE__INVALID;

            for (; mAchievementsToDisplayQueue.Count > 0;
                   mAchievementsToDisplayQueue.RemoveAt(0))
            {
                eAchievementType achievement_to_remove = mAchievementsToDisplayQueue[0];
            }
        }

        public void Game_End(GameTime game_time)
        {
            // Empties the queue but leaves any banner that is already showing.
            for (; mAchievementsToDisplayQueue.Count > 0;
                    mAchievementsToDisplayQueue.RemoveAt(0))
            {
                eAchievementType achievement_to_remove = mAchievementsToDisplayQueue[0];
            }
        }

        //
        // Saving Achievements
        //
        public void SaveAchievements(StreamWriter writer)
        {
            // Writes six lines in enum order: the milestone's save key if unlocked, else 0. With
            // milestones 1 and 3 unlocked the lines are 45, 0, 84, 0, 0, 0. A null writer returns
            // at once, and write errors are swallowed, so the caller gets no signal of failure.
            if (writer == null)
            {
                return;
            }

            try
            {
                for (int i = 0; i < (int)eAchievementType.MAX_ACHIEVEMENTS; ++i)
                {
                    int achievement_key = mAchievementInfo[i].mAchievementUnlocked ? (int)mAchievementInfo[i].mAchievementSaveKey : 0;
                    writer.WriteLine(achievement_key);
                }
            }
            catch (Exception)
            {
            }
        }

        public bool LoadAchievements(StreamReader reader)
        {
            // Reads the six lines SaveAchievements writes. A line marks a milestone unlocked only
            // if it equals that milestone's key, and unlocked ones are pushed to the external
            // list. Returns true only when all six lines parse and every push succeeds.
            ArcadecraftGame.REGISTRY_DEBUG_SetSetting("LoadAchievements() - BEGIN");

            //
            // There was no file to load, must be first time playing.
            if (reader == null)
            {
                // With no stream, the external state becomes the local state and false is
                // returned.
                ArcadecraftGame.REGISTRY_DEBUG_SetSetting("LoadAchievements() - reader = null, calling: CopySteamAchievementsToLocal()");

                CopySteamAchievementsToLocal();

                ArcadecraftGame.REGISTRY_DEBUG_SetSetting("LoadAchievements() - END");

                return false;
            }

            bool success = false;

            try
            {
                for (int i = 0; i < (int)eAchievementType.MAX_ACHIEVEMENTS; ++i)
                {
                    // A missing line yields null and a non-number fails to parse; both throw and
                    // land in the catch.
                    int achievement_key = int.Parse(reader.ReadLine());
                    mAchievementInfo[i].mAchievementUnlocked = achievement_key == (int)mAchievementInfo[i].mAchievementSaveKey;

                    if (mAchievementInfo[i].mAchievementUnlocked)
                    {
                        ArcadecraftGame.CE_SDK.UserAchievements.UnlockAchievement(mSteamAchievements.AchievementList[i], true);
                    }
                }

                success = true;
            }
            catch (Exception)
            {
                // Any failure, including one from the external unlock, discards the partly loaded
                // flags and takes the external list's values instead, then returns false.
                success = false;

                ArcadecraftGame.REGISTRY_DEBUG_SetSetting("LoadAchievements() - try/catch failed, calling: CopySteamAchievementsToLocal()");

                for (int i = 0; i < (int)eAchievementType.MAX_ACHIEVEMENTS; ++i)
                {
                    mAchievementInfo[i].mAchievementUnlocked = false;
                }
                CopySteamAchievementsToLocal();
            }

            ArcadecraftGame.REGISTRY_DEBUG_SetSetting("LoadAchievements() - END.  success = " + success);

            return success;
        }
    }
}
