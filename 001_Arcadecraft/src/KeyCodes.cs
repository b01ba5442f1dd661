/*
 * Runs the keycode entry screen, where the player types a code to unlock a machine, and builds the
 * expected codes to compare against. Enable resets state and turns the screen on. Each frame,
 * Update blinks a '|' cursor and ProcessInput turns new key presses into text, until Enter or the
 * back control ends entry. DrawText paints a dialog centred on screen, then the typed text on top
 * of it. The typed string and the blink flag are shared by the cursor timer, AppendKey and the
 * input handler, so they must be kept in step.
 */
namespace Arcadecraft
{
  #region Using Statements

  using System;
  using System.Xml.Serialization;
  using System.Collections.Generic;
  using System.Globalization;

  using Microsoft.Xna.Framework;
  using Microsoft.Xna.Framework.Audio;
  using Microsoft.Xna.Framework.Content;
  using Microsoft.Xna.Framework.Graphics;
  using Microsoft.Xna.Framework.Input;
  using Microsoft.Xna.Framework.Media;
  using Microsoft.Xna.Framework.Net;

  using EasyStorage;  

  using SynapseGaming.LightingSystem.Core;
  using SynapseGaming.LightingSystem.Lights;
  using SynapseGaming.LightingSystem.Rendering;
  using SynapseGaming.LightingSystem.Effects;


  using DPSF;

  using FirebaseEncryptionLib;
  

  #endregion
  
  class KeyCodes : IAudioEmitter
  {
    /// <summary>
    /// Fractions of the dialog's width and height where the typed text is drawn; the X value is
    /// also the header's left margin.
    /// </summary>
    private const float TEXT_ENTERED_X				= 0.09f;
    private const float TEXT_ENTERED_Y				= 0.55f;
    private const string FLASHING_CURSOR_STRING      = "|";

    private ArcadecraftGame arcadecraft_game;
    private Vector3 position;
    private Vector3 forward;
    private Vector3 up;
    private Vector3 velocity;

    // Local variables
    //
    private bool				  mKeyCodesEnabled	  = false;
    /// <summary>
    /// Set by Enter on non-empty text or by the back control; once set, ProcessInput returns false
    /// and hands back the text.
    /// </summary>
    private bool          mTextEntryComplete = false;
    private TimeSpan      mFlashingCursorTimer = TimeSpan.Zero;
    private bool          mFlashingCursorVisible = true;
    /// <summary>
    /// Half-period of the cursor blink: the cursor changes state after more than 240 ms of game
    /// time.
    /// </summary>
    private float         FLASHING_CURSOR_TIMER = 240.0f; // in ms
    private string        mLastKeyPressed = "";
    /// <summary>
    /// Holds the typed characters with a trailing '|' exactly when mFlashingCursorVisible is true;
    /// every edit removes or re-adds that last character on this basis.
    /// </summary>
    private string        mTextEntered = FLASHING_CURSOR_STRING;

    /// <summary>
    /// Header position as fractions of the dialog size, measured from the dialog's top-left corner.
    /// </summary>
    private float				  mHeaderTextX			= TEXT_ENTERED_X;
    private float				  mHeaderTextY			= 0.35f;

    private float				  mKeyCodesTextX		= TEXT_ENTERED_X;
    private float				  mKeyCodesTextY		= 0.9f;
    private int           mKeyCodesTextIncrements   = 18;

    // XNA object references
    private KeyboardState		mLastKeyState;

    // Local variables
    //
    private int					  mBackgroundTextureHeight	  = 0;
    /// <summary>
    /// The background fields are recomputed on every DrawKeyCodesDialog call and then read by
    /// DrawTextEntered to place the typed text.
    /// </summary>
    private int					  mBackgroundTextureWidth		  = 0;
    private float				  mBackgroundTextureX			    = 0.0f;
    private float				  mBackgroundTextureY			    = 0.0f;

    public ArcadecraftGame ArcadecraftGame
    {
      get { return arcadecraft_game; }
      set { arcadecraft_game = value; }
    }

    public Vector3 Position
    {
      get { return position; }
      set { position = value; }
    }

    public Vector3 Forward
    {
      get { return forward; }
      set { forward = value; }
    }

    public Vector3 Up
    {
      get { return up; }
      set { up = value; }
    }

    public Vector3 Velocity
    {
      get { return velocity; }
      protected set { velocity = value; }
    }

    #region Public Methods

