/*
 * Draws and scrolls the title screen ticker: a background strip plus a message that moves left
 * four pixels per Update. The message is drawn as two copies, so a new copy can enter from the
 * right before the old one has fully left. The message is fetched from ArcadecraftGame each frame,
 * and any change restarts the scroll from the right edge. A small fixed list of signed-in
 * gamertags may also see a debug panel and use the controller sticks to enter and confirm a
 * message. LoadContent must run before the scroll is reset, because positions depend on measuring
 * the text with the font chosen for the current resolution.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;

using System.Windows;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

using Color = Microsoft.Xna.Framework.Color;

namespace Arcadecraft
{
    public class TickerTape
    {
        /// <summary>
        /// Debug panel position, as fractions of screen width and height.
        /// </summary>
        const float TICKER_TAPE_DEBUG_TEXT_POS_X = 0.315f;
        const float TICKER_TAPE_DEBUG_TEXT_POS_Y = 0.7f;

        //---
        const float TICKER_TAPE_TEXTURE_POS_X = 0.281f;
        /// <summary>
        /// Fractions of screen size: the strip is drawn 28.1% across and about 81.4% down, and the
        /// text 83.5% down.
        /// </summary>
        const float TICKER_TAPE_TEXTURE_POS_Y = 0.81389f;
        const float TICKER_TAPE_TEXT_POS_Y = 0.835f;
        /// <summary>
        /// Pixels left between the end of one copy and the start of the next when the text is wider
        /// than the screen.
        /// </summary>
        const int GAP_BETWEEN_TEXTS_IF_LARGER_THAN_FULLSCREEN = 60;

        /// <summary>
        /// With a zero delay the timer check always passes, so the text moves on every Update.
        /// </summary>
        const float TICKER_TAPE_TEXT_DELAY_TIMER = 0f;
        /// <summary>
        /// Pixels moved per step; half of this value is added to the second copy's start position.
        /// </summary>
        const int TICKER_TAPE_TEXT_MOVEMENT_INCREMENTS = 4;

        //---

        public string mLastTickerTapeText_ENTERED = "";
        /// <summary>
        /// Entered holds the last typed message, sent the last confirmed one and displayed the one
        /// currently scrolling. The debug panel compares entered with sent.
        /// </summary>
        public string mLastTickerTapeText_SENT = "";
        public string mLastTickerTapeText_DISPLAYED = "";
        /// <summary>
        /// Set only in Reset from the signed-in gamertag; it gates the debug panel and the stick
        /// input.
        /// </summary>
        bool mIsPlayerAllowedToSendTickerTapeMessages = false;

        Texture2D mTickerTapeTexture = null;
        
        int mTextSize = 0;
        /// <summary>
        /// How far past the left edge, as a negative position, the first copy must go before the
        /// second copy starts moving. It is zero for text no wider than the screen.
        /// </summary>
        int mOffScreenPosBeforeTriggeringSecondText = 0;
        int mStartPositionForText2 = 0;
        TimeSpan mTickerTapeTextTimer = TimeSpan.Zero;
        int mTickerTapeText_1_PosX = 0;
        int mTickerTapeText_2_PosX = 0;


        ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }
        SpriteFont mFontToUse;

        //--------------------------------------------

        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            ArcadecraftGame = arcadecraft_game;

            mLastTickerTapeText_ENTERED = "";
            mLastTickerTapeText_SENT = "";
            mLastTickerTapeText_DISPLAYED = "";

            Reset();
        }

        public void Reset()
        {
            string signed_in_gamertag = ArcadecraftGame.GetSignedInGamerTag();

            // Permission matches four exact gamertags, and any other gamertag is refused.
            if (signed_in_gamertag == "TickerHost_A" || 
                signed_in_gamertag == "TickerHost_B" ||
                signed_in_gamertag == "TickerAdmin_1" ||
                signed_in_gamertag == "TickerAdmin_2")
            {
                mIsPlayerAllowedToSendTickerTapeMessages = true;
            }
            else
            {
                mIsPlayerAllowedToSendTickerTapeMessages = false;
            }

            //--
            mLastTickerTapeText_DISPLAYED = ArcadecraftGame.GetCurrentTickerTapeTextToDisplay();
        }

        public void Reset_TickerTapeTextPos()
        {
            // The first copy starts at the right edge, and the second waits 2 pixels further right
            // until its turn.
            mTickerTapeText_1_PosX = ArcadecraftGame.gScreenSize_Width;

            mStartPositionForText2 = mTickerTapeText_1_PosX;
            mStartPositionForText2 += TICKER_TAPE_TEXT_MOVEMENT_INCREMENTS / 2;
            mTickerTapeText_2_PosX = mStartPositionForText2;

            mOffScreenPosBeforeTriggeringSecondText = 0;

            // Needs mFontToUse, which SetVarsBasedOnResolution sets, so this cannot run before
            // LoadContent. With a 1280-wide screen and 1500-pixel text, the threshold is 1500 -
            // 1280 + 60 = 280. The second copy then starts once the first is at -280, leaving
            // about a 60-pixel gap.
            mTextSize = (int)mFontToUse.MeasureString(mLastTickerTapeText_DISPLAYED).X;
            if (mTextSize >= ArcadecraftGame.gScreenSize_Width)
            {
                mOffScreenPosBeforeTriggeringSecondText = mTextSize - ArcadecraftGame.gScreenSize_Width + GAP_BETWEEN_TEXTS_IF_LARGER_THAN_FULLSCREEN;
            }
        }

        void SetVarsBasedOnResolution() 
        {
            // Picks the larger font for high-definition text, then resets the scroll because the
            // text width depends on the font.
            if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                mFontToUse = ArcadecraftGame.mcFont_22;
            }
            else
            {
                mFontToUse = ArcadecraftGame.mcFont_17;
            }

            Reset_TickerTapeTextPos();
        }

        public void LoadContent()
        {
            LoadContentBasedOnResolution();
        }

        void LoadContentBasedOnResolution()
        {
            ArcadecraftGame.JustLoadObjectProperly(ref mTickerTapeTexture, "Textures/MainMenu/TitleScreenTicker");

            SetVarsBasedOnResolution();
        }

        /// <summary>
        /// Reloads the strip texture and rebuilds the font choice and scroll positions for the new
        /// screen size.
        /// </summary>
        public void VideoResolutionChanged()
        {
            LoadContentBasedOnResolution();
            SetVarsBasedOnResolution();
        }

        public void UnloadContent()
        {
            if (mTickerTapeTexture != null)
            {
                mTickerTapeTexture.Dispose();
                mTickerTapeTexture = null;
            }
        }

        public void Update(GameTime game_time)
        {
            // A changed message restarts both copies at the right edge and remeasures the text
            // width.
            if (mLastTickerTapeText_DISPLAYED != ArcadecraftGame.GetCurrentTickerTapeTextToDisplay())
            {
                mLastTickerTapeText_DISPLAYED = ArcadecraftGame.GetCurrentTickerTapeTextToDisplay();
                Reset_TickerTapeTextPos();
            }

            mTickerTapeTextTimer += game_time.ElapsedGameTime;

            if (mTickerTapeTextTimer >= TimeSpan.FromMilliseconds(TICKER_TAPE_TEXT_DELAY_TIMER))
            {
                mTickerTapeTextTimer = TimeSpan.Zero;

                // Move Text pos
                mTickerTapeText_1_PosX -= TICKER_TAPE_TEXT_MOVEMENT_INCREMENTS;
                // The second copy moves only once the first is past the threshold and its right
                // end is inside the screen. For text up to screen width, both conditions hold once
                // the first copy reaches x = 0.
                if (mTickerTapeText_1_PosX <= 0 - mOffScreenPosBeforeTriggeringSecondText)
                {
                    if (mTickerTapeText_1_PosX + mTextSize < ArcadecraftGame.gScreenSize_Width)
                    {
                        mTickerTapeText_2_PosX -= TICKER_TAPE_TEXT_MOVEMENT_INCREMENTS;
                    }
                }

                //---
                if (mTickerTapeText_1_PosX + mTextSize < 0)
                {
                    // Once the first copy is fully off the left edge, the second becomes the
                    // first, and a fresh second copy waits at the start position.
                    mTickerTapeText_1_PosX = mTickerTapeText_2_PosX;
                    mTickerTapeText_2_PosX = mStartPositionForText2;
                }
                
            }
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
            // Restarts scrolling from the right edge for each new or resumed game.
            mTickerTapeTextTimer = TimeSpan.Zero;
            Reset_TickerTapeTextPos();
        }

        public void Game_End()
        {
        }

        public void DrawDebugText(SpriteBatch sprite_batch)
        {
            // Only permitted players see the panel, and only while LeftShift or more than half the
            // right trigger is held.
            if (mIsPlayerAllowedToSendTickerTapeMessages == false)
            {
                return;
            }


            GamePadState ps = GamePad.GetState(ArcadecraftGame.GetPlayerIndex());
            if (ArcadecraftGame.KeyIsDown(Microsoft.Xna.Framework.Input.Keys.LeftShift) || ps.Triggers.Right > 0.5f)
            {
                float posx = ArcadecraftGame.gScreenSize_Width * TICKER_TAPE_DEBUG_TEXT_POS_X;
                float posy = ArcadecraftGame.gScreenSize_Height * TICKER_TAPE_DEBUG_TEXT_POS_Y;
                string s = "TICKER TAPE INFO:";

                if (mLastTickerTapeText_ENTERED == "")
                {
                    s += "\n> Press LS to Enter Text";
                }
                else
                {
                    s += "\n> Last Text Entered: " + mLastTickerTapeText_ENTERED;
                    s += "\n> Press RS to Send this Text";
                    if (mLastTickerTapeText_ENTERED == mLastTickerTapeText_SENT)
                    {
                        s += " again";
                    }
                }

                s += "\n> Last Sent Message: " + mLastTickerTapeText_SENT;
                // The panel ends with the revenue total recorded for the fixed gamertag
                // "TickerTapeTag".
                s += "\n\nTicker Tape Text Score: " + ArcadecraftGame.GetTotalRevenueFromGamertag("TickerTapeTag");

                Vector2 pos = new Vector2(posx, posy);
                Color color = Color.White;

                try
                {
                    // If drawing the string throws, "???" is drawn in its place so the frame still
                    // completes.
                    ArcadecraftGame.DrawStringWithShadow(sprite_batch, ArcadecraftGame.mcFont_12, s, pos, color);
                }
                catch
                {
                    ArcadecraftGame.DrawStringWithShadow(sprite_batch, ArcadecraftGame.mcFont_12, "???", pos, color);
                }
            }
        }

        public void DrawText(SpriteBatch sprite_batch)
        {
            //---
            int posx = (int)(0 + (ArcadecraftGame.gScreenSize_Width * TICKER_TAPE_TEXTURE_POS_X));
            int posy = (int)(0 + (ArcadecraftGame.gScreenSize_Height * TICKER_TAPE_TEXTURE_POS_Y));
            // The strip is scaled from its texture size by the game's high-resolution sizing
            // helpers.
            int height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mTickerTapeTexture.Height);
            int width = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mTickerTapeTexture.Width);
            sprite_batch.Draw(mTickerTapeTexture, new Rectangle(posx, posy, width, height), null, Color.White);

            // Both copies are drawn every frame at their own x positions, so a copy waiting at the
            // right edge is drawn off screen.
            if (mLastTickerTapeText_DISPLAYED != "")
            {
                posx = mTickerTapeText_1_PosX;
                posy = (int)(ArcadecraftGame.gScreenSize_Height * TICKER_TAPE_TEXT_POS_Y);
                Vector2 pos = new Vector2(posx, posy);
                Color color = Color.White;

                try
                {
                    ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse, mLastTickerTapeText_DISPLAYED, pos, Color.Yellow);
                }
                catch
                {
                    ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse, "???", pos, Color.Yellow);
                }

                posx = mTickerTapeText_2_PosX;
                pos = new Vector2(posx, posy);
                try
                {
                    ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse, mLastTickerTapeText_DISPLAYED, pos, Color.Yellow);
                }
                catch
                {
                    ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse, "???", pos, Color.Yellow);
                }

            }


        }

        public void ProcessInput(GameTime game_time)
        {
            if (mIsPlayerAllowedToSendTickerTapeMessages == false)
            {
                return;
            }

            // Input is ignored while the scene editor is attached.
            if (ArcadecraftGame.mSceneInterface.Editor != null && ArcadecraftGame.mSceneInterface.Editor.EditorAttached)
            {
                return;
            }

            //-------------------------------
            GamePadState controller_state = GamePad.GetState(ArcadecraftGame.GetPlayerIndex());

            // Pressing the left stick opens the text prompt. Pressing the right stick with text
            // entered opens a bookkeeper confirmation, passing the message through the
            // machine-name slot.
            if (controller_state.IsButtonDown(Buttons.LeftStick))
            {
                this.PromptForTickerTapeText();
            }
            else if (controller_state.IsButtonDown(Buttons.RightStick) && mLastTickerTapeText_ENTERED != "")
            {
                ArcadecraftGame.Bookkeeper_SetCurrentMachineName(mLastTickerTapeText_ENTERED);
                ArcadecraftGame.EnableBookKeeperDialog(
                                ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CONFIRM_SENDING_TICKERTAPE_TEXT, game_time);
            }
        }

        void PromptForTickerTapeText()
        {
        }

    }
}
