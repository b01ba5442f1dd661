/*
 * Runs a scrollable menu that lists the supported video resolutions and lets the player choose
 * one. Initialize must come before LoadContent, because loading the background texture also sets
 * the fonts, row spacing and visible row count from the game's resolution and the texture's scaled
 * size. Each frame, Update calls ProcessInput, which moves a selected index and a top-of-window
 * index together. It also hands a confirmed choice to the game through
 * ChangeVideoSettingsNextFrame. DrawText reads the same two indices to draw at most
 * MAX_VIDEO_MODES_TO_DISPLAY_AT_ONE_TIME rows starting at the top index.
 */
using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
public class VideoResolutions
{
public void Initialize(ArcadecraftGame arcadecraft_game)
{
    ArcadecraftGame = arcadecraft_game;

    Reset();
}
/// <summary>
/// Hi-def text uses the larger font, 44-pixel rows and an 8-pixel selector lift; otherwise it uses
/// 17-point text, 30-pixel rows and a 4-pixel lift. It reads mVideoResolutionTexture, so the
/// texture must already be loaded.
/// </summary>
void    SetVarsBasedOnResolution()
{
    LINE_INCREMENT      = 30;

    mFontToUse          = ArcadecraftGame.mcFont_17;
    mSelectorOffsetY    = 4;

    if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
    {
        mFontToUse  = ArcadecraftGame.mcFont_22;
        LINE_INCREMENT  = 44;

        mSelectorOffsetY = 8;                
    }

    int tex_height = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(mVideoResolutionTexture.Height);
    int tex_width  = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures( mVideoResolutionTexture.Width);

    mTextureWidth   = tex_width;
    mTextureHeight  = tex_height;
    
    MAX_VIDEO_MODES_TO_DISPLAY_AT_ONE_TIME = 10;

    VERT_LINE_LEN = 42;
    VERT_TEXT_START_POS = 90;
    // The raw 90 is scaled to the current screen height, so the same layout value holds at any
    // resolution.
    VERT_TEXT_START_POS = (int)ArcadecraftGame.CalculateVerticalScreenPositionBasedOnResolution(VERT_TEXT_START_POS);
}
public void    LoadContent()
{
    LoadContentBasedOnResolution();
}
/// <summary>
/// Both first load and resolution changes come through here, so the scaled texture size and layout
/// values are recomputed after each reload.
/// </summary>
void     LoadContentBasedOnResolution()
{
    ArcadecraftGame.JustLoadObjectProperly(ref mVideoResolutionTexture  , "Textures/MainMenu/Scoreboards/TitleScreenHighScores"); 

    SetVarsBasedOnResolution();
}
public void    VideoResolutionChanged()
{
    LoadContentBasedOnResolution();
}
/// <summary>
/// Nulling the texture after disposing it makes a second UnloadContent call do nothing.
/// </summary>
public void UnloadContent()
{
    if (mVideoResolutionTexture != null)
    {
        mVideoResolutionTexture.Dispose(); 
        mVideoResolutionTexture = null;
    } 
}
public void Reset()
{
    mCurrentFullMenuLineSelected = 0;
}
/// <summary>
/// Call this after LoadContent, because until SetVarsBasedOnResolution runs,
/// MAX_VIDEO_MODES_TO_DISPLAY_AT_ONE_TIME is -1 and every index passes the comparison. Example with
/// 10 visible rows: current index 9 keeps the top at 0, while current index 12 gives top 12 - 10 +
/// 2 = 4, showing rows 4 to 13 with 12 on the ninth line.
/// </summary>
public void SetTopMostVideoIdxToDisplay()
{
    mCurrentTopMostVideoIdxDisplayed = 0;
    int cur_idx = ArcadecraftGame.GetCurrentVideoResolutionIdx();

    if (cur_idx >= MAX_VIDEO_MODES_TO_DISPLAY_AT_ONE_TIME)
    {
        int num_resolutions  = ArcadecraftGame.GetNumVideoResolutionsSupported(); 
        mCurrentTopMostVideoIdxDisplayed = cur_idx - MAX_VIDEO_MODES_TO_DISPLAY_AT_ONE_TIME + 2; // helps to make it more centered; 
    }
    
    mCurrentFullMenuLineSelected = ArcadecraftGame.GetCurrentVideoResolutionIdx();
}
/// <summary>
/// Returns false once the player backs out of the menu and true while the menu should stay open.
/// </summary>
public bool    Update(GameTime game_time)
{
    ArcadecraftGame.UpdateFESelectorTransparency_StoreManager(game_time);
    bool should_stay = ProcessInput(game_time);
    return should_stay; 
}
/// <summary>
/// Only one action is handled per frame, in this order: back, down, F2, up, confirm. Back wins when
/// several inputs arrive together.
/// </summary>
public bool    ProcessInput(GameTime game_time)
{
    bool    keep_playing = true; 

    // While the screen is fading or the free camera is active, input is ignored and the menu stays
    // open.
    if (ArcadecraftGame.IsFadingToBlack() ||
        ArcadecraftGame.IsDebugMenu_FreeCam())
        return keep_playing;

    if (ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
        ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton) ||
        ArcadecraftGame.GetLastWidgetClicked()  == CLOSE_BUTTON_WIDGET)
    {
        ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", ArcadecraftGame.GetAudioCameraObject());
        keep_playing = false;
        return keep_playing;
    }                
    else
    if (ArcadecraftGame.IsUsersInputRequest_DOWN())
    {     
        // Down stops at the last resolution. Example: with selection 9 and top 0, the selection
        // becomes 10, and 10 - 0 >= 10 scrolls the top to 1 so the selected row stays visible.
        if (mCurrentFullMenuLineSelected < ArcadecraftGame.GetNumVideoResolutionsSupported() - 1)
        {
            ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
            mCurrentFullMenuLineSelected++;

            if (mCurrentFullMenuLineSelected - mCurrentTopMostVideoIdxDisplayed >= MAX_VIDEO_MODES_TO_DISPLAY_AT_ONE_TIME)
                mCurrentTopMostVideoIdxDisplayed++;
        }
        
        ArcadecraftGame.HideCursorDuringInput();
    }
    else   
    if (ArcadecraftGame.KeyWasJustPressed(Keys.F2))
    {
        ArcadecraftGame.ToggleFullScreen();
    }
    else
    if (ArcadecraftGame.IsUsersInputRequest_UP())
    {
        if (mCurrentFullMenuLineSelected > 0)
        {
            ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", ArcadecraftGame.GetAudioCameraObject());
            mCurrentFullMenuLineSelected--;

            // Moving above the first visible row scrolls up one row. Example: with selection 4 and
            // top 4, the selection becomes 3 and the top becomes 3.
            if (mCurrentFullMenuLineSelected < mCurrentTopMostVideoIdxDisplayed)
                mCurrentTopMostVideoIdxDisplayed--;
        }
        ArcadecraftGame.HideCursorDuringInput();
    }
    else
    if  (ArcadecraftGame.KeyWasJustPressed(Keys.Enter) ||
         ArcadecraftGame.ButtonWasJustPressed(Buttons.A)||
         (ArcadecraftGame.GetLastWidgetClicked() != -1 &&
         ArcadecraftGame.IsInitialMouseClick()))
    {
        // Choosing the resolution already in use records nothing, so no resize is requested.
        if (mCurrentFullMenuLineSelected != ArcadecraftGame.GetCurrentVideoResolutionIdx())
        {
            // store off resolution index 
            ArcadecraftGame.ChangeVideoSettingsNextFrame = mCurrentFullMenuLineSelected;
        }
    }
  
