using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;

using System;

namespace Arcadecraft
{
    /// <summary>
    /// an InputManager contains helper methods for handling keyboard
    /// and gamepad input. These helper methods allow querying of the
    /// current state for buttons/keys, as well as information about
    /// whether a button was just pressed or just released.
    /// </summary>
    public class InputManager
    {
        private ArcadecraftGame		arcadecraft_game;
        public	ArcadecraftGame		ArcadecraftGame
        {
            get
            {
                return arcadecraft_game;
            }
            set
            {
                arcadecraft_game = value;
            }
        }

        private KeyboardState   mcCurrentKeyboardState;
        private KeyboardState   mcPreviousKeyboardState;
        private GamePadState    mcCurrentButtonState;
        private GamePadState    mcPreviousButtonState;
        private bool            mcLeftStickWasInDeadZone;
        private bool            mcRightStickWasInDeadZone;
        private MouseState      mcCurrentMouseState;
        private MouseState      mcPreviousMouseState;

        // Keep track of how far in game time has gone since the 
        // last keyboard input.  Stops too fast updates when
        // user types too fast.
        private TimeSpan        mcKeyboardInputTimeSpan = new TimeSpan();
        // Keep track of how far in game time has gone since the 
        // last controller input.  Stops too fast updates when
        // user presses down too fast.
        private TimeSpan        mcButtonInputTimeSpan = new TimeSpan();
        /// <summary>
        /// Starts out waiting so a stick already pushed on the first frame does not count as a
        /// fresh push.
        /// </summary>
        public bool  mcWaitForLeftStickDeadZone = true;       // First frame starts off waiting
        public bool  mcWaitForRightStickDeadZone = true;      // First frame starts off waiting
        public const float  LEFT_STICK_DEAD_ZONE = 0.5f;      // How far the left stick must be pushed away from center
        public const float  RIGHT_STICK_DEAD_ZONE = 0.5f;     // How far the right stick must be pushed away from center

        // Note: for the gamepad triggers, 0 is left trigger, 1 is right trigger
        public const int    CONTROLLER_TRIGGERS_LEFT = 0;               // Array slot for vibration of left controller trigger
        public const int    CONTROLLER_TRIGGERS_RIGHT = 1;              // Array slot for vibration of right controller trigger
        public const int    MAX_CONTROLLER_TRIGGERS =CONTROLLER_TRIGGERS_RIGHT+1;  // Total number of supported controller triggers
        float[]                 mVibrationAmount = new float[CONTROLLER_TRIGGERS_RIGHT+1];
        TimeSpan                mVibrationDurationAccTime = TimeSpan.Zero;
        TimeSpan                mVibrationDuration = TimeSpan.Zero;
        

        public void Initialize( ArcadecraftGame arcadecraft_game )
        {
            ArcadecraftGame = arcadecraft_game;

            mMouseInfo.Init();

            mClearLeftMouseFlagsNextFrame = false;
            mClearRightMouseFlagsNextFrame = false;

            mMouseCursorIsHidden = false;
        }
        