    /// <summary>
    /// Initialize
    /// </summary>
    public void Initialize(ArcadecraftGame	arcadecraft_game	// input -parent game class
                          )
    {
      // Reset calls back into the game object, so the reference has to be stored first.
      this.ArcadecraftGame = arcadecraft_game;

      Reset();
    }

    /// <summary>
    /// Reset
    /// </summary>
    public void Reset()
    {
      // Returns to an empty entry that shows only the cursor, with the blink timer restarted.
      mKeyCodesEnabled = false;

      mTextEntryComplete  = false;
      mLastKeyPressed     = "";
      // Taking the current keyboard state as the baseline means keys already held when the screen
      // opens are not read as new presses.
      mLastKeyState       = Keyboard.GetState();
      mTextEntered        = FLASHING_CURSOR_STRING;
      mFlashingCursorTimer = TimeSpan.Zero;
      mFlashingCursorVisible = true;
      ArcadecraftGame.FlushKeyboardAndController();
    }
    /// <summary>
    /// LoadContent
    /// </summary>
    public void LoadContent()
    {
      LoadTexturesBasedOnResolution();
    }

    /// <summary>
    /// LoadTexturesBasedOnResolution
    /// </summary>
    public void LoadTexturesBasedOnResolution()
    {
    }

    /// <summary>
    /// VideoResolutionChanged
    /// </summary>
    public void VideoResolutionChanged()
    {
      LoadTexturesBasedOnResolution();
    }


    /// <summary>
    /// UnloadContent
    /// </summary>
    public void UnloadContent()
    {
    }

    // each frame update
    /// <summary>
    /// Update
    /// </summary>
    public void Update(GameTime game_time)
    {
      // Only the cursor blink runs here; key handling is done separately through ProcessInput.
      UpdateFlashingCursor(game_time);
    }

    // Enable - no 2D menu, just go right to the keycode functions
    /// <summary>
    /// Enable
    /// </summary>
    public void Enable()
    {
      // Reset runs before the enabled flag is set, so a reopened screen never shows text left from
      // the previous use.
      Reset();

      PromptForKeyCode();

      mKeyCodesEnabled = true;
    }

    // disable keycodes and go back to the menu
    /// <summary>
    /// Disable
    /// </summary>
    public void Disable()
    {
      mKeyCodesEnabled = false;
    }

    // are keycodes currently enabled or not?
    /// <summary>
    /// IsEnabled
    /// </summary>
    public bool IsEnabled()
    {
      return mKeyCodesEnabled;
    }

    /// <summary>
    /// DrawText
    /// </summary>
    public void DrawText(Microsoft.Xna.Framework.GraphicsDeviceManager graphics,
                        Microsoft.Xna.Framework.Graphics.SpriteBatch  sprite_batch)
    {
      // The dialog is drawn first because it computes the background rectangle that
      // DrawTextEntered uses for positioning.
      DrawKeyCodesDialog(graphics, sprite_batch);

      DrawTextEntered(graphics, sprite_batch);
    }
    /// <summary>
    /// DrawKeyCodesDialog
    /// </summary>
    public void DrawKeyCodesDialog(Microsoft.Xna.Framework.GraphicsDeviceManager graphics,
                                  Microsoft.Xna.Framework.Graphics.SpriteBatch  sprite_batch)
    {

      Microsoft.Xna.Framework.Graphics.Texture2D texture = ArcadecraftGame.GetmMessageDialogTexture();

      // Dialog size is scaled from the texture's own pixel size by the game's resolution helpers.
      mBackgroundTextureHeight = ArcadecraftGame.CalculateHeightBasedOnResolution_ForHighResTextures(texture.Height);
      mBackgroundTextureWidth = ArcadecraftGame.CalculateWidthBasedOnResolution_ForHighResTextures(texture.Width);

      // Centres the dialog; for example, a centre of 640 and a scaled width of 800 give x = 640 -
      // 400 = 240.
      mBackgroundTextureX = ArcadecraftGame.SCREEN_WIDTH_CENTER - mBackgroundTextureWidth / 2;
      mBackgroundTextureY = ArcadecraftGame.SCREEN_HEIGHT_CENTER - mBackgroundTextureHeight / 2;

      sprite_batch.Draw(texture,
                        new Microsoft.Xna.Framework.Rectangle((int)mBackgroundTextureX, (int)mBackgroundTextureY, mBackgroundTextureWidth, mBackgroundTextureHeight),
                        null,
                        Microsoft.Xna.Framework.Color.White);

      SpriteFont font = ArcadecraftGame.mcFont_12;
      // A larger font is used when the game wants high-resolution text.
      if (ArcadecraftGame.ShouldUseHiDefAssets_ForText() == true)
      {
        font = ArcadecraftGame.mcFont_17;
      }

      // For example, with a dialog at x = 240 and 800 wide, the header starts at 240 + 800 * 0.09
      // = 312.
      int x = (int)(mBackgroundTextureX + mBackgroundTextureWidth * mHeaderTextX);
      int y = (int)(mBackgroundTextureY + mBackgroundTextureHeight * mHeaderTextY);

      string text = "Enter a code to unlock a machine.";
      
      ArcadecraftGame.DrawStringWithShadow(   sprite_batch, 
                                              font,
                                              text,
                                              new Vector2(x, y),
                                              Color.White);
    }
    /// <summary>
    /// DrawTextEntered
    /// </summary>
    public void DrawTextEntered(Microsoft.Xna.Framework.GraphicsDeviceManager graphics,
      Microsoft.Xna.Framework.Graphics.SpriteBatch  sprite_batch)
    {
    
      // The typed text uses a font one size step larger than the header in both the normal and the
      // high-resolution case.
      SpriteFont font = ArcadecraftGame.mcFont_17;

      if (ArcadecraftGame.ShouldUseHiDefAssets_ForText() == true)
      {
        font = ArcadecraftGame.mcFont_22;
      }
      int x = (int)(mBackgroundTextureX + mBackgroundTextureWidth * TEXT_ENTERED_X);
      int y = (int)(mBackgroundTextureY + mBackgroundTextureHeight * TEXT_ENTERED_Y);
      Vector2 pos = new Vector2(x, y);

      ArcadecraftGame.DrawStringWithShadow(sprite_batch, font, mTextEntered, pos, Color.Yellow);
    }

