/*
 * Draws and animates the in-game heads-up display: a top bar texture with the sim date, the
 * current money, the month's expenses, a rotating seasonal indicator, arcade and per-machine
 * popularity stars, a new-machine alert and controller button prompts that change with the active
 * screen. LoadContent must run before any drawing, because it loads the textures and then derives
 * the scaled sizes and most pixel positions from the screen and texture dimensions;
 * VideoResolutionChanged repeats that step. Each frame Update advances the pulse and rotation
 * animations and handles a pause click and a deferred grid-selector move, and DrawText then reads
 * those animated values. Formatted numbers are cached in fields and rebuilt only when their value
 * changes. The owned MachineInfoHUD is initialized, loaded, updated, drawn and unloaded through
 * this class.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using System.Security;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.IO;
using System.IO.Compression;
using System.IO.IsolatedStorage;
using DPSF;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Effects;
using System.Globalization;
using EasyStorage;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace Arcadecraft
{
    /// <summary>
    /// Initialize must be called before LoadContent, since LoadContent and every per-frame method
    /// go through the MachineInfoHUD created there and the game reference stored there.
    /// </summary>
    public class HUD
    {
        #region Member Variables - Private

        // Cached Vars
        private const float MIN_NEW_MACHINE_ALERT_TRANSPARENCY = 96.0f; // 255 - 96 = 159  //(96 / 255) =  0.3764705882352941
        /// <summary>
        /// The pulsing alpha used for the new-machine alert, the menu button and a full coin box
        /// moves back and forth between the minimum and this maximum.
        /// </summary>
        private const float MAX_NEW_MACHINE_ALERT_TRANSPARENCY = 255.0f;

        /// <summary>
        /// Bounds for the red pulse of the money text while the balance is negative; the same 96 to
        /// 255 range as the alert pulse.
        /// </summary>
        private const float MIN_NEGATIVE_CURRENCY_TRANSPARENCY = 96.0f;
        private const float MAX_NEGATIVE_CURRENCY_TRANSPARENCY = 255.0f;

        /// <summary>
        /// Compared with the game's last clicked widget id in Update; widget 0 on the in-game HUD
        /// screen is the pause button.
        /// </summary>
        private const int PAUSE_BUTTON_WIDGET = 0;  

        /// <summary>
        /// Base offset added to every computed position; at zero every position reduces to a pure
        /// fraction of the screen or top bar size.
        /// </summary>
        private const float HUD_POSITION_X = 0.0f;
        private const float HUD_POSITION_Y = 0.0f;

        /// <summary>
        /// Position constants are fractions: X values multiply the screen width, and most Y values
        /// multiply the scaled top bar height (the alert, sim indicator and stars use the screen
        /// height instead).
        /// </summary>
        private const float DATE_POSITION_X = 0.50f;
        private const float DATE_POSITION_Y = 0.33f;

        /// <summary>
        /// The currency X is the right edge of the money text, because DrawCurrency subtracts the
        /// full measured width; at a 1280-pixel width the text ends at 1216.
        /// </summary>
        private const float CURRENCY_POSITION_X = 0.95f;
        private const float CURRENCY_POSITION_Y = 0.29f;

        private const float MONTHLY_EXPENSES_HEADER_POSITION_X = 0.685f;
        private const float MONTHLY_EXPENSES_HEADER_POSITION_Y = 0.605f;

        private const float MONTHLY_EXPENSES_POSITION_X = 0.95f;
        private const float MONTHLY_EXPENSES_POSITION_Y = 0.55f;
        
        /// <summary>
        /// Centre point of the rotating sim indicator, since the draw call passes an origin at half
        /// the texture size.
        /// </summary>
        private const float SIM_ENGINE_ACTIVE_TEXTURE_POSITION_X = 0.3980f;
        private const float SIM_ENGINE_ACTIVE_TEXTURE_POSITION_Y = 0.08f;
        /// <summary>
        /// Per-frame rotation factor handed to GetFrameBasedTimer and then multiplied by the
        /// elapsed milliseconds in UpdateSimEngineActiveAnimation.
        /// </summary>
        private const float SIM_ENGINE_ACTIVE_TEXTURE_SPEED = 0.003f;

        private const float ARCADE_POPULARITY_STARS_POSITION_X = 0.4f;
        private const float ARCADE_POPULARITY_STARS_POSITION_Y = 0.102f;
        /// <summary>
        /// Horizontal gap between neighbouring popularity stars as a fraction of screen width; star
        /// i sits at 0.4 + 0.044 * i, so at 1280 pixels star 2 lands at pixel 624.
        /// </summary>
        private const float ARCADE_POPULARITY_STARS_POSITION_INCREMENTS = 0.044f;

        private const float NEW_MACHINE_ALERT_X = 0.84f;
        private const float NEW_MACHINE_ALERT_Y = 0.88f;

        private const float MACHINE_INFO_POSITION_X = 0.048f;
        private const float MACHINE_INFO_POSITION_Y = 0.33f;

        private const float CLASSIC_BADGE_POSITION_X = 0.3320f;
        private const float CLASSIC_BADGE_POSITION_Y = 0.32f;

        /// <summary>
        /// Alpha out of 255 for the faded stars that pad the popularity row up to five.
        /// </summary>
        private const int STAR_TRANSPARENT_VALUE = 48;
        private const float MACHINE_POPULARITY_STARS_POSITION_X = 0.045f;
        private const float MACHINE_POPULARITY_STARS_POSITION_Y = 0.102f;
        /// <summary>
        /// Spacing of the per-machine stars in the top bar, used by DrawStars_MachinePopularity.
        /// </summary>
        private const float MACHINE_POPULARITY_STARS_POSITION_INCREMENTS = 0.034f;
        private const float MACHINE_POPULARITY_STARS_POSITION_INCREMENTS_IN_MACHINE_INFO_HUD = 0.03f;
        // On Machine Info Screen
        private const float MACHINE_POPULARITY_ON_INFO_SCREEN_STARS_POSITION_X = 0.27f;
        private const float MACHINE_POPULARITY_ON_INFO_SCREEN_STARS_POSITION_Y = 0.477f;
        private const float MACHINE_POPULARITY_ON_INFO_SCREEN_STARS_POSITION_INCREMENTS = 0.03f;

        /// <summary>
        /// The machines-on-floor count is centred on this X, because DrawNumMachinesOnFloor
        /// subtracts half the measured text width.
        /// </summary>
        private const float NUM_MACHINES_ON_FLOOR_INFO_POSITION_X = 0.267f;
        private const float NUM_MACHINES_ON_FLOOR_INFO_POSITION_Y = 0.58f;

        // Debug Vars
        private const int MEM_POS_X = 30;
        private const int MEM_POS_Y = 150;

        /// <summary>
        /// Set in Initialize and read by almost every method; all game state, fonts and screen
        /// sizes come through it.
        /// </summary>
        private ArcadecraftGame arcadecraft_game;
        /// <summary>
        /// Public so other code can reach the machine info panel directly; this class forwards
        /// content, update, draw and toggle calls to it.
        /// </summary>
        public MachineInfoHUD mMachineInfoHUD;

        /// <summary>
        /// Needed by Update to move the room's grid selector when mMoveGridSelectorToSelectedSpot
        /// is pending.
        /// </summary>
        private ArcadeRoom mArcadeRoom = null;

        /// <summary>
        /// These pixel positions stay zero until SetVarsBasedOnResolution runs at the end of
        /// LoadContentBasedOnResolution.
        /// </summary>
        private int mTopHUD_PositionY = 0;
        private int mTopHUD_PositionX = 0;

        private int mDateTextPos_X = 0;
        private int mDateTextPos_Y = 0;

        private int mCurrencyTextPos_X = 0;
        private int mCurrencyTextPos_Y = 0;

        private int mMachineAlertTexturePos_X = 0;
        private int mMachineAlertTexturePos_Y = 0;

        private int mSimEngineActiveTexture_X = 0;
        private int mSimEngineActiveTexture_Y = 0;

        private int mMachineInfoText_X = 0;
        private int mMachineInfoText_Y = 0;

        private int mNumMachinesOnFloor_X = 0;
        private int mNumMachinesOnFloor_Y = 0;

        private int mMonthlyCostDue_Header_X = 0;
        private int mMonthlyCostDue_Header_Y = 0;

        private int mMonthlyCostDue_X = 0;
        private int mMonthlyCostDue_Y = 0;

        private int mClassicBadge_PositionX = 0;
        private int mClassicBadge_PositionY = 0;

        /// <summary>
        /// When true, DrawNewMachineAlert draws the alert texture; it is the one value Serialize
        /// saves and restores.
        /// </summary>
        private bool mNewMachineAlertState = false;
        private Texture2D mNewMachineAlertTexture = null;
        /// <summary>
        /// Scaled draw sizes; the raw texture sizes are passed through the game's resolution
        /// helpers in SetVarsBasedOnResolution.
        /// </summary>
        private int mNewMachineAlertTexture_Height = 0;
        private int mNewMachineAlertTexture_Width = 0;

        /// <summary>
        /// The sign of this speed is the pulse direction: UpdateNewMachineAlertTransparency negates
        /// it each time the alpha hits 96 or 255.
        /// </summary>
        private float mNEW_MACHINE_ALERT_TRANSPARENCY_SPEED = 10.0f;
        /// <summary>
        /// Current alert pulse alpha, cast to a byte when drawn; the menu button pulse and the full
        /// coin box button reuse this value.
        /// </summary>
        private float mNewMachineAlertTransparency = 255.0f; 

        /// <summary>
        /// Direction and speed of the red negative-balance pulse, flipped at each bound like the
        /// alert speed.
        /// </summary>
        private float mNEGATIVE_CURRENCY_TRANSPARENCY_SPEED = 10.0f;
        /// <summary>
        /// Alpha of the red money text; it is only advanced while the balance is below zero.
        /// </summary>
        private float mNegativeCurrencyTransparency = 255.0f; 

        private Texture2D mTopHUDTexture = null;
        private int mTopHUDTexture_Height = 0;
        private int mTopHUDTexture_Width = 0;

        private Texture2D mStarTexture = null;
        private int mStarTexture_Height = 0;
        private int mStarTexture_Width = 0;

        /// <summary>
        /// Points at one of the four season textures below and is the one actually drawn;
        /// LoadContentBasedOnResolution starts it at spring and SetSimActiveTexture switches it by
        /// month.
        /// </summary>
        private Texture2D mSimActiveTexture = null;
        private Texture2D mSimActiveTexture_Spring = null;
        private Texture2D mSimActiveTexture_Summer = null;
        private Texture2D mSimActiveTexture_Fall = null;
        private Texture2D mSimActiveTexture_Winter = null;
        /// <summary>
        /// Scaled from whichever texture mSimActiveTexture holds when SetVarsBasedOnResolution
        /// runs.
        /// </summary>
        private int mSimActiveTexture_Height = 0;
        private int mSimActiveTexture_Width = 0;

        private Texture2D mClassicBadgeTexture = null;
        private int mClassicBadge_Height = 0;
        private int mClassicBadge_Width = 0;

        /// <summary>
        /// When true and no blocking menu is open, the main menu button uses the alert pulse alpha
        /// in DrawUIElements_ForHUD.
        /// </summary>
        public bool mPulseMenuHUDbutton = false;

        /// <summary>
        /// Index into the environment's grid floor objects, or -1 when nothing is pending; set by
        /// other code and consumed once by Update, which resets it to -1.
        /// </summary>
        public int mMoveGridSelectorToSelectedSpot = -1;

        /// <summary>
        /// Cache key for the money string; -999999 is far below any expected balance so the first
        /// DrawCurrency always builds the string, and Game_StartNew resets it the same way.
        /// </summary>
        private float mPreviousCurrencyAmount = -999999.0f;
        public string mPreviousCurrencyAmount_String = "";
        
        /// <summary>
        /// Also read by DrawCurrency to turn the money red when the balance cannot cover this
        /// month's expenses.
        /// </summary>
        private float mPreviousMonthlyExpensesAmount = -999999.0f;
        private string mPreviousMonthlyExpensesAmount_String = "";

        /// <summary>
        /// Accumulated rotation passed to the sprite batch, kept under 360 by subtracting 360 when
        /// it passes that value.
        /// </summary>
        private float mSimEngineActiveAnimationRotation = 0.0f;

        /// <summary>
        /// Both start at -1 so the first DrawNumMachinesOnFloor differs from any real count and
        /// builds the string.
        /// </summary>
        private int mPreviousMaxMachinesAllowed = -1;
        private int mPreviousNumMachinesOnFloor = -1;
        public string mPreviousNumMachinesOnFloor_String = "";

        /// <summary>
        /// Chosen in SetVarsBasedOnResolution: font 1 (17 or 28) for date, machine name and floor
        /// count, font 2 (22 or 32) for money and expenses, the larger one when the game asks for
        /// hi-def text.
        /// </summary>
        private SpriteFont mFontToUse_1 = null;
        private SpriteFont mFontToUse_2 = null;

        #endregion

        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        #region Drawing and Initialization
        /// <summary>
        /// Stores the game and room, then builds and initializes the machine info panel with the
        /// same references before any content is loaded.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeRoom arcade_room)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mArcadeRoom = arcade_room;
            mMachineInfoHUD = new MachineInfoHUD();
            mMachineInfoHUD.Initialize(this.ArcadecraftGame, arcade_room);

            Init();
        }

        /// <summary>
        /// Must run after the textures are loaded, since it reads their Width and Height; the top
        /// bar height it stores feeds the Y of every text position below it.
        /// </summary>
        private void SetVarsBasedOnResolution()
        {
            // 1st Store the original asset's size before possibly resizing
            mNewMachineAlertTexture_Height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mNewMachineAlertTexture.Height);
            mNewMachineAlertTexture_Width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mNewMachineAlertTexture.Width);

            mTopHUDTexture_Height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mTopHUDTexture.Height);
            mTopHUDTexture_Width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mTopHUDTexture.Width);
            mStarTexture_Height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mStarTexture.Height);
            mStarTexture_Width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mStarTexture.Width);
            mSimActiveTexture_Height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mSimActiveTexture.Height);
            mSimActiveTexture_Width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mSimActiveTexture.Width);


            // Each font starts at the low-resolution choice and is replaced only when hi-def text
            // is enabled.
            mFontToUse_1 = ArcadecraftGame.mcFont_17;
            if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                mFontToUse_1 = ArcadecraftGame.mcFont_28;
            }
            mFontToUse_2 = ArcadecraftGame.mcFont_22;
            if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                mFontToUse_2 = ArcadecraftGame.mcFont_32;
            }

            // 2nd Position the HUD
            mTopHUD_PositionX = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * HUD_POSITION_X);
            mTopHUD_PositionY = (int)(HUD_POSITION_Y + ArcadecraftGame.gScreenSize_Height * HUD_POSITION_Y);


            // The date is drawn centred on this point; at 1280 wide it is centred on pixel 640,
            // and a 200-pixel top bar puts its top at pixel 66.
            mDateTextPos_X = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * DATE_POSITION_X);
            mDateTextPos_Y = (int)(mTopHUD_PositionY + mTopHUDTexture_Height * DATE_POSITION_Y);

            mCurrencyTextPos_X = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * CURRENCY_POSITION_X);
            mCurrencyTextPos_Y = (int)(mTopHUD_PositionY + mTopHUDTexture_Height * CURRENCY_POSITION_Y);


            // The alert uses screen fractions for both axes, so it sits near the lower right of
            // the screen, outside the top bar.
            mMachineAlertTexturePos_X = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * NEW_MACHINE_ALERT_X);
            mMachineAlertTexturePos_Y = (int)(HUD_POSITION_Y + ArcadecraftGame.gScreenSize_Height * NEW_MACHINE_ALERT_Y);

            mSimEngineActiveTexture_X = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * SIM_ENGINE_ACTIVE_TEXTURE_POSITION_X);
            mSimEngineActiveTexture_Y = (int)(HUD_POSITION_Y + ArcadecraftGame.gScreenSize_Height * SIM_ENGINE_ACTIVE_TEXTURE_POSITION_Y);

            mMachineInfoText_X = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * MACHINE_INFO_POSITION_X);
            // Uses 0.33 directly rather than a named constant; the selected machine's name is
            // left-aligned here.
            mMachineInfoText_Y = (int)(mTopHUD_PositionY + mTopHUDTexture_Height * 0.33f);

            mNumMachinesOnFloor_X = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * NUM_MACHINES_ON_FLOOR_INFO_POSITION_X);
            mNumMachinesOnFloor_Y = (int)(mTopHUD_PositionY + mTopHUDTexture_Height * NUM_MACHINES_ON_FLOOR_INFO_POSITION_Y);

            // Expenses value is right-aligned to this X like the money above it, while its header
            // is drawn left-aligned at its own X.
            mMonthlyCostDue_X = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * MONTHLY_EXPENSES_POSITION_X);
            mMonthlyCostDue_Y = (int)(mTopHUD_PositionY + mTopHUDTexture_Height * MONTHLY_EXPENSES_POSITION_Y);
            mMonthlyCostDue_Header_X = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * MONTHLY_EXPENSES_HEADER_POSITION_X);
            mMonthlyCostDue_Header_Y = (int)(mTopHUD_PositionY + mTopHUDTexture_Height * MONTHLY_EXPENSES_HEADER_POSITION_Y);

            // The classic badge is sized and placed last, in the same way as the other textures.
            mClassicBadge_Height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mClassicBadgeTexture.Height);
            mClassicBadge_Width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mClassicBadgeTexture.Width);
            mClassicBadge_PositionX = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * CLASSIC_BADGE_POSITION_X);
            mClassicBadge_PositionY = (int)(mTopHUD_PositionY + mTopHUDTexture_Height * CLASSIC_BADGE_POSITION_Y);
        }

        private void Init()
        {
        }
                
        public void LoadContent()
        {
            // Textures are loaded and positions computed before the machine info panel loads its
            // own content.
            LoadContentBasedOnResolution();    

            mMachineInfoHUD.LoadContent();
        }

        /// <summary>
        /// Each load replaces the field through a ref, so calling this again after a resolution
        /// change refreshes every texture and then every derived size and position.
        /// </summary>
        private void LoadContentBasedOnResolution()
        {
            ArcadecraftGame.JustLoadObjectProperly(ref mTopHUDTexture, "Textures/HUD/TopHUD");
            ArcadecraftGame.JustLoadObjectProperly(ref mStarTexture, "Textures/HUD/Star");

            ArcadecraftGame.JustLoadObjectProperly(ref mSimActiveTexture_Spring, "Textures/SimActive/SimActive_Spring");
            ArcadecraftGame.JustLoadObjectProperly(ref mSimActiveTexture_Summer, "Textures/SimActive/SimActive_Summer");
            ArcadecraftGame.JustLoadObjectProperly(ref mSimActiveTexture_Fall, "Textures/SimActive/SimActive_Fall");
            ArcadecraftGame.JustLoadObjectProperly(ref mSimActiveTexture_Winter, "Textures/SimActive/SimActive_Winter");
            // Starts at spring; Game_StartNewOrResume and NewMonthStarting later pick the season
            // for the current month.
            mSimActiveTexture = mSimActiveTexture_Spring;

            ArcadecraftGame.JustLoadObjectProperly(ref mNewMachineAlertTexture, "Textures/HUD/NewMachineAlert");
            ArcadecraftGame.JustLoadObjectProperly(ref mClassicBadgeTexture, "Textures/HUD/ClassicBadge");

            SetVarsBasedOnResolution();
        }

        /// <summary>
        /// Reloads this HUD's textures and recomputes positions, then passes the same hi/low swap
        /// flag to the machine info panel.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadContentBasedOnResolution();

            mMachineInfoHUD.VideoResolutionChanged(is_swapping_hi_low_res_textures);
        }

        
        /// <summary>
        /// Each texture is disposed only when non-null and then nulled, so a repeated call skips
        /// it; the machine info panel unloads its own content last.
        /// </summary>
        public void UnloadContent()
        { 
            if (mTopHUDTexture != null) { mTopHUDTexture.Dispose(); mTopHUDTexture = null;  }
            if (mStarTexture != null) { mStarTexture.Dispose(); mStarTexture = null;  }

            if (mSimActiveTexture != null) { mSimActiveTexture.Dispose(); mSimActiveTexture = null; }
            if (mSimActiveTexture_Spring != null) { mSimActiveTexture_Spring.Dispose(); mSimActiveTexture_Spring = null; }
            if (mSimActiveTexture_Summer != null) { mSimActiveTexture_Summer.Dispose(); mSimActiveTexture_Summer = null; }
            if (mSimActiveTexture_Fall != null) { mSimActiveTexture_Fall.Dispose(); mSimActiveTexture_Fall = null; }
            if (mSimActiveTexture_Winter != null) { mSimActiveTexture_Winter.Dispose(); mSimActiveTexture_Winter = null; }

            if (mNewMachineAlertTexture != null) { mNewMachineAlertTexture.Dispose(); mNewMachineAlertTexture = null; }
            if (mClassicBadgeTexture != null) { mClassicBadgeTexture.Dispose(); mClassicBadgeTexture = null; }

            mMachineInfoHUD.UnloadContent();
        }
       

        /// <summary>
        /// Order per frame: the panel updates, then the rotation and both pulse alphas advance,
        /// then input is handled.
        /// </summary>
        public void Update(GameTime game_time)
        {
            mMachineInfoHUD.Update(game_time);


            UpdateSimEngineActiveAnimation(game_time);
            UpdateNewMachineAlertTransparency(game_time);
            UpdateNegativeCurrencyTransparency(game_time);

            // Process if the button got pressed by the user to Pause.
            if (ArcadecraftGame.mGUIManager.GetCurrentGUIScreen() == GUIManager.eGUIScreens.GUI_SCREEN__INGAME_HUD
                && ArcadecraftGame.GetLastWidgetClicked() == PAUSE_BUTTON_WIDGET)
            {
                // The pause fires only if the left button has been held for under 0.3 seconds; a
                // longer hold leaves the click uncleared and also blocks the grid branch below for
                // that frame.
                if (ArcadecraftGame.mInputManager.mMouseInfo.mMouseLeftDownTimer < TimeSpan.FromSeconds(0.3f))
                {
                    // Input is flushed and the click cleared before the pause request so the same
                    // press is not handled again on the next frame; any pending selector move is
                    // dropped.
                    ArcadecraftGame.FlushKeyboardAndController();
                    ArcadecraftGame.ClearLastWidgetClicked();
                    ArcadecraftGame.PauseMenuRequested();

                    mMoveGridSelectorToSelectedSpot = -1;
                }
            }
            // This is a hack to fix a visual bug when trying to move the selector to the
            // selected spot before the arcade machine is fully loaded and added to the room.
            else if (mMoveGridSelectorToSelectedSpot != -1)
            {
                ArcadecraftGame.mcAudioManager.Play3DCue("SelectingNoMachine", ArcadecraftGame.GetAudioCameraObject());

                // Copies the target slot's grid width and height into the selector; the moving
                // values are the same numbers multiplied by 100, so a slot of 3 by 2 gives 300 by
                // 200.
                mArcadeRoom.mGridSelector.mCurrentGridSelectorPlacement_Width = ArcadecraftGame.mEnvironmentManager.mGridFloorObjects[mMoveGridSelectorToSelectedSpot].mWidth;
                mArcadeRoom.mGridSelector.mCurrentGridSelectorPlacement_Height = ArcadecraftGame.mEnvironmentManager.mGridFloorObjects[mMoveGridSelectorToSelectedSpot].mHeight;
                mArcadeRoom.mGridSelector.mMovingGridSelectorPlacement_Width = (mArcadeRoom.mGridSelector.mCurrentGridSelectorPlacement_Width * 100);
                mArcadeRoom.mGridSelector.mMovingGridSelectorPlacement_Height = (mArcadeRoom.mGridSelector.mCurrentGridSelectorPlacement_Height * 100);


                // The game's grid offset is taken from the selector after its placement changes,
                // then the room picks the matching selector.
                ArcadecraftGame.SetGridOffsetFromCenterOfRoomPosition(mArcadeRoom.mGridSelector.GetGridOffsetFromCenterOfRoomPosition());
                ArcadecraftGame.mArcadeRoom.SelectAppropriateGridSelector();

                // Cleared so the move and its sound run once per request.
                mMoveGridSelectorToSelectedSpot = -1;
            }
        }
        #endregion

        #region Main Drawing Methods

        /// <summary>
        /// Despite its name this draws the whole HUD; a debug flag can hide all of it, and
        /// otherwise the top bar is drawn first so the text and icons sit on top of it.
        /// </summary>
        public void DrawText(SpriteBatch sprite_batch)
        {
            if (ArcadecraftGame.IsDebugMenu_IsHUDDisabled())
            {
            }
            else
            {
                sprite_batch.Draw(mTopHUDTexture, new Rectangle(mTopHUD_PositionX, mTopHUD_PositionY, mTopHUDTexture_Width, mTopHUDTexture_Height), Color.White);

                DrawSimDate(sprite_batch);
                DrawCurrency(sprite_batch);
                DrawMonthlyCostDue(sprite_batch);

                DrawSimEngineActiveAnimation(sprite_batch);

                DrawUIElements(sprite_batch);
                DrawStars_ArcadePopularity(sprite_batch);
                DrawNewMachineAlert(sprite_batch);

                // Draw Machine Info
                if (IsMachineInfoEnabled())
                {
                    mMachineInfoHUD.DrawText(sprite_batch);
                }

                DrawSelectedMachinesName(sprite_batch);
                DrawNumMachinesOnFloor(sprite_batch);

                DrawDebugInfo(sprite_batch);
            }
        }

        public HUD()
        {
        }

        /// <summary>
        /// Centres the date on mDateTextPos_X by subtracting half its measured width; a 180-pixel
        /// wide string centred on 640 starts at 550.
        /// </summary>
        private void DrawSimDate(SpriteBatch sprite_batch)
        {
            string date_string = ArcadecraftGame.GetCurrentDateAsString();
            Vector2 string_measurements = mFontToUse_1.MeasureString(date_string);
            Vector2 text_draw_pos = new Vector2(mDateTextPos_X, mDateTextPos_Y);

            text_draw_pos.X = text_draw_pos.X - (string_measurements.X / 2);

            Color color = Color.White;
            // The date is greyed while the sim engine is off.
            if (ArcadecraftGame.IsSimEngineEnabled() == false)
            {
                color = Color.DarkGray;
            }
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse_1, date_string, text_draw_pos, color);
        }

        /// <summary>
        /// Rounds the balance, rebuilds the text only when the rounded value differs from the
        /// cached one, and right-aligns it to the currency X.
        /// </summary>
        private void DrawCurrency(SpriteBatch sprite_batch)
        {
            float current_currency = ArcadecraftGame.GetCurrentCurrency();
            float rounded_current_currency = ArcadecraftGame.RoundToTheNearestQuarter(current_currency);

            string currency_string = "";

            if (mPreviousCurrencyAmount != rounded_current_currency)
            {
                // If rounding moved the value upward, the difference is added to the player's
                // money so the stored balance matches the shown amount; for example a balance of
                // 10.20 shown as 10.25 adds 0.05.
                if (rounded_current_currency > current_currency)  // account for the floating point rounding error offsetting our simulation engine clock
                {
                    float too_much_money = (rounded_current_currency - current_currency);

                    ArcadecraftGame.AddMoney(too_much_money);
                }

                // The 0,0.00 pattern forces at least two integer digits with group separators, so
                // 5.25 becomes 05.25 and 0 becomes 00.00 before the check below.
                currency_string = ((decimal)Math.Round(rounded_current_currency, 2)).ToString("0,0.00", CultureInfo.CurrentCulture);
                ArcadecraftGame.RemoveUnsupportedCharsFromString(ref currency_string);

                // Removes the forced leading zero, turning 05.25 into 5.25 and 00.00 into 0.00;
                // values of ten or more have no leading zero and are left alone.
                if (currency_string.StartsWith("0"))
                {
                    currency_string = currency_string.Remove(0, 1);
                }

                // Cache the string so it is only rebuilt when the amount changes.
                mPreviousCurrencyAmount = rounded_current_currency;
                mPreviousCurrencyAmount_String = currency_string;
            }
            else
            {
                currency_string = mPreviousCurrencyAmount_String;
            }


            Vector2 string_measurements = mFontToUse_2.MeasureString(currency_string);
            Vector2 text_draw_pos = new Vector2(mCurrencyTextPos_X, mCurrencyTextPos_Y);

            // Right-aligns by subtracting the full width, so the text always ends at
            // mCurrencyTextPos_X whatever its length.
            text_draw_pos.X = text_draw_pos.X - (string_measurements.X);

            Color color = Color.White;

            // The money turns red and pulses when the balance is negative or smaller than the
            // expenses amount cached by DrawMonthlyCostDue; since that method runs after this one
            // in DrawText, the comparison uses the previous frame's expenses.
            if (ArcadecraftGame.GetCurrentCurrency() < 0 || ((ArcadecraftGame.GetCurrentCurrency() - mPreviousMonthlyExpensesAmount) < 0))
            {
                color = Color.Red;
                color.A = (byte)mNegativeCurrencyTransparency;
            }

            ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse_2, currency_string, text_draw_pos, color);
        }

        /// <summary>
        /// Draws nothing once the book keeper reaches the end-of-game chapter; otherwise draws the
        /// header and the month's total cost, rounded, cached and right-aligned like the money.
        /// </summary>
        private void DrawMonthlyCostDue(SpriteBatch sprite_batch)
        {
            if (ArcadecraftGame.GetCurrentBookKeeperEnum() == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__END_OF_GAME)
            {
                return;
            }

            // The header uses a smaller font pair (12 or 17) than the value below it.
            SpriteFont font = ArcadecraftGame.mcFont_12;
            if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                font = ArcadecraftGame.mcFont_17;
            }

            Vector2 header_text_draw_pos = new Vector2(mMonthlyCostDue_Header_X, mMonthlyCostDue_Header_Y);
            sprite_batch.DrawString(font, "EXPENSES", header_text_draw_pos, Color.DarkGray);


            float monthly_cost_due = ArcadecraftGame.CALCULATION_GetTotalCostDueAtTheEndOfThisMonth();
            float rounded_monthly_cost_due = ArcadecraftGame.RoundToTheNearestQuarter(monthly_cost_due);

            string monthly_cost_due_string = "";

            if (mPreviousMonthlyExpensesAmount != rounded_monthly_cost_due)
            {
                // The same two-digit pattern as the money, so 8.50 first becomes 08.50 and then
                // 8.50 once the leading zero is removed.
                monthly_cost_due_string = rounded_monthly_cost_due.ToString("0,0.00", CultureInfo.CurrentCulture);
                if (monthly_cost_due_string.StartsWith("0"))
                {
                    monthly_cost_due_string = monthly_cost_due_string.Remove(0, 1);
                }
                ArcadecraftGame.RemoveUnsupportedCharsFromString(ref monthly_cost_due_string);

                // Cache the string so it is only rebuilt when the amount changes.
                mPreviousMonthlyExpensesAmount = rounded_monthly_cost_due;
                // The cached text carries a leading minus sign so the expenses read as money going
                // out.
                mPreviousMonthlyExpensesAmount_String = "-" + monthly_cost_due_string;
            }
            else
            {
                monthly_cost_due_string = mPreviousMonthlyExpensesAmount_String;
            }


            Vector2 text_draw_pos = new Vector2(mMonthlyCostDue_X, mMonthlyCostDue_Y);

            Vector2 string_measurements = mFontToUse_2.MeasureString(monthly_cost_due_string);
            
            // Right-align to the text size.
            text_draw_pos.X = text_draw_pos.X - string_measurements.X;


            ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse_2, monthly_cost_due_string, text_draw_pos, Color.White);
        }
        #endregion

        /// <summary>
        /// The only per-month work here is choosing the season texture for the indicator.
        /// </summary>
        public void NewMonthStarting(GameTime game_time)
        {
            SetSimActiveTexture();
        }
        /// <summary>
        /// Months 3-5 give spring, 6-8 summer, 9-11 fall, and 12 or anything up to 2 winter; for
        /// month 1 the winter texture is chosen, and a month above 12 leaves the current texture
        /// unchanged.
        /// </summary>
        public void SetSimActiveTexture()
        {
            int month = ArcadecraftGame.GetCurrentMonth();

            if (month >= 3 && month <= 5)
            {
                mSimActiveTexture = mSimActiveTexture_Spring;
            }
            else if (month >= 6 && month <= 8)
            {
                mSimActiveTexture = mSimActiveTexture_Summer;
            }
            else if (month >= 9 && month <= 11)
            {
                mSimActiveTexture = mSimActiveTexture_Fall;
            }
            else if (month == 12 || month <= 2)
            {
                mSimActiveTexture = mSimActiveTexture_Winter;
            }
        }

        /// <summary>
        /// The indicator only turns while the sim engine runs, so it stops at its last angle when
        /// the sim is paused.
        /// </summary>
        private void UpdateSimEngineActiveAnimation(GameTime game_time)
        {
            if (ArcadecraftGame.IsSimEngineEnabled())
            {
                float speed_based_on_frame_time = ArcadecraftGame.GetFrameBasedTimer(game_time, SIM_ENGINE_ACTIVE_TEXTURE_SPEED);

                // Elapsed milliseconds times the frame-based speed gives the angle step for this
                // frame.
                mSimEngineActiveAnimationRotation += (float)(game_time.ElapsedGameTime.Milliseconds * speed_based_on_frame_time);

                // Subtracting 360 rather than resetting to zero keeps the overshoot so the turn
                // stays smooth.
                if (mSimEngineActiveAnimationRotation > 360)
                {
                    mSimEngineActiveAnimationRotation -= 360;
                }
            }
        }

        private void DrawSimEngineActiveAnimation(SpriteBatch sprite_batch)
        {
            // Drawn at scale 1 about an origin at half the scaled size, so it spins around
            // mSimEngineActiveTexture_X and _Y.
            sprite_batch.Draw(mSimActiveTexture, new Vector2(mSimEngineActiveTexture_X, 
                                                             mSimEngineActiveTexture_Y), 
                                                             null, 
                                                             Color.White, 
                                                             mSimEngineActiveAnimationRotation,
                                                             new Vector2((mSimActiveTexture_Height / 2f), (mSimActiveTexture_Width / 2f)), 
                                                             1.0f, 
                                                             SpriteEffects.None, 
                                                             0);
        }

        /// <summary>
        /// Draws a row of five stars for the arcade's popularity: whole stars opaque, the rest
        /// faded, then a partial opaque star over the first faded slot.
        /// </summary>
        private void DrawStars_ArcadePopularity(SpriteBatch sprite_batch)
        {
            int star_y = (int)(HUD_POSITION_Y + ArcadecraftGame.gScreenSize_Height * ARCADE_POPULARITY_STARS_POSITION_Y);

            float arcade_popularity = ArcadecraftGame.GetArcadePopularity();

            float num_filled_stars = 0.0f;
            float empty_fill_amount = 0.0f;

            // The game fills in the whole-star count and a fraction for the partial star through
            // ref parameters.
            ArcadecraftGame.GetNumStarsToDrawBasedOnPopularity(arcade_popularity, ref num_filled_stars, ref empty_fill_amount);


            // Fill in the filled spots in the star
            for (int i = 0; i < (int)(num_filled_stars); ++i)
            {
                // With 3.0 filled stars this loop draws slots 0, 1 and 2, each offset by 0.044 of
                // the screen width.
                int star_x = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * (ARCADE_POPULARITY_STARS_POSITION_X + (ARCADE_POPULARITY_STARS_POSITION_INCREMENTS * i)));

                sprite_batch.Draw(mStarTexture, new Rectangle(star_x,
                                                              star_y,
                                                              mStarTexture_Width,
                                                              mStarTexture_Height),
                                                              Color.White);
            }

            Color star_transparent_color = Color.White;
            star_transparent_color.A = (byte)STAR_TRANSPARENT_VALUE;

            // Fill in the rest with transparent stars.
            if (num_filled_stars < 5)
            {

                // Starts at the first unfilled slot so the row always totals five; with 3 filled
                // stars slots 3 and 4 are drawn faded, and with 5 or more nothing is drawn here.
                for (int i = (int)(num_filled_stars); i < 5; ++i)
                {
                    int star_x = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * (ARCADE_POPULARITY_STARS_POSITION_X + (ARCADE_POPULARITY_STARS_POSITION_INCREMENTS * i)));

                    sprite_batch.Draw(mStarTexture, new Rectangle(star_x,
                                                                  star_y,
                                                                  mStarTexture_Width,
                                                                  mStarTexture_Height),
                                                                  star_transparent_color);
                }
            }

            // Last, the "block" / "fill" if there is any.
            if (empty_fill_amount > 0.0f)
            {
                // The partial star goes in the slot right after the whole stars, on top of the
                // faded star already there.
                int star_x = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * (ARCADE_POPULARITY_STARS_POSITION_X + (ARCADE_POPULARITY_STARS_POSITION_INCREMENTS * (int)(num_filled_stars))));

                // A source rectangle narrower than the texture crops the star from the left; a
                // fill of 0.5 on a 64-pixel texture draws its left 32 pixels.
                float new_width = mStarTexture.Width * empty_fill_amount;
                Rectangle source_rect = new Rectangle(0, 0, (int)new_width, mStarTexture_Height);

                sprite_batch.Draw(mStarTexture,
                    new Vector2(star_x, star_y),
                    source_rect,
                    Color.White);
            }
        }

        /// <summary>
        /// The first matching screen in this chain decides which button prompts are drawn; with no
        /// special screen active the default in-game prompts are shown, and during a book keeper
        /// dialog none are drawn.
        /// </summary>
        public void DrawUIElements(SpriteBatch sprite_batch)
        {
            if (ArcadecraftGame.IsBookKeeperDialogEnabled())
            {
                return;
            }

            // Every button set below starts from this color, so an open message dialog dims all
            // prompts.
            Color button_color = GetButtonColor();


            if (ArcadecraftGame.IsMachineInfoEnabled())
            {
                DrawUIElements_ForMachineInfoScreen(sprite_batch, button_color);
            }
            else if (ArcadecraftGame.IsSummaryScreenEnabled())
            {
                DrawUIElements_ForSummaryScreen(sprite_batch, button_color);
            }
            else if (ArcadecraftGame.IsArcadeRoomInfoEnabled())
            {
                DrawUIElements_ForArcadeRoomInfo(sprite_batch, button_color);
            }
            else if (ArcadecraftGame.IsManufacturersListActive())
            {
                DrawUIElements_ForManufacturesList(sprite_batch, button_color);
            }
            else if (ArcadecraftGame.IsManufacturersGamesActive())
            {
                DrawUIElements_ForManufacturesGameList(sprite_batch, button_color);
            }
            else if (ArcadecraftGame.IsPauseMenuEnabled())
            {
                DrawUIElements_ForPauseMenu(sprite_batch, button_color);
            }
            else if (ArcadecraftGame.IsAchievementsEnabled())
            {
                DrawUIElements_ForAchievementsScreen(sprite_batch, button_color);
            }
            else if (ArcadecraftGame.IsEmployeesMenuEnabled())
            {
                DrawUIElements_ForEmployesMenu(sprite_batch, button_color);
            }
            else if (ArcadecraftGame.IsCustomizeArcadeMenuSelectionActive())
            {
                DrawUIElements_ForCustomizeArcade_MenuSelection(sprite_batch, button_color);
            }
            else if (ArcadecraftGame.IsCustomizeArcadeItemSelectionActive())
            {
                DrawUIElements_ForCustomizeArcade_ItemSelection(sprite_batch, button_color);
            }
            else // Default: in game HUD
            {
                DrawUIElements_ForHUD(sprite_batch, button_color);
            }
        }

        /// <summary>
        /// White at full alpha normally, or alpha 96 while a message or book keeper dialog is open.
        /// </summary>
        private Color GetButtonColor()
        {
            Color button_color = Color.White;

            if (ArcadecraftGame.IsMessageDialogEnabled() || ArcadecraftGame.IsBookKeeperDialogEnabled())
            {
                button_color.A = (byte)MIN_NEW_MACHINE_ALERT_TRANSPARENCY;
            }

            return button_color;
        }

        /// <summary>
        /// The numbers passed to DrawButtonInSlot are horizontal slots; the screens here use 0.05,
        /// 0.25, 0.39 and 0.58.
        /// </summary>
        private void DrawUIElements_ForMachineInfoScreen(SpriteBatch sprite_batch, Color color)
        {
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Select, 0.05f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_DisableMachineInfo, 0.25f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateUpDown, 0.39f, color);

            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Modify, 0.58f, color);
        }

        private void DrawUIElements_ForSummaryScreen(SpriteBatch sprite_batch, Color color)
        {
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back, 0.05f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateLeftRight, 0.25f, color);
        }

        private void DrawUIElements_ForArcadeRoomInfo(SpriteBatch sprite_batch, Color color)
        { 
            // Draws the Back prompt only when the pause menu is also open.
            if (ArcadecraftGame.IsPauseMenuEnabled())
            {
                ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back, 0.05f, color);
            }
        }

        private void DrawUIElements_ForManufacturesList(SpriteBatch sprite_batch, Color color)
        {
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Select, 0.05f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back, 0.25f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateUpDown, 0.39f, color);
        }

        /// <summary>
        /// Back is always drawn at full white, while Buy is dimmed to alpha 96 when the current
        /// manufacturer has no machines available.
        /// </summary>
        private void DrawUIElements_ForManufacturesGameList(SpriteBatch sprite_batch, Color color)
        {
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back, 0.25f, Color.White);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateUpDown, 0.39f, color);

            if (!ArcadecraftGame.DoesTheCurrentManufacturerHaveAnyAvailableMachines())
            {
                color.A = (byte)96;
            }
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Buy, 0.05f, color);
        }

        private void DrawUIElements_ForPauseMenu(SpriteBatch sprite_batch, Color color)
        {
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Select, 0.05f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back, 0.25f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateUpDown, 0.39f, color);
        }

        private void DrawUIElements_ForAchievementsScreen(SpriteBatch sprite_batch, Color color)
        {
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back, 0.05f, color);
        }

        private void DrawUIElements_ForEmployesMenu(SpriteBatch sprite_batch, Color color)
        {
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Select, 0.05f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back, 0.25f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateUpDown, 0.39f, color);
        }

        private void DrawUIElements_ForCustomizeArcade_MenuSelection(SpriteBatch sprite_batch, Color color)
        {
            Color reset_color = color;

            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Select, 0.05f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back, 0.25f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateUpDown, 0.39f, color);
        }

        private void DrawUIElements_ForCustomizeArcade_ItemSelection(SpriteBatch sprite_batch, Color color)
        {
            Color reset_color = color;

            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Buy, 0.05f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back, 0.25f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateUpDown, 0.39f, color);
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NavigateLeftRight, 0.58f, color);
        }

        /// <summary>
        /// Builds the default prompts from one base color; reset_color restores it after each
        /// button that dims or pulses, so one button's alpha never carries to the next.
        /// </summary>
        private void DrawUIElements_ForHUD(SpriteBatch sprite_batch, Color color)
        {
            Color reset_color = color;

            int current_machine_selector_index = ArcadecraftGame.GetCurrentMachineSelectorIndex();

            // The main menu button is dimmed while another menu covers the HUD; otherwise it may
            // pulse with the alert alpha when mPulseMenuHUDbutton is set.
            if (ArcadecraftGame.IsPauseMenuEnabled() || ArcadecraftGame.IsEmployeesMenuEnabled() || ArcadecraftGame.IsStoreMenuActive() || ArcadecraftGame.IsCustomizeArcadeEnabled())
            {
                color.A = (byte)MIN_NEW_MACHINE_ALERT_TRANSPARENCY;
            }
            else
            {
                if (mPulseMenuHUDbutton)
                {
                    color.A = color.A = (byte)mNewMachineAlertTransparency;
                }
            }
            ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_MainMenu, 0.05f, color);
            color = reset_color;

            // Pick-up is offered only when a machine is selected and none is being moved, and is
            // dimmed when a super gamer is attached to that machine.
            if (!ArcadecraftGame.IsMachineBeingEdited() && current_machine_selector_index != -1)
            {
                if (ArcadecraftGame.DoesMachineHaveSuperGamerAttached(current_machine_selector_index))
                {
                    color.A = (byte)MIN_NEW_MACHINE_ALERT_TRANSPARENCY;
                }
                ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_PickupObject, 0.25f, color);
            }
            color = reset_color;

            // While a machine is being edited the drop and rotate prompts are drawn at full white,
            // in slots 0.25 and 0.39.
            if (ArcadecraftGame.IsMachineBeingEdited())
            {
                ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_DropObject, 0.25f, Color.White);
            }

            if (ArcadecraftGame.IsMachineBeingEdited())
            {
                color = reset_color;
                ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_RotateObject, 0.39f, Color.White);
            }
            

            // The machine info prompt is shown for any selected machine except the Christmas tree;
            // it moves from slot 0.39 to 0.58 when editing pushes rotate into 0.39.
            if (current_machine_selector_index != -1 && (ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(current_machine_selector_index).Get_mType() != ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE))
            {

                color = reset_color;
                float slot = 0.39f;
                if (ArcadecraftGame.IsMachineBeingEdited())
                {
                    slot = 0.58f;
                }
                if (ArcadecraftGame.DoesMachineHaveSuperGamerAttached(current_machine_selector_index))
                {
                    color.A = (byte)MIN_NEW_MACHINE_ALERT_TRANSPARENCY;
                }
                ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EnableMachineInfo, slot, color);
            }
            color = reset_color;

            // COINS
            if (current_machine_selector_index != -1)
            {
                float slot = 0.58f;
                
                bool is_valid_coin_button = false;
                bool is_valid_money_in_coin_box = false;

                if (ArcadecraftGame.IsValidTimeToEmptyCoinBox(current_machine_selector_index, is_valid_money_in_coin_box))
                {
                    is_valid_coin_button = true;
                }
                else if (ArcadecraftGame.DoesMachineHaveSuperGamerAttached(current_machine_selector_index))
                {
                    color.A = (byte)MIN_NEW_MACHINE_ALERT_TRANSPARENCY;
                    is_valid_coin_button = true;
                }

                if (is_valid_coin_button)
                {
                    float money_in_coin_box = ArcadecraftGame.GetMoneyInCoinBox(current_machine_selector_index);
                    // A coin box holding 100 or more makes the prompt pulse with the alert alpha,
                    // which replaces any dimming set above.
                    if (money_in_coin_box >= 100.0f)
                    {
                        color.A = (byte)mNewMachineAlertTransparency;
                    }
                    ArcadecraftGame.mFeaturesInterface.DrawButtonInSlot(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_EmptyCoins, slot, color);
                }
            }
        }

        /// <summary>
        /// The alpha always advances and bounces between 96 and 255; while the alert is on and a
        /// dialog, summary or room info screen is open, it is pinned to the minimum each frame so
        /// the alert stays faint.
        /// </summary>
        public void UpdateNewMachineAlertTransparency(GameTime game_time)
        {
            // Because the sign of the speed flips at each bound, adding it alternately brightens
            // and fades the alert.
            mNewMachineAlertTransparency += ArcadecraftGame.GetFrameBasedTimer(game_time, mNEW_MACHINE_ALERT_TRANSPARENCY_SPEED);
            if (mNewMachineAlertTransparency > MAX_NEW_MACHINE_ALERT_TRANSPARENCY)
            {
                mNewMachineAlertTransparency = MAX_NEW_MACHINE_ALERT_TRANSPARENCY;
                mNEW_MACHINE_ALERT_TRANSPARENCY_SPEED = -mNEW_MACHINE_ALERT_TRANSPARENCY_SPEED;
            }
            else if (mNewMachineAlertTransparency < MIN_NEW_MACHINE_ALERT_TRANSPARENCY)
            {
                mNewMachineAlertTransparency = MIN_NEW_MACHINE_ALERT_TRANSPARENCY;
                mNEW_MACHINE_ALERT_TRANSPARENCY_SPEED = -mNEW_MACHINE_ALERT_TRANSPARENCY_SPEED;
            }
            
            if (!mNewMachineAlertState)
            {
            }
            else if (ArcadecraftGame.IsConfirmationDialogEnabled() ||
                     ArcadecraftGame.IsMessageDialogEnabled() ||
                     ArcadecraftGame.IsBookKeeperDialogEnabled() ||
                     ArcadecraftGame.IsSummaryScreenEnabled() ||
                     ArcadecraftGame.IsArcadeRoomInfoEnabled())
            {
                mNewMachineAlertTransparency = MIN_NEW_MACHINE_ALERT_TRANSPARENCY;
            }
        }

        /// <summary>
        /// Does nothing while the balance is zero or more, so the pulse resumes from its last value
        /// when money goes negative again.
        /// </summary>
        public void UpdateNegativeCurrencyTransparency(GameTime game_time)
        {
            if (ArcadecraftGame.GetCurrentCurrency() >= 0)
            {
                return;
            }       
            else if (ArcadecraftGame.IsConfirmationDialogEnabled() ||
                     ArcadecraftGame.IsMessageDialogEnabled() ||
                     ArcadecraftGame.IsBookKeeperDialogEnabled() ||
                     ArcadecraftGame.IsSummaryScreenEnabled() ||
                     ArcadecraftGame.IsArcadeRoomInfoEnabled())
            {
                // While any dialog or info screen is open, the red money text is held at the faint
                // minimum.
                mNegativeCurrencyTransparency = MIN_NEGATIVE_CURRENCY_TRANSPARENCY;
            }
            else
            {
                // Otherwise the red pulse bounces between 96 and 255 in the same way as the alert
                // pulse.
                mNegativeCurrencyTransparency += ArcadecraftGame.GetFrameBasedTimer(game_time, mNEGATIVE_CURRENCY_TRANSPARENCY_SPEED);
                if (mNegativeCurrencyTransparency > MAX_NEGATIVE_CURRENCY_TRANSPARENCY)
                {
                    mNegativeCurrencyTransparency = MAX_NEGATIVE_CURRENCY_TRANSPARENCY;
                    mNEGATIVE_CURRENCY_TRANSPARENCY_SPEED = -mNEGATIVE_CURRENCY_TRANSPARENCY_SPEED;
                }
                else if (mNegativeCurrencyTransparency < MIN_NEGATIVE_CURRENCY_TRANSPARENCY)
                {
                    mNegativeCurrencyTransparency = MIN_NEGATIVE_CURRENCY_TRANSPARENCY;
                    mNEGATIVE_CURRENCY_TRANSPARENCY_SPEED = -mNEGATIVE_CURRENCY_TRANSPARENCY_SPEED;
                }
            }
        }

        /// <summary>
        /// Draws the alert only while its state flag is set, using the current pulse alpha.
        /// </summary>
        private void DrawNewMachineAlert(SpriteBatch sprite_batch)
        {
            if (mNewMachineAlertState)
            {
                Color color = Color.White;
                color.A = (byte)mNewMachineAlertTransparency;
                sprite_batch.Draw(mNewMachineAlertTexture, new Rectangle(mMachineAlertTexturePos_X,
                                                                         mMachineAlertTexturePos_Y,
                                                                         mNewMachineAlertTexture_Width,
                                                                         mNewMachineAlertTexture_Height),
                                                                         color);
            }
        }

        public void SetNewMachineAlertState(bool state)
        {
            mNewMachineAlertState = state;
        }

        /// <summary>
        /// Does nothing when no machine is selected (index -1); otherwise draws the machine's
        /// display name, its popularity stars and, for classic machines, the badge.
        /// </summary>
        private void DrawSelectedMachinesName(SpriteBatch sprite_batch)
        {
            int current_machine_selector_index = ArcadecraftGame.GetCurrentMachineSelectorIndex();

            if (current_machine_selector_index == -1)
            {
                return;
            }

            string display_name = ArcadecraftGame.GetFakeGameTitle_FIXED(current_machine_selector_index);

            Vector2 text_draw_pos = new Vector2(mMachineInfoText_X, mMachineInfoText_Y);

            ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse_1, display_name, text_draw_pos, Color.White);

            DrawStars_MachinePopularity(sprite_batch); // In Arcade Room

            if (ArcadecraftGame.IsClassic(current_machine_selector_index))
            {
                sprite_batch.Draw(mClassicBadgeTexture, new Rectangle(mClassicBadge_PositionX,
                                                                      mClassicBadge_PositionY,
                                                                      mClassicBadge_Width,
                                                                      mClassicBadge_Height),
                                                                      Color.White);
            }
        }

        /// <summary>
        /// Skips drawing when the selected index gives no machine, and for pop machines and
        /// Christmas trees, which get no popularity row.
        /// </summary>
        private void DrawStars_MachinePopularity(SpriteBatch sprite_batch)
        {
            int current_machine_selector_index = ArcadecraftGame.GetCurrentMachineSelectorIndex();
            ArcadeMachineEntity arcade_machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(current_machine_selector_index);

            if (arcade_machine == null
                || arcade_machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE
                || arcade_machine.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
            {
                return;
            }

            float star_x_pos = MACHINE_POPULARITY_STARS_POSITION_X;
            float star_y_pos = MACHINE_POPULARITY_STARS_POSITION_Y;
            float star_increments = MACHINE_POPULARITY_STARS_POSITION_INCREMENTS;

            _DrawStars_MachinePopularity(sprite_batch, arcade_machine, star_x_pos, star_y_pos, star_increments);
        }

        /// <summary>
        /// Same five-star layout as the arcade row, but using the machine's popularity from last
        /// week and the position and spacing passed in.
        /// </summary>
        private void _DrawStars_MachinePopularity(SpriteBatch sprite_batch, ArcadeMachineEntity arcade_machine, float star_x_pos, float star_y_pos, float star_increments)
        {
            int star_y = (int)(HUD_POSITION_Y + ArcadecraftGame.gScreenSize_Height * star_y_pos);

            float popularity = arcade_machine.GetCurrentMachinePopularityFromLastWeek();

            float num_filled_stars = 0.0f;
            float empty_fill_amount = 0.0f;

            ArcadecraftGame.GetNumStarsToDrawBasedOnPopularity(popularity, ref num_filled_stars, ref empty_fill_amount);


            // Fill in the filled spots in the star
            for (int i = 0; i < (int)(num_filled_stars); ++i)
            {
                // Slot i is placed at star_x_pos + star_increments * i as a fraction of screen
                // width; with 0.045 and 0.034 at 1280 pixels, slot 1 sits at pixel 101.
                int star_x = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * (star_x_pos + (star_increments * i)));

                sprite_batch.Draw(mStarTexture, new Rectangle(star_x,
                                                              star_y,
                                                              mStarTexture_Width,
                                                              mStarTexture_Height),
                                                              Color.White);
            }

            Color star_transparent_color = Color.White;
            star_transparent_color.A = (byte)STAR_TRANSPARENT_VALUE;

            // Fill in the rest with transparent stars.
            if (num_filled_stars < 5)
            {

                // Pads the row with faded stars from the first unfilled slot up to the fifth.
                for (int i = (int)(num_filled_stars); i < 5; ++i)
                {
                    int star_x = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * (star_x_pos + (star_increments * i)));

                    sprite_batch.Draw(mStarTexture, new Rectangle(star_x,
                                                                  star_y,
                                                                  mStarTexture_Width,
                                                                  mStarTexture_Height),
                                                                  star_transparent_color);
                }
            }

            // Last, the "block" / "fill" if there is any.
            if (empty_fill_amount > 0.0f)
            {
                // The partial star overlays the first faded slot, cropped to the fraction returned
                // by the game.
                int star_x = (int)(HUD_POSITION_X + ArcadecraftGame.gScreenSize_Width * (star_x_pos + (star_increments * (int)(num_filled_stars))));

                float new_width = mStarTexture.Width * empty_fill_amount;
                Rectangle source_rect = new Rectangle(0, 0, (int)new_width, mStarTexture_Height);

                sprite_batch.Draw(mStarTexture,
                    new Vector2(star_x, star_y),
                    source_rect,
                    Color.White);
            }
        }

        /// <summary>
        /// Shows the floor count against the maximum as count/max, for example 12/20, centred on
        /// mNumMachinesOnFloor_X, and then also draws the selected machine's stars.
        /// </summary>
        private void DrawNumMachinesOnFloor(SpriteBatch sprite_batch)
        {
            int num_machines_on_floor = ArcadecraftGame.GetNumberOfMachinesOnTheFloor_ExcludingStorageRoom();

            string num_machines_string = "";

            // The string is rebuilt when either the count or the maximum changes, and both new
            // values are cached for the next frame.
            if (mPreviousNumMachinesOnFloor != num_machines_on_floor || mPreviousMaxMachinesAllowed != ArcadecraftGame.GetMaxMachinesAllowedOnFloor())
            {
                mPreviousMaxMachinesAllowed = ArcadecraftGame.GetMaxMachinesAllowedOnFloor();
                mPreviousNumMachinesOnFloor = num_machines_on_floor;
                mPreviousNumMachinesOnFloor_String = num_machines_on_floor + "/" + ArcadecraftGame.GetMaxMachinesAllowedOnFloor();
                num_machines_string = mPreviousNumMachinesOnFloor_String;
            }
            else
            {
                num_machines_string = mPreviousNumMachinesOnFloor_String;
            }


            Vector2 text_draw_pos = new Vector2(mNumMachinesOnFloor_X, mNumMachinesOnFloor_Y);

            Vector2 string_measurements = mFontToUse_1.MeasureString(num_machines_string);
            // Centres by subtracting half the measured width from the anchor.
            text_draw_pos.X = text_draw_pos.X - (string_measurements.X / 2);
            
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse_1, num_machines_string, text_draw_pos, Color.White);
        
            // In HUD
            DrawStars_MachinePopularity(sprite_batch);
        }

        /// <summary>
        /// Draws only when the debug info option is on: three yellow lines, 20 pixels apart,
        /// starting 150 pixels above the bottom of the screen.
        /// </summary>
        private void DrawDebugInfo(SpriteBatch sprite_batch)
        {
            if (ArcadecraftGame.IsShowDebugInfo() == false)
            {
                return;
            }


            Vector2 text_draw_pos = new Vector2(MEM_POS_X, ArcadecraftGame.gScreenSize_Height - MEM_POS_Y);

            // Garbage Collector
            {
                // Refreshes the game's garbage statistics before they are printed.
                ArcadecraftGame.GarbageCollectionStatsUpdate();

                // KB Allocated
                ArcadecraftGame.mcSpriteBatch.DrawString(ArcadecraftGame.mcFont_12, "GC KB Allocated: " + ((float)GC.GetTotalMemory(false) / 1024).ToString("0.0", CultureInfo.CurrentCulture), text_draw_pos, Color.Yellow);

                text_draw_pos.Y += 20;

                // Avg Garbage Per Update
                ArcadecraftGame.mcSpriteBatch.DrawString(ArcadecraftGame.mcFont_12, "Avg Garbage Per Update (KB): " + (ArcadecraftGame._garbageAverageCreatedPerUpdateInKB).ToString("0.000", CultureInfo.CurrentCulture), text_draw_pos, Color.Yellow);

                text_draw_pos.Y += 20;

                ArcadecraftGame.mcSpriteBatch.DrawString(ArcadecraftGame.mcFont_12, "Num Machines Ambient Audio Playing: " + ArcadecraftGame.mcAudioManager.GetNumMachinesAmbientAudioPlaying(), text_draw_pos, Color.Yellow);
            }
        }

        /// <summary>
        /// Passes the machine index straight to the info panel, which decides whether to open or
        /// close.
        /// </summary>
        public void ToggleMachineInfo(int machine_index)
        {
            mMachineInfoHUD.Toggle(machine_index);
        }      

        /// <summary>
        /// Reports whether the machine info panel is open; DrawText uses it to decide whether to
        /// draw the panel.
        /// </summary>
        public bool IsMachineInfoEnabled()
        {
            return mMachineInfoHUD.IsEnabled();
        }

        public void SellMachineConfirmed()
        {
            mMachineInfoHUD.SellMachineConfirmed();
        }

        /// <summary>
        /// Reads the info panel's flag directly, so the answer reflects whatever the panel last
        /// set.
        /// </summary>
        public bool HasUserModifiedPriceOrDifficulty()
        {
            return mMachineInfoHUD.mHasModifiedPriceOrDifficulty;
        }

        public void SetPulseMenuHUDbutton(bool state)
        {
            mPulseMenuHUDbutton = state;
        }
        public bool GetPulseMenuHUDbutton()
        {
            return mPulseMenuHUDbutton;
        }

        #region PC Save   

        /// <summary>
        /// Runs the shared start/resume reset, then also clears the alert, the pulsing menu button
        /// and the cached money and expense strings so the next frame rebuilds them from the new
        /// game's values.
        /// </summary>
        public void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            mNewMachineAlertState = false;


            // Reset the cached strings.
            mPreviousCurrencyAmount = -999999;
            mPreviousCurrencyAmount_String = "";
            mPreviousMonthlyExpensesAmount = -999999;
            mPreviousMonthlyExpensesAmount_String = "";

            mPulseMenuHUDbutton = false;
        }

        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        /// <summary>
        /// Both pulses restart fully opaque, the info panel resets, and the season texture is
        /// chosen for the current month.
        /// </summary>
        public void Game_StartNewOrResume(GameTime game_time)
        {
            mNewMachineAlertTransparency = 255.0f;
            mNegativeCurrencyTransparency = 255.0f;
        
            mMachineInfoHUD.Game_StartNewOrResume(game_time);
            SetSimActiveTexture();
        }

        /// <summary>
        /// One method serves both directions: a non-null writer means save, otherwise the reader is
        /// used to load; it returns true on success and false on a tag mismatch or any exception.
        /// </summary>
        public bool Serialize(BinaryReader reader, BinaryWriter writer, string version_number)
        {
            bool return_value = false;
            string class_name = "HUD";


            try
            {
                if (writer != null) // If we are writing to file.
                {

                    // The class name is written as a tag before the data so loading can confirm it
                    // is reading this section.
                    writer.Write(class_name);

                    writer.Write(mNewMachineAlertState);

                    return_value = true;
                }
                else // if we are reading from file.
                {
                    string class_name_in_file = reader.ReadString();

                    // The saved alert flag is read only when the tag matches; on a mismatch the
                    // tag string has already been consumed and false is returned.
                    if (class_name_in_file == class_name)
                    {
                        mNewMachineAlertState = reader.ReadBoolean();

                        return_value = true;
                    }
                }
            }
            catch
            {
                return_value = false;
            }

            return return_value;
        }

        #endregion
    }
}
