/*
 * Shows a popup panel for one placed arcade machine. The top half lists its genre, dates, purchase
 * price, earnings, repair costs and coin-box money, and below that come four options: repair,
 * price per play, difficulty and sell. SetCurrentMachineInfoIndex turns a room index into a
 * machine definition and a world entity, and Toggle or Enable then opens the panel and switches
 * the GUI to its screen. Disable restores the screen that was current at opening and clears the
 * selection through Reset. While the panel is open with a machine chosen, Update recomputes the
 * sell price and repair cost each frame before reading keyboard, controller and mouse input, which
 * moves the selector, cycles values or hands sell and repair requests to confirmation dialogs.
 * DrawText renders from the same fields and, like Update, does nothing while the panel is closed
 * or the index is negative.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using System.Globalization;

namespace Arcadecraft
{
    /// <summary>
    /// Implements IAudioEmitter through plain position, orientation and velocity properties; no
    /// method in this class writes them, so they keep their defaults unless set from outside.
    /// </summary>
    public class MachineInfoHUD : IAudioEmitter
    {
        #region Declarations:
        // Constants: 
        const int MAX_FE_LINES = 4;
        /// <summary>
        /// Close-box position passed unchanged to the main menu's DrawCloseBoxWidget after the
        /// panel is drawn.
        /// </summary>
        const float CLOSE_BOX_X = 0.384f;
        const float CLOSE_BOX_Y = 0.166f;

        /// <summary>
        /// Set by Initialize and used only to toggle the panel shut when one of the close widgets
        /// is clicked.
        /// </summary>
        private ArcadeRoom mArcadeRoom = null;                                  // The room the user is in.
        /// <summary>
        /// Background texture whose resolution-scaled pixel size defines the box that every text,
        /// value and selector position below is a fraction of.
        /// </summary>
        private Texture2D mMachineInfoMenuBackground = null;

        /// <summary>
        /// Background top-left as fractions of the screen; on a 1280x720 screen it lands at (37,
        /// 115) after truncation to int.
        /// </summary>
        private const float TEXTURE_POSITION_X = 0.029f;
        private const float TEXTURE_POSITION_Y = 0.161f;
        /// <summary>
        /// Left edge of every label, as a fraction of the background width, shared by the info
        /// block and the options block.
        /// </summary>
        private const float STATIC_TEXT_POSITION_X = 0.03f;

        /// <summary>
        /// Vertical fractions of the background height for the "MACHINE INFO" header and the
        /// "OPTIONS" header.
        /// </summary>
        private const float HEADER1_POSITION_Y = 0.018f;
        private const float HEADER2_POSITION_Y = 0.55f;
        /// <summary>
        /// Right edge that values are aligned against: each value's measured width is subtracted
        /// from this x so its right side ends here.
        /// </summary>
        private const float TEXT_POSITION_X = 0.95f;
        /// <summary>
        /// First-row y fractions for the info block and the options block; each later row adds one
        /// TEXT_LINE_CARRIAGE.
        /// </summary>
        private const float TEXT_POSITION_TOP_HALF_Y = 0.125f;
        private const float TEXT_POSITION_BOTTOM_HALF_Y = 0.655f;
        /// <summary>
        /// Selector box origin; its y sits slightly above the first option row (0.648 against
        /// 0.655) and moves down one carriage per selected line.
        /// </summary>
        private const float SELECTOR_POSITION_X = 0.0157f;
        private const float SELECTOR_POSITION_Y = 0.648f;

        /// <summary>
        /// Row spacing as a fraction of the background height; with a 600-pixel-high background,
        /// info row 3 is at 0.125 + 3 * 0.055 = 0.29, or 174 pixels below the background top.
        /// </summary>
        private const float TEXT_LINE_CARRIAGE = 0.055f;

        /// <summary>
        /// Pixel width measured with the normal panel font; a song name wider than this is drawn
        /// with mcFont_12 instead.
        /// </summary>
        private const float MAX_SIZE_OF_SONG_NAME_FOR_LARGE_FONT = 483.0f;      // The size of the name of the current song for jukebox. If this size is exceeded revert to a small font.

        /// <summary>
        /// Option rows in drawing order, compared by integer value with mCurrentFESelectorLine, so
        /// reordering them changes which row each key press edits. MAX_FE_LINES matches Count (4),
        /// letting the selector range from 0, repair, to 3, sell.
        /// </summary>
        private enum eMachineInfoOptions : int
        {
            OPTIONS_REPAIR = 0,
            OPTIONS_PRICE_PER_PLAY,
            OPTIONS_SET_DIFFICULTY,
            OPTIONS_SELL,
            Count
        }
        /// <summary>
        /// Selected option row, kept between 0 and MAX_FE_LINES - 1 by ProcessInput and set back to
        /// 0 by Reset.
        /// </summary>
        public int mCurrentFESelectorLine = 0;                         // The line in the front-end main menu that the selection box is at.
        /// <summary>
        /// -1 means no machine is selected; Update and DrawText then return immediately.
        /// </summary>
        private int mCurrentMachineIndex = -1;                          // The room index of the machine info we're looking at.
        private ArcadeMachineDefinition mCurrentMachineDefinition = null;   // The definition of the machine.
        private ArcadeMachineEntity mCurrentMachineEntity = null;           // The machine in the game world that the user is indicating they want info about.
        /// <summary>
        /// Recomputed on every Update and passed as the price to the sell confirmation.
        /// </summary>
        private float mCurrentSellPrice = 0.0f;                         // The current sell price of the machine.
        /// <summary>
        /// Recomputed on every Update; when it is zero, choosing repair shows a message or plays a
        /// refusal sound instead of opening a confirmation.
        /// </summary>
        private float mCurrentRepairCost = 0.0f;                        // The cost it takes to repair a machine.
        /// <summary>
        /// Both type flags are set true only in SetCurrentMachineInfoIndex and set false only by
        /// Reset.
        /// </summary>
        private bool mIsPopMachine = false;                             // True if the machine is a POP machine. Some options are disabled.
        private bool mIsJukebox = false;                                // True if the machine is a Jukebox; some options are disabled.
        
        /// <summary>
        /// Reset leaves this untouched, so it survives closing the panel; only
        /// Game_StartNewOrResume clears it.
        /// </summary>
        public bool mHasModifiedPriceOrDifficulty = false;              // True if the user modified the price of an arcade machine, difficulty, etc.. so that we can force a save when exiting.
        /// <summary>
        /// Captured by Enable before the panel's own screen replaces it, and handed back to the GUI
        /// manager by Disable.
        /// </summary>
        public GUIManager.eGUIScreens mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;      // The screen we were in before we viewed this info in case it's a popup and we want to return.
        
        // Optimization: Keep track of money made every time we update. If it's changed do the float to string.
        private float mPreviousMoneyMadeSoFar = 0.0f;
        /// <summary>
        /// String cache paired with the value it was built from; the text is rebuilt only when the
        /// rounded value differs from the one last drawn. Reset does not clear it, so it carries
        /// across machines and openings.
        /// </summary>
        private string mPreviousMoneyMadeSoFar_String = "0.00";
        /// <summary>
        /// Same value-and-string cache for repair costs to date.
        /// </summary>
        private float mPreviousRepairCosts = 0.0f;
        private string mPreviousRepairCosts_String = "0.00";

        // Optimization: Keep track of money in the coin box every time we update. If it's changed do the float to string.
        private float mPreviousMoneyInCoinBox = 0.0f;
        /// <summary>
        /// Same cache for coin-box money, holding the value after the 500 display cap has been
        /// applied.
        /// </summary>
        private string mPreviousMoneyInCoinBox_String = "0.00";
        #endregion

        #region IAudioEmitter Members

        /// <summary>
        /// Game object behind every asset, audio, GUI, input and economy call in this class;
        /// assigned by Initialize.
        /// </summary>
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        Vector3 position;
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        Vector3 forward;
        public Vector3 Forward
        {
            get { return forward; }
            set { forward = value; }
        }

        Vector3 up;
        public Vector3 Up
        {
            get { return up; }
            set { up = value; }
        }

        Vector3 velocity;
        public Vector3 Velocity
        {
            get { return velocity; }
            // Velocity can be set only from this class or a subclass.
            protected set { velocity = value; }
        }

        #endregion

        // Initialize:
        public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeRoom arcade_room)
        {
            // Initialize has to run before LoadContent, because texture loading goes through this
            // game object.
            this.ArcadecraftGame = arcadecraft_game;
            mArcadeRoom = arcade_room;
            // The panel starts closed; Reset then clears the selection and the stored previous
            // screen.
            mMachineInfoHUDEnabled = false;
            Reset();
        }
        /// <summary>
        /// True while the panel is open; gates both Update and DrawText.
        /// </summary>
        private bool mMachineInfoHUDEnabled;

        // Content:
        public void LoadContent()
        {
            LoadTexturesBasedOnResolution();
        }
        
        public void LoadTexturesBasedOnResolution()
        {
            // The field is passed by ref so the game's helper can assign the loaded texture
            // straight into it.
            this.ArcadecraftGame.JustLoadObjectProperly(ref mMachineInfoMenuBackground, "Textures/HUD/MachineInfo");
        }
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            // The flag is not used; every resolution change reloads the same asset path.
            LoadTexturesBasedOnResolution();
        }
        public void UnloadContent()
        {
            // The null check lets UnloadContent run before loading or twice without calling
            // Dispose on null, and clearing the field makes a repeat call skip it.
            if (mMachineInfoMenuBackground != null)
            {
                mMachineInfoMenuBackground.Dispose();
                mMachineInfoMenuBackground = null;
            }
        }

        // Reset:
        private void Reset()
        {
            // Clears the selected machine, its type flags and the stored screen, but not the
            // money-string caches or mHasModifiedPriceOrDifficulty.
            mCurrentFESelectorLine = 0;
            mCurrentMachineIndex = -1;
            mCurrentMachineDefinition = null;
            mCurrentMachineEntity = null;
            mCurrentSellPrice = 0.0f;
            mCurrentRepairCost = 0.0f;
            mIsPopMachine = false;
            mIsJukebox = false;
            mPreviousGUIScreen = GUIManager.eGUIScreens.GUI_SCREEN__INVALID;
        }

        // Update:
        public void Update(GameTime game_time)
        {
            // With the panel closed or no machine chosen, neither the cost refresh nor input
            // processing runs.
            if (mMachineInfoHUDEnabled == false) { return; }
            if (mCurrentMachineIndex == -1) { return; }

            UpdateMachineInfoHUD(game_time);
        }

        // Set the current machine index so that we can access its information:
        public void SetCurrentMachineInfoIndex(int machine_index)
        {
            // Also called with -1 to drop the selection, as SellMachineConfirmed does.
            mCurrentMachineIndex = machine_index;
            if (mCurrentMachineIndex != -1)
            {
                // The definition is found through a title derived from the room index, while the
                // entity is fetched from the index directly.
                string machine_name = ArcadecraftGame.GetFakeGameTitle_FIXED(mCurrentMachineIndex);
                mCurrentMachineDefinition = ArcadecraftGame.GetArcadeMachineDefinition_FromGameTitle(machine_name);
                mCurrentMachineEntity = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);

                // Neither flag is set false here, so clearing them depends on Reset, which Disable
                // runs.
                if (mCurrentMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE)
                {
                    mIsPopMachine = true;
                }
                else if (mCurrentMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
                {
                    mIsJukebox = true;
                }
            }
            else
            {
                // Dropping both references alongside the -1 index; DrawMachineInfo dereferences
                // them and is only reached while the index is not negative.
                mCurrentMachineDefinition = null;
                mCurrentMachineEntity = null;
            }
        }

        // Called when we reach the front-end on our first time:
        public void Game_StartNewOrResume(GameTime game_time)
        {
            // Clears the modified flag together with the selection, so a new or resumed game
            // begins with nothing pending to save.
            mHasModifiedPriceOrDifficulty = false;
            Reset();
        }

        // Whent he user hits the information:
        private void UpdateMachineInfoHUD(GameTime game_time)
        {
            // We have to check these each update in-case something has changed (sales, damage, etc..):
            mCurrentSellPrice = ArcadecraftGame.CALCULATION_GetCurrentSellPrice(mCurrentMachineEntity);
            // Both costs are recomputed every frame so sales, damage or repairs done elsewhere
            // appear at once, and input runs afterwards so a confirmation receives the fresh
            // figures.
            mCurrentRepairCost = ArcadecraftGame.CALCULATION_GetCurrentRepairCost(mCurrentMachineIndex);
            
            ProcessInput(game_time);
        }

        // Menu management:
        public void Enable()
        {
            mMachineInfoHUDEnabled = true;
            // Makes the mouse cursor visible for menu use.
            ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuEnable();

            // Has to be read before SetupGUI changes the current screen; otherwise Disable would
            // restore the panel's own screen.
            mPreviousGUIScreen = ArcadecraftGame.mGUIManager.GetCurrentGUIScreen();
            SetupGUI(GUIManager.eGUIScreens.GUI_SCREEN__MACHINE_INFO);
        }
        public void Disable()
        {
            ArcadecraftGame.mArcadeRoom.mArcadeRoomMouseInput.SetMouseVisibility_MenuDisable();
            // Restores the captured screen; if Enable never ran, this is GUI_SCREEN__INVALID from
            // Reset.
            ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(mPreviousGUIScreen);
            mMachineInfoHUDEnabled = false;
            // Reset runs last, so mPreviousGUIScreen is cleared only after the line above has used
            // it.
            Reset();
        }
        /// <summary>
        /// The screen is set first because enabling widgets acts on whichever screen is current,
        /// including the close widgets ProcessInput checks by number.
        /// </summary>
        private void SetupGUI(GUIManager.eGUIScreens gui_screen)
        {
            ArcadecraftGame.mGUIManager.SetCurrentGUIScreen(gui_screen);
            ArcadecraftGame.mGUIManager.EnableAllWidgetsForCurrentScreen();
        }
        public void Toggle(int machine_index)
        {
            // The index is set before Enable so the first Update and draw after opening already
            // find a machine.
            if (mMachineInfoHUDEnabled == false)
            {
                SetCurrentMachineInfoIndex(machine_index);
                Enable();
            }
            else
            {
                // Closing asks for a garbage collection before disabling; the two assignments
                // after Disable repeat what Reset has already cleared.
                ArcadecraftGame.Request_GarbageCollection();
                Disable();
                mCurrentMachineIndex = -1;
                mCurrentMachineDefinition = null;
            }
        }

        // Public accessor functions:
        public bool IsEnabled()                                         { return mMachineInfoHUDEnabled; }
        /// <summary>
        /// Sets the index to -1 and clears the references, so Update and DrawText stop while the
        /// enabled flag stays true.
        /// </summary>
        public void SellMachineConfirmed()                              { SetCurrentMachineInfoIndex(-1); }

        // Drawing:
        public void DrawText(SpriteBatch sprite_batch)
        {
            // One guard for a closed panel and one for no selection, as after a confirmed sale.
            if (mMachineInfoHUDEnabled == false) { return; }
            if (mCurrentMachineIndex < 0) { return; }

            DrawMachineInfo(sprite_batch);
            // The close box is drawn after the panel so it appears on top of it.
            ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);
        }

        // Drawing:
        public void DrawMachineInfo(SpriteBatch sprite_batch)
        {
            // Background:
            int height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mMachineInfoMenuBackground.Height);
            // The background is scaled for the current resolution; every later position is its
            // top-left plus a fraction of this scaled width or height.
            int width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mMachineInfoMenuBackground.Width);
            int pos_x = (int)(0.0f + ArcadecraftGame.gScreenSize_Width * TEXTURE_POSITION_X);
            int pos_y = (int)(0.0f + ArcadecraftGame.gScreenSize_Height * TEXTURE_POSITION_Y);
            sprite_batch.Draw(mMachineInfoMenuBackground, new Rectangle(pos_x, pos_y, width, height), null, Color.White);

            // Text HUD:
            //  Draw English text based on res:
            SpriteFont font = ArcadecraftGame.mcFont_17;
            // The larger font is chosen for hi-def text; the song-name width check further down
            // still compares against a fixed pixel width.
            if (this.ArcadecraftGame.ShouldUseHiDefAssets_ForText()) { font = ArcadecraftGame.mcFont_22; }
            Color color = Color.White;

            // Draw text based on the screen's resolution:
            int pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
            int pos_y_meat = (int)(pos_y + height * HEADER1_POSITION_Y);
            string text_content = "MACHINE INFO";
            // Labels start at this left edge, while values end at pos_x_meat, 95% of the way
            // across the background.
            int static_pos_x = (int)(pos_x + width * STATIC_TEXT_POSITION_X);
            Vector2 text_pos = new Vector2(static_pos_x, pos_y_meat);
            // Each row draws its label at the left edge and then its value separately,
            // right-justified at pos_x_meat.
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);

            //  GENRE:
            text_content = "GENRE";
            // Row counter for the info block: row y is TEXT_POSITION_TOP_HALF_Y plus counter times
            // TEXT_LINE_CARRIAGE, so rows 0 to 6 span 0.125 to 0.455 of the background height,
            // above the options header at 0.55.
            int current_carriage = 0;
            float position_in_hud = TEXT_POSITION_TOP_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            ArcadeMachineDefinition.eGenres current_genre = mCurrentMachineDefinition.mGenre;
            // Genre text comes from a string table indexed by the enum's integer value.
            text_content = ArcadeMachineDefinition.Genres_Str[(int)current_genre].ToString(CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref text_content);                                 // Remove unsupported characters for our font.
            text_pos = new Vector2(pos_x_meat, pos_y_meat);
            // Right-justification example: with pos_x_meat at 600 and a value 80 pixels wide,
            // drawing starts at 520 so the value ends at 600.
            Vector2 string_size = font.MeasureString(text_content);
            // Draw right-justified:
            text_pos.X -= string_size.X;
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            //  RELEASE DATE:
            text_content = "RELEASE DATE";
            current_carriage++;
            position_in_hud = TEXT_POSITION_TOP_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            text_content = ArcadecraftGame.GetReleaseYear_FIXED(mCurrentMachineIndex).ToString(CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref text_content);                                 // Remove unsupported characters for our font.
            text_pos = new Vector2(pos_x_meat, pos_y_meat);
            string_size = font.MeasureString(text_content);
            // Draw right-justified:
            text_pos.X -= string_size.X;
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            //  BUY DATE: 
            text_content = "BUY DATE";
            current_carriage++;
            position_in_hud = TEXT_POSITION_TOP_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
            text_pos = new Vector2(pos_x_meat, pos_y_meat);
            text_content = ArcadecraftGame.GetPurchaseDateAsString(mCurrentMachineIndex);
            pos_x_meat = (int)(pos_x_meat + width * TEXT_POSITION_X);
            string_size = font.MeasureString(text_content);
            // Draw right-justified:
            text_pos.X -= string_size.X;
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            //  BUY PRICE:
            text_content = "BUY PRICE";
            current_carriage++;
            position_in_hud = TEXT_POSITION_TOP_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
            text_pos = new Vector2(pos_x_meat, pos_y_meat);
            // The "0,0.00" format inserts group separators and always gives at least two integer
            // digits: 1234.5 becomes "1,234.50" and 5 becomes "05.00"; this row keeps both digits.
            text_content = "$" + ArcadecraftGame.GetCostOfPurchase(mCurrentMachineIndex).ToString("0,0.00", CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref text_content);                                 // Remove unsupported characters for our font.
            pos_x_meat = (int)(pos_x_meat + width * TEXT_POSITION_X);
            string_size = font.MeasureString(text_content);
            // Draw right-justified:
            text_pos.X -= string_size.X;
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            //  PAYOFFS:
            text_content = "PAYOFFS";
            current_carriage++;
            position_in_hud = TEXT_POSITION_TOP_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
            text_pos = new Vector2(pos_x_meat, pos_y_meat);

            // Round to the nearest quarter:
            float money_made_so_far = ArcadecraftGame.GetMoneyMadeSoFar(mCurrentMachineIndex);
            // Earnings are rounded to the nearest quarter before both display and the cache
            // comparison, so only a change in the rounded value rebuilds the string.
            money_made_so_far = ArcadecraftGame.RoundToTheNearestQuarter(money_made_so_far);

            text_content = "";
            // A changed value is formatted, loses one leading zero, is filtered and gets a "$"
            // before being cached: 7.25 formats as "07.25" and ends as "$7.25", and 0.75 goes from
            // "00.75" to "$0.75".
            if (mPreviousMoneyMadeSoFar != money_made_so_far)
            {
                text_content = money_made_so_far.ToString("0,0.00", CultureInfo.CurrentCulture);
                if (text_content.StartsWith("0") == true)
                {
                    text_content = text_content.Remove(0, 1);
                }
                ArcadecraftGame.RemoveUnsupportedCharsFromString(ref text_content);                                 // Remove unsupported characters for our font.
                text_content = "$" + text_content;

                mPreviousMoneyMadeSoFar = money_made_so_far;
                mPreviousMoneyMadeSoFar_String = text_content;
            }
            else
            {
                // Optimization: Use the previous string:
                text_content = mPreviousMoneyMadeSoFar_String;
            }
           
            pos_x_meat = (int)(pos_x_meat + width * TEXT_POSITION_X);
            string_size = font.MeasureString(text_content);
            // Draw right-justified:
            text_pos.X -= string_size.X;
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            //  REPAIR COSTS:
            text_content = "REPAIR COSTS";
            current_carriage++;
            position_in_hud = TEXT_POSITION_TOP_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
            text_pos = new Vector2(pos_x_meat, pos_y_meat);

            // Round to the nearest quarter:
            float current_repair_costs = ArcadecraftGame.GetRepairCostsToDate(mCurrentMachineIndex);
            // Rounded to a quarter like earnings and cached the same way.
            current_repair_costs = ArcadecraftGame.RoundToTheNearestQuarter(current_repair_costs);

            text_content = "";
            if (mPreviousRepairCosts != current_repair_costs)
            {
                // Here no leading zero is removed, so a cost of 5 is shown as "$05.00".
                text_content = "$" + current_repair_costs.ToString("0,0.00", CultureInfo.CurrentCulture);
                ArcadecraftGame.RemoveUnsupportedCharsFromString(ref text_content);                                 // Remove unsupported characters for our font.

                mPreviousRepairCosts = current_repair_costs;
                mPreviousRepairCosts_String = text_content;
            }
            else
            {
                // Optimization: Use the previous string:
                text_content = mPreviousRepairCosts_String;
            }
            
            pos_x_meat = (int)(pos_x_meat + width * TEXT_POSITION_X);
            string_size = font.MeasureString(text_content);
            // Draw right-justified:
            text_pos.X -= string_size.X;
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            //  MONEY IN COIN BOX:
            text_content = "MONEY IN COIN BOX";
            current_carriage++;
            position_in_hud = TEXT_POSITION_TOP_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
            text_pos = new Vector2(pos_x_meat, pos_y_meat);

            // Round to the nearest quarter:
            float money_in_coin_box = ArcadecraftGame.GetMoneyInCoinBox(mCurrentMachineIndex);
            // Rounded to a quarter, then capped so the display never exceeds $500.00, whatever the
            // box actually holds.
            money_in_coin_box = ArcadecraftGame.RoundToTheNearestQuarter(money_in_coin_box);

            // Cap the amount of money in the coin box for display purposes:
            float MAX_AMOUNT_OF_MONEY_IN_COINBOX_FOR_DISPLAY = 500.0f;
            if (money_in_coin_box > MAX_AMOUNT_OF_MONEY_IN_COINBOX_FOR_DISPLAY)
            {
                money_in_coin_box = MAX_AMOUNT_OF_MONEY_IN_COINBOX_FOR_DISPLAY;
            }

            text_content = "";
            if (mPreviousMoneyInCoinBox != money_in_coin_box)
            {
                // Same leading-zero removal as earnings; at the cap, 500 formats as "500.00" and
                // is left as it is.
                text_content = money_in_coin_box.ToString("0,0.00", CultureInfo.CurrentCulture);
                if (text_content.StartsWith("0") == true)
                {
                    text_content = text_content.Remove(0, 1);
                }
                ArcadecraftGame.RemoveUnsupportedCharsFromString(ref text_content);                                 // Remove unsupported characters for our font.
                text_content = "$" + text_content;

                mPreviousMoneyInCoinBox = money_in_coin_box;
                mPreviousMoneyInCoinBox_String = text_content;
            }
            else
            {
                // Optimization: Use the previous string:
                text_content = mPreviousMoneyInCoinBox_String;
            }

            pos_x_meat = (int)(pos_x_meat + width * TEXT_POSITION_X);
            string_size = font.MeasureString(text_content);
            // Draw right-justified:
            text_pos.X -= string_size.X;
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            // Draw the selector box:
            pos_x_meat = (int)(pos_x + width * SELECTOR_POSITION_X);
            position_in_hud = SELECTOR_POSITION_Y + mCurrentFESelectorLine * TEXT_LINE_CARRIAGE; 
            int pos_y_selector = (int)(pos_y + height * position_in_hud);
            ArcadecraftGame.DrawFESelector_MainMenu(sprite_batch, pos_x_meat, pos_y_selector);

            //  OPTIONS:
            pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
            pos_y_meat = (int)(pos_y + height * HEADER2_POSITION_Y);
            text_content = "OPTIONS";
            static_pos_x = (int)(pos_x + width * STATIC_TEXT_POSITION_X);                                                               // Recalculate, but could have remained unchanged if title font is smaller.         
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            // REPAIR:
            color = ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;
            // The repair row depends on damage: a jammed coin slot or missing soda replaces the
            // label with a red warning, and otherwise "REPAIR " is red only when a repair costs
            // more than zero.
            if (mCurrentMachineEntity.GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED)
            {
                color = Color.Red;
                text_content = "COIN SLOT JAMMED!";
            }
            else if (mCurrentMachineEntity.GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__OUT_OF_SODA)
            {
                color = Color.Red;
                text_content = "OUT OF SODA!";
            }
            else
            {
                if (mCurrentRepairCost > 0.0f) { color = Color.Red; }                                                                   // Red means it needs repairs.
                text_content = "REPAIR ";
            }

            // The row counter restarts at 0 for the options block, whose rows begin at
            // TEXT_POSITION_BOTTOM_HALF_Y and match the eMachineInfoOptions values in order.
            current_carriage = 0;
            position_in_hud = TEXT_POSITION_BOTTOM_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            //  REPAIR COST:
            if (mCurrentMachineEntity.GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED)
            {
                // Don't draw the repair cost if the machine's coin slot is jammed since it has no repair cost -- it just requires you use the move system, otherwise we'd draw 0.00.
            }
            else
            {
                pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
                text_pos = new Vector2(pos_x_meat, pos_y_meat);
                // The cost keeps the format's two integer digits, so 3.5 appears as "$03.50".
                text_content = "$" + mCurrentRepairCost.ToString("0,0.00", CultureInfo.CurrentCulture);
                ArcadecraftGame.RemoveUnsupportedCharsFromString(ref text_content);                                 // Remove unsupported characters for our font.
                pos_x_meat = (int)(pos_x_meat + width * TEXT_POSITION_X);
                string_size = font.MeasureString(text_content);
                // Draw right-justified:
                text_pos.X -= string_size.X;

                Color color_repair_cost = color;
                // The cost colour is chosen apart from the label: red when nonzero and dimmed when
                // zero, so "OUT OF SODA!" with no cost shows a red label beside a dimmed "$00.00".
                if (mCurrentRepairCost == 0)
                {
                    color_repair_cost = ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;     // Don't make repair red if it's 0.00, because then the cost is red and it's really not.
                }
                else
                {
                    color_repair_cost = Color.Red;
                }
                ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color_repair_cost);                  // Parameters are sprite_batch, font, string, position, color.
            }

            //  PRICE PER PLAY:
            color = Color.White;
            // The price, difficulty and sell rows start from white, and a price row uses the same
            // colour for its label and its value.
            Color current_color = color;
            if (mIsPopMachine == true)
            {
                // Pop machines show the same price option under another label; the stored value
                // and its cycling are identical.
                text_content = "SET PRICE PER SODA";                                                                        // POP machines have a different name for the same thing.
            }
            else
            {
                text_content = "SET PRICE PER PLAY";
            }

            current_carriage++;
            position_in_hud = TEXT_POSITION_BOTTOM_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, current_color);                  // Parameters are sprite_batch, font, string, position, color.

            pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
            text_pos = new Vector2(pos_x_meat, pos_y_meat);
            // The "0.00" format has no grouping, so 0.25 appears as "$0.25"; on the selected row
            // it is wrapped as "< $0.25 >" to show that left and right change it.
            text_content = "$" + ArcadecraftGame.GetCurrentPricePerPlay(mCurrentMachineIndex).ToString("0.00", CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref text_content);                                 // Remove unsupported characters for our font.
            if (mCurrentFESelectorLine == (int)eMachineInfoOptions.OPTIONS_PRICE_PER_PLAY)
            {
                text_content = "< " + text_content + " >";
            }
            pos_x_meat = (int)(pos_x_meat + width * TEXT_POSITION_X);
            string_size = font.MeasureString(text_content);
            // Draw right-justified:
            text_pos.X -= string_size.X;
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, current_color);                  // Parameters are sprite_batch, font, string, position, color.

            //  DIFFICULTY:
            current_color = color;
            // Pop machines and jukeboxes get a dimmed difficulty row and never the arrows below,
            // matching ProcessInput's refusal to change their difficulty.
            if (mIsPopMachine == true || mIsJukebox == true)
            {
                current_color = ArcadecraftGame.MENU_TEXT_UNLSELECTED_COLOR;                                    // POP machines or jukeboxes don't have a difficulty, so dim the setting.
            }
            text_content = "SET DIFFICULTY";

            current_carriage++;
            position_in_hud = TEXT_POSITION_BOTTOM_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, current_color);                  // Parameters are sprite_batch, font, string, position, color.

            pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
            text_pos = new Vector2(pos_x_meat, pos_y_meat);
            float current_difficulty = ArcadecraftGame.GetCurrentDifficulty(mCurrentMachineIndex);
            // Maps the stored float to a label: below 0.5 is LOW, 0.5 up to but not including 1.0
            // is MEDIUM, and 1.0 or more is HIGH; stepping from 0, 0.5 or 1.0 in ProcessInput
            // stays within these three values.
            if (current_difficulty < 0.5f)
            {
                text_content = "LOW";
            }
            else if (current_difficulty >= 0.5f && current_difficulty < 1.0f) 
            {
                text_content = "MEDIUM";
            }
            else 
            {
                text_content = "HIGH";
            }
            // Arrows mark the difficulty value as editable only for ordinary machines, and only
            // while its row is selected.
            if (mIsPopMachine == false  &&  mIsJukebox == false)
            {
                if (mCurrentFESelectorLine == (int)eMachineInfoOptions.OPTIONS_SET_DIFFICULTY)
                {
                    text_content = "< " + text_content + " >";
                }
            }

            pos_x_meat = (int)(pos_x_meat + width * TEXT_POSITION_X);
            string_size = font.MeasureString(text_content);
            // Draw right-justified:
            text_pos.X -= string_size.X;
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, current_color);                  // Parameters are sprite_batch, font, string, position, color.

            //  SELL:
            text_content = "SELL";

            // Sell is the last option row and uses white for both label and price.
            current_carriage++;
            position_in_hud = TEXT_POSITION_BOTTOM_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
            pos_y_meat = (int)(pos_y + height * position_in_hud);
            text_pos = new Vector2(static_pos_x, pos_y_meat);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            pos_x_meat = (int)(pos_x + width * TEXT_POSITION_X);
            text_pos = new Vector2(pos_x_meat, pos_y_meat);
            // Same leading-zero removal as earnings: 45.5 stays "45.50", while 0.5 goes from
            // "00.50" to "$0.50".
            text_content = mCurrentSellPrice.ToString("0,0.00", CultureInfo.CurrentCulture);
            if (text_content.StartsWith("0") == true)
            {
                text_content = text_content.Remove(0, 1);
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref text_content);                                 // Remove unsupported characters for our font.
            text_content = "$" + text_content;
            pos_x_meat = (int)(pos_x_meat + width * TEXT_POSITION_X);
            string_size = font.MeasureString(text_content);
            // Draw right-justified:
            text_pos.X -= string_size.X;
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.

            // Jukebox:
            if (mCurrentMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
            {
                // Draw the name of the current song:
                try
                {
                    // Only jukeboxes get a fifth row, showing the current song's name. Any
                    // exception from reading, measuring or drawing the name is caught and ignored,
                    // so a failure here leaves that row out without stopping the call.
                    text_content = ArcadecraftGame.mcAudioManager.GetCurrentSongsName();
                    
                    // Use a smaller font if the song name is too wide:
                    current_carriage++;
                    // The song row takes the next carriage after sell, starting at the label's
                    // left edge.
                    position_in_hud = TEXT_POSITION_BOTTOM_HALF_Y + current_carriage * TEXT_LINE_CARRIAGE;
                    pos_y_meat = (int)(pos_y + height * position_in_hud);
                    text_pos = new Vector2(static_pos_x, pos_y_meat);

                    SpriteFont current_font = font;
                    string_size = font.MeasureString(text_content);
                    // The name is always measured with the panel font, even when that is the
                    // larger hi-def one; a name wider than the limit switches to mcFont_12 but is
                    // not clipped.
                    if (string_size.X > MAX_SIZE_OF_SONG_NAME_FOR_LARGE_FONT) 
                    { 
                        current_font = ArcadecraftGame.mcFont_12;
                    }

                    // An empty name draws nothing, although the row position has already been
                    // advanced.
                    if (text_content != "")
                    {
                        ArcadecraftGame.DrawStringWithShadow(sprite_batch, current_font, text_content, text_pos, color);                  // Parameters are sprite_batch, font, string, position, color.
                    }
                }
                catch { }
            }
        }

        // Input processing:
        private void ProcessInput(GameTime game_time) 
        {
            // No input is handled while the screen fades to black.
            if (this.ArcadecraftGame.IsFadingToBlack() == true) { return; }

            // Only show the view information screen if another menu isn't up:
            if (this.ArcadecraftGame.IsPauseMenuEnabled() == true ||
                this.ArcadecraftGame.IsEmployeesMenuEnabled() == true ||
                this.ArcadecraftGame.IsConfirmationDialogEnabled() == true ||
                this.ArcadecraftGame.IsMessageDialogEnabled() == true ||
                this.ArcadecraftGame.IsDebugMenuActive() == true ||
                this.ArcadecraftGame.IsSummaryScreenEnabled() == true ||
                this.ArcadecraftGame.IsArcadeRoomInfoEnabled() == true
                || this.ArcadecraftGame.IsBookKeeperDialogEnabled() == true || this.ArcadecraftGame.IsDebugMenu_FreeCam() == true)
            {
                // Any open pause, employee, dialog, summary, bookkeeping or debug view stops input
                // here, so keys meant for that overlay do not also edit this machine.
                return;
            }

            // Widget numbers of this screen's two close buttons; a click on one closes the panel
            // instead of stepping a value.
            const int CLOSE_BUTTON_1_WIDGET = 4;
            const int CLOSE_BUTTON_2_WIDGET = 5;

            // Read once up front; both the LEFT and RIGHT branches cycle from this value.
            float current_price_per_play = ArcadecraftGame.GetCurrentPricePerPlay(mCurrentMachineIndex);
            if (ArcadecraftGame.IsUsersInputRequest_DOWN() == true)
            {
                if (mCurrentFESelectorLine < MAX_FE_LINES - 1)
                {
                    mCurrentFESelectorLine++;
                    ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
                }
                // The cursor is hidden after any direction press, including one that hit the
                // limit.
                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (ArcadecraftGame.IsUsersInputRequest_UP() == true)
            {
                if (mCurrentFESelectorLine > 0)
                {
                    mCurrentFESelectorLine--;
                    ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
                }
                this.ArcadecraftGame.HideCursorDuringInput();
            }
            else if (ArcadecraftGame.IsUsersInputRequest_LEFT() == true)
            {
                if (mCurrentFESelectorLine == (int)eMachineInfoOptions.OPTIONS_PRICE_PER_PLAY) 
                {
                    // Premium to one quarter cycle:
                    bool found_match = false;
                    // LEFT cycles the price 1.00 to 0.50 to 0.25 and back to 1.00 by exact float
                    // comparison; a price outside this set is left as it is, with no sound and no
                    // modified flag.
                    if (current_price_per_play == 1.0f) { current_price_per_play = 0.5f; found_match = true; }
                    else if (current_price_per_play == 0.5f) { current_price_per_play = 0.25f; found_match = true; }
                    else if (current_price_per_play == 0.25f) { current_price_per_play = 1.0f; found_match = true; }
                    if (found_match == true)
                    {
                        mHasModifiedPriceOrDifficulty = true;
                        ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
                        ArcadecraftGame.SetCurrentPricePerPlay(mCurrentMachineIndex, current_price_per_play);
                    }
                    this.ArcadecraftGame.HideCursorDuringInput();
                }
                else if (mCurrentFESelectorLine == (int)eMachineInfoOptions.OPTIONS_SET_DIFFICULTY)
                {
                    if (mIsPopMachine == false  &&  mIsJukebox == false)
                    {
                        // LEFT lowers difficulty by 0.5 and wraps anything below zero to 1.0: 1.0
                        // goes to 0.5, then 0.0, then back to 1.0. Every change here sets the
                        // modified flag.
                        float current_difficulty = ArcadecraftGame.GetCurrentDifficulty(mCurrentMachineIndex);
                        current_difficulty -= 0.5f;
                        if (current_difficulty < 0.0f) { current_difficulty = 1.0f; }
                        mHasModifiedPriceOrDifficulty = true;
                        ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
                        ArcadecraftGame.SetCurrentDifficulty(mCurrentMachineIndex, current_difficulty);
                    }
                    else
                    {
                        // Pop machines and jukeboxes refuse difficulty changes with a different
                        // sound.
                        ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", ArcadecraftGame.GetAudioCameraObject());
                    }
                    this.ArcadecraftGame.HideCursorDuringInput();
                }
            }
            else if (ArcadecraftGame.IsUsersInputRequest_RIGHT() == true || (ArcadecraftGame.GetLastWidgetClicked() != -1 && ArcadecraftGame.GetLastWidgetClicked() != CLOSE_BUTTON_1_WIDGET && ArcadecraftGame.GetLastWidgetClicked() != CLOSE_BUTTON_2_WIDGET && this.ArcadecraftGame.IsInitialMouseClick()))
            {
                // Reached on RIGHT, or on an initial click on any widget other than the two close
                // buttons, which steps the selected value forward.
                if (mCurrentFESelectorLine == (int)eMachineInfoOptions.OPTIONS_PRICE_PER_PLAY)
                {
                    // Premium to one quarter cycle:
                    bool found_match = false;
                    // RIGHT cycles the price the other way: 0.25 to 0.50 to 1.00 and back to 0.25.
                    if (current_price_per_play == 0.25f) { current_price_per_play = 0.5f; found_match = true; }
                    else if (current_price_per_play == 0.5f) { current_price_per_play = 1.0f; found_match = true; }
                    else if (current_price_per_play == 1.0f) { current_price_per_play = 0.25f; found_match = true; }
                    if (found_match == true)
                    {
                        mHasModifiedPriceOrDifficulty = true;
                        ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
                        ArcadecraftGame.SetCurrentPricePerPlay(mCurrentMachineIndex, current_price_per_play);
                    }
                    // The cursor is hidden only when no widget was clicked, so the mouse stays
                    // visible after a click.
                    if (ArcadecraftGame.GetLastWidgetClicked() == -1) { this.ArcadecraftGame.HideCursorDuringInput(); }
                }
                else if (mCurrentFESelectorLine == (int)eMachineInfoOptions.OPTIONS_SET_DIFFICULTY)
                {
                    if (mIsPopMachine == false  &&  mIsJukebox == false)
                    {
                        float current_difficulty = ArcadecraftGame.GetCurrentDifficulty(mCurrentMachineIndex);
                        // RIGHT adds 0.5 and then normalises: over 1.0 wraps to 0.0, a result from
                        // 0.5 up to 1.0 snaps to 0.5, and exactly 1.0 stays. So 0.0 goes to 0.5,
                        // 0.5 to 1.0, and 1.0 to 1.5 and then 0.0.
                        current_difficulty += 0.5f;
                        if (current_difficulty > 1.0f) { current_difficulty = 0.0f; }
                        else if (current_difficulty >= 0.5f && current_difficulty < 1.0f) { current_difficulty = 0.5f; }
                        else if (current_difficulty >= 1.0f) { current_difficulty = 1.0f; }
                        mHasModifiedPriceOrDifficulty = true;
                        ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
                        ArcadecraftGame.SetCurrentDifficulty(mCurrentMachineIndex, current_difficulty);
                    }
                    else
                    {
                        ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", ArcadecraftGame.GetAudioCameraObject());
                    }
                    if (ArcadecraftGame.GetLastWidgetClicked() == -1) { this.ArcadecraftGame.HideCursorDuringInput(); }
                }
            }
            // This block is not an else of the chain above, so one initial click on a non-close
            // widget both steps the selected value and runs the selection below in the same call.
            if ((ArcadecraftGame.KeyWasJustPressed(Keys.Enter) == true) || (ArcadecraftGame.ButtonWasJustPressed(Buttons.A) == true) || (ArcadecraftGame.GetLastWidgetClicked() != -1 && this.ArcadecraftGame.IsInitialMouseClick()))
            {
                // Allow the A button to be used without enter key being consumed:
                this.ArcadecraftGame.FlushKeyboardAndController();

                // Close widgets shut the panel through the room's toggle, not by calling Disable
                // directly.
                if (ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_1_WIDGET || ArcadecraftGame.GetLastWidgetClicked() == CLOSE_BUTTON_2_WIDGET)
                {
                    mArcadeRoom.ToggleMachineInfo(game_time);
                }
                else if (mCurrentFESelectorLine == (int)eMachineInfoOptions.OPTIONS_SELL)
                {
                    // Selling only opens a confirmation with the definition, index and freshly
                    // computed sell price; the sale itself is not carried out here.
                    ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", ArcadecraftGame.GetAudioCameraObject());
                    // Confirm the user's desire to sell the machine:
                    ArcadecraftGame.ConfirmMachineToSell(mCurrentMachineDefinition, mCurrentMachineIndex, mCurrentSellPrice);
                }
                else if (mCurrentFESelectorLine == (int)eMachineInfoOptions.OPTIONS_REPAIR)
                {
                    // Check to see if the repair cost is 0.0f, so inform them:
                    if ( mCurrentRepairCost == 0.0f)
                    {
                        // First check if the machine is jammed, as that is the reason for this:
                        if (mCurrentMachineEntity.GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED == true)
                        {
                            // A zero repair cost with a jammed coin slot gets a message explaining
                            // how to clear the jam.
                            ArcadecraftGame.EnableMessageDialog("To un-jam the coin slot, pick up\nyour machine and drop it repeatedly.", MessageDialog.eMessageIcon.MESSAGE_ICON__EXCLAMATION);
                        }
                        else
                        {
                            // Any other zero-cost repair request only plays the refusal sound.
                            ArcadecraftGame.mcAudioManager.Play3DCue("OptionNotAvailable", ArcadecraftGame.GetAudioCameraObject());
                        }                        

                        // Returning here skips the selection sound and the money check for repairs
                        // that cost nothing.
                        return;     // Don't Confirm the user's desire to repair the machine.
                    }

                    // Check our wallet first -- do we have the money for this:
                    ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", ArcadecraftGame.GetAudioCameraObject());
                    // Refuses when paying would take current money below zero; an exact balance is
                    // allowed, so 40.00 against a 40.00 cost leaves 0 and the confirmation opens.
                    if ((ArcadecraftGame.GetCurrentCurrency() - mCurrentRepairCost) < 0.0f)
                    {
                        ArcadecraftGame.EnableMessageDialog("You don't have enough money\nto do this.", MessageDialog.eMessageIcon.MESSAGE_ICON__DOLLAR);
                    }
                    else
                    {
                        // Confirm the user's desire to repair the machine:
                        ArcadecraftGame.ConfirmMachineToRepair(mCurrentMachineDefinition, mCurrentMachineIndex, mCurrentRepairCost);
                    }
                }
            }
        }
    }
}