    // update the '|' at the end of the text being entered
    /// <summary>
    /// UpdateFlashingCursor
    /// </summary>
    /// <param name="game_time"></param>
    public void UpdateFlashingCursor(Microsoft.Xna.Framework.GameTime game_time)
    {
      // Elapsed game time builds up until it passes the blink half-period.
      mFlashingCursorTimer += game_time.ElapsedGameTime;

      if (mFlashingCursorTimer > TimeSpan.FromMilliseconds(FLASHING_CURSOR_TIMER))
      {
        // Flipping the flag and editing the string together keeps the trailing '|' present exactly
        // when the flag is true.
        mFlashingCursorVisible = !mFlashingCursorVisible;
        if (mFlashingCursorVisible == true) 
        {
          mTextEntered = mTextEntered + FLASHING_CURSOR_STRING;
        }
        else
        {
          mTextEntered = mTextEntered.Remove(mTextEntered.Length - 1, 1);
        }

        // The timer restarts from zero, so any time over the threshold is dropped rather than
        // carried into the next blink.
        mFlashingCursorTimer = TimeSpan.Zero;
      }
    }

    // wait for the KeyCode to be entered
    /// <summary>
    /// ProcessInput
    /// </summary>
    public bool ProcessInput(Microsoft.Xna.Framework.GameTime game_time, ref string key_code)
    {
      // True means entry is still going and the caller should keep polling; false means entry has
      // finished and key_code has been set.
      bool ret_val = true;

      // skip checking for input when we're fading
      //
      if ( ArcadecraftGame.IsFadingToBlack() == true )
      {
        // During a fade, no input is read and mLastKeyState is left as it is.
        return ret_val;
      }

      // if press back, go back to arcade view screen
      if( ArcadecraftGame.KeyWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mKey) ||
          ArcadecraftGame.ButtonWasJustPressed(ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_Back.mButton) )
      {
        ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", ArcadecraftGame.GetAudioCameraObject());

        // Back cancels entry: the text and key_code are cleared, and false is returned at once.
        mTextEntered = "";
        mTextEntryComplete = true;
        ret_val = false;

        key_code = "";

        return ret_val;
      }


      KeyboardState key_state = Keyboard.GetState();
      