    return keep_playing; 
}
/// <summary>
/// The list, title and hint text are drawn over the background, so the background must be drawn
/// first.
/// </summary>
public void    DrawText(SpriteBatch sprite_batch)
{
    DrawBackgroundTexture(sprite_batch);

    float text_pos_x = ArcadecraftGame.gScreenSize_Width * RESOLUTION_TEXT_X;
    float text_pos_y = ArcadecraftGame.gScreenSize_Height * RESOLUTION_TEXT_Y;
    
    float text_sel_x = ArcadecraftGame.gScreenSize_Width * SELECTOR_POS_X;
    int   num_res    = ArcadecraftGame.GetNumVideoResolutionsSupported();
    
    // The loop always runs over a full window of rows, and indices at or past the supported count
    // are skipped. A short list therefore just leaves the lower rows empty.
    for (int i = mCurrentTopMostVideoIdxDisplayed; i < mCurrentTopMostVideoIdxDisplayed + MAX_VIDEO_MODES_TO_DISPLAY_AT_ONE_TIME; ++i)
    {
        if (i < num_res)
        {
            DisplayMode display_mode = ArcadecraftGame.GetVideoResolutionAtIdx(i);

            Color text_color = Color.White;
            if (i == mCurrentFullMenuLineSelected)
            {
                // The selector is raised by mSelectorOffsetY so it lines up with the text baseline
                // of the selected row.
                ArcadecraftGame.DrawFESelector_StoreManager(sprite_batch, (int)text_sel_x, (int)(text_pos_y - mSelectorOffsetY));
            }

            // The resolution currently in use is shown in yellow, whether or not it is the
            // selected row.
            if (i == ArcadecraftGame.GetCurrentVideoResolutionIdx())
            {
                text_color = Color.Yellow; 
            }
            
            sprite_batch.DrawString(mFontToUse, display_mode.Width + " X " + display_mode.Height, new Vector2(text_pos_x , text_pos_y), text_color);

            string bit_mode = "";
            if (display_mode.Format == SurfaceFormat.Bgr565)
            {
                bit_mode = " (16 bit)";
            }

            // Columns are offset by fractions of the scaled background width. Example: with a
            // width of 1000, the bit-depth label sits 330 pixels and the aspect label 650 pixels
            // right of the resolution text.
            int col_x = (int)(mTextureWidth * MODE_16_BIT_TEXT_X);
            sprite_batch.DrawString(mFontToUse, bit_mode , new Vector2(text_pos_x + col_x , text_pos_y), text_color);

            col_x = (int)(mTextureWidth * ASPECT_TEXT_X);
            string aspect_ratio = ConvertAspectRatio(display_mode.AspectRatio);
            sprite_batch.DrawString(mFontToUse, aspect_ratio , new Vector2(text_pos_x + col_x , text_pos_y), text_color);

            text_pos_y += LINE_INCREMENT;
        }
    }
    
    int line_num        = 1;
    int vert_line_pos   = VERT_TEXT_START_POS + line_num * VERT_LINE_LEN;

    text_pos_x = ArcadecraftGame.gScreenSize_Width * MENU_TITLE_TEXT_X;
    text_pos_y = (int)(0 + (ArcadecraftGame.gScreenSize_Height * MENU_TITLE_TEXT_Y));

    sprite_batch.DrawString(mFontToUse, "VIDEO RESOLUTIONS", new Vector2(text_pos_x , text_pos_y), Color.White);

    String  press_a_text = "";

    // A pending resolution change, meaning any value other than -1, replaces the key hints with a
    // "Resizing..." notice.
    if (ArcadecraftGame.ChangeVideoSettingsNextFrame != -1)
    {
        text_pos_x = ArcadecraftGame.gScreenSize_Width   * RESIZING_TEXT_POS_X;
        text_pos_y = ArcadecraftGame.gScreenSize_Height  * RESIZING_TEXT_POS_Y;
        
        press_a_text = "Resizing...";

        Vector2 text_size = mFontToUse.MeasureString(press_a_text);
        // Subtracting the measured width right-aligns the text, so its end lands at 90% of the
        // screen width.
        text_pos_x -= text_size.X;

        sprite_batch.DrawString(mFontToUse, press_a_text, new Vector2(text_pos_x , text_pos_y), Color.White);
    }
    else
    {
        SpriteFont font_to_use = ArcadecraftGame.mcFont_12;

        if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
        {
        }

        text_pos_x = ArcadecraftGame.gScreenSize_Width   * F2_TOGGLE_FULLSCREEN_TEXT_POS_X;

        if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
        {
            text_pos_y = ArcadecraftGame.gScreenSize_Height  * F2_TOGGLE_FULLSCREEN_TEXT_POS_Y_HIRES;
        }
        else
        {
            text_pos_y = ArcadecraftGame.gScreenSize_Height  * F2_TOGGLE_FULLSCREEN_TEXT_POS_Y;
        }

        press_a_text = "F2 TOGGLES FULLSCREEN";
        
        Vector2 text_size = font_to_use.MeasureString(press_a_text);
        text_pos_x -= text_size.X;

        sprite_batch.DrawString(font_to_use, press_a_text, new Vector2(text_pos_x , text_pos_y), Color.White);

        font_to_use = ArcadecraftGame.mcFont_12;
        
        if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
        {
        }

        text_pos_x = ArcadecraftGame.gScreenSize_Width * F2_TOGGLE_SHADOW_TEXT_POS_X;

        if (ArcadecraftGame.ShouldUseHiDefAssets_ForText())
        {
            text_pos_y = ArcadecraftGame.gScreenSize_Height  * F2_TOGGLE_SHADOW_TEXT_POS_Y_HIRES;
        }
        else
        {
            text_pos_y = ArcadecraftGame.gScreenSize_Height  * F2_TOGGLE_SHADOW_TEXT_POS_Y;
        }

        press_a_text = "F4 TOGGLES SHADOWS";
        
        text_size = font_to_use.MeasureString(press_a_text);
        text_pos_x -= text_size.X;

        sprite_batch.DrawString(font_to_use, press_a_text, new Vector2(text_pos_x , text_pos_y), Color.White);
    }
    ArcadecraftGame.mMainMenu.DrawCloseBoxWidget(sprite_batch, CLOSE_BOX_X, CLOSE_BOX_Y);
}
public void    DrawBackgroundTexture(SpriteBatch sprite_batch)
{
    float text_pos_x = ArcadecraftGame.gScreenSize_Width *  BACKGROUND_TEXTURE_POS_X;
    float text_pos_y = ArcadecraftGame.gScreenSize_Height * BACKGROUND_TEXTURE_POS_Y;

    Color tex_color = Color.White;
    
    sprite_batch.Draw(mVideoResolutionTexture, new Rectangle((int)text_pos_x , (int)text_pos_y, mTextureWidth, mTextureHeight), null, tex_color);
}
/// <summary>
/// Known ratios are matched exactly or by range. Examples: 1280x1024 gives 1.25 and "5:4"; 1024x768
/// gives about 1.333 and "4:3"; 1280x768 gives about 1.667 and "5:3"; 1920x1080 gives about 1.778
/// and "16:9". A ratio matching none of these, such as anything from 1.4 up to but not including
/// 1.5, falls through to its number formatted as text.
/// </summary>
string  ConvertAspectRatio(float aspect_ratio)
{
    if (aspect_ratio == 1.25f)          return "5:4";
    if (aspect_ratio >= 1.3f &&
        aspect_ratio <  1.4f)           return "4:3";
    if (aspect_ratio == 1.5f)           return "3:2";
    if (aspect_ratio == 1.5625f)        return "25:16";
    if (aspect_ratio == 1.6f)           return "16:10";
    if (aspect_ratio >  1.6f &&
        aspect_ratio <  1.7f)           return "5:3";
    if (aspect_ratio >= 1.7f)           return "16:9";
    
    // The number is formatted in the current culture and then passed through
    // RemoveUnsupportedCharsFromString before it is drawn with the menu font.
    string aspect_ratio_string = aspect_ratio.ToString(System.Globalization.CultureInfo.CurrentCulture);
    ArcadecraftGame.RemoveUnsupportedCharsFromString(ref aspect_ratio_string);

    return aspect_ratio_string;
}

