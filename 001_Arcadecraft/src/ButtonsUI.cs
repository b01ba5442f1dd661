/*
 * Draws on-screen control prompts: an icon for a gamepad button or keyboard key, followed by the
 * text of the action it triggers. Initialize must run first to set the game reference, then
 * LoadContent loads every icon texture and SetVarsBasedOnResolution scales their draw sizes, picks
 * the prompt font and derives the prompt row's pixel Y. DrawButton reads those cached sizes each
 * frame, choosing the icon from the feature's button enum or, in keyboard mode, from its key and
 * key-cap size. VideoResolutionChanged reruns the same load-and-size path, and UnloadContent
 * disposes the textures and nulls them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace Arcadecraft
{
    public class ButtonsUI
    {
        /// <summary>
        /// Gamepad glyphs a prompt can ask for; LeftRight and UpDown are drawn the same in gamepad
        /// and keyboard mode, while the rest only apply when the user is not entering with the
        /// keyboard.
        /// </summary>
        public enum eButtons
        {
            BUTTON_A,
            BUTTON_B,
            BUTTON_X,
            BUTTON_Y,
            BUTTON_Start,
            BUTTON_Back,
            BUTTON_LB,
            BUTTON_RB,
            BUTTON_LBRB,
            BUTTON_LeftRight,
            BUTTON_UpDown,

            Count
        }

        /// <summary>
        /// Width class of the blank key-cap texture used in keyboard mode when the key has no
        /// dedicated icon.
        /// </summary>
        public enum eKeyTextureSize
        {
            KEY_TEXTURE_SIZE__SMALL,
            KEY_TEXTURE_SIZE__MEDIUM,
            KEY_TEXTURE_SIZE__LARGE,
        }
        
        /// <summary>
        /// One icon: its texture plus the pixel size it is drawn at, which is scaled from the
        /// texture's own size by SetVarsBasedOnResolution rather than read from the texture at draw
        /// time.
        /// </summary>
        struct tButtonInfo
        {
            public Texture2D mTexture;
            public int mWidth;
            public int mHeight;
        }


        /// <summary>
        /// Fraction of screen height for the prompt row; at a height of 720 it gives mUI_Elements_Y
        /// = 648.
        /// </summary>
        const float UI_ELEMENSTS_Y = 0.9f;
        public const float UI_ELEMENTS_BUTTON_1_SLOT_X = 0.05f;
        public const float UI_ELEMENTS_BUTTON_2_SLOT_X = 0.25f;
        public const float UI_ELEMENTS_BUTTON_3_SLOT_X = 0.39f;
        public const float UI_ELEMENTS_BUTTON_4_SLOT_X = 0.58f;
        /// <summary>
        /// Pixel Y of the prompt row, refreshed on each resolution setup.
        /// </summary>
        public int mUI_Elements_Y = 0;

        tButtonInfo mButton_A;
        tButtonInfo mButton_B;
        tButtonInfo mButton_X;
        tButtonInfo mButton_Y;

        tButtonInfo mButton_Start;
        tButtonInfo mButton_Back;

        tButtonInfo mButton_LB;
        tButtonInfo mButton_RB;
        tButtonInfo mButton_LBRB;

        tButtonInfo mButton_RightLeft;
        tButtonInfo mButton_UpDown;

        /// <summary>
        /// Blank key caps in three widths, with the key's label drawn centred on top of them.
        /// </summary>
        tButtonInfo mButton_KeySmall;
        tButtonInfo mButton_KeyMedium;
        tButtonInfo mButton_KeyLarge;

        tButtonInfo mButton_KeyEnter;
        tButtonInfo mButton_KeyBackspace;
        tButtonInfo mButton_KeyRotate;


        /// <summary>
        /// Gap in pixels between the right edge of the icon and the start of the action text.
        /// </summary>
        const int BUTTON_FEATURE_TEXT_OFFSET_WIDTH = 2;
        const int BUTTON_FEATURE_TEXT_OFFSET_HEIGHT = 4;
        const int BUTTON_FEATURE_TEXT_OFFSET_HEIGHT_HIDEF = 10;
        /// <summary>
        /// Vertical offset of the text from the icon top; chosen together with mButtonFont so the
        /// larger hi-def font gets the larger offset.
        /// </summary>
        int mButtonFeatureTextOffsetHeight = 0;
        SpriteFont mButtonFont;

        
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }
        private ArcadecraftGame arcadecraft_game;


        /// <summary>
        /// Must be called before LoadContent, since every load and scaling call goes through this
        /// reference.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
        }

        public void LoadContent()
        {
            LoadContentBasedOnResolution();
        }
        /// <summary>
        /// The ref argument lets each load write straight into the texture field of the struct held
        /// in the class field, so no copy needs to be stored back. SetVarsBasedOnResolution must
        /// run after all loads because it reads each texture's size.
        /// </summary>
        void LoadContentBasedOnResolution()
        {
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_A.mTexture, "Textures/UI Elements/Button_A");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_B.mTexture, "Textures/UI Elements/Button_B");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_X.mTexture, "Textures/UI Elements/Button_X");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_Y.mTexture, "Textures/UI Elements/Button_Y");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_Start.mTexture, "Textures/UI Elements/Button_Start");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_Back.mTexture, "Textures/UI Elements/Button_Back");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_LB.mTexture, "Textures/UI Elements/Button_LB");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_RB.mTexture, "Textures/UI Elements/Button_RB");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_LBRB.mTexture, "Textures/UI Elements/Button_LBRB");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_RightLeft.mTexture, "Textures/UI Elements/Button_RightLeft");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_UpDown.mTexture, "Textures/UI Elements/Button_UpDown");

            ArcadecraftGame.JustLoadObjectProperly(ref mButton_KeySmall.mTexture, "Textures/UI Elements/Button_KeySmall");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_KeyMedium.mTexture, "Textures/UI Elements/Button_KeyMedium");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_KeyLarge.mTexture, "Textures/UI Elements/Button_KeyLarge");

            ArcadecraftGame.JustLoadObjectProperly(ref mButton_KeyEnter.mTexture, "Textures/UI Elements/Button_KeyEnter");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_KeyBackspace.mTexture, "Textures/UI Elements/Button_KeyBack");
            ArcadecraftGame.JustLoadObjectProperly(ref mButton_KeyRotate.mTexture, "Textures/UI Elements/Button_KeyRotate");

            SetVarsBasedOnResolution();
        }
        /// <summary>
        /// Each texture is checked for null, disposed and cleared, so this can run before loading
        /// or more than once without throwing.
        /// </summary>
        public void UnloadContent()
        {
            if (mButton_A.mTexture != null)
            {
                mButton_A.mTexture.Dispose();
                mButton_A.mTexture = null;
            }
            if (mButton_B.mTexture != null)
            {
                mButton_B.mTexture.Dispose();
                mButton_B.mTexture = null;
            }
            if (mButton_X.mTexture != null)
            {
                mButton_X.mTexture.Dispose();
                mButton_X.mTexture = null;
            }
            if (mButton_Y.mTexture != null)
            {
                mButton_Y.mTexture.Dispose();
                mButton_Y.mTexture = null;
            }
            if (mButton_Start.mTexture != null)
            {
                mButton_Start.mTexture.Dispose();
                mButton_Start.mTexture = null;
            }
            if (mButton_Back.mTexture != null)
            {
                mButton_Back.mTexture.Dispose();
                mButton_Back.mTexture = null;
            }
            if (mButton_LB.mTexture != null)
            {
                mButton_LB.mTexture.Dispose();
                mButton_LB.mTexture = null;
            }
            if (mButton_RB.mTexture != null)
            {
                mButton_RB.mTexture.Dispose();
                mButton_RB.mTexture = null;
            }
            if (mButton_LBRB.mTexture != null)
            {
                mButton_LBRB.mTexture.Dispose();
                mButton_LBRB.mTexture = null;
            }
            if (mButton_RightLeft.mTexture != null)
            {
                mButton_RightLeft.mTexture.Dispose();
                mButton_RightLeft.mTexture = null;
            }
            if (mButton_UpDown.mTexture != null)
            {
                mButton_UpDown.mTexture.Dispose();
                mButton_UpDown.mTexture = null;
            }
            if (mButton_KeySmall.mTexture != null)
            {
                mButton_KeySmall.mTexture.Dispose();
                mButton_KeySmall.mTexture = null;
            }
            if (mButton_KeyMedium.mTexture != null)
            {
                mButton_KeyMedium.mTexture.Dispose();
                mButton_KeyMedium.mTexture = null;
            }
            if (mButton_KeyLarge.mTexture != null)
            {
                mButton_KeyLarge.mTexture.Dispose();
                mButton_KeyLarge.mTexture = null;
            }
            if (mButton_KeyEnter.mTexture != null)
            {
                mButton_KeyEnter.mTexture.Dispose();
                mButton_KeyEnter.mTexture = null;
            }
            if (mButton_KeyBackspace.mTexture != null)
            {
                mButton_KeyBackspace.mTexture.Dispose();
                mButton_KeyBackspace.mTexture = null;
            }
            if (mButton_KeyRotate.mTexture != null)
            {
                mButton_KeyRotate.mTexture.Dispose();
                mButton_KeyRotate.mTexture = null;
            }
        }


        /// <summary>
        /// The flag is not read; both kinds of change reload the textures and recompute sizes, font
        /// and row Y through the same path as the first load.
        /// </summary>
        public void VideoResolutionChanged(bool is_swapping_hi_low_res_textures)
        {
            LoadContentBasedOnResolution();
        }
        /// <summary>
        /// Every texture must be non-null here, since Width and Height are read without a check.
        /// </summary>
        void SetVarsBasedOnResolution()
        {
            mButton_A.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_A.mTexture.Width);
            mButton_B.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_B.mTexture.Width);
            mButton_X.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_X.mTexture.Width);
            mButton_Y.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_Y.mTexture.Width);
            mButton_Start.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_Start.mTexture.Width);
            mButton_Back.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_Back.mTexture.Width);
            mButton_LB.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_LB.mTexture.Width);
            mButton_RB.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_RB.mTexture.Width);
            mButton_LBRB.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_LBRB.mTexture.Width);
            mButton_RightLeft.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_RightLeft.mTexture.Width);
            mButton_UpDown.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_UpDown.mTexture.Width);
            
            mButton_KeySmall.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeySmall.mTexture.Width);
            mButton_KeyMedium.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeyMedium.mTexture.Width);
            mButton_KeyLarge.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeyLarge.mTexture.Width);

            mButton_KeyEnter.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeyEnter.mTexture.Width);
            mButton_KeyBackspace.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeyBackspace.mTexture.Width);
            mButton_KeyRotate.mWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeyRotate.mTexture.Width);



            // Heights are passed through the same scaling call as the widths above.
            mButton_A.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_A.mTexture.Height);
            mButton_B.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_B.mTexture.Height);
            mButton_X.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_X.mTexture.Height);
            mButton_Y.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_Y.mTexture.Height);
            mButton_Start.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_Start.mTexture.Height);
            mButton_Back.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_Back.mTexture.Height);
            mButton_LB.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_LB.mTexture.Height);
            mButton_RB.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_RB.mTexture.Height);
            mButton_LBRB.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_LBRB.mTexture.Height);
            mButton_RightLeft.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_RightLeft.mTexture.Height);
            mButton_UpDown.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_UpDown.mTexture.Height);
            
            mButton_KeySmall.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeySmall.mTexture.Height);
            mButton_KeyMedium.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeyMedium.mTexture.Height);
            mButton_KeyLarge.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeyLarge.mTexture.Height);

            mButton_KeyEnter.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeyEnter.mTexture.Height);
            mButton_KeyBackspace.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeyBackspace.mTexture.Height);
            mButton_KeyRotate.mHeight = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(mButton_KeyRotate.mTexture.Height);


            // Defaults to the 17 font with offset 4; when hi-def text is in use the 22 font and
            // offset 10 replace both, so font and offset always change together.
            mButtonFont = ArcadecraftGame.mcFont_17;
            mButtonFeatureTextOffsetHeight = BUTTON_FEATURE_TEXT_OFFSET_HEIGHT;
            if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
            {
                mButtonFont = ArcadecraftGame.mcFont_22;
                mButtonFeatureTextOffsetHeight = BUTTON_FEATURE_TEXT_OFFSET_HEIGHT_HIDEF;
            }


            // Truncating cast: a height of 1080 gives 972, and 1000 gives 900.
            mUI_Elements_Y = 0 + (int)((float)ArcadecraftGame.gScreenSize_Height * UI_ELEMENSTS_Y);
        }


        /// <summary>
        /// Picks the icon, draws it at (x_pos, y_pos) at its scaled size, then in keyboard mode
        /// centres the key label on it, and finally draws the action text just to its right. The
        /// colour is applied to the icon and to both pieces of text.
        /// </summary>
        public void DrawButton(SpriteBatch sprite_batch, FeaturesInterface.tFeaturesInterfaceInfo feature, int x_pos, int y_pos, Color color)
        {

            // tButtonInfo is a struct, so b is a copy; it stays as the A icon when no later branch
            // matches, such as an enum value not listed below in gamepad mode.
            tButtonInfo b = mButton_A;

            //right left button
            if (feature.mButtonTextureEnum == eButtons.BUTTON_LeftRight)
            {
                b = mButton_RightLeft;
            }
            //updown button
            else if (feature.mButtonTextureEnum == eButtons.BUTTON_UpDown)
            {
                b = mButton_UpDown;
            }

            //draw normal button




            else if (!ArcadecraftGame.mUserIsEnteringGameWithKeyboard)
            {


                if (feature.mButtonTextureEnum == eButtons.BUTTON_A) b = mButton_A;
                else if (feature.mButtonTextureEnum == eButtons.BUTTON_B) b = mButton_B;
                else if (feature.mButtonTextureEnum == eButtons.BUTTON_X) b = mButton_X;
                else if (feature.mButtonTextureEnum == eButtons.BUTTON_Y) b = mButton_Y;
                else if (feature.mButtonTextureEnum == eButtons.BUTTON_Start) b = mButton_Start;
                else if (feature.mButtonTextureEnum == eButtons.BUTTON_Back) b = mButton_Back;
                else if (feature.mButtonTextureEnum == eButtons.BUTTON_LB) b = mButton_LB;
                else if (feature.mButtonTextureEnum == eButtons.BUTTON_RB) b = mButton_RB;
                else if (feature.mButtonTextureEnum == eButtons.BUTTON_LBRB) b = mButton_LBRB;

            }
            else
            {
                // Keyboard mode: Enter and Back have their own icons, a "ROTATE" action gets the
                // rotate icon, and any other key falls back to a blank cap of the requested size.
                if (feature.mKey == Keys.Enter)
                {
                    b = mButton_KeyEnter;
                }
                else if (feature.mKey == Keys.Back)
                {
                    b = mButton_KeyBackspace;
                }
                else if (feature.mFeatureText == "ROTATE")
                {
                    b = mButton_KeyRotate;
                    if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
                    {
                        // Inserts a space after the first character of the key label when hi-def
                        // text is on, so "AB" becomes "A B". The label must have at least one
                        // character, or string.Insert throws.
                        feature.mKeyString = feature.mKeyString.Insert(1, " ");    
                    }

                }

                else if (feature.mKeyTextureSize == eKeyTextureSize.KEY_TEXTURE_SIZE__SMALL) b = mButton_KeySmall;
                else if (feature.mKeyTextureSize == eKeyTextureSize.KEY_TEXTURE_SIZE__MEDIUM) b = mButton_KeyMedium;
                else if (feature.mKeyTextureSize == eKeyTextureSize.KEY_TEXTURE_SIZE__LARGE) b = mButton_KeyLarge;
            }

            // The texture is stretched into the cached scaled rectangle rather than drawn at its
            // native size.
            sprite_batch.Draw(b.mTexture, new Rectangle(x_pos, y_pos, b.mWidth, b.mHeight), null, color);


            Vector2 text_p;
            if (ArcadecraftGame.mUserIsEnteringGameWithKeyboard)
            {
                // Centres the label horizontally on the icon: x_pos 100, width 40, and a label 12
                // wide give X = 100 + 20 - 6 = 114.
                text_p = new Vector2(x_pos + b.mWidth / 2f, y_pos + mButtonFeatureTextOffsetHeight);
                Vector2 t_m = mButtonFont.MeasureString(feature.mKeyString);
                text_p.X -= t_m.X / 2;
                ArcadecraftGame.DrawStringWithShadow(sprite_batch, mButtonFont, feature.mKeyString, text_p, color);
            }
            
            // Action text starts 2 pixels past the icon's right edge: x_pos 100 and width 40 put
            // it at 142, with the same vertical offset as the key label.
            text_p = new Vector2(x_pos + b.mWidth + BUTTON_FEATURE_TEXT_OFFSET_WIDTH, y_pos + mButtonFeatureTextOffsetHeight);
            ArcadecraftGame.DrawStringWithShadow(sprite_batch, mButtonFont, feature.mFeatureText, text_p, color);
        }

    }
}
