/*
 * Holds the player's money as a single float and plays a short HUD flourish when money is earned
 * through AddMoney_WithEffect: a dollar icon grows and fades out. Initialize must run before
 * LoadContent, because it resets the effect struct and with it the icon reference that LoadContent
 * fills in. Each frame, Update advances the effect and DrawText draws it, and both do nothing
 * while the effect flag is off. Serialize writes or reads the balance behind a "CURRENCY" tag in a
 * shared save stream.
 */
using System;
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace Arcadecraft
{
    public class
    CurrencyComponent
    {
        /// <summary>
        /// The balance can go negative, since only DEBUG_BuyArcadeMachine checks funds before
        /// subtracting.
        /// </summary>
        private float mCurrentMoney = 0f;

        /// <summary>
        /// Fractions of the screen size where the icon's top-left corner sits at scale 1;
        /// Draw_MoneyIconEffect adds half the icon size and then draws around the icon's centre.
        /// </summary>
        private const float ICON_TEXTURE_X = 0.625f;
        private const float ICON_TEXTURE_Y = 0.056f;

        /// <summary>
        /// A mutable struct kept as a field, so its members are changed in place; copying it into a
        /// local would make later changes miss the field.
        /// </summary>
        private tMoneyIconEffectInfo MoneyIconEffectInfo;


        private ArcadecraftGame arcadecraft_game = null;
        public ArcadecraftGame
        ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        public void
        Initialize( ArcadecraftGame arcadecraft_game )
        {
            this.ArcadecraftGame = arcadecraft_game;

            // Calls Init on the field itself, resetting the icon to null, the scale to 1 and alpha
            // to 255, so this must come before LoadContent or the loaded texture reference is
            // dropped.
            MoneyIconEffectInfo.Init();
        }

        public void
        LoadContent()
        {
            LoadTexturesBasedOnResolution();
        }

        public void
        LoadTexturesBasedOnResolution()
        {
            // Passes the struct's texture field by ref so the loader can store the texture
            // straight into the field; resolution changes reload it the same way.
            this.ArcadecraftGame.JustLoadObjectProperly( ref MoneyIconEffectInfo.mMoneyIcon, "Textures/HUD/Dollars" );
        }

        public void
        UnloadContent()
        {
            if( MoneyIconEffectInfo.mMoneyIcon != null )
            {
                MoneyIconEffectInfo.mMoneyIcon.Dispose();
                MoneyIconEffectInfo.mMoneyIcon = null;
            }
        }

        public void
        VideoResolutionChanged( bool is_swapping_hi_low_res_textures )
        {
            LoadTexturesBasedOnResolution();
        }

        public void
        Game_StartNew(GameTime game_time)
        {
            // Only a new game sets the starting balance; Game_Resume keeps whatever balance is
            // held, such as one read by Serialize.
            mCurrentMoney = 12000f;

            Game_StartNewOrResume(game_time);
        }
        public void
        Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }
        public void
        Game_StartNewOrResume(GameTime game_time)
        {
            // Stops any icon effect left running, so a new or resumed game starts with no flourish
            // on screen.
            MoneyIconEffectInfo.mDoMoneyIconEffect = false;
        }

        public void
        Game_End(GameTime game_time)
        {
        }

        public void
        SetCurrentCurrency (float amount)
        {
            mCurrentMoney = amount;
        }

        public float
        GetCurrentCurrency()
        {
            return ( mCurrentMoney );
        }

        public void
        AddMoney (float amount)
        {
            mCurrentMoney += amount;
        }

        /// <summary>
        /// Only positive amounts are added; zero or negative amounts change nothing. If the effect
        /// is already playing, the money is added but the effect is not restarted, so its scale
        /// keeps growing from where it is.
        /// </summary>
        public void
        AddMoney_WithEffect( float amount )
        {
            if( amount > 0 )
            {
                mCurrentMoney += amount;

                if( MoneyIconEffectInfo.mDoMoneyIconEffect == false )
                {
                    MoneyIconEffectInfo.mDoMoneyIconEffect = true;
                    MoneyIconEffectInfo.mMoneyIconEffectTransparency = MoneyIconEffectInfo.MONEY_ICON_EFFECT_MIN_TRANSPARENCY; //reset icon transparency

                    MoneyIconEffectInfo.mMoneyIconScale = 1.0f;
                }
            }
        }

        public void
        SubtractMoney( float amount )
        {
            mCurrentMoney -= amount;
        }

        public bool
        DEBUG_BuyArcadeMachine( GameTime game_time, float cost ) //for debugging only right now, making sure some code still works!
        {
            bool result = false;

            // Equal funds are enough: with 100 and a cost of 100 the purchase succeeds and leaves
            // 0. Otherwise the balance is untouched and false is returned.
            if( mCurrentMoney >= cost )
            {
                SubtractMoney( cost );
                result = true;
            }

            return ( result );
        }


        public void
        Update( GameTime game_time )
        {
            Update_MoneyIconEffect( game_time );
        }

        public void
        Update_MoneyIconEffect( GameTime game_time )
        {
            if( MoneyIconEffectInfo.mDoMoneyIconEffect == false )
            {
                return;
            }

            // The scale grows by a fixed 0.1 per Update call, not per second. For example, after
            // 20 calls the icon is drawn at 1 + 20 × 0.1 = 3 times its size.
            MoneyIconEffectInfo.mMoneyIconScale += 0.1f;
            // Alpha starts at 255 and drops each call by the frame-based timer's result for speed
            // 12.
            MoneyIconEffectInfo.mMoneyIconEffectTransparency -= this.ArcadecraftGame.GetFrameBasedTimer(game_time, MoneyIconEffectInfo.MONEY_ICON_TRANSPARENCY_SPEED);

            // Once alpha falls below 0, the effect ends and alpha goes back to 255, ready for the
            // next trigger; the scale is reset only when the next effect starts.
            if( MoneyIconEffectInfo.mMoneyIconEffectTransparency < MoneyIconEffectInfo.MONEY_ICON_EFFECT_MAX_TRANSPARENCY )
            {
                MoneyIconEffectInfo.mMoneyIconEffectTransparency = MoneyIconEffectInfo.MONEY_ICON_EFFECT_MIN_TRANSPARENCY;
                MoneyIconEffectInfo.mDoMoneyIconEffect = false;
            }
        }


        public void
        DrawText( SpriteBatch sprite_batch )
        {
            Draw_MoneyIconEffect( sprite_batch );
        }

        public void
        Draw_MoneyIconEffect( SpriteBatch sprite_batch )
        {
            if( MoneyIconEffectInfo.mDoMoneyIconEffect == false )
            {
                return;
            }

            Color color = new Color( 255, 255, 255, ( int )MoneyIconEffectInfo.mMoneyIconEffectTransparency );
            // The icon must be loaded whenever the effect flag is on, since Width and Height are
            // read here without a null check.
            int icon_width = this.ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures( MoneyIconEffectInfo.mMoneyIcon.Width );
            int icon_height = this.ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures( MoneyIconEffectInfo.mMoneyIcon.Height );
            float half_icon_width = icon_width / 2f;
            float half_icon_height = icon_height / 2f;
            // At 1280 by 720 with a 64-pixel scaled icon, the centre is at 1280 × 0.625 + 32 = 832
            // and 720 × 0.056 + 32 = 72.32; with the origin at the icon centre, scaling grows the
            // icon outward from that point.
            float screen_pos_x = this.ArcadecraftGame.gScreenSize_Width* ICON_TEXTURE_X + half_icon_width;
            float screen_pos_y = this.ArcadecraftGame.gScreenSize_Height* ICON_TEXTURE_Y + half_icon_height;

            Vector2 origin = new Vector2( half_icon_width, half_icon_height );

            sprite_batch.Draw( MoneyIconEffectInfo.mMoneyIcon, new Vector2( ( float )screen_pos_x, ( float )screen_pos_y ), null, color, 0.0f, origin, MoneyIconEffectInfo.mMoneyIconScale, SpriteEffects.None, 0.0f );
        }


        public bool
        Serialize(BinaryReader reader, BinaryWriter writer, string version_number)
        {
            bool handled = false;

            // Writes when a writer is given and reads otherwise. The tag string comes first and
            // the balance follows as a 4-byte float, so reading must follow the same order.
            string text = "CURRENCY";
            try
            {
                if (writer != null)
                {
                    writer.Write( text );
                    writer.Write( this.GetCurrentCurrency() );

                    handled = true;
                }
                else
                {
                    string sig = "";
                    sig = reader.ReadString();
                    // A tag mismatch leaves the balance unchanged and returns false, but the tag
                    // string has already been consumed from the stream.
                    if( sig == text )
                    {
                        this.SetCurrentCurrency( Convert.ToSingle( reader.ReadSingle() ) );

                        handled = true;
                    }
                }
            }
            catch( Exception )
            {
                // Any stream error, including a null reader when no writer is given, is reported
                // as false rather than thrown.
                handled = false;
            }

            return ( handled );
        }

        /// <summary>
        /// Groups the icon texture with its animation state. Init must be called, because a default
        /// struct has a scale of 0 and both alpha limits at 0.
        /// </summary>
        private struct tMoneyIconEffectInfo
        {
            public Texture2D mMoneyIcon;

            public bool mDoMoneyIconEffect;
            public float mMoneyIconScale;

            public float MONEY_ICON_EFFECT_MIN_TRANSPARENCY;
            public float MONEY_ICON_EFFECT_MAX_TRANSPARENCY;

            public float MONEY_ICON_TRANSPARENCY_SPEED;

            public float mMoneyIconEffectTransparency;


            public void Init()
            {
                mMoneyIcon = null;

                mDoMoneyIconEffect = false;
                mMoneyIconScale = 1f;

                // These are byte alpha values: the effect runs from fully opaque 255 down to 0.
                MONEY_ICON_EFFECT_MIN_TRANSPARENCY = 255f;
                MONEY_ICON_EFFECT_MAX_TRANSPARENCY = 0f;

                MONEY_ICON_TRANSPARENCY_SPEED = 12f;

                mMoneyIconEffectTransparency = MONEY_ICON_EFFECT_MIN_TRANSPARENCY;
            }
        };
    }
}