int     LINE_INCREMENT      = 0;

float   mSelectorOffsetY    = 0;

SpriteFont  mFontToUse;

Texture2D   mVideoResolutionTexture              = null;
int         mTextureWidth                       = 0;
int         mTextureHeight                      = 0;
  
/// <summary>
/// This is an absolute index into the game's resolution list, not a row on screen.
/// </summary>
public int  mCurrentFullMenuLineSelected        = 0;
/// <summary>
/// This is the resolution index shown in the first visible row. It stays within
/// MAX_VIDEO_MODES_TO_DISPLAY_AT_ONE_TIME - 1 rows of the selection.
/// </summary>
int         mCurrentTopMostVideoIdxDisplayed    = 0;
/// <summary>
/// Stays -1 until SetVarsBasedOnResolution sets it to 10.
/// </summary>
public int  MAX_VIDEO_MODES_TO_DISPLAY_AT_ONE_TIME = -1;

int VERT_LINE_LEN       = 30;
int VERT_TEXT_START_POS = 90;

/// <summary>
/// ProcessInput compares the last clicked widget against this value to treat a click on the close
/// box like the back input.
/// </summary>
const int CLOSE_BUTTON_WIDGET = 11;

/// <summary>
/// The position constants from here on are fractions of the screen width or height, not pixels.
/// </summary>
const float MENU_TITLE_TEXT_X   = 0.30f;
const float MENU_TITLE_TEXT_Y   = 0.277f;