        public void Update( Microsoft.Xna.Framework.GameTime game_time )
        {
            // the windows form doesn't exist in the intitialization phase so we have to
            // make sure it exists before looking for it so we don't need to make GetWindowsForm()
            // doesn't crash
            GetWindowsForm();

            
            // Releases are only flagged in OnMouseUp and cleared here on the next Update. The down
            // flags and timers therefore stay readable for the frame in which the release
            // happened. Clearing happens before the timers below are advanced.
            if( mClearLeftMouseFlagsNextFrame )
            {
                mClearLeftMouseFlagsNextFrame = false;

                mMouseInfo.Init_MouseLeftFlags();
            }
            
            if( mClearRightMouseFlagsNextFrame  )
            {
                mClearRightMouseFlagsNextFrame = false;

                mMouseInfo.Init_MouseRightFlags();
            }

            // increment our timer for how long the mouse was down
            if( mMouseInfo.mMouseLeftDown )
                mMouseInfo.mMouseLeftDownTimer += game_time.ElapsedGameTime;
            
            if( mMouseInfo.mMouseRightDown )
                mMouseInfo.mMouseRightDownTimer += game_time.ElapsedGameTime;

            // Disable the keyboard inputs when the editor is attached because the editor cursor keys
            // are being used in the editor.
            if (ArcadecraftGame.mSceneInterface.Editor!=null && ArcadecraftGame.mSceneInterface.Editor.EditorAttached)
            {
            }

            // Else standard input processing.
            else
            {
                if (
                    KeyWasJustPressed(Keys.F1)
                    ||
                    ButtonWasJustPressed(Buttons.Back)
                    )
                {
                }

                // F3 toggles the frame rate counter
                if (   KeyWasJustPressed(Keys.F3)
                    )
                {
                    ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", ArcadecraftGame.GetAudioCameraObject());
                    ArcadecraftGame.ToggleFrameRateCounter();
                }
                // F4 toggles shadows
                else if (KeyWasJustPressed(Keys.F4)
                    )
                {
                    ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", ArcadecraftGame.GetAudioCameraObject());
                    ArcadecraftGame.ToggleShadows();
                }
                // When in game mode, we can handle pause and other things here
                if (ArcadecraftGame.GetGameState() == Arcadecraft.ArcadecraftGame.Actions.GAMESTATE_GAME)
                {
                    // If the employees menu are active, then ignore these inputs, cause we may already be in an open UI State
                    if (!ArcadecraftGame.IsEmployeesMenuEnabled() &&
                        !ArcadecraftGame.IsStoreMenuActive() &&
                        !ArcadecraftGame.IsCustomizeArcadeEnabled() &&
                        !ArcadecraftGame.IsConfirmationDialogEnabled() &&
                        !ArcadecraftGame.IsMessageDialogEnabled() &&
                        !ArcadecraftGame.IsBookKeeperDialogEnabled() &&
                        !ArcadecraftGame.IsSummaryScreenEnabled() &&
                        !ArcadecraftGame.IsArcadeRoomInfoEnabled() &&
                        !ArcadecraftGame.IsAchievementsEnabled() &&
                        !ArcadecraftGame.IsMachineInfoEnabled()
                        )
                    {
                        // Escape or Start opens or closes the pause menu if we're in the game
                        if (KeyWasJustPressed(Keys.Escape) ||
                            ButtonWasJustPressed(Buttons.Start))
                        {
                            // While the debug menu is active, Escape and Start never open or close
                            // the pause menu.
                            if (!ArcadecraftGame.IsDebugMenuActive())
                            {
                                // Closing uses a toggle, but opening goes through a request after
                                // hiding the cursor during input.
                                if (ArcadecraftGame.IsPauseMenuEnabled())
                                {
                                    ArcadecraftGame.TogglePauseMenu();
                                }
                                else
                                {
                                    ArcadecraftGame.HideCursorDuringInput();
                                    ArcadecraftGame.PauseMenuRequested();
                                }
                            }
                        }


                    }
                }

                // Update mouse visibility if we don't have focus
                if (!ArcadecraftGame.IsActive)
                {
                    ArcadecraftGame.IsMouseVisible = true;
                }
                else
                {
                    // Ignore mouse hide because it's conflicting with XNA2DUI
                    ArcadecraftGame.IsMouseVisible = true;
                }

                // Vibration only counts down while the editor is detached, because it is inside
                // the standard input branch.
                UpdateVibration(game_time);

            }   // Else standard input processing.
        }

        public void ProcessInput(Microsoft.Xna.Framework.GameTime game_time)
        {
            // Both throttle timers advance by game time here, in ProcessInput, not in Update.
            float dt = (float)game_time.ElapsedGameTime.TotalSeconds;
            mcKeyboardInputTimeSpan += TimeSpan.FromSeconds(dt);
            mcButtonInputTimeSpan += TimeSpan.FromSeconds(dt);

            // *****************************
            // Keyboard input processing
            // *****************************
            this.mcPreviousKeyboardState = this.mcCurrentKeyboardState;
            this.mcCurrentKeyboardState = Keyboard.GetState();

            // *****************************
            // Gamepad input processing
            // *****************************
            GamePadState currentState = GamePad.GetState(this.ArcadecraftGame.GetPlayerIndex());
            this.mcPreviousButtonState = this.mcCurrentButtonState;
            this.mcCurrentButtonState = currentState;

            // Cgheck if we're waiting for left stick dead zone
            if (mcWaitForLeftStickDeadZone)
            {
                // The stick state is only re-sampled while waiting. Once the stick rests inside
                // the dead zone, waiting turns off and this flag stays true until a WasJustPushed
                // call sets waiting again. A held stick therefore fires once, then must return
                // inside the ±0.5 square before firing again.
                mcLeftStickWasInDeadZone =
                        currentState.ThumbSticks.Left.X < LEFT_STICK_DEAD_ZONE
                    &&  currentState.ThumbSticks.Left.X > -LEFT_STICK_DEAD_ZONE
                    &&  currentState.ThumbSticks.Left.Y < LEFT_STICK_DEAD_ZONE
                    &&  currentState.ThumbSticks.Left.Y > -LEFT_STICK_DEAD_ZONE;
                if (mcLeftStickWasInDeadZone)
                {
                    mcWaitForLeftStickDeadZone = false;
                }
            }

            // Check if we're waiting for right stick dead zone
            if (mcWaitForRightStickDeadZone)
            {
                mcRightStickWasInDeadZone =
                        currentState.ThumbSticks.Right.X < RIGHT_STICK_DEAD_ZONE
                    &&  currentState.ThumbSticks.Right.X > -RIGHT_STICK_DEAD_ZONE
                    &&  currentState.ThumbSticks.Right.Y < RIGHT_STICK_DEAD_ZONE
                    &&  currentState.ThumbSticks.Right.Y > -RIGHT_STICK_DEAD_ZONE;
                if (mcRightStickWasInDeadZone)
                {
                    mcWaitForRightStickDeadZone = false;
                }
            }


            // *****************************
            // Mouse input processing
            // *****************************
            this.mcPreviousMouseState = this.mcCurrentMouseState;
            this.mcCurrentMouseState = Mouse.GetState();

        }