      // The pressed keys are only scanned when the keyboard state differs from the previous
      // frame's.
      if (key_state != mLastKeyState)                  // key state changed, see what happened
      {
        Keys[] pressed_keys = key_state.GetPressedKeys();
        foreach (Keys key in pressed_keys)
        {
          // Reaching a key that was already held ends the scan for this frame, so at most one new
          // key is acted on per state change.
          if (mLastKeyState.IsKeyDown(key) == true)  // pressed key not new
            break;

          if( key == Keys.Enter )
          {
            // Enter is ignored while only the cursor is shown; the text is then returned without
            // the cursor.
            if (mTextEntered != "" && mTextEntered != FLASHING_CURSOR_STRING)
            {
              if (mFlashingCursorVisible == true)   // delete the '|' kludge
              {
                mTextEntered = mTextEntered.Remove(mTextEntered.Length - 1, 1);
              }
              mTextEntryComplete = true;
              break;
            }
          }

          // check for backspace or left arrow key
          //
          if( key == Keys.Back || key == Keys.Left )
          {
            // Deletes one typed character whatever the blink state. For example, with "AB|" shown,
            // Remove gives "AB", and AppendKey("") removes the B and adds the cursor back to give
            // "A|". With "AB" hidden, Remove gives "A" and AppendKey adds "|".
            if (mTextEntered.Length > 0 && mTextEntered != FLASHING_CURSOR_STRING)
            {
              mTextEntered = mTextEntered.Remove(mTextEntered.Length - 1, 1);
              AppendKey("");
            }
            break;
          }

          // insert a space
          //
          if (key == Keys.Space)
          {
            // The limit of 19 counts the trailing '|' when it is shown, so up to 18 or 19 real
            // characters can be accepted, depending on the blink state.
            if (mTextEntered.Length < 19)
            {
              AppendKey(" ");
            }
            break;
          }

          // A-Z
          //
          if (mTextEntered.Length < 19)
          {
            bool char_appended = false;
            // Letter keys map straight to their enum names, such as "Q"; keys that are not letters
            // or digits are skipped.
            if ((int)key >= (int)Keys.A && (int)key <= (int)Keys.Z)
            {
              mLastKeyPressed = key.ToString(CultureInfo.InvariantCulture);
              char_appended = true;
            }
            // 0-9
            else if ((int)key >= (int)Keys.D0 && (int)key <= (int)Keys.D9)
            {
              // Digit keys are named "D0" to "D9", so removing the first character leaves the
              // digit, for example "D7" becomes "7".
              string s = key.ToString(CultureInfo.InvariantCulture);
              s = s.Remove(0, 1);
              mLastKeyPressed = s;
              char_appended = true;
            }
            if (char_appended == true)
            {
              AppendKey(mLastKeyPressed);
              break;
            }
          }
        }

        // Storing the new state means a key that stays held is not counted again in later frames.
        mLastKeyState = key_state;
      }

      // KeyCode has been entered
      ret_val = (mTextEntryComplete == false);       // keep polling if textentry not complete

      // key_code is written only on completion, so while polling the caller's value is left
      // untouched.
      if (mTextEntryComplete == true)                // if KeyCode entered, assign return var
      {
        key_code = mTextEntered;
      }

      return ret_val;
    }

    // append a key to the key string
    //
    private void AppendKey(string key)
    {
      // Takes off the cursor if it is showing, adds the key, then shows the cursor again so it is
      // visible right after typing.
      if (mFlashingCursorVisible == true)   // delete the '|' kludge
      {
        mTextEntered = mTextEntered.Remove(mTextEntered.Length - 1, 1);
      }

      mTextEntered = mTextEntered + key;
      mFlashingCursorVisible = true;
      mTextEntered = mTextEntered + FLASHING_CURSOR_STRING;
    }
    
    // prompt user for code
    //
    private void PromptForKeyCode()
    {
    }

    // generate KeyCode for unlocking Feature
    //
    public string GetKeyCode_ForXboxOneUnlockFeature()
    {
      string code_suffix = "XB1";

      // The code is built from the signed-in gamer tag plus a fixed suffix by the encryption
      // library's GetPromoCode.
      string key_code = FirebaseEncryptionLib.Encryption.GetPromoCode(ArcadecraftGame.GetSignedInGamerTag(), code_suffix);

      return key_code;
    }

    // generate KeyCode for unlocking machine at store_index
    //
    public string GetKeyCode_ForMachine(int machines_store_index)
    {
      string code_suffix = ArcadecraftGame.GetUniqueStringForUnlocking_InStore(machines_store_index);
      // A machine that gives no unlock string from the game yields an empty code instead of a call
      // to GetPromoCode.
      if (code_suffix == "")
        return "";

      string key_code = FirebaseEncryptionLib.Encryption.GetPromoCode(ArcadecraftGame.GetSignedInGamerTag(), code_suffix);

      return key_code;
    }

    #endregion
  }
}
