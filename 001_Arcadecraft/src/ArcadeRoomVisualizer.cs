/*
 * Draws a debug overlay that lists the arcade's popularity and each factor behind it, shown only
 * while a trigger or Shift is held. Update calls ProcessInput, which sets or clears the public
 * mEnabled flag. DrawDebugText reads that flag and, when it is set, paints a translucent backdrop,
 * divider lines and three panels of text, all read each frame from the ArcadeRoom and the game
 * object. Initialize must run before Update or any drawing, and LoadContent must run before
 * drawing so the backdrop texture exists. Each factor row shows a label on the left and a
 * right-aligned popularity change: green for gains, red for losses, white when the factor is
 * inactive.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Core;

namespace Arcadecraft
{
    /// <summary>
    /// The class computes no popularity itself apart from the fixed amounts written into its text.
    /// Every flag, count and timer comes from mArcadeRoom, its mArcadeRoomPopularity object or
    /// ArcadecraftGame at draw time. Changing a popularity rule therefore means changing those
    /// classes and then the matching literal text or amount in this class.
    /// </summary>
    public class ArcadeRoomVisualizer
    {
        /// <summary>
        /// The backdrop texture is drawn at 20 times its own size from (0, 20), so the area it
        /// covers depends on the size of the texture the game hands back. Alpha 220 of 255 makes it
        /// partly transparent.
        /// </summary>
        private const float BACKGROUND_SCALE = 20.0f;
        private const byte BACKGROUND_TRANSPARENCY = 220;
        private const int BACKGROUND_POS_X = 0;
        private const int BACKGROUND_POS_Y = 20;

        // when changing this, recalculate the lines
        private const int LINE_BETWEEN_POPULARITY_AND_DETAILS_X                     = 60;
        /// <summary>
        /// The first divider is horizontal, at y 120, running from x 60 to 60 + 1150 = 1210. It
        /// separates the popularity header from the factor rows below it.
        /// </summary>
        private const int LINE_BETWEEN_POPULARITY_AND_DETAILS_Y                     = 120;
        private const int LINE_BETWEEN_POPULARITY_AND_DETAILS_LENGTH                = 1150;
        /// <summary>
        /// This vertical divider runs down from (675, 125) to (675, 625), splitting the left factor
        /// list from the right-hand panels that start at x 680.
        /// </summary>
        private const int LINE_BETWEEN_DETAILS_AND_NEW_MACHINES_INFO_X              = 675;
        private const int LINE_BETWEEN_DETAILS_AND_NEW_MACHINES_INFO_Y              = 125;
        private const int LINE_BETWEEN_DETAILS_AND_NEW_MACHINES_INFO_LENGTH         = 500;
        /// <summary>
        /// Three horizontal dividers each span x 680 to 1210. They sit at y 147, just under the NEW
        /// MACHINES header at y 125; at y 465, just above the CUSTOMIZED ITEM header at y 467; and
        /// at y 490, just above the first item row at y 492.
        /// </summary>
        private const int LINE_BETWEEN_NEW_MACHINE_HEADER_AND_DETAILS_INFO_X        = 680;
        private const int LINE_BETWEEN_NEW_MACHINE_HEADER_AND_DETAILS_INFO_Y        = 147;
        private const int LINE_BETWEEN_NEW_MACHINE_HEADER_AND_DETAILS_INFO_LENGTH   = 530;
        private const int LINE_BETWEEN_NEW_MACHINE_DETAILS_AND_CUSTOMIZED_ITEMS_INFO_X = 680;
        private const int LINE_BETWEEN_NEW_MACHINE_DETAILS_AND_CUSTOMIZED_ITEMS_INFO_Y = 465;
        private const int LINE_BETWEEN_NEW_MACHINE_DETAILS_AND_CUSTOMIZED_ITEMS_INFO_LENGTH = 530;
        private const int LINE_BETWEEN_CUSTOMIZED_ITEMS_AND_ITS_DETAILS_INFO_X = 680;
        private const int LINE_BETWEEN_CUSTOMIZED_ITEMS_AND_ITS_DETAILS_INFO_Y = 490;
        private const int LINE_BETWEEN_CUSTOMIZED_ITEMS_AND_ITS_DETAILS_INFO_LENGTH = 530;

        /// <summary>
        /// These positions hold the large popularity figure at the top left (60, 50) and the
        /// machine totals block at the top right (920, 50).
        /// </summary>
        private const int DETAILS_POPULARITY_INFO_X                  = 60;
        private const int DETAILS_POPULARITY_INFO_Y                  = 50;

        private const int DETAILS_GENERAL_INFO_X                     = 920;
        private const int DETAILS_GENERAL_INFO_Y                     = 50;

        private const int DETAILS_GRAND_OPENING_INFO_X               = 60;
        /// <summary>
        /// The _POPULARITY_X values, 640 for the left panel, are right edges rather than start
        /// points. Each value string is moved left by its own measured width, so numbers of any
        /// length end on that edge.
        /// </summary>
        private const int DETAILS_GRAND_OPENING_INFO_POPULARITY_X    = 640;
        private const int DETAILS_GRAND_OPENING_INFO_Y               = 130;

        private const int DETAILS_GENRE_INFO_X                       = 60;
        private const int DETAILS_GENRE_INFO_POPULARITY_X            = 640;
        /// <summary>
        /// This is the Y of the first genre row only. The genre loop moves down 20 pixels for each
        /// row it draws, and the super gamer row at y 390 comes after the genre block.
        /// </summary>
        private const int DETAILS_GENRE_INFO_Y                       = 170;

        private const int DETAILS_SUPERGAMER_INFO_X                  = 60;
        private const int DETAILS_SUPERGAMER_INFO_POPULARITY_X       = 640;
        private const int DETAILS_SUPERGAMER_INFO_Y                  = 390;

        private const int DETAILS_SUMMER_MONTHS_INFO_X               = 60;
        private const int DETAILS_SUMMER_MONTHS_INFO_POPULARITY_X    = 640;
        private const int DETAILS_SUMMER_MONTHS_INFO_Y               = 410;

        private const int DETAILS_WASHROOM_SQUARE_INFO_X             = 60;
        private const int DETAILS_WASHROOM_SQUARE_INFO_POPULARITY_X  = 640;
        private const int DETAILS_WASHROOM_SQUARE_INFO_Y             = 430;

        private const int DETAILS_OVERPRICED_MACHINES_INFO_X                = 60;
        private const int DETAILS_OVERPRICED_MACHINES_POPULARITY_INFO_X     = 640;
        /// <summary>
        /// From here down the rows are 20 pixels apart, running from 470 to 650. The 1984 event row
        /// at 690 follows a 40 pixel gap.
        /// </summary>
        private const int DETAILS_OVERPRICED_MACHINES_INFO_Y                = 470;

        private const int DETAILS_UNDERPRICED_MACHINES_INFO_X               = 60;
        private const int DETAILS_UNDERPRICED_MACHINES_POPULARITY_INFO_X    = 640;
        private const int DETAILS_UNDERPRICED_MACHINES_INFO_Y               = 490;

        private const int DETAILS_MACHINES_DIFFICULTY_HIGHER_INFO_X                 = 60;
        private const int DETAILS_MACHINES_DIFFICULTY_HIGHER_POPULARITY_INFO_X      = 640;
        private const int DETAILS_MACHINES_DIFFICULTY_HIGHER_INFO_Y                 = 510;

        private const int DETAILS_MACHINES_DIFFICULTY_LOWER_INFO_X                  = 60;
        private const int DETAILS_MACHINES_DIFFICULTY_LOWER_POPULARITY_INFO_X       = 640;
        private const int DETAILS_MACHINES_DIFFICULTY_LOWER_INFO_Y                  = 530;

        private const int DETAILS_MACHINES_BROKEN_INFO_X                            = 60;
        private const int DETAILS_MACHINES_BROKEN_POPULARITY_INFO_X                 = 640;
        private const int DETAILS_MACHINES_BROKEN_INFO_Y                            = 550;

        private const int DETAILS_MACHINES_EXPIRED_INFO_X                           = 60;
        private const int DETAILS_MACHINES_EXPIRED_POPULARITY_INFO_X                = 640;
        private const int DETAILS_MACHINES_EXPIRED_INFO_Y                           = 570;

        private const int DETAILS_SEASONAL_PURCHASES_INFO_X                         = 60;
        private const int DETAILS_SEASONAL_PURCHASES_INFO_POPULARITY_INFO_X         = 640;
        private const int DETAILS_SEASONAL_PURCHASES_INFO_Y                         = 590;

        private const int DETAILS_CLASSIC_MACHINES_INFO_X                           = 60;
        private const int DETAILS_CLASSIC_MACHINES_POPULARITY_INFO_X                = 640;
        private const int DETAILS_CLASSIC_MACHINES_INFO_Y                           = 610;

        private const int DETAILS_MACHINES_WITH_BACKS_AGAINST_WALL_INFO_X                       = 60;
        private const int DETAILS_MACHINES_WITH_BACKS_AGAINST_WALL_POPULARITY_INFO_X            = 640;
        private const int DETAILS_MACHINES_WITH_BACKS_AGAINST_WALL_INFO_Y                       = 630;

        private const int DETAILS_MACHINES_WITH_BACKS_NOT_AGAINST_WALL_INFO_X                   = 60;
        private const int DETAILS_MACHINES_WITH_BACKS_NOT_AGAINST_WALL_POPULARITY_INFO_X        = 640;
        private const int DETAILS_MACHINES_WITH_BACKS_NOT_AGAINST_WALL_INFO_Y                   = 650;

        private const int DETAILS_1984_EVENT_INFO_X                  = 60;
        private const int DETAILS_1984_EVENT_POPULARITY_INFO_X       = 640;
        private const int DETAILS_1984_EVENT_INFO_Y                  = 690;

        /// <summary>
        /// In the new machines panel, titles start at x 700, the expiry time ends at x 1050 and the
        /// increase ends at x 1200. The header sits at y 125, the first machine row at y 150, and
        /// each further row 20 pixels lower.
        /// </summary>
        private const int DETAILS_NEWLY_PLACED_MACHINES_INFO_X          = 700;
        private const int DETAILS_NEWLY_PLACED_MACHINES_EXPIRES_INFO_X  = 1050;
        private const int DETAILS_NEWLY_PLACED_MACHINES_POPULARITY_INFO_X = 1200;
        private const int DETAILS_NEWLY_PLACED_MACHINES_HEADER_INFO_Y   = 125;
        private const int DETAILS_NEWLY_PLACED_MACHINES_DETAILS_INFO_Y  = 150;

        /// <summary>
        /// The customized item panel uses the same three columns as the new machines panel. Its
        /// header sits at y 467, and its five fixed rows run from y 492 in steps of 20 (492, 512,
        /// 532, 552, 572).
        /// </summary>
        private const int DETAILS_CUSTOMIZED_ITEM_INFO_X                = 700;
        private const int DETAILS_CUSTOMIZED_ITEM_EXPIRES_X             = 1050;
        private const int DETAILS_CUSTOMIZED_ITEM_POPULARITY_INFO_X     = 1200;
        private const int DETAILS_CUSTOMIZED_ITEM_HEADER_INFO_Y         = 467;
        private const int DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y        = 492;

        /// <summary>
        /// This field backs the ArcadecraftGame property. The setter only stores the value, and
        /// every other method reaches the game through this property.
        /// </summary>
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set
            {
                arcadecraft_game = value;
            }
        }

        /// <summary>
        /// This stays null until Initialize runs, and every drawing method dereferences it without
        /// a check.
        /// </summary>
        private ArcadeRoom mArcadeRoom = null;

        /// <summary>
        /// The texture is fetched in LoadContent and disposed and cleared in UnloadContent.
        /// DrawBackground passes it to the sprite batch with no null check.
        /// </summary>
        private Texture2D mFadeToBlackTexture = null;
        /// <summary>
        /// Set in Initialize to the game's 12-point font. Every text in the overlay uses it except
        /// the popularity header, which uses mcFont_17.
        /// </summary>
        private SpriteFont mFontToUse;

        /// <summary>
        /// This is the overlay's visibility switch. Within this class only ProcessInput writes it,
        /// and DrawDebugText reads it to decide whether to draw anything.
        /// </summary>
        public bool mEnabled = false;

        /// <summary>
        /// This stores the game object and the room and picks the font. It must come before Update
        /// or DrawDebugText, because both rely on these fields.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeRoom arcade_room)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mArcadeRoom = arcade_room;

            mFontToUse = this.ArcadecraftGame.mcFont_12;
        }

        /// <summary>
        /// Input is processed only when the signed-in gamer tag is exactly "TestGamer01". For any
        /// other tag ProcessInput is skipped, so mEnabled keeps its last value and this class never
        /// opens the overlay.
        /// </summary>
        public void Update(GameTime game_time)
        {
            if (this.ArcadecraftGame.GetSignedInGamerTag() != "TestGamer01")
            {
                return;
            }

            ProcessInput(game_time);
        }

        /// <summary>
        /// The backdrop texture comes from the game object. It must be loaded before DrawDebugText
        /// draws, because DrawBackground uses it directly.
        /// </summary>
        public void LoadContent()
        {
            mFadeToBlackTexture = this.ArcadecraftGame.GetFadeToBlackTexture();
        }

        /// <summary>
        /// There is nothing to redo here, because every position is a fixed pixel constant that is
        /// not rescaled for the resolution.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
        }

        /// <summary>
        /// Disposing the texture and then nulling the field makes a second call do nothing.
        /// LoadContent has to run again before the overlay is drawn.
        /// </summary>
        public void UnloadContent()
        {
            if (mFadeToBlackTexture != null)
            {
                mFadeToBlackTexture.Dispose();
                mFadeToBlackTexture = null;
            }
        }

        /// <summary>
        /// The overlay stays open only while a trigger or a Shift key is held. It opens on a press
        /// only when no machine selector is active, and it closes as soon as the input is released.
        /// </summary>
        public void ProcessInput(GameTime game_time)
        {
            // While the scene editor is attached, the method returns before reading any input, so
            // mEnabled is left exactly as it was.
            if (this.ArcadecraftGame.mSceneInterface.Editor != null && this.ArcadecraftGame.mSceneInterface.Editor.EditorAttached) return;

            // If any of these menus, dialogs or the free camera is open, the method returns early.
            // mEnabled is not cleared here, so an overlay that was already open stays open behind
            // the menu.
            if (this.ArcadecraftGame.IsPauseMenuEnabled() ||
                this.ArcadecraftGame.IsEmployeesMenuEnabled() ||
                this.ArcadecraftGame.IsConfirmationDialogEnabled() ||
                this.ArcadecraftGame.IsMessageDialogEnabled() ||
                this.ArcadecraftGame.IsStoreMenuActive() ||
                this.ArcadecraftGame.IsCustomizeArcadeEnabled() ||
                this.ArcadecraftGame.IsDebugMenuActive() ||
                this.ArcadecraftGame.IsSummaryScreenEnabled() ||
                this.ArcadecraftGame.IsArcadeRoomInfoEnabled() ||
                this.ArcadecraftGame.IsBookKeeperDialogEnabled() ||
                this.ArcadecraftGame.IsDebugMenu_FreeCam())
            {
                return;
            }

            // Gamepad state is read for the game's current player index, while keyboard keys go
            // through the game's own KeyIsDown helper.
            GamePadState state = GamePad.GetState(ArcadecraftGame.GetPlayerIndex());

            bool set_enabled_to_false = false;
            // The input counts as held when either trigger is down, read here as a button, or when
            // either Shift key is down.
            bool check_for_editor_input = state.IsButtonDown(Buttons.LeftTrigger) ||
                                  state.IsButtonDown(Buttons.RightTrigger) ||
                                  this.ArcadecraftGame.KeyIsDown(Keys.LeftShift) || this.ArcadecraftGame.KeyIsDown(Keys.RightShift);
            // For example, the overlay is closed and the player holds Shift with no machine
            // selector active, so it opens. If the player holds Shift while a selector is active,
            // it stays closed. Once open, it stays open while the input is held, and the first
            // frame without it sets set_enabled_to_false.
            if (mEnabled == false)
            {
                if (check_for_editor_input == true)
                {
                    int machine_selector_index = this.ArcadecraftGame.GetCurrentMachineSelectorIndex();
                    // -1 from the game means no machine selector is active. Any other index blocks
                    // opening, so the overlay cannot appear while a machine is being chosen.
                    if (machine_selector_index == -1)
                    {
                        mEnabled = true;
                    }
                }
                else
                {
                    set_enabled_to_false = true;
                }
            }
            else
            {
                if (check_for_editor_input == false)
                {
                    set_enabled_to_false = true;
                }
            }

            // Clearing the flag is the last step so that all the branches above share a single
            // write.
            if (set_enabled_to_false == true)
            {
                mEnabled = false;
            }
        }

        /// <summary>
        /// Nothing is drawn while mEnabled is false. Otherwise the backdrop is drawn first and the
        /// lines and panels after it, so the text lies on top of the backdrop as long as the batch
        /// keeps call order.
        /// </summary>
        public void DrawDebugText(SpriteBatch sprite_batch)
        {
            if (mEnabled == false)
            {
                return;
            }

            DrawBackground(sprite_batch);
            DrawLines(sprite_batch);
            DrawCurrentyPopularityInfo(sprite_batch);
            DrawGeneralArcadeInfo(sprite_batch);
            DrawArcadeDetails(sprite_batch);
            DrawNewlyPlacedMachinesDetails(sprite_batch);
            DrawCustomizedPurchasesDetails(sprite_batch);
        }

        /// <summary>
        /// A null source rectangle draws the whole texture. The zero origin anchors its top-left
        /// corner at (0, 20), it uses no rotation and layer depth 0, and the white colour carries
        /// alpha 220.
        /// </summary>
        private void DrawBackground(SpriteBatch sprite_batch)
        {
            Color color = new Color(255, 255, 255, BACKGROUND_TRANSPARENCY);

            sprite_batch.Draw(mFadeToBlackTexture, new Vector2(BACKGROUND_POS_X, BACKGROUND_POS_Y), null, color, 0, new Vector2(0, 0), BACKGROUND_SCALE, SpriteEffects.None, 0);
        }

        /// <summary>
        /// Each line starts at a fixed point, and end_pos is a copy of that point extended along
        /// one axis. Vector2 is a struct, so changing end_pos leaves start_pos unchanged.
        /// </summary>
        private void DrawLines(SpriteBatch sprite_batch)
        {
            Vector2 start_pos = new Vector2(LINE_BETWEEN_POPULARITY_AND_DETAILS_X, LINE_BETWEEN_POPULARITY_AND_DETAILS_Y);
            Vector2 end_pos = start_pos;
            end_pos.X += LINE_BETWEEN_POPULARITY_AND_DETAILS_LENGTH;
            DebugLines.DrawLine(sprite_batch, Color.White, start_pos, end_pos);

            // This is the only line that grows along Y, making it the vertical divider between the
            // left and right panels.
            start_pos = new Vector2(LINE_BETWEEN_DETAILS_AND_NEW_MACHINES_INFO_X, LINE_BETWEEN_DETAILS_AND_NEW_MACHINES_INFO_Y);
            end_pos = start_pos;
            end_pos.Y += LINE_BETWEEN_DETAILS_AND_NEW_MACHINES_INFO_LENGTH;
            DebugLines.DrawLine(sprite_batch, Color.White, start_pos, end_pos);

            start_pos = new Vector2(LINE_BETWEEN_NEW_MACHINE_HEADER_AND_DETAILS_INFO_X, LINE_BETWEEN_NEW_MACHINE_HEADER_AND_DETAILS_INFO_Y);
            end_pos = start_pos;
            end_pos.X += LINE_BETWEEN_NEW_MACHINE_HEADER_AND_DETAILS_INFO_LENGTH;
            DebugLines.DrawLine(sprite_batch, Color.White, start_pos, end_pos);

            start_pos = new Vector2(LINE_BETWEEN_NEW_MACHINE_DETAILS_AND_CUSTOMIZED_ITEMS_INFO_X, LINE_BETWEEN_NEW_MACHINE_DETAILS_AND_CUSTOMIZED_ITEMS_INFO_Y);
            end_pos = start_pos;
            end_pos.X += LINE_BETWEEN_NEW_MACHINE_DETAILS_AND_CUSTOMIZED_ITEMS_INFO_LENGTH;
            DebugLines.DrawLine(sprite_batch, Color.White, start_pos, end_pos);

            start_pos = new Vector2(LINE_BETWEEN_CUSTOMIZED_ITEMS_AND_ITS_DETAILS_INFO_X, LINE_BETWEEN_CUSTOMIZED_ITEMS_AND_ITS_DETAILS_INFO_Y);
            end_pos = start_pos;
            end_pos.X += LINE_BETWEEN_CUSTOMIZED_ITEMS_AND_ITS_DETAILS_INFO_LENGTH;
            DebugLines.DrawLine(sprite_batch, Color.White, start_pos, end_pos);
        }

        /// <summary>
        /// The popularity is formatted with two decimals in the current culture, so 3.5 becomes
        /// "3.50" and the decimal separator follows the user's locale. It is drawn in yellow with
        /// the larger mcFont_17.
        /// </summary>
        private void DrawCurrentyPopularityInfo(SpriteBatch sprite_batch)
        {
            Vector2 pos = Vector2.Zero;
            string str = "";
            str = "Arcade Popularity: " + mArcadeRoom.GetArcadePopularity().ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            // The formatted string is passed by reference to the game's helper before drawing, so
            // whatever the helper changes is what gets drawn.
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_POPULARITY_INFO_X, DETAILS_POPULARITY_INFO_Y);
            sprite_batch.DrawString(this.ArcadecraftGame.mcFont_17, str, pos, Color.Yellow);
        }

        /// <summary>
        /// This draws a three-line yellow block at (920, 50): the machine total with the power
        /// limit, then the pop machine count, then the jukebox count, separated by newline
        /// characters.
        /// </summary>
        private void DrawGeneralArcadeInfo(SpriteBatch sprite_batch)
        {
            Vector2 pos = Vector2.Zero;
            string str = "";
            bool only_active_machines = false;
            bool include_all_broken_machines = true;
            bool include_all_expired_machines = true;

            // The three flags are passed as false, true and true to the room's floor counter. The
            // same only_active_machines value of false goes to the pop machine and jukebox
            // counters below.
            str = "Total Machines: " + mArcadeRoom.GetNumberOfMachinesOnTheFloor(only_active_machines, include_all_broken_machines, include_all_expired_machines);
            str += " (Max: " + mArcadeRoom.mPower_MaxMachinesAllowedOnFloor + ")";
            str += "\n";
            str += "Including " + mArcadeRoom.GetNumberOfPopMachinesOnTheFloor(only_active_machines) + " Pop Machine(s)";
            str += "\n";
            str += "and " + mArcadeRoom.GetNumberOfJukeboxesOnTheFloor(only_active_machines) + " Jukebox(es)";
            pos = new Vector2(DETAILS_GENERAL_INFO_X, DETAILS_GENERAL_INFO_Y);
            sprite_batch.DrawString(mFontToUse, str, pos, Color.Yellow);
        }

        /// <summary>
        /// Every factor block follows the same steps: choose a colour from a room flag, draw the
        /// label at the left X, build a value string, measure it, subtract its width from the
        /// right-edge X and draw it. The colour is set again before each block, so one block's
        /// colour never carries into the next.
        /// </summary>
        private void DrawArcadeDetails(SpriteBatch sprite_batch)
        {
            Vector2 pos = Vector2.Zero;
            string str = "";
            Vector2 dimensions = Vector2.Zero;
            Color color = Color.White;

            color = Color.White;
            // A remaining grand opening time greater than zero makes the row green with a
            // countdown. A zero or negative timer shows "(Expired)" in white.
            if (mArcadeRoom.mArcadeRoomPopularity.mArcadePopularity_GrandOpeningTimer > TimeSpan.Zero)
            {
                color = Color.Green;
                // The month count is the literal 4.0f, which prints as 4. The countdown joins the
                // hours, minutes and seconds without padding, so 2 h 5 min 9 s shows as "2:5:9".
                str = "Grand Opening (" + 4.0f + " months, expires in "
                    + mArcadeRoom.mArcadeRoomPopularity.mArcadePopularity_GrandOpeningTimer.Hours + ":"
                    + mArcadeRoom.mArcadeRoomPopularity.mArcadePopularity_GrandOpeningTimer.Minutes + ":"
                    + mArcadeRoom.mArcadeRoomPopularity.mArcadePopularity_GrandOpeningTimer.Seconds + ")";
            }
            else
            {
                str = "Grand Opening (Expired)";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_GRAND_OPENING_INFO_X, DETAILS_GRAND_OPENING_INFO_Y);
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "";
            // A "+" is added only for positive values. Zero prints as "0.00", and a negative value
            // gets its minus sign from the number formatting itself.
            if (mArcadeRoom.mArcadeRoomPopularity.mPopularityIncreaseForGrandOpening > 0.0f)
            {
                str = "+";
            }
            str += mArcadeRoom.mArcadeRoomPopularity.mPopularityIncreaseForGrandOpening.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_GRAND_OPENING_INFO_POPULARITY_X, DETAILS_GRAND_OPENING_INFO_Y);
            // With a measured width of 40, the text starts at x 600 and ends at the 640 right
            // edge.
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            int y = DETAILS_GENRE_INFO_Y;
            // Twelve genre slots are visited and, as none is MusicAndRhythm, twelve rows are
            // drawn. The row index is also cast to eGenres and used into Genres_Str, so the loop
            // bound must stay within both the enum and the string table.
            for (int index = 0; index < 12; ++index)
            {
                // continue jumps past the y increment at the bottom of the loop, so a skipped
                // genre leaves no blank row.
                if (index == (int)ArcadeMachineDefinition.eGenres.MusicAndRhythm)
                    continue;

                str = "Genre: " + ArcadeMachineDefinition.Genres_Str[index];

                // The loop index is cast straight to eGenres. The row turns green when the room
                // reports a valid machine of that genre on the floor.
                bool found = mArcadeRoom.IsThereAValidGenreOnTheFloor((ArcadeMachineDefinition.eGenres)index);

                color = Color.White;
                if (found == true)
                {
                    color = Color.Green;
                }
                pos = new Vector2(DETAILS_GENRE_INFO_X, y);
                sprite_batch.DrawString(mFontToUse, str, pos, color);

                // The amount shown is the fixed literal 0.085, formatted to two decimals. It is
                // not read from the room, so it must be changed here if the genre bonus changes.
                if (found == true)
                {
                    str = "+" + 0.085f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
                }
                else
                {
                    str = "0.00";
                }
                ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
                pos = new Vector2(DETAILS_GENRE_INFO_POPULARITY_X, y);
                dimensions = mFontToUse.MeasureString(str);
                pos.X -= dimensions.X;
                sprite_batch.DrawString(mFontToUse, str, pos, color);

                // Rows step down by BACKGROUND_POS_Y, which is 20 pixels, the same spacing the
                // fixed rows below use.
                y += BACKGROUND_POS_Y;
            }

            // Only the PLAYING super gamer state counts. Any other state leaves the row white with
            // "0.00".
            bool is_super_gamer_playing = (this.ArcadecraftGame.GetSuperGamerState() == SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__PLAYING);

            str = "Super Gamer";
            if (is_super_gamer_playing == true)
            {
                TimeSpan time_left = this.ArcadecraftGame.GetSuperGamer_PLAYING_Timer();
                // The game's PLAYING timer is shown without padding, the same way as the grand
                // opening countdown.
                str += " (Expires in: " + time_left.Hours + ":" + time_left.Minutes + ":" + time_left.Seconds + ")";
                color = Color.Green;
            }
            else
            {
                color = Color.White;
            }
            pos = new Vector2(DETAILS_SUPERGAMER_INFO_X, DETAILS_SUPERGAMER_INFO_Y);
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (is_super_gamer_playing == true)
            {
                str = "+" + 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_SUPERGAMER_INFO_POPULARITY_X, DETAILS_SUPERGAMER_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            // Months are numbered from 1 while mSIM_Months is indexed from 0, so month 7 reads
            // element 6 and month 8 reads element 7.
            int start_month = 7;
            int end_month = 8;
            str = "Summer Months (" + SimEngine.mSIM_Months[start_month - 1] + " - " + SimEngine.mSIM_Months[end_month - 1] + ")";
            int current_month = this.ArcadecraftGame.GetCurrentMonth();
            // Both ends are inclusive. A current month of 7 or 8 counts as summer, while 6 or 9
            // does not.
            bool is_during_summer_months = (current_month >= start_month && current_month <= end_month);
            if (is_during_summer_months == true)
            {
                color = Color.Green;
            }
            else
            {
                color = Color.White;
            }
            pos = new Vector2(DETAILS_SUMMER_MONTHS_INFO_X, DETAILS_SUMMER_MONTHS_INFO_Y);
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (is_during_summer_months == true)
            {
                str = "+" + 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_SUMMER_MONTHS_INFO_POPULARITY_X, DETAILS_SUMMER_MONTHS_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "Washroom Blocked";
            // -1 means no machine stands on the washroom square. Any other index turns the row red
            // and shows "-0.20", and only the clear case adds the "(No)" suffix.
            if (this.ArcadecraftGame.GetMachineIndexOnWashroomSquare() == -1)
            {
                color = Color.White;
                str += " (No)";
            }
            else
            {
                color = Color.Red;
            }
            pos = new Vector2(DETAILS_WASHROOM_SQUARE_INFO_X, DETAILS_WASHROOM_SQUARE_INFO_Y);
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (this.ArcadecraftGame.GetMachineIndexOnWashroomSquare() != -1)
            {
                str = "-" + 0.2f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_WASHROOM_SQUARE_INFO_POPULARITY_X, DETAILS_WASHROOM_SQUARE_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            // The threshold in this label is the literal 0.33, formatted to two decimals and
            // followed by "%". The red colour comes only from the room's
            // mTooManyOverPricedMachines flag, not from this number.
            str = "More than " + 0.33f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture)
                + "% Over Priced Machines";
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_OVERPRICED_MACHINES_INFO_X, DETAILS_OVERPRICED_MACHINES_INFO_Y);
            color = Color.White;
            // The flag is read twice, once for the colour and once for the value, so both come
            // from the same room field in the same frame.
            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyOverPricedMachines == true)
            {
                color = Color.Red;
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyOverPricedMachines == true)
            {
                str = "-" + 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_OVERPRICED_MACHINES_POPULARITY_INFO_X, DETAILS_OVERPRICED_MACHINES_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "More than " + 0.33f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture)
                + "% Under Priced Machines";
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_UNDERPRICED_MACHINES_INFO_X, DETAILS_UNDERPRICED_MACHINES_INFO_Y);
            color = Color.White;
            // This is the gain side of pricing: too many under-priced machines turns the row green
            // with +0.10, mirroring the over-priced row above it.
            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyUnderPricedMachines == true)
            {
                color = Color.Green;
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyUnderPricedMachines == true)
            {
                str = "+" + 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_UNDERPRICED_MACHINES_POPULARITY_INFO_X, DETAILS_UNDERPRICED_MACHINES_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "More than " + 0.33f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture)
                + "% Difficulty set Higher";
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_MACHINES_DIFFICULTY_HIGHER_INFO_X, DETAILS_MACHINES_DIFFICULTY_HIGHER_INFO_Y);
            color = Color.White;
            // Too many hard machines is treated as a loss (red, -0.10), and too many easy machines
            // in the next block as a gain (green, +0.10).
            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyHardMachines == true)
            {
                color = Color.Red;
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyHardMachines == true)
            {
                str = "-" + 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_MACHINES_DIFFICULTY_HIGHER_POPULARITY_INFO_X, DETAILS_MACHINES_DIFFICULTY_HIGHER_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "More than " + 0.33f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture)
                + "% Difficulty set Lower";
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_MACHINES_DIFFICULTY_LOWER_INFO_X, DETAILS_MACHINES_DIFFICULTY_LOWER_INFO_Y);
            color = Color.White;
            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyEasyMachines == true)
            {
                color = Color.Green;
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyEasyMachines == true)
            {
                str = "+" + 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_MACHINES_DIFFICULTY_LOWER_POPULARITY_INFO_X, DETAILS_MACHINES_DIFFICULTY_LOWER_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            // The broken and expired thresholds come from Globals rather than literals, so their
            // labels change whenever those constants change. Only the room flags decide the colour
            // and amount.
            str = "More than " + Globals.ARCADE__POPULARITY_TOTAL_PERCENTAGE_OF_BROKEN_MACHINES_REQUIRED.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture)
                + "% Broken Machines";
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_MACHINES_BROKEN_INFO_X, DETAILS_MACHINES_BROKEN_INFO_Y);
            color = Color.White;
            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyBrokenMachines == true)
            {
                color = Color.Red;
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyBrokenMachines == true)
            {
                str = "-" + 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_MACHINES_BROKEN_POPULARITY_INFO_X, DETAILS_MACHINES_BROKEN_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "More than " + Globals.ARCADE__POPULARITY_TOTAL_PERCENTAGE_OF_EXPIRED_MACHINES_REQUIRED.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture)
                + "% Expired Machines";
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_MACHINES_EXPIRED_INFO_X, DETAILS_MACHINES_EXPIRED_INFO_Y);
            color = Color.White;
            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyExpiredMachines == true)
            {
                color = Color.Red;
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (mArcadeRoom.mArcadeRoomPopularity.mTooManyExpiredMachines == true)
            {
                str = "-" + 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_MACHINES_EXPIRED_POPULARITY_INFO_X, DETAILS_MACHINES_EXPIRED_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            // The seasonal row has no threshold. It is green with +0.10 when the room's
            // mSeasonalItemPurchased flag is set.
            str = "Seasonal Item Purchased";
            pos = new Vector2(DETAILS_SEASONAL_PURCHASES_INFO_X, DETAILS_SEASONAL_PURCHASES_INFO_Y);
            color = Color.White;
            if (mArcadeRoom.mArcadeRoomPopularity.mSeasonalItemPurchased == true)
            {
                color = Color.Green;
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (mArcadeRoom.mArcadeRoomPopularity.mSeasonalItemPurchased == true)
            {
                str = "+" + 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_SEASONAL_PURCHASES_INFO_POPULARITY_INFO_X, DETAILS_SEASONAL_PURCHASES_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            // The required count of 5 is literal label text. Whether it is met comes from the
            // room's mEnoughClassicMachines flag.
            str = "Classic Machines (" + 5 + " Required)";
            pos = new Vector2(DETAILS_CLASSIC_MACHINES_INFO_X, DETAILS_CLASSIC_MACHINES_INFO_Y);
            color = Color.White;
            if (mArcadeRoom.mArcadeRoomPopularity.mEnoughClassicMachines == true)
            {
                color = Color.Green;
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (mArcadeRoom.mArcadeRoomPopularity.mEnoughClassicMachines == true)
            {
                str = "+" + 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_CLASSIC_MACHINES_POPULARITY_INFO_X, DETAILS_CLASSIC_MACHINES_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            // The bonus grows with the count, 0.01 per machine. Seven machines against a wall show
            // "(7)" and "+0.07", and zero shows white with "0.00".
            str = "Machines with backs against a wall (" + mArcadeRoom.mArcadeRoomPopularity.mNumMachinesAgainstWall + ")";
            pos = new Vector2(DETAILS_MACHINES_WITH_BACKS_AGAINST_WALL_INFO_X, DETAILS_MACHINES_WITH_BACKS_AGAINST_WALL_INFO_Y);
            color = Color.White;
            if (mArcadeRoom.mArcadeRoomPopularity.mNumMachinesAgainstWall > 0)
            {
                color = Color.Green;
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            if (mArcadeRoom.mArcadeRoomPopularity.mNumMachinesAgainstWall > 0)
            {
                str = "+" + (mArcadeRoom.mArcadeRoomPopularity.mNumMachinesAgainstWall * 0.01f).ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_MACHINES_WITH_BACKS_AGAINST_WALL_POPULARITY_INFO_X, DETAILS_MACHINES_WITH_BACKS_AGAINST_WALL_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "Machines with backs NOT against a wall (" + mArcadeRoom.mArcadeRoomPopularity.mNumMachinesNotAgainstWall + ")";
            pos = new Vector2(DETAILS_MACHINES_WITH_BACKS_NOT_AGAINST_WALL_INFO_X, DETAILS_MACHINES_WITH_BACKS_NOT_AGAINST_WALL_INFO_Y);
            color = Color.White;
            if (mArcadeRoom.mArcadeRoomPopularity.mNumMachinesNotAgainstWall > 0)
            {
                color = Color.Red;
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            // This mirrors the row above as a loss, so three machines not against a wall show red
            // with "-0.03".
            if (mArcadeRoom.mArcadeRoomPopularity.mNumMachinesNotAgainstWall > 0)
            {
                str = "-" + (mArcadeRoom.mArcadeRoomPopularity.mNumMachinesNotAgainstWall * 0.01f).ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "0.00";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_MACHINES_WITH_BACKS_NOT_AGAINST_WALL_POPULARITY_INFO_X, DETAILS_MACHINES_WITH_BACKS_NOT_AGAINST_WALL_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);


            // The 1984 event row has no value column. When the event is active, the label shows
            // the room's maximum popularity, joined with its default ToString.
            bool is_1984_event = this.ArcadecraftGame.Is1984Event();
            str = "'1984 Event' ";
            pos = new Vector2(DETAILS_1984_EVENT_INFO_X, DETAILS_1984_EVENT_INFO_Y);
            color = Color.White;
            if (is_1984_event == true)
            {
                color = Color.Red;
                str += "(Popularity capped to " + mArcadeRoom.mArcadeRoomPopularity.GetMaxArcadePopularity() + "%)";
            }
            else
            {
                str += "(N/A)";
            }
            sprite_batch.DrawString(mFontToUse, str, pos, color);
        }

        /// <summary>
        /// This panel lists one row per newly placed machine bonus. Headers go in white, then one
        /// green row goes under them for each matching entry on each active machine.
        /// </summary>
        private void DrawNewlyPlacedMachinesDetails(SpriteBatch sprite_batch)
        {
            Vector2 pos = Vector2.Zero;
            string str = "";
            Vector2 dimensions = Vector2.Zero;
            Color color = Color.White;

            str = "NEW MACHINES";
            pos = new Vector2(DETAILS_NEWLY_PLACED_MACHINES_INFO_X, DETAILS_NEWLY_PLACED_MACHINES_HEADER_INFO_Y);
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "EXPIRES";
            pos = new Vector2(DETAILS_NEWLY_PLACED_MACHINES_EXPIRES_INFO_X, DETAILS_NEWLY_PLACED_MACHINES_HEADER_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "INCREASE";
            pos = new Vector2(DETAILS_NEWLY_PLACED_MACHINES_POPULARITY_INFO_X, DETAILS_NEWLY_PLACED_MACHINES_HEADER_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            int line = 0;
            color = Color.Green;

            ArcadeMachinePopularity.tGenericArcadePopularityIncrease increase = new ArcadeMachinePopularity.tGenericArcadePopularityIncrease();
            increase.Init();
            // Inactive machines are skipped. An active machine gets one row for each entry of the
            // NEWLY_PLACED_MACHINE type in its list of generic bonuses, so a machine with two such
            // entries shows twice.
            for (int machine_index = 0; machine_index < mArcadeRoom.mArcadeMachines.Count; ++machine_index)
            {
                if (mArcadeRoom.mArcadeMachines[machine_index].IsActive() == true)
                {
                    for (int pop_index = 0; pop_index < mArcadeRoom.mArcadeMachines[machine_index].mArcadeMachinePopularity.mGenericArcadePopularityIncrease.Count; ++pop_index)
                    {
                        increase = mArcadeRoom.mArcadeMachines[machine_index].mArcadeMachinePopularity.mGenericArcadePopularityIncrease[pop_index];
                        if (increase.mType == ArcadeMachinePopularity.eGenericArcadePopularityIncreaseType.GENERIC_ARCADE_POPULARITY_INCREASE__NEWLY_PLACED_MACHINE)
                        {
                            str = mArcadeRoom.mArcadeMachines[machine_index].GetFakeGameTitle_FIXED();
                            pos = new Vector2(DETAILS_NEWLY_PLACED_MACHINES_INFO_X, DETAILS_NEWLY_PLACED_MACHINES_DETAILS_INFO_Y + line * BACKGROUND_POS_Y);
                            sprite_batch.DrawString(mFontToUse, str, pos, color);

                            // The entry's mExpiryDate hours, minutes and seconds are joined
                            // without padding, so 0 h 4 min 30 s shows as "0:4:30".
                            str = increase.mExpiryDate.Hours + ":" + increase.mExpiryDate.Minutes + ":" + increase.mExpiryDate.Seconds;
                            pos = new Vector2(DETAILS_NEWLY_PLACED_MACHINES_EXPIRES_INFO_X, DETAILS_NEWLY_PLACED_MACHINES_DETAILS_INFO_Y + line * BACKGROUND_POS_Y);
                            dimensions = mFontToUse.MeasureString(str);
                            pos.X -= dimensions.X;
                            sprite_batch.DrawString(mFontToUse, str, pos, color);

                            // The increase always gets a leading "+", whatever the sign of the
                            // stored amount.
                            str = "+" + increase.mIncreasedPopularityAmount.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
                            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
                            pos = new Vector2(DETAILS_NEWLY_PLACED_MACHINES_POPULARITY_INFO_X, DETAILS_NEWLY_PLACED_MACHINES_DETAILS_INFO_Y + line * BACKGROUND_POS_Y);
                            dimensions = mFontToUse.MeasureString(str);
                            pos.X -= dimensions.X;
                            sprite_batch.DrawString(mFontToUse, str, pos, color);

                            ++line;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This draws five fixed rows, Floors, Walls, Pillars, Graphics and Neon. Each row is green
        /// with its timer and amount while the game reports that item's timer as enabled, and
        /// otherwise white with "N/A" in both columns.
        /// </summary>
        private void DrawCustomizedPurchasesDetails(SpriteBatch sprite_batch)
        {
            Vector2 pos = Vector2.Zero;
            string str = "";
            Vector2 dimensions = Vector2.Zero;
            Color color = Color.White;

            str = "CUSTOMIZED ITEM";
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_INFO_X, DETAILS_CUSTOMIZED_ITEM_HEADER_INFO_Y);
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "EXPIRES";
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_EXPIRES_X, DETAILS_CUSTOMIZED_ITEM_HEADER_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);

            str = "INCREASE";
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_POPULARITY_INFO_X, DETAILS_CUSTOMIZED_ITEM_HEADER_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);


            // The timer is read before the enabled check but used only when the check is true. The
            // check is repeated for the colour, the expiry text and the amount.
            TimeSpan floor_timer = this.ArcadecraftGame.GetPopularityIncreaseTimerFor_Floors();
            color = Color.White;
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Floors() == true)
            {
                color = Color.Green;
            }
            str = "Floors";
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_INFO_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y);
            sprite_batch.DrawString(mFontToUse, str, pos, color);
            str = "";
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Floors() == true)
            {
                str += floor_timer.Hours + ":" + floor_timer.Minutes + ":" + floor_timer.Seconds;
            }
            else
            {
                str = "N/A";
            }
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_EXPIRES_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);
            str = "";
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Floors() == true)
            {
                // Unlike the other panels, these amounts carry no "+" sign. Floors shows "0.10"
                // when active.
                str = 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "N/A";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_POPULARITY_INFO_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);


            // Walls sits 20 pixels below Floors and uses the same amount, 0.10.
            TimeSpan walls_timer = this.ArcadecraftGame.GetPopularityIncreaseTimerFor_Walls();
            color = Color.White;
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Walls() == true)
            {
                color = Color.Green;
            }
            str = "Walls";
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_INFO_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 20);
            sprite_batch.DrawString(mFontToUse, str, pos, color);
            str = "";
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Walls() == true)
            {
                str += walls_timer.Hours + ":" + walls_timer.Minutes + ":" + walls_timer.Seconds;
            }
            else
            {
                str = "N/A";
            }
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_EXPIRES_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 20);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);
            str = "";
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Walls() == true)
            {
                str = 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "N/A";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_POPULARITY_INFO_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 20);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);


            // Pillars, 40 pixels below Floors, is the only item here with 0.05.
            TimeSpan pillars_timer = this.ArcadecraftGame.GetPopularityIncreaseTimerFor_Pillars();
            color = Color.White;
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Pillars() == true)
            {
                color = Color.Green;
            }
            str = "Pillars";
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_INFO_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 40);
            sprite_batch.DrawString(mFontToUse, str, pos, color);
            str = "";
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Pillars() == true)
            {
                str += pillars_timer.Hours + ":" + pillars_timer.Minutes + ":" + pillars_timer.Seconds;
            }
            else
            {
                str = "N/A";
            }
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_EXPIRES_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 40);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);
            str = "";
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Pillars() == true)
            {
                str = 0.05f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "N/A";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_POPULARITY_INFO_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 40);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);


            // Graphics sits 60 pixels below Floors and shows 0.10 when active.
            TimeSpan graphics_timer = this.ArcadecraftGame.GetPopularityIncreaseTimerFor_Graphics();
            color = Color.White;
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Graphics() == true)
            {
                color = Color.Green;
            }
            str = "Graphics";
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_INFO_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 60);
            sprite_batch.DrawString(mFontToUse, str, pos, color);
            str = "";
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Graphics() == true)
            {
                str += graphics_timer.Hours + ":" + graphics_timer.Minutes + ":" + graphics_timer.Seconds;
            }
            else
            {
                str = "N/A";
            }
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_EXPIRES_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 60);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);
            str = "";
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Graphics() == true)
            {
                str = 0.1f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "N/A";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_POPULARITY_INFO_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 60);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);


            // Neon, the last row at 80 pixels below Floors (y 572), shows 0.20, the largest amount
            // in this panel.
            TimeSpan neon_timer = this.ArcadecraftGame.GetPopularityIncreaseTimerFor_Neon();
            color = Color.White;
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Neon() == true)
            {
                color = Color.Green;
            }
            str = "Neon";
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_INFO_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 80);
            sprite_batch.DrawString(mFontToUse, str, pos, color);
            str = "";
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Neon() == true)
            {
                str += neon_timer.Hours + ":" + neon_timer.Minutes + ":" + neon_timer.Seconds;
            }
            else
            {
                str = "N/A";
            }
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_EXPIRES_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 80);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);
            str = "";
            if (this.ArcadecraftGame.IsPopularityIncreaseTimerEnabledFor_Neon() == true)
            {
                str = 0.2f.ToString("0.00", System.Globalization.CultureInfo.CurrentCulture);
            }
            else
            {
                str = "N/A";
            }
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref str);
            pos = new Vector2(DETAILS_CUSTOMIZED_ITEM_POPULARITY_INFO_X, DETAILS_CUSTOMIZED_ITEM_DETAILS_INFO_Y + 80);
            dimensions = mFontToUse.MeasureString(str);
            pos.X -= dimensions.X;
            sprite_batch.DrawString(mFontToUse, str, pos, color);
        }
    }
}
