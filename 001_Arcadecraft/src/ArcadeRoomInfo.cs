/*
 * Shows a panel that rates the arcade's popularity factors as rows of star icons. The panel opens
 * from the pause menu or from the in-game HUD. Enable pauses the simulation if it was running,
 * remembers the current GUI screen and switches to this panel's screen, and Disable undoes both.
 * ProcessInput calls Disable on the close keys, buttons or widget clicks for whichever context is
 * active. Each frame DrawText draws the background first, which reports its pixel rectangle back
 * through ref fields, and every later label, button and star row is placed as a fraction of that
 * rectangle, with each DrawStarsFor_ method summing a popularity amount and handing it to
 * _DrawStars.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    /// <summary>
    /// Holds the panel's open flag, the saved screen to return to, the last drawn background
    /// rectangle and the two star textures.
    /// </summary>
    public class ArcadeRoomInfo
    {
        /// <summary>
        /// Widget indices compared against GetLastWidgetClicked in ProcessInput; index 0 is checked
        /// only under the pause menu, indices 1 and 2 only otherwise.
        /// </summary>
        private const int CLOSE_BUTTON_1_WIDGET = 0;
        private const int CLOSE_BUTTON_2_WIDGET = 1;
        private const int CLOSE_BUTTON_3_WIDGET = 2;

        /// <summary>
        /// Fractions of the screen handed to DrawSummaryScreenBackgroundTexture as the background
        /// position; DrawText replaces one or both when the panel is shown outside the pause menu.
        /// </summary>
        private const float TEXTURE_POSITION_X = 0.43f;
        private const float TEXTURE_POSITION_Y = 0.16f;

        /// <summary>
        /// From here on, X constants are fractions of the background's width and Y constants
        /// fractions of its height, added to the background's top-left corner. With a background at
        /// (100, 50) sized 800 by 600, the continue button lands at 100 + 800 * 0.95 = 860 and 50 +
        /// 600 * 0.87 = 572.
        /// </summary>
        private const float CONTINUE_BUTTON_X = 0.95f;
        private const float CONTINUE_BUTTON_Y = 0.87f;

        /// <summary>
        /// Close box positions passed straight to DrawCloseBoxWidget as given; box 1 is drawn under
        /// the pause menu, box 2 otherwise unless the bookkeeper popularity message is showing.
        /// </summary>
        private const float CLOSE_BOX_1_X = 0.925f;     //pause menu
        private const float CLOSE_BOX_1_Y = 0.166f;

        private const float CLOSE_BOX_2_X = 0.725f;     //bookkeeper
        private const float CLOSE_BOX_2_Y = 0.166f;

        //popularity items stuff
        private const float HEADER_POSITION_X = 0.50f;
        private const float HEADER_POSITION_Y = 0.023f;

        private const float INCREASES_POSITION_X = 0.03f;
        private const float INCREASES_POSITION_Y = 0.14f;

        private const float DECREASES_POSITION_X = 0.03f;       //65% of background y position
        private const float DECREASES_POSITION_Y = 0.65f;

        /// <summary>
        /// Ends of the yellow rule drawn across the panel between the increases and decreases
        /// lists.
        /// </summary>
        private const float DEBUG_LINE_START_POS_X = 0.03f;
        private const float DEBUG_LINE_START_POS_Y = 0.61f;

        private const float DEBUG_LINE_END_POS_X = 0.97f;
        private const float DEBUG_LINE_END_POS_Y = 0.61f;

        //------------------------------------------------------------------------
        private const float STARS_POSITION_X = 0.775f;    //77.5% of background X pos
        private const float STARS_INCREASE_POSITION_Y = 0.21f;  //21% of background y pos

        private const float STARS_DECREASE_POSITION_Y = 0.72f;

        private const float STARS_INCREMENT_Y = 0.039f;

        private const float STARS_FOR_GENRES_X = STARS_POSITION_X;
        private const float STARS_FOR_GENRES_Y = 0.249f;  //24.9% of background y pos

        private const float STARS_FOR_UNDER_PRICING_X = STARS_POSITION_X;
        private const float STARS_FOR_UNDER_PRICING_Y = 0.288f; //28.8% of background y pos

        private const float STARS_FOR_EASY_DIFFICULTY_X = STARS_POSITION_X;
        private const float STARS_FOR_EASY_DIFFICULTY_Y = 0.327f; //32.7% of background y pos

        private const float STARS_FOR_GOOD_LAYOUT_X = STARS_POSITION_X;
        private const float STARS_FOR_GOOD_LAYOUT_Y = 0.366f; //36.6% of background y pos

        private const float STARS_CUSTOMIZATIONS_X = STARS_POSITION_X;
        private const float STARS_CUSTOMIZATIONS_Y = 0.405f; //40.5% of background y pos

        private const float STARS_SUPER_GAMER_X = STARS_POSITION_X;
        private const float STARS_SUPER_GAMER_Y = 0.444f;

        private const float STARS_SEASONAL_X = STARS_POSITION_X;
        private const float STARS_SEASONAL_Y = 0.483f;

        private const float STARS_CLASSICS_X = STARS_POSITION_X;
        private const float STARS_CLASSICS_Y = 0.522f;

        private const float STARS_FOR_BROKEN_MACHINES_X = STARS_POSITION_X;
        private const float STARS_FOR_BROKEN_MACHINES_Y = STARS_DECREASE_POSITION_Y;

        
        private const float STARS_FOR_OVER_PRICING_X = STARS_POSITION_X;
        private const float STARS_FOR_OVER_PRICING_Y = 0.759f;

        private const float STARS_FOR_HARD_DIFFICULTY_X = STARS_POSITION_X;
        private const float STARS_FOR_HARD_DIFFICULTY_Y = 0.798f;

        private const float STARS_FOR_BAD_LAYOUT_X = STARS_POSITION_X;
        private const float STARS_FOR_BAD_LAYOUT_Y = 0.837f;


        /// <summary>
        /// Horizontal gap between neighbouring star slots as a fraction of background width; at 800
        /// pixels wide each slot starts 28 pixels after the previous one. Alpha 48 out of 255 draws
        /// empty slots as faint copies, and every star is drawn at 70 percent of its source size.
        /// </summary>
        private const float STARS_POSITION_INCREMENTS = 0.035f;
        private const int STAR_TRANSPARENT_VALUE = 48;
        private const float STAR_SCALE = 0.70f;


        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// Room whose machines and popularity flags the star rows read; set by Initialize, so
        /// Initialize must run before any drawing.
        /// </summary>
        private ArcadeRoom mArcadeRoom = null;

        /// <summary>
        /// True while the panel is open; DrawText draws nothing while it is false.
        /// </summary>
        public bool mArcadeRoomInfoEnabled = false;
        /// <summary>
        /// Set by Enable only when it paused a running simulation, so Disable restarts the
        /// simulation only in that case.
        /// </summary>
        private bool mEnableSIMWhenExiting = false;

        /// <summary>
        /// Screen that was current when Enable ran, restored by Disable; stays GUI_SCREEN__INVALID
        /// until the first Enable.
        /// </summary>
        private GUIManager.eGUIScreens mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

        /// <summary>
        /// Pixel rectangle of the background as last drawn; DrawSummaryScreenBackgroundTexture
        /// writes these through ref parameters and every position computed after it in the same
        /// draw reads them. All are zero until the first draw.
        /// </summary>
        private int mSummaryBackground_PosX = 0;
        private int mSummaryBackground_PosY = 0;
        private int mSummaryBackground_Width = 0;
        private int mSummaryBackground_Height = 0;


        /// <summary>
        /// Gold star texture; together with the scaled size below it supplies the source rectangle
        /// for full and empty stars.
        /// </summary>
        private Texture2D mStarTexture = null;
        private int mStarTexture_Height = 0;        //treat this like 'void' since we're using high res textures sometimes
        private int mStarTexture_Width = 0;         //treat this like 'void' since we're using high res textures sometimes

        /// <summary>
        /// The same star in red, used for the decrease rows.
        /// </summary>
        private Texture2D mStarRedTexture = null;


        /// <summary>
        /// Stores the game and room, clears the saved screen and resets the panel through Init;
        /// textures are not touched here.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeRoom arcade_room)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mArcadeRoom = arcade_room;

            mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;

            Init();
        }

        /// <summary>
        /// Closes the panel and zeroes the background rectangle without restoring the GUI screen or
        /// the simulation, so it only resets state; Disable is the call that undoes Enable.
        /// </summary>
        public void Init()
        {
            //---------------------------------------
            mArcadeRoomInfoEnabled = false;


            mSummaryBackground_PosX = 0;
            mSummaryBackground_PosY = 0;
            mSummaryBackground_Width = 0;
            mSummaryBackground_Height = 0;
        }

        /// <summary>
        /// Scales the star size for the current resolution from the loaded texture's pixel size, so
        /// mStarTexture must already be loaded.
        /// </summary>
        private void SetVarsBasedOnResolution()
        {
            mStarTexture_Height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mStarTexture.Height);
            mStarTexture_Width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mStarTexture.Width);
        }

        public void LoadContent()
        {
            //textures
            LoadContentBasedOnResolution();
        }

        /// <summary>
        /// Both textures are loaded before SetVarsBasedOnResolution reads mStarTexture's size.
        /// </summary>
        private void LoadContentBasedOnResolution()
        {
            ArcadecraftGame.JustLoadObjectProperly(ref mStarTexture, "Textures/HUD/Star");
            ArcadecraftGame.JustLoadObjectProperly(ref mStarRedTexture, "Textures/HUD/StarRed");


            SetVarsBasedOnResolution();
        }

        /// <summary>
        /// Reloads both star textures and recomputes the scaled star size for the new resolution;
        /// the flag argument is not read.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadContentBasedOnResolution();
            SetVarsBasedOnResolution();
        }

        /// <summary>
        /// Disposes each texture and nulls the field, so a second call finds null and does nothing;
        /// LoadContent must run again before the panel is drawn.
        /// </summary>
        public void UnloadContent()
        {
            if (mStarTexture != null)
            {
                mStarTexture.Dispose();
                mStarTexture = null;
            }

            if (mStarRedTexture != null)
            {
                mStarRedTexture.Dispose();
                mStarRedTexture = null;
            }
        }


        /// <summary>
        /// Has no per-frame logic; every star amount is recomputed from live state each time the
        /// panel draws.
        /// </summary>
        public void Update(GameTime game_time)
        {

        }

        /// <summary>
        /// Closes the panel on the close input for its current context. Nothing happens while the
        /// scene editor is attached or while any listed dialog or menu is up, so those keep the
        /// input.
        /// </summary>
        public void ProcessInput(GameTime game_time)
        {
            if (ArcadecraftGame.mSceneInterface.Editor != null && ArcadecraftGame.mSceneInterface.Editor.EditorAttached)
            {
                return;
            }
            //must be ignored if ANY other menu is active
            if (ArcadecraftGame.IsConfirmationDialogEnabled() ||
                ArcadecraftGame.IsMessageDialogEnabled() ||
                ArcadecraftGame.IsDebugMenuActive() ||
                ArcadecraftGame.IsStoreMenuActive() ||
                ArcadecraftGame.IsCustomizeArcadeEnabled() ||
                ArcadecraftGame.IsBookKeeperDialogEnabled() ||
                ArcadecraftGame.IsSummaryScreenEnabled() ||
                ArcadecraftGame.IsDebugMenu_FreeCam())
            {
                return;
            }

            bool exiting_input_detected = false;
            // Under the pause menu the panel closes on Escape, Start, B or a click on widget 0;
            // otherwise on Enter, Start, A or a click on widget 1 or 2. Widget clicks count only
            // when IsInitialMouseClick is also true.
            if (ArcadecraftGame.IsPauseMenuEnabled())
            {
                exiting_input_detected = ((ArcadecraftGame.KeyWasJustPressed(Keys.Escape) ||
                                           ArcadecraftGame.ButtonWasJustPressed(Buttons.Start) ||
                                           ArcadecraftGame.ButtonWasJustPressed(Buttons.B)) ||
                                           (ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_1_WIDGET && ArcadecraftGame.IsInitialMouseClick()));
            }
            else //PROBABLY HUD ONLY
            {
                exiting_input_detected = ((ArcadecraftGame.KeyWasJustPressed(Keys.Enter) ||
                                          ArcadecraftGame.ButtonWasJustPressed(Buttons.Start) ||
                                          ArcadecraftGame.ButtonWasJustPressed(Buttons.A)) ||
                                          ((ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_2_WIDGET ||
                                          ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_3_WIDGET) &&
                                          ArcadecraftGame.IsInitialMouseClick()));
            }

            if (exiting_input_detected)
            {
                // Held input is cleared before the panel closes, so the press that closed it is
                // dropped before the previous screen takes over.
                ArcadecraftGame.FlushKeyboardAndController();
                ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", ArcadecraftGame.GetAudioCameraObject());
                Disable();
            }
        }

        /// <summary>
        /// Opens or closes the panel depending on its flag, playing the select cue on open and the
        /// back cue on close.
        /// </summary>
        public void Toggle()
        {
            if (mArcadeRoomInfoEnabled == false)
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
        /// Reopening resets only the background position; width and height keep the last drawn
        /// size, which DrawText uses to centre the panel on the first frame.
        /// </summary>
        public void Enable()
        {
            mArcadeRoomInfoEnabled = true;

            mSummaryBackground_PosX = 0;
            mSummaryBackground_PosY = 0;
            
            mEnableSIMWhenExiting = false;
                                        
            // Pauses a running simulation and records that it did; a simulation that was already
            // stopped stays stopped after Disable.
            if (ArcadecraftGame.IsSimEngineEnabled())
            {
                mEnableSIMWhenExiting = true;

                ArcadecraftGame.DisableSimEngine();
            }

            ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();

            // The current screen has to be saved before SetupGUI switches away from it, otherwise
            // Disable would restore the info screen itself.
            mPreviousGUIScreen = ArcadecraftGame.mGUIManager.GetCurrentGUIScreen();
            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__ARCADE_ROOM_INFO);
        }

        /// <summary>
        /// Restores the screen saved by Enable; if Enable never ran this is GUI_SCREEN__INVALID.
        /// The simulation restarts only when Enable stopped it.
        /// </summary>
        public void Disable()
        {
            mArcadeRoomInfoEnabled = false;

            if (mEnableSIMWhenExiting)
            {
                ArcadecraftGame.EnableSimEngine();
            }

            ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuDisable();
            ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(mPreviousGUIScreen);
        }

        /// <summary>
        /// Switches the GUI manager to the given screen and enables every widget on it.
        /// </summary>
        private void SetupGUI(GUIManager.eGUIScreens gui_screen)
        {
            ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);
            ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();
        }

        /// <summary>
        /// Draws the open panel in a fixed order: background first, because it fills the rectangle
        /// fields that the continue button, text, rule, stars and close box are all positioned
        /// from.
        /// </summary>
        public void DrawText(SpriteBatch sprite_batch)
        {
            if (mArcadeRoomInfoEnabled)
            {
                float x_pos = TEXTURE_POSITION_X;
                float y_pos = TEXTURE_POSITION_Y;

                // Three layouts: under the pause menu the background sits at the default
                // fractions; with the bookkeeper popularity message showing it moves up to 0.072;
                // otherwise it is centred horizontally.
                if (!ArcadecraftGame.IsPauseMenuEnabled())  //not pause menu -> bookkeeper store pause menu
                {
                    if (ArcadecraftGame.IsMessageBeingDisplayed_BOOKKEEPER_ARCADE_POPULARITY_INFO_OR_REMINDER())
                    {
                        y_pos = 0.072f;
                        x_pos = TEXTURE_POSITION_X;
                    }
                    else //bookkeeper -> hud only menu
                    {
                        // Centres using the width from the previous draw and converts back to a
                        // screen fraction. A 1280 pixel screen and an 800 pixel background give
                        // (640 - 400) / 1280 = 0.1875; before the first draw the width is 0 and
                        // the fraction is 0.5.
                        x_pos = (ArcadecraftGame.gScreenSize_Width / 2f) - (mSummaryBackground_Width / 2f);
                        x_pos /= ArcadecraftGame.gScreenSize_Width;
                    }
                    
                    
                }

                ArcadecraftGame.DrawSummaryScreenBackgroundTexture(sprite_batch, x_pos, y_pos, ref mSummaryBackground_PosX, ref mSummaryBackground_PosY,
                                                                             ref mSummaryBackground_Width, ref mSummaryBackground_Height);


                // The continue button appears only in the HUD layout, where neither the pause menu
                // nor the bookkeeper message is showing.
                if (!ArcadecraftGame.IsPauseMenuEnabled() && !ArcadecraftGame.IsMessageBeingDisplayed_BOOKKEEPER_ARCADE_POPULARITY_INFO_OR_REMINDER())
                {
                    x_pos = (int)(mSummaryBackground_PosX + mSummaryBackground_Width * CONTINUE_BUTTON_X);
                    y_pos = (int)(mSummaryBackground_PosY + mSummaryBackground_Height * CONTINUE_BUTTON_Y);

                    ArcadecraftGame.mFeaturesInterface.DrawButton(sprite_batch, ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Continue,
                                                                                                (int)x_pos, (int)y_pos, Color.White);
                }

                DrawPopularityItems(sprite_batch);
                DrawPopularityValues(sprite_batch);

                // The close box position depends on the layout; the bookkeeper layout draws none.
                if (ArcadecraftGame.IsPauseMenuEnabled())
                {
                    ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_1_X, CLOSE_BOX_1_Y);
                }
                else
                {
                    if (!ArcadecraftGame.IsMessageBeingDisplayed_BOOKKEEPER_ARCADE_POPULARITY_INFO_OR_REMINDER())
                    {
                        ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_2_X, CLOSE_BOX_2_Y);
                    }
                }
            }
        }

        /// <summary>
        /// Draws the header, the two label lists and a rule between them, all placed relative to
        /// the background rectangle from the current draw, so this must run after the background is
        /// drawn.
        /// </summary>
        public void DrawPopularityItems(SpriteBatch sprite_batch)
        {
            string sentence = "";

            SpriteFont font;
            Vector2 res = Vector2.Zero;

            //----
            sentence = "ARCADE POPULARITY INFO";

            // Outside the pause menu the header names the current month; GetCurrentMonth is used
            // as 1-based, so month 1 reads index 0 of mSIM_Months.
            if (!ArcadecraftGame.IsPauseMenuEnabled())
            {
                sentence = "ARCADE POPULARITY FOR " + SimEngine.mSIM_Months[ArcadecraftGame.GetCurrentMonth() - 1];
            }

            int x_pos = (int)(mSummaryBackground_PosX + mSummaryBackground_Width * HEADER_POSITION_X);
            int y_pos = (int)(mSummaryBackground_PosY + mSummaryBackground_Height * HEADER_POSITION_Y);

            res = new Vector2(x_pos, y_pos);

            font = ArcadecraftGame.mcFont_17;

            res = new Vector2(res.X, res.Y);
            // Centres the header on its anchor by moving it left by half the measured text width;
            // an anchor at x 500 with text 300 wide starts the text at 350.
            Vector2 len = font.MeasureString(sentence);
            res.X = res.X - len.X / 2;

            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, sentence, res, Color.Yellow);


            //----
            x_pos = (int)(mSummaryBackground_PosX + mSummaryBackground_Width * INCREASES_POSITION_X);
            y_pos = (int)(mSummaryBackground_PosY + mSummaryBackground_Height * INCREASES_POSITION_Y);

            res = new Vector2(x_pos, y_pos);

            font = ArcadecraftGame.mcFont_12;
            // The label lists switch to the larger font when high-definition text assets are in
            // use.
            if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                font = ArcadecraftGame.mcFont_18;
            }

            // A blank line follows each heading; the labels are listed in the same order as the
            // star rows drawn by DrawPopularityValues.
            sentence = "INCREASES" +
                       "\n\n" +
                       "NEW MACHINES PURCHASED\n" +
                       "MULTIPLE GENRES\n" +
                       "PRICING\n" +
                       "DIFFICULTY\n" +
                       "MACHINE LAYOUT\n" +
                       "ARCADE CUSTOMIZATIONS\n" +
                       "SUPER GAMER PLAYING\n" +
                       "SEASONAL AND EVENTS\n" +
                       "CLASSIC MACHINES";

            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, sentence, res, Color.White);


            x_pos = (int)(mSummaryBackground_PosX + mSummaryBackground_Width * DECREASES_POSITION_X);
            y_pos = (int)(mSummaryBackground_PosY + mSummaryBackground_Height * DECREASES_POSITION_Y);

            res = new Vector2(x_pos, y_pos);

            sentence = "DECREASES" +
                       "\n\n" +
                       "BROKEN MACHINES\n"+
                       "PRICING\n" +
                       "DIFFICULTY\n" +
                       "LAYOUT";

            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, sentence, res, Color.White);

            x_pos = (int)(mSummaryBackground_PosX + mSummaryBackground_Width * DEBUG_LINE_START_POS_X);
            // The checked casts throw OverflowException if the computed pixel value does not fit
            // an int, instead of wrapping.
            y_pos = checked((int)(mSummaryBackground_PosY + mSummaryBackground_Height * DEBUG_LINE_START_POS_Y));

            int x_pos2 = (int)(mSummaryBackground_PosX + mSummaryBackground_Width * DEBUG_LINE_END_POS_X);
            int y_pos2 = checked((int)(mSummaryBackground_PosY + mSummaryBackground_Height * DEBUG_LINE_START_POS_Y));
            
            Vector2 start = new Vector2(x_pos, y_pos);
            Vector2 end = new Vector2(x_pos2, y_pos2);

            DebugLines.DrawLine(sprite_batch, Color.Yellow, start, end);
            }

        /// <summary>
        /// Draws one star row per factor: nine increase rows in gold, then four decrease rows in
        /// red.
        /// </summary>
        public void DrawPopularityValues(SpriteBatch sprite_batch)
        {
            DrawStarsFor_NewMachines(sprite_batch);
            DrawStarsFor_Genres(sprite_batch);
            DrawStarsFor_UnderPricing(sprite_batch);
            DrawStarsFor_EasyDifficulty(sprite_batch);
            DrawStarsFor_GoodLayout(sprite_batch);
            DrawStarsFor_Customizations(sprite_batch);
            DrawStarsFor_SuperGamer(sprite_batch);
            DrawStarsFor_Seasonal(sprite_batch);
            DrawStarsFor_Classics(sprite_batch);

            DrawStarsFor_BrokenMachines(sprite_batch);
            DrawStarsFor_OverPricing(sprite_batch);
            DrawStarsFor_HardDifficulty(sprite_batch);
            DrawStarsFor_BadLayout(sprite_batch);
        }


        /// <summary>
        /// Sums the newly-placed-machine popularity amounts recorded on every active machine;
        /// inactive machines are skipped even if they still hold such entries. Two active machines
        /// with entries of 0.05 and 0.1 give 0.15.
        /// </summary>
        public void DrawStarsFor_NewMachines(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            // Init fills the temporary before the loop overwrites it with each entry.
            ArcadeMachinePopularity.tGenericArcadePopularityIncrease temp_gapi = new ArcadeMachinePopularity.tGenericArcadePopularityIncrease();
            temp_gapi.Init();

            for (int i = 0; i < mArcadeRoom.mArcadeMachines.Count; i++)
            {
                if (mArcadeRoom.mArcadeMachines[i].IsActive())
                {
                    for (int k = 0; k < mArcadeRoom.mArcadeMachines[i].mArcadeMachinePopularity.mGenericArcadePopularityIncrease.Count; k++)
                    {
                        temp_gapi = mArcadeRoom.mArcadeMachines[i].mArcadeMachinePopularity.mGenericArcadePopularityIncrease[k];

                        if (temp_gapi.mType == ArcadeMachinePopularity.eGenericArcadePopularityIncreaseType.GENERIC_ARCADE_POPULARITY_INCREASE__NEWLY_PLACED_MACHINE)
                        {
                            popularity_increases += temp_gapi.mIncreasedPopularityAmount;
                        }
                    }
                }
            }


            bool star_is_red = false;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_INCREASE_POSITION_Y);
        }

        /// <summary>
        /// Asks the room once for each genre value below eGenres.Count and adds a fixed share for
        /// each one that qualifies.
        /// </summary>
        public void DrawStarsFor_Genres(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            // Each genre on the floor adds 0.085 (no genre is strategy, so none is skipped). For
            // example, four qualifying genres give 0.34.
            for (int index = 0; index < (int)ArcadeMachineDefinition.eGenres.Count; index++)
            {
                if (index == (int)ArcadeMachineDefinition.eGenres.GENRES_STRATEGY)  //this doesn't count towards anything
                {
                    continue;
                }

                bool is_valid = mArcadeRoom.IsThereAValidGenreOnTheFloor((ArcadeMachineDefinition.eGenres)index);

                if (is_valid)
                {
                    popularity_increases += 0.085f;
                }
            }

            bool star_is_red = false;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_FOR_GENRES_Y);
        }

        /// <summary>
        /// A set flag shows a fixed 0.1 amount and a clear flag shows 0, which leaves only empty
        /// stars; easy difficulty, classics and the first three decrease rows follow the same
        /// pattern.
        /// </summary>
        public void DrawStarsFor_UnderPricing(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyUnderPricedMachines)
            {
                popularity_increases = 0.1f; //10% for first set (one star)
            }

            bool star_is_red = false;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_FOR_UNDER_PRICING_Y);
        }

        public void DrawStarsFor_EasyDifficulty(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyEasyMachines)
            {
                popularity_increases = 0.1f;    //10% for first set (one star)
            }

            bool star_is_red = false;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_FOR_EASY_DIFFICULTY_Y);
        }

        /// <summary>
        /// Scales with machines against a wall at 0.01 each, so 12 such machines give 0.12.
        /// </summary>
        public void DrawStarsFor_GoodLayout(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            popularity_increases = mArcadeRoom.mArcadeRoomPopularity.mNumMachinesAgainstWall * 0.01f;

            bool star_is_red = false;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_FOR_GOOD_LAYOUT_Y);
        }

        /// <summary>
        /// Adds a fixed share for each customization whose popularity timer is running: 0.1 for
        /// floors, walls and graphics, 0.05 for pillars and 0.2 for neon, reaching 0.55 with all
        /// five.
        /// </summary>
        public void DrawStarsFor_Customizations(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            if (ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Floors())
            {
                popularity_increases += 0.1f;
            }

            if (ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Walls())
            {
                popularity_increases += 0.1f;
            }

            if (ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Pillars())
            {
                popularity_increases += 0.05f;
            }

            if (ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Graphics())
            {
                popularity_increases += 0.1f;
            }

            if (ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Neon())
            {
                popularity_increases += 0.2f;
            }
            
            //----
            bool star_is_red = false;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_CUSTOMIZATIONS_Y);
        }


        /// <summary>
        /// Adds 0.1 only while the super gamer state is PLAYING.
        /// </summary>
        public void DrawStarsFor_SuperGamer(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            bool is_valid = (ArcadecraftGame.GetSuperGamerState() == SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__PLAYING);

            if (is_valid)
            {
                popularity_increases += 0.1f;
            }

            //----
            bool star_is_red = false;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_SUPER_GAMER_Y);
        }

        /// <summary>
        /// Adds the grand opening amount, 0.1 in months 7 and 8, and 0.1 when a seasonal item was
        /// bought; in month 8 with the item bought and a zero grand opening amount the total is
        /// 0.2.
        /// </summary>
        public void DrawStarsFor_Seasonal(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            popularity_increases += mArcadeRoom.mArcadeRoomPopularity.mPopularityIncreaseForGrandOpening;

            int month_up_top = ArcadecraftGame.GetCurrentMonth();
            if (month_up_top >= 7 && month_up_top <= 8)
            {
                popularity_increases += 0.1f; //10% for first set (one star)
            }

            if (mArcadeRoom.mArcadeRoomPopularity.mSeasonalItemPurchased)
            {
                popularity_increases += 0.1f;//10% for first set (one star)
            }

            bool star_is_red = false;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_SEASONAL_Y);
        }

        public void DrawStarsFor_Classics(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            if (mArcadeRoom.mArcadeRoomPopularity.mEnoughClassicMachines)
            {
                popularity_increases += 0.1f; //10% for first set (one star)
            }

            bool star_is_red = false;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_CLASSICS_Y);
        }

        /// <summary>
        /// Decrease rows pass true so _DrawStars draws them with the red texture.
        /// </summary>
        public void DrawStarsFor_BrokenMachines(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyBrokenMachines)
            {
                popularity_increases = 0.1f; //10% for first set (one star)
            }

            bool star_is_red = true;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_FOR_BROKEN_MACHINES_Y);
        }


        public void DrawStarsFor_OverPricing(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyOverPricedMachines)
            {
                popularity_increases = 0.1f; //10% for first set (one star)
            }

            bool star_is_red = true;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_FOR_OVER_PRICING_Y);
        }

        public void DrawStarsFor_HardDifficulty(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyHardMachines)
            {
                popularity_increases = 0.1f; //10% for first set (one star)
            }

            bool star_is_red = true;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_FOR_HARD_DIFFICULTY_Y);
        }

        /// <summary>
        /// Uses the count of machines not against a wall at 0.01 each, the mirror of
        /// DrawStarsFor_GoodLayout.
        /// </summary>
        public void DrawStarsFor_BadLayout(SpriteBatch sprite_batch)
        {
            float popularity_increases = 0.0f;

            popularity_increases = mArcadeRoom.mArcadeRoomPopularity.mNumMachinesNotAgainstWall * 0.01f;

            bool star_is_red = true;
            _DrawStars(sprite_batch, star_is_red, popularity_increases, STARS_POSITION_X, STARS_FOR_BAD_LAYOUT_Y);
        }

        //----------------
        public void _DrawStars(SpriteBatch sprite_batch, bool use_red_star, float popularity_increases, float x_pos, float y_pos)
        {
            // Draws one row of five star slots at row fraction y_pos.
            // GetNumStarsToDrawBasedOnPopularity turns the amount into a whole-star count and a
            // partial fraction; whole stars are drawn opaque, the remaining slots up to five
            // faint, and the partial star over the first faint slot.
            Texture2D use_this_star_texture = mStarTexture;

            if (use_red_star)
            {
                use_this_star_texture = mStarRedTexture;
            }

            //----

            float num_stars_to_draw = 0.0f;
            float num_stars_partial = 0.0f;

            ArcadecraftGame.GetNumStarsToDrawBasedOnPopularity(popularity_increases, ref num_stars_to_draw, ref num_stars_partial);

            //graphic part of stars - short blue stars
            int position_y = (int)(mSummaryBackground_PosY + mSummaryBackground_Height * y_pos);
            int position_x = 0;

            // Slot i starts STARS_POSITION_INCREMENTS * i of the background width to the right of
            // the row start.
            for (int i = 0; i < (int)num_stars_to_draw; i++)
            {
                position_x = (int)(mSummaryBackground_PosX + mSummaryBackground_Width * (x_pos + (STARS_POSITION_INCREMENTS * i)));

                Rectangle full_star_source_rect = new Rectangle(0, 0, mStarTexture_Width, mStarTexture_Height);

                sprite_batch.Draw(use_this_star_texture, new Vector2(position_x, position_y), full_star_source_rect, Color.White, 0,
                                                      new Vector2(0, 0), STAR_SCALE, SpriteEffects.None, 0);

            }

            //grey background part of the stars
            Color transparent_star = Color.White;
            transparent_star.A = STAR_TRANSPARENT_VALUE;

            // Empty slots fill from the first unused index up to five; with three whole stars,
            // slots 3 and 4 are drawn faint, and with five or more no faint star is drawn.
            if (num_stars_to_draw < 5)
            {
                for (int i = (int)num_stars_to_draw; i < 5; i++)
                {
                    position_x = (int)(mSummaryBackground_PosX + mSummaryBackground_Width * (x_pos + (STARS_POSITION_INCREMENTS * i)));
            
                    Rectangle transparent_star_source_rect = new Rectangle(0, 0, mStarTexture_Width, mStarTexture_Height);

                    sprite_batch.Draw(use_this_star_texture, new Vector2(position_x, position_y), transparent_star_source_rect, transparent_star, 0,
                                                           new Vector2(0, 0), STAR_SCALE, SpriteEffects.None, 0);
                }
            }

            //partial star #2
            if (num_stars_partial > 0.0f)
            {
                // The partial star goes in slot num_stars_to_draw, on top of the faint star
                // already drawn there.
                position_x = (int)(mSummaryBackground_PosX + mSummaryBackground_Width * (x_pos + (STARS_POSITION_INCREMENTS * (int)num_stars_to_draw)));

                // Crops the source to the left part of the texture's own pixel width; a fraction
                // of 0.5 on a 64 pixel wide texture shows its left 32 pixels.
                float num_partial_pixels = mStarTexture.Width * num_stars_partial;

                Rectangle part_star_source_rect = new Rectangle(0, 0, (int)num_partial_pixels, mStarTexture_Height);

                sprite_batch.Draw(use_this_star_texture, new Vector2(position_x, position_y), part_star_source_rect, Color.White, 0,
                                                     new Vector2(0, 0), STAR_SCALE, SpriteEffects.None, 0);
            }
        }


    }
}