const float RESOLUTION_TEXT_X   = 0.30f;
const float RESOLUTION_TEXT_Y   = 0.354f;

const float MODE_16_BIT_TEXT_X  = 0.33f;
const float ASPECT_TEXT_X       = 0.65f;

const float RESIZING_TEXT_POS_X = 0.90f;
const float RESIZING_TEXT_POS_Y = 0.277f;

const float F2_TOGGLE_FULLSCREEN_TEXT_POS_Y         = 0.27f;
const float F2_TOGGLE_FULLSCREEN_TEXT_POS_Y_HIRES   = 0.276f;
float       F2_TOGGLE_FULLSCREEN_TEXT_POS_X         = 0.90f;
    
const float F2_TOGGLE_SHADOW_TEXT_POS_Y         = 0.292f;
const float F2_TOGGLE_SHADOW_TEXT_POS_Y_HIRES   = 0.295f;
float       F2_TOGGLE_SHADOW_TEXT_POS_X         = 0.90f;
    
const float SELECTOR_POS_X      = 0.293f;
const float SELECTOR_OFFSET_Y   = 4f;
const float SELECTOR_OFFSET_Y_HIDEF = 8;

const float CLOSE_BOX_X         = 0.915f;
const float CLOSE_BOX_Y         = 0.269f;

const float BACKGROUND_TEXTURE_POS_X = 0.28f;
const float BACKGROUND_TEXTURE_POS_Y = 0.259f;

ArcadecraftGame ArcadecraftGame = null;
}
}