        /// <summary>
        /// Flushes the current keyboard and controller input states
        /// </summary>
        public void FlushKeyboardAndController()
        {
            // Making previous equal current means no key or button reads as just pressed or just
            // released until a new change arrives. Only the left stick is set back to waiting for
            // its dead zone.
            this.mcPreviousKeyboardState = this.mcCurrentKeyboardState;
            this.mcPreviousButtonState = mcCurrentButtonState;

            // Set waiting for dead zone
            this.mcWaitForLeftStickDeadZone = true;
        }

        /// <summary>
        /// Returns whether or not a button is currently down.      // This is NOT throttled by gametime
        /// </summary>
        /// <param name="button">The button to check.</param>
        /// <returns>True if the button is down.</returns>
        public bool ButtonIsDown(Buttons button)
        {
            return this.mcCurrentButtonState.IsButtonDown(button);
        }

        /// <summary>
        /// Returns whether or not a button is currently down.      // This is throttled by gametime
        /// </summary>
        /// <param name="button">The button to check.</param>
        /// <returns>True if the button is down.</returns>
        public bool ButtonIsDown(Buttons button, float fTimeInSeconds)
        {
            if (ButtonIsDown(button))
            {
                // One timer is shared by every throttled button query, and a true result resets
                // it. Throttling therefore limits how often any button passes, not each button
                // separately. For example, with 0.2 s and 60 fps, a held button passes about every
                // 12 frames.
                if (mcButtonInputTimeSpan.TotalSeconds >= fTimeInSeconds)
                {
                    mcButtonInputTimeSpan = TimeSpan.Zero;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns whether or not a button is currently up.
        /// </summary>
        /// <param name="button">The button to check.</param>
        /// <returns>True if the button is up.</returns>
        public bool ButtonIsUp(Buttons button)
        {
            return this.mcCurrentButtonState.IsButtonUp(button);
        }

        /// <summary>
        /// Returns whether or not a button was just pressed (pressed down after being released).
        /// </summary>
        /// <param name="button">The button to check.</param>
        /// <returns>True if the button was just pressed, false if not.</returns>
        public bool ButtonWasJustPressed(Buttons button)
        {
            bool pressed = false;

            pressed = mcCurrentButtonState.IsButtonDown(button) &&
                        !mcPreviousButtonState.IsButtonDown(button);

            if (pressed)
            {
                // Querying has a side effect: any detected gamepad press switches the game out of
                // keyboard mode. A keyboard press in KeyWasJustPressed switches it back.
                this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
            }

            return pressed;
        }
        
        /// <summary>
        /// Returns whether or not a button was just released (up after being down).
        /// </summary>
        /// <param name="button">The button to check.</param>
        /// <returns>True if the button was just released, false if not.</returns>
        public bool ButtonWasJustReleased(Buttons button)
        {
            return this.mcCurrentButtonState.IsButtonUp(button) &&
                   !this.mcPreviousButtonState.IsButtonUp(button);
        }

        #region XBOX360 GAMEPAD : Thumbsticks
        public bool LeftStickIsPushedUp(GamePadState gamepad)    //  Returns true if the left stick is currently held up (doesn't matter what frame)
        {
            return gamepad.ThumbSticks.Left.Y > LEFT_STICK_DEAD_ZONE;
        }
        public bool LeftStickWasJustPushedUp(GamePadState gamepad)   // Returns true on the first frame the left stick is pushed up
        {
            // This does not clear mcLeftStickWasInDeadZone; it only sets waiting. Every left-stick
            // "just pushed" query made in the same frame can still return true, until the next
            // ProcessInput re-samples the stick.
            bool pushed = gamepad.ThumbSticks.Left.Y > LEFT_STICK_DEAD_ZONE && mcLeftStickWasInDeadZone;

            if (pushed == true)
            {
                mcWaitForLeftStickDeadZone = true;
                this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
            }
            
            return pushed;
        }
        public bool LeftStickIsPushedDown(GamePadState gamepad)  //  Returns true if the left stick is currently held down (doesn't matter what frame)
        {
            return  gamepad.ThumbSticks.Left.Y < -LEFT_STICK_DEAD_ZONE;
        }
        public bool LeftStickWasJustPushedDown(GamePadState gamepad) // Returns true on the first frame the left stick is pushed down
        {
            bool pushed = gamepad.ThumbSticks.Left.Y < -LEFT_STICK_DEAD_ZONE && mcLeftStickWasInDeadZone; 

            if (pushed == true)
            {
                mcWaitForLeftStickDeadZone = true;
                this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
            }

            return pushed;
        }

        public bool LeftStickIsPushedLeft(GamePadState gamepad)  //  Returns true if the left stick is currently held
        {
            return gamepad.ThumbSticks.Left.X < -LEFT_STICK_DEAD_ZONE;
        }
        public bool LeftStickWasJustPushedLeft(GamePadState gamepad) // Returns true on the first frame the left stick is pushed
        {
            bool pushed = gamepad.ThumbSticks.Left.X < -LEFT_STICK_DEAD_ZONE && mcLeftStickWasInDeadZone;

            if (pushed == true)
            {
                mcWaitForLeftStickDeadZone = true;
                this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
            }

            return pushed;
        }

        public bool LeftStickIsPushedRight(GamePadState gamepad)    //  Returns true if the left stick is currently held
        {
            return gamepad.ThumbSticks.Left.X > LEFT_STICK_DEAD_ZONE;
        }
        public bool LeftStickWasJustPushedRight(GamePadState gamepad)    //  Returns true on the first frame the left stick is pushed
        {
            bool pushed = gamepad.ThumbSticks.Left.X > LEFT_STICK_DEAD_ZONE && mcLeftStickWasInDeadZone;

            if (pushed == true)
            {
                mcWaitForLeftStickDeadZone = true;
                this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
            }

            return pushed;
        }


        public bool RightStickIsPushedUp(GamePadState gamepad)       //  Returns true if the right stick is currently held (doesn't matter what frame)
        {
            return gamepad.ThumbSticks.Right.Y > LEFT_STICK_DEAD_ZONE;
        }
        public bool RightStickWasJustPushedUp(GamePadState gamepad)  // Returns true on the first frame the right stick is pushed
        {
            // Right-stick edges latch on mcRightStickWasInDeadZone and re-arm
            // mcWaitForRightStickDeadZone, independently of the left stick.
            bool pushed = gamepad.ThumbSticks.Right.Y > LEFT_STICK_DEAD_ZONE && mcRightStickWasInDeadZone;

            if (pushed == true)
            {
                mcWaitForRightStickDeadZone = true;
                this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
            }

            return pushed;
        }
        public bool RightStickIsPushedDown(GamePadState gamepad)     //  Returns true if the right stick is currently held (doesn't matter what frame)
        {
            return gamepad.ThumbSticks.Right.Y < -LEFT_STICK_DEAD_ZONE;
        }
        public bool RightStickWasJustPushedDown(GamePadState gamepad) // Returns true on the first frame the right stick is pushed
        {
            bool pushed = gamepad.ThumbSticks.Right.Y < -LEFT_STICK_DEAD_ZONE && mcRightStickWasInDeadZone;

            if (pushed == true)
            {
                mcWaitForRightStickDeadZone = true;
                this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
            }

            return pushed;
        }

        public bool RightStickIsPushedLeft(GamePadState gamepad)    //  Returns true if the right stick is currently held (doesn't matter what frame)
        {
            return gamepad.ThumbSticks.Right.X < -LEFT_STICK_DEAD_ZONE;
        }
        public bool RightStickWasJustPushedLeft(GamePadState gamepad) // Returns true on the first frame the right stick is pushed
        {
            bool pushed = gamepad.ThumbSticks.Right.X < -LEFT_STICK_DEAD_ZONE && mcRightStickWasInDeadZone;

            if (pushed == true)
            {
                mcWaitForRightStickDeadZone = true;
                this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
            }

            return pushed;
        }

        public bool RightStickIsPushedRight(GamePadState gamepad)    //  Returns true if the right stick is currently held (doesn't matter what frame)
        {
            return gamepad.ThumbSticks.Right.X > LEFT_STICK_DEAD_ZONE;
        }
        public bool RightStickWasJustPushedRight(GamePadState gamepad) // Returns true on the first frame the right stick is pushed
        {
            bool pushed = gamepad.ThumbSticks.Right.X > LEFT_STICK_DEAD_ZONE && mcRightStickWasInDeadZone;

            if (pushed == true)
            {
                mcWaitForRightStickDeadZone = true;
                this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = false;
            }

            return pushed;
        }
        #endregion

        #region XBOX360 GAMEPAD : Vibrate

        /// <summary>
        /// Set amount to between 0 and 1 (full vibration)
        /// </summary>
        public void SetGamePadVibration(float duration,float left_amount, float right_amount)
        {
            // Amounts are clamped to 0..1 because motor strength is expected in that range.
            if (left_amount < 0.0f)
                left_amount = 0.0f;
            if (left_amount > 1.0f)
                left_amount = 1.0f;
            if (right_amount < 0.0f)
                right_amount = 0.0f;
            if (right_amount > 1.0f)
                right_amount = 1.0f;

            // A new call replaces the duration but leaves the accumulated time. The new vibration
            // therefore runs only for the part of the new duration not already elapsed.
            mVibrationDuration = TimeSpan.FromSeconds(duration);
            mVibrationAmount[CONTROLLER_TRIGGERS_LEFT] = left_amount;
            mVibrationAmount[CONTROLLER_TRIGGERS_RIGHT] = right_amount;
        }

        /// <summary>
        /// Manage game pad vibration
        /// </summary>
        void UpdateVibration(Microsoft.Xna.Framework.GameTime game_time)
        {
            // Is time left on vibration? If so, subtract some time
            // and set the vibration again...
            if (mVibrationDurationAccTime < mVibrationDuration)
            {
                // Time is added before the motors are set, so the last frame with time remaining
                // still vibrates.
                mVibrationDurationAccTime += game_time.ElapsedGameTime;

                GamePad.SetVibration( ArcadecraftGame.GetPlayerIndex(),
                                      mVibrationAmount[CONTROLLER_TRIGGERS_LEFT],
                                      mVibrationAmount[CONTROLLER_TRIGGERS_RIGHT]
                                    );
            }
            // Otherwise, the vibration is over so stop it
            else if (mVibrationDurationAccTime >= mVibrationDuration)
            {
                // Zero out acc duration
                mVibrationDurationAccTime = TimeSpan.Zero;
                // Both values are reset to zero, so with no vibration pending this branch runs
                // every Update and keeps sending zero strength.
                mVibrationDuration = TimeSpan.Zero;

                // Set vibration down to zero
                GamePad.SetVibration(ArcadecraftGame.GetPlayerIndex(),
                                      0,
                                      0
                                    );
            }
        }

        #endregion

        #region Should be in XnaInputHelperComponent

        /// <summary>
        /// Get the angle of the left thumb stick.
        /// </summary>
        /// <returns></returns>
        public double GetDegreesFromLeftStickController(GamePadState gamepad)
        {
            double returned_value = (float)(Math.Atan2(gamepad.ThumbSticks.Left.X , gamepad.ThumbSticks.Left.Y));

            // Convert to degrees..
            double ang=0.0f;
            if (returned_value >= 0.0f)
            {
                ang = (returned_value * 180 / Math.PI);
            }
            else
            {
                // Atan2(X, Y) measures from stick-up, positive toward the right, in the range -π
                // to π. A negative result is moved to π to 2π here. For example, stick left (X=-1,
                // Y=0) gives -π/2, then π/2 + π = 3π/2, so 270. Up gives 0, right 90, down 180. A
                // centred stick gives Atan2(0,0) = 0, which is 0 degrees.
                double b = Math.PI - (-returned_value);
                b+=Math.PI;
                ang =  b * 180 / Math.PI;
            }



            // Camera Stuff
            if (ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__RIGHT_WALL)
            {
                // Rotates the stick angle by a quarter turn for the right-wall camera, wrapping
                // into 0..360. For example, 45 becomes -45, then 315.
                ang = ang - 90;
                if (ang < 0)
                {
                    ang = 360 + ang;
                }
            }
            else if (ArcadecraftGame.GetCurrentGameCamera() == CameraManager.eGameCameras.GAME_CAMERA__LEFT_WALL)
            {
                // Wraps only above 360, so 270 + 90 returns exactly 360 rather than 0.
                ang = ang + 90;
                if (ang > 360)
                {
                    ang = ang - 360;
                }
            }

            return ang;
        }

        #endregion


        #region Keyboard Input

        /// <summary>
        /// Returns whether or not a key is currently down.
        /// </summary>
        /// <param name="cKey">The key to check.</param>
        /// <returns>True if the key is down.</returns>
        public bool KeyIsDown(Keys cKey)
        {
            return this.mcCurrentKeyboardState.IsKeyDown(cKey);
        }

        /// <summary>
        /// Returns whether or not a key is currently down.      // This is throttled by gametime
        /// </summary>
        /// <param name="cKey">The key to check.</param>
        /// <returns>True if the key is down.</returns>
        public bool KeyIsDown(Keys cKey, float fTimeInSeconds)
        {
            if (KeyIsDown(cKey))
            {
                // The same shared-timer rule applies to keys: one key passing the throttle delays
                // every other throttled key.
                if (mcKeyboardInputTimeSpan.TotalSeconds >= fTimeInSeconds)
                {
                    mcKeyboardInputTimeSpan = TimeSpan.Zero;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns whether or not a key is currently up.
        /// </summary>
        /// <param name="cKey">The key to check.</param>
        /// <returns>True if the key is up.</returns>
        public bool KeyIsUp(Keys cKey)
        {
            return this.mcCurrentKeyboardState.IsKeyUp(cKey);
        }

        /// <summary>
        /// Returns whether or not a key was just pressed (up and now down).
        /// </summary>
        /// <param name="cKey">The key to check.</param>
        /// <returns>True if the key was just pressed.</returns>
        public bool KeyWasJustPressed(Keys cKey)
        {
            bool returned_value = false;
            
            // Check keyboard
            returned_value = mcCurrentKeyboardState.IsKeyDown(cKey) && !mcPreviousKeyboardState.IsKeyDown(cKey);
            if (returned_value)
            {
                // Marks keyboard mode whenever a fresh key press is detected by any caller.
                this.ArcadecraftGame.mUserIsEnteringGameWithKeyboard = true;
            }

            return returned_value;
        }

        /// <summary>
        /// Returns whether or not a key was just released (up after being pressed).
        /// </summary>
        /// <param name="cKey">The key to check.</param>
        /// <returns>True if the key was just released.</returns>
        public bool KeyWasJustReleased(Keys cKey)
        {
            return this.mcCurrentKeyboardState.IsKeyUp(cKey) && !this.mcPreviousKeyboardState.IsKeyUp(cKey);
        }

        #endregion

        #region controls

        /// <summary>
        /// A value type: copies taken from mMouseInfo do not see later changes. Mutate it through
        /// the field or by ref.
        /// </summary>
        public struct tMouseInfo
        {
            public bool                            mMouseLeftDown;
            public TimeSpan                        mMouseLeftDownTimer;
            public bool                            mMouseRightDown;
            public TimeSpan                        mMouseRightDownTimer;
            public bool                            mMouseDoubleClick;
            public Microsoft.Xna.Framework.Vector3 mNearWorldPoint;
            public Microsoft.Xna.Framework.Vector3 mDirection;
            public System.Drawing.Point           mMouseDownInitialPositionForDragging;
            public void Init()
            {
                Init_MouseLeftFlags();
                Init_MouseRightFlags();

                mNearWorldPoint         = Microsoft.Xna.Framework.Vector3.Zero; 
                mDirection              = Microsoft.Xna.Framework.Vector3.Zero;
                mMouseDownInitialPositionForDragging = System.Drawing.Point.Empty;
            }

            public void Init_MouseLeftFlags()
            {
                mMouseLeftDown          = false;
                mMouseLeftDownTimer     = TimeSpan.Zero; 
                mMouseDoubleClick       = false;
            }

            public void Init_MouseRightFlags()
            {
                mMouseRightDown         = false;
                mMouseRightDownTimer    = TimeSpan.Zero; 
            }
        }
        public tMouseInfo mMouseInfo;

        // variable that tells the windows form 
        public System.Windows.Forms.Form    mWindowForm = null;
        public int mTitleBarHeight = 0;

        public bool mMouseCursorIsHidden = false;

        private bool mClearLeftMouseFlagsNextFrame = false;
        private bool mClearRightMouseFlagsNextFrame = false;

        private void GetWindowsForm()
        {
            System.Windows.Forms.Form active_form = System.Windows.Forms.Form.ActiveForm;
            // The window is found by its title text and only while it is the active form.
            // ActiveForm is null when the game lacks focus, so hooking is retried each Update
            // until the window is found. Once it is set, the handlers are never attached again.
            if (mWindowForm == null && active_form != null && active_form.Text == "Arcadecraft")
            {
                mWindowForm = active_form;

                mWindowForm.MouseDown += new System.Windows.Forms.MouseEventHandler(OnMouseDown);
                mWindowForm.MouseUp += new System.Windows.Forms.MouseEventHandler(OnMouseUp);

                // The title bar height must be measured before any cursor conversion uses it.
                SetTitleBarHeight();
                ShowCursor();
                CenterMouse();
            }
        }

        public void    SetTitleBarHeight()
        {
            if (mWindowForm == null)
                return;

            // get rid of title bar height!!!
            if (!ArcadecraftGame.mGraphics.IsFullScreen)
            {
                // The width difference is the left plus right border, so half of it is one side
                // border. The height difference is title bar plus top and bottom borders. For
                // example, 816-800=16 and 839-800=39 give 39 - 8 = 31: the title bar plus one
                // border, which is the distance from the window's top edge to the client area.
                int centerFrame = mWindowForm.Width - mWindowForm.ClientSize.Width;
                int sizingFrame = mWindowForm.Height - mWindowForm.ClientSize.Height;
                mTitleBarHeight = sizingFrame - centerFrame/2;
            }
            // if we're fullscreen then there is no title bar to subtract
            else
                mTitleBarHeight = 0;
        }

        private void FlushMouseButtons()
        {
            // assign the flags to indicate that we're just updating the mouse
            mClearLeftMouseFlagsNextFrame = true;
            mClearRightMouseFlagsNextFrame = true;
        }

        private void FlushLastWidgetClicked()
        {
            ArcadecraftGame.ClearLastWidgetClicked();
        }

        // called when we release the mouse button anywhere on the form
        private void OnMouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (mWindowForm == null)
                return;

            // assign the flags to indicate that we're flushing the mouse
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
                mClearLeftMouseFlagsNextFrame = true;

            if (e.Button == System.Windows.Forms.MouseButtons.Right)
                mClearRightMouseFlagsNextFrame = true;
        }

        // called when we press the mouse button anywhere on the form
        private void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (mWindowForm == null)
                return;

            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // A repeated down event while the button is already held is ignored, so the hold
                // timer and drag origin keep the first press.
                if (mMouseInfo.mMouseLeftDown)
                    return;
                mMouseInfo.mMouseLeftDown = true;
                mMouseInfo.mMouseLeftDownTimer = TimeSpan.Zero;

                // we set the dragging position and refresh it whenever we press the mouse down
                SetCursorDraggingPosition(System.Windows.Forms.Cursor.Position);
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (mMouseInfo.mMouseRightDown)
                    return;
                mMouseInfo.mMouseRightDown = true;
                mMouseInfo.mMouseRightDownTimer = TimeSpan.Zero;
            }

            // set the double click flag
            if (e.Button == System.Windows.Forms.MouseButtons.Left && e.Clicks == 2)
                mMouseInfo.mMouseDoubleClick = true;

            // do this to get an initial mousedowninfo position
            CalculateMouse2Dto3DInfo(ref mMouseInfo);
        }

        /// <summary>
        /// Unprojects the cursor at depth 0 and depth 1 to get a world-space ray. The direction is
        /// far minus near and is not normalized, so its length is the near-to-far distance.
        /// </summary>
        public void CalculateMouse2Dto3DInfo(ref tMouseInfo mouse_info)
        {
            System.Drawing.Point mousePos = GetCursorPosition();

            Vector3 nearPoint = new Vector3(mousePos.X, mousePos.Y, 0);
            Vector3 farPoint = new Vector3(mousePos.X, mousePos.Y, 1);

            mouse_info.mNearWorldPoint = ArcadecraftGame.GraphicsDevice.Viewport.Unproject(
                nearPoint,
                ArcadecraftGame.msProjectionMatrix,
                ArcadecraftGame.msViewMatrix,
                Matrix.Identity);

            Vector3 farWorldPoint = ArcadecraftGame.GraphicsDevice.Viewport.Unproject(
                farPoint,
                ArcadecraftGame.msProjectionMatrix,
                ArcadecraftGame.msViewMatrix,
                Matrix.Identity);

            mouse_info.mDirection = farWorldPoint - mouse_info.mNearWorldPoint;

            float yOffset = -mouse_info.mNearWorldPoint.Y / mouse_info.mDirection.Y;
            Vector3 worldPosition = mouse_info.mNearWorldPoint + mouse_info.mDirection * yOffset;
        }

        // sets the position of the cursor in screen coordinates
        public void SetCursorPosition(System.Drawing.Point new_pos)
        {
            System.Windows.Forms.Cursor.Position = new_pos;
        }

        // in client space width/height values
        public System.Drawing.Point    GetCursorPosition()
        {
            System.Drawing.Point cur_pos = System.Windows.Forms.Cursor.Position;
            // Converts screen coordinates to client coordinates using the window origin, the left
            // border and the title bar height. mWindowForm must already be set, because it is
            // dereferenced without a check.
            cur_pos.X -= mWindowForm.DesktopLocation.X;
            cur_pos.Y -= mWindowForm.DesktopLocation.Y;
            cur_pos.X -= (mWindowForm.Width - mWindowForm.ClientSize.Width) / 2;
            cur_pos.Y -= mTitleBarHeight;
            return cur_pos;
        }

        public Microsoft.Xna.Framework.Point GetCursorPositionAsPoint()
        {
            System.Drawing.Point cur_pos = GetCursorPosition();
            Microsoft.Xna.Framework.Point new_pos;
            new_pos.X = cur_pos.X;
            new_pos.Y = cur_pos.Y;
            return new_pos;
        }

        // this is what we will use to update the initial cursor position when 
        // draggin the cursor, should be the subtraction of this position and the original position 
        // to freeze the dragging cursor in place
        public void    SetCursorDraggingPosition(System.Drawing.Point new_pos)
        {
            // Uses the same screen-to-client conversion as GetCursorPosition, so the stored drag
            // origin and the current position can be subtracted directly.
            new_pos.X -= mWindowForm.DesktopLocation.X;
            new_pos.Y -= mWindowForm.DesktopLocation.Y;
            new_pos.X -= (mWindowForm.Width - mWindowForm.ClientSize.Width) / 2;
            new_pos.Y -= mTitleBarHeight;
            mMouseInfo.mMouseDownInitialPositionForDragging = new_pos;
        }
        
        public System.Drawing.Point    GetCursorDraggingPosition()
        {
            return mMouseInfo.mMouseDownInitialPositionForDragging;
        }

        public System.Drawing.Point    GetCursorDraggingPositionDelta()
        {
            System.Drawing.Point delta_pos = System.Drawing.Point.Empty;
            // Gives the client-space distance the cursor has moved since the left button went
            // down.
            delta_pos.X = GetCursorPosition().X - mMouseInfo.mMouseDownInitialPositionForDragging.X;
            delta_pos.Y = GetCursorPosition().Y - mMouseInfo.mMouseDownInitialPositionForDragging.Y;
            return delta_pos;
        }

        // centers the mouse on the screen
        public void    CenterMouse()
        {
            // Centres on the screen-size halves offset by the window position. No title bar height
            // is added here.
            System.Drawing.Point new_pos = new System.Drawing.Point(ArcadecraftGame.gScreenSize_Width / 2, ArcadecraftGame.gScreenSize_Height / 2);
            new_pos.X += mWindowForm.DesktopLocation.X;
            new_pos.Y += mWindowForm.DesktopLocation.Y;
            System.Windows.Forms.Cursor.Position = new_pos;
        }

        // shows the mouse
        public void ShowCursor()
        {
            // The hidden flag keeps Cursor.Show and Cursor.Hide calls paired, since Windows Forms
            // counts them.
            if (mMouseCursorIsHidden)
            {
                System.Windows.Forms.Cursor.Show();
                mMouseCursorIsHidden = false;
                ArcadecraftGame.IsMouseVisible = true;
            }
        }

        // hides the mouse
        public void HideCursor()
        {
            if (!mMouseCursorIsHidden)
            {
                System.Windows.Forms.Cursor.Hide();
                mMouseCursorIsHidden = true;
                ArcadecraftGame.IsMouseVisible = false;
            }
        }

        public bool IsCursorHidden()
        {
            return mMouseCursorIsHidden;
        }

        #endregion
    }
}
