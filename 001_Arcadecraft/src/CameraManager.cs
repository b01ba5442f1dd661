/*
 * Drives a single game camera: each frame it picks where the camera should be and look from the
 * game's current mode, eases the position and view target toward that choice, applies free-camera
 * input and shake, and rebuilds the look-at view matrix returned by GetCameraViewMatrix.
 * Initialize must run before anything else, because Reset and every update read the owning game
 * object. Update tries the modes in a fixed priority order, each handled by a SetGameCameraTo_
 * method that either snaps the camera or starts transitions, which UpdateTransitionToPosition and
 * UpdateTransitionToViewTarget then advance. Wall boundary clamping, wall visibility,
 * field-of-view easing and the machine-info close-up all read and write the same position and
 * target fields.
 */
using System;
using System.Globalization;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    /// <summary>
    /// Several fields are public, so code outside this class can read or set the camera's position,
    /// target, rotation, matrix, shake data and transition flags directly as well as through the
    /// methods.
    /// </summary>
    public class CameraManager
    {
#region MEMBER_VARIABLES
        /// <summary>
        /// The owning game object; nearly every method reads game state and environment data
        /// through it, so it must be set before Reset, Update or any SetGameCameraTo_ method runs.
        /// </summary>
        private ArcadecraftGame
            arcadecraft_game;
#endregion


#region ENUMS
        /// <summary>
        /// Camera manager states; Count is a sentinel equal to the number of real states, not a
        /// state itself.
        /// </summary>
        public enum Actions
        {
            CAMERA_MANAGER__SIMMING = 0,
            CAMERA_MANAGER__MACHINE_INFO,

            Count
        }

        /// <summary>
        /// Set back to the simming state by Reset.
        /// </summary>
        private Actions
            mState;
#endregion
        

#region SETTERS_AND_GETTERS
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }
#endregion


#region METHODS

// public
        public void Initialize(ArcadecraftGame arcadecraft_game) {
            // Keep these in this order, as some things require other things to be set first
            ArcadecraftGame = arcadecraft_game;

            // Reset dereferences ArcadecraftGame.mEnvironmentManager and calls game methods, so it
            // has to follow the assignment above.
            Reset();

            // mDebugCameras holds structs, so calling Init through the array index zeroes each
            // stored element in place rather than a copy.
            for (int i = 0; i < ArcadecraftGame.MAX_DEBUG_CAMERAS; ++i) {
                mDebugCameras[i].Init();
            }
        }

        /// <summary>
        /// Returns the camera to its start-up pose: front wall camera, main menu position, default
        /// field of view, no position transition, no shake and no vertical panning offset. Game_End
        /// also calls this.
        /// </summary>
        public void Reset() {
            mState = Actions.CAMERA_MANAGER__SIMMING;

            mCurrentGameCamera = eGameCameras.GAME_CAMERA__FRONT_WALL;

        // Without an environment manager there is no main menu position to use, so the camera
        // starts at the origin instead.
        if (ArcadecraftGame.mEnvironmentManager != null) {
            mViewPosition = ArcadecraftGame.mEnvironmentManager.CAM_POS__MAIN_MENU;
        }
        else {
            // ERROR: Need the environment before initializing the camera
            mViewPosition = Vector3.Zero; // Default
        }

        // In ENVIRONMENT_2, or with no environment manager, the view target is left at whatever
        // value it already held.
        if (ArcadecraftGame.mEnvironmentManager != null &&
            ArcadecraftGame.mEnvironmentManager.GetCurrentEnvironment() != EnvironmentManager.eEnvironments.ENVIRONMENT_2) {
            mViewTarget = ArcadecraftGame.GetCenterOfRoomPosition();
        }

            // Sets both the current and the goal field of view to 35 so no FOV easing is pending
            // after a reset.
            ResetCameraFOV();

            // Clearing this stops UpdateTransitionToPosition from moving the camera toward a goal
            // left over from before the reset.
            mIsTransitioningToPosition = false;

            // Clears any shake so UpdateMatrices stops adding an offset.
            mCameraShakeInfo.Init();

            mCameraUpDownPanningOffset = 0.0f;
        }

        /// <summary>
        /// Per-frame entry point. The if/else chain is a priority list: the debug camera beats name
        /// entry, which beats the bookkeeper tutorial, the three visitor requests, the two
        /// highlights and finally the main menu; at most one branch runs per frame. Transitions are
        /// then stepped, input and snapping applied, and the view matrix rebuilt, always in that
        /// order.
        /// </summary>
        public void Update(GameTime game_time) {
            // This flag is cleared at the start of every frame and set by the name-entry branch,
            // or kept by the main menu while it eases back from name entry. Later checks in the
            // same frame see whether name entry chose the camera.
            bool
                was_name_entry = mLastCamStateWas_NAME_ENTRY;
            // Cleared here so that only the branch that runs this frame can set it again;
            // UpdateWorldPositions later reads it to decide whether gameplay snapping is allowed.
            mLastCamStateWas_NAME_ENTRY = false;

            // The debug camera wins over every gameplay mode, including name entry.
            if (ArcadecraftGame.ShouldUseDebugCamera())
            {
                SetGameCameraTo_DebugCamera(game_time);
            }
            else if (ArcadecraftGame.IsNameEntryState() || ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_TRANSITIONING_TO_GAME || (ArcadecraftGame.IsBookKeeperDialogEnabled() && ArcadecraftGame.GetCurrentBookKeeperEnum() == ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__GOOD_ARCADE_NAME))
            {
                // Covers real name entry, the transition into the game and the bookkeeper chapter
                // about a good arcade name, all of which share one camera shot.
                SetGameCameraTo_NameEntry(game_time);

                mLastCamStateWas_NAME_ENTRY = true;
            }
            else if (ArcadecraftGame.IsBookKeeperTutorialState())
            {
                SetGameCameraTo_BookKeeperTutorial(game_time);
            }
            else if (ArcadecraftGame.GetSuperGamerState() == SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY)
            {
                SetGameCameraTo_SuperGamerRequest(game_time);
            }
            else if (ArcadecraftGame.GetGameCollectorState() == GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY)
            {
                SetGameCameraTo_GameCollectorRequest(game_time);
            }
            else if (ArcadecraftGame.GetSalesmanState() == Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL)
            {
                SetGameCameraTo_SalesmanRequest(game_time);
            }
            else if (ArcadecraftGame.IsHighlightingTheStorageRoom())
            {
                SetGameCameraTo_HighlightTheStorageRoom(game_time);
            }
            else if (ArcadecraftGame.IsHighlightingTheHotSquare())
            {
                SetGameCameraTo_HighlightTheHotSquare(game_time);
            }
            else if (ArcadecraftGame.GetGameState() == ArcadecraftGame.Actions.GAMESTATE_MAIN_MENU && !ArcadecraftGame.IsFreeCamActive())
            {
                bool with_transition = false;
                // Only the first frames after leaving name entry ease back to the main menu spot;
                // arriving at the menu any other way snaps the camera there.
                if (was_name_entry)
                {
                    with_transition = true;
                }

                SetGameCameraTo_MainMenu(game_time, with_transition);

                // Keeps the flag alive while the ease back from name entry is still running, so
                // the next frame again takes the transition path. Once TransitionToPosition
                // reaches its goal or finds nothing to do, the flag drops and later frames snap.
                // While the flag stays true, UpdateWorldPositions also skips gameplay snapping.
                mLastCamStateWas_NAME_ENTRY = with_transition && mIsTransitioningToPosition;
            }

            // Stepped after the mode branch so a transition started this frame moves in the same
            // frame; both stepping methods do nothing while the free camera is active.
            UpdateTransitionToPosition(game_time);
            UpdateTransitionToViewTarget(game_time);

            // Runs after the transitions because its gameplay snapping may start new transitions
            // from the freshly moved position; those take effect next frame.
            UpdateWorldPositions(game_time);
            // Built last so the matrix reflects every position, target and shake change made this
            // frame.
            UpdateMatrices();
        }

// private
        private void UpdateWorldPositions(GameTime game_time)
        {
            // Read before the IsActive check, but only used after it.
            GamePadState
                pad_state = GamePad.GetState(ArcadecraftGame.GetPlayerIndex());

            // Skip the controller logic while we're inactive
            if (!ArcadecraftGame.IsActive) {
                // Returning here also skips camera snapping and UpdateCameraShake, so a shake
                // pauses and gameplay snapping stops while the game window is inactive.
                return;
            }

            float
                delta_seconds = (float)game_time.ElapsedGameTime.TotalSeconds;

            // Rotation speed of 3 radians per second at full stick; at 60 frames per second that
            // is 0.05 radians per frame.
            float
                rot_scale = 3.0f * delta_seconds;
            float
                move_scale = mFreeCamMoveScale * delta_seconds;

            if (pad_state.IsConnected)
            {
                // Holding the right trigger slows both rotation and free-camera movement, down to
                // half speed when fully pressed: a trigger value of 1.0 gives a factor of 1 - 0.5
                // = 0.5.
                rot_scale *= 1.0f - (pad_state.Triggers.Right * 0.5f);
                move_scale *= 1.0f - (pad_state.Triggers.Right * 0.5f);
            }

            float
                pitch_sign = -1.0f;

            float
                pad_x;
            float
                pad_y;

            if (pad_state.IsConnected)
            {
                pad_x = 0.0f;
                pad_y = 0.0f;

                // world motions --

                pad_x = pad_state.ThumbSticks.Right.X;
                pad_y = pad_state.ThumbSticks.Right.Y;
                // Right stick X changes yaw and Y changes pitch, with the pitch sign flipped. This
                // runs whenever a pad is connected, not only in free-camera mode, although
                // mViewRotation only shapes the view through the free camera's look-ahead target.
                mViewRotation -= new Vector3(pad_x * rot_scale, pad_y * pitch_sign * rot_scale, 0.0f);
            }

            // update looking up/down
            if (mViewRotation.Y > MathHelper.PiOver2 - 0.01f)
            {
                // Pitch is kept just short of straight up or down (within 0.01 radians of pi/2),
                // so the free camera's look direction never becomes parallel to the fixed up
                // vector used by CreateLookAt.
                mViewRotation.Y = MathHelper.PiOver2 - 0.01f;
            }
            else if (mViewRotation.Y < -(MathHelper.PiOver2 - 0.01f))
            {
                mViewRotation.Y = -(MathHelper.PiOver2 - 0.01f);
            }

            // Built after the clamp so stick and keyboard movement below follow the same yaw and
            // pitch the view will use.
            Quaternion
                world_rot_quat = Quaternion.CreateFromYawPitchRoll(mViewRotation.X, mViewRotation.Y, mViewRotation.Z);

        // FOV changes
            if (pad_state.IsConnected)
            {
                // D-pad and shoulder-button camera controls only work for the free camera.
                if (ArcadecraftGame.IsFreeCamActive())
                {
                    bool
                        bChanged = false;

                    float
                        new_fov = GetCameraFOV(game_time);

                    // GetCameraFOV is called first so that any pending FOV easing is applied
                    // before the step is added.
                    if (ArcadecraftGame.ButtonIsDown(Buttons.DPadLeft))
                    {
                        if (!ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine() &&
                            !ArcadecraftGame.IsDebugMenu_IsHideAllButAvatars()) {
                            // Holding the D-pad changes the FOV by 0.1 every frame; setting both
                            // the current and the goal value makes the change immediate instead of
                            // eased.
                            new_fov -= FOV_CHANGE_AMOUNT;

                            SetCameraFOV(new_fov);
                            SetCameraFOVToReach(new_fov, mCameraFOVSpeed);
                        }
                    }
                    else if (ArcadecraftGame.ButtonIsDown(Buttons.DPadRight))
                    {
                        if (!ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine() &&
                            !ArcadecraftGame.IsDebugMenu_IsHideAllButAvatars()) {
                            new_fov += FOV_CHANGE_AMOUNT;

                            SetCameraFOV(new_fov);
                            SetCameraFOVToReach(new_fov, mCameraFOVSpeed);
                        }
                    }
                    else if (ArcadecraftGame.ButtonWasJustPressed(Buttons.RightShoulder))
                    {
                        // The shoulder buttons use ButtonWasJustPressed, so one press moves
                        // exactly one camera along, unlike the D-pad which repeats every frame it
                        // is held.
                        bChanged = true;

                        {
                            // Go to the next game camera
                            SelectNextGameCamera(game_time);
                        }
                    }
                    else if (ArcadecraftGame.ButtonWasJustPressed(Buttons.LeftShoulder))
                    {
                        bChanged = true;

                        {
                            // Go to the previous game camera
                            SelectPreviousGameCamera(game_time);
                        }
                    }

                    if (bChanged)
                    {
                        eGameCameras
                            game_camera = GetCurrentGameCamera();

                        // Jumps the free camera to the preset position of the newly selected wall
                        // camera, discarding the pan offset that SetGameCameraTo_Selected added;
                        // the position it also set up as a transition goal is not stepped while
                        // the free camera is active.
                        if (game_camera == eGameCameras.GAME_CAMERA__FRONT_WALL) mViewPosition = ArcadecraftGame.mEnvironmentManager.CAM_POS__FRONT_WALL;
                        else if (game_camera == eGameCameras.GAME_CAMERA__BETWEEN_FRONT_AND_RIGHT_WALL) mViewPosition = ArcadecraftGame.mEnvironmentManager.CAM_POS__BETWEEN_FRONT_AND_RIGHT_WALL;
                        else if (game_camera == eGameCameras.GAME_CAMERA__RIGHT_WALL) mViewPosition = ArcadecraftGame.mEnvironmentManager.CAM_POS__RIGHT_WALL;
                        else if (game_camera == eGameCameras.GAME_CAMERA__LEFT_WALL) mViewPosition = ArcadecraftGame.mEnvironmentManager.CAM_POS__LEFT_WALL;
                        else if (game_camera == eGameCameras.GAME_CAMERA__BETWEEN_LEFT_AND_FRONT_WALL) mViewPosition = ArcadecraftGame.mEnvironmentManager.CAM_POS__BETWEEN_LEFT_AND_FRONT_WALL;
                    }

                    // Left stick flies the camera in the rotated camera space; X is negated so
                    // pushing right moves toward the camera's right, and the zero Y scale drops
                    // any vertical stick component before rotation.
                    mViewPosition += Vector3.Transform(new Vector3(move_scale, 0, move_scale) * new Vector3(-pad_state.ThumbSticks.Left.X, 0, pad_state.ThumbSticks.Left.Y), world_rot_quat);
                }
            }

            // -- KEYBOARD specific Input Methods --
            Vector3
                translation = new Vector3(0, 0, 0);

            if (ArcadecraftGame.IsFreeCamActive()) {
                if (ArcadecraftGame.KeyIsDown(Keys.W) ||
                    ArcadecraftGame.KeyIsDown(Keys.Up)) {
                    // Keyboard movement is summed per axis, so pressing W and S together cancels
                    // out to no forward motion.
                    translation.Z += 1;
                }

                if (ArcadecraftGame.KeyIsDown(Keys.S) ||
                    ArcadecraftGame.KeyIsDown(Keys.Down)) {
                    translation.Z -= 1;
                }

                // The Left and Right arrow keys are ignored for strafing while either debug hide
                // mode is on, matching the D-pad FOV check above; A and D always strafe.
                if (ArcadecraftGame.KeyIsDown(Keys.A) ||
                    (ArcadecraftGame.KeyIsDown(Keys.Left) &&
                     !ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine() &&
                     !ArcadecraftGame.IsDebugMenu_IsHideAllButAvatars()
                    )) {
                    translation.X += 1;
                }

                if (ArcadecraftGame.KeyIsDown(Keys.D) ||
                    (ArcadecraftGame.KeyIsDown(Keys.Right) &&
                     !ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine() &&
                     !ArcadecraftGame.IsDebugMenu_IsHideAllButAvatars()
                    )) {
                    translation.X -= 1;
                }
            }

            // Keyboard translation is rotated by the full yaw and pitch, so moving forward while
            // pitched down also moves the camera downward.
            if (ArcadecraftGame.IsFreeCamActive()) {
                // move in camera space
                mViewPosition += Vector3.Transform(new Vector3(move_scale, 0, move_scale) * translation, world_rot_quat);
            }

        // Camera snapping
            if (ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_MAIN_MENU &&
                ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_PRESS_START_SCREEN &&
                ArcadecraftGame.AreGlobalAssetsLoaded()) {
                // Gameplay snapping: outside the main menu and press-start screen, once assets are
                // loaded, the camera is steered every frame toward the gameplay position plus the
                // grid offset and toward the grid selector. It is skipped while machine info is
                // shown, during name entry, during visitor requests or highlights, and for the
                // debug camera.
                if (!ArcadecraftGame.IsMachineInfoEnabled() &&
                    !mLastCamStateWas_NAME_ENTRY
                   ) {
                    bool
                        use_title_safe_area = true;
                    Vector3
                        offset_from_center_of_room_pos = ArcadecraftGame.GetGridOffsetFromCenterOfRoomPosition(use_title_safe_area);

                    if (ArcadecraftGame.GetSuperGamerState() != SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__REQUESTING_TO_PLAY &&
                        ArcadecraftGame.GetGameCollectorState() != GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__REQUESTING_TO_BUY &&
                        ArcadecraftGame.GetSalesmanState() != Salesman.eSalesmanState.SALESMAN_TYPE__REQUESTING_TO_SELL &&
                        !ArcadecraftGame.IsHighlightingTheStorageRoom() &&
                        !ArcadecraftGame.IsHighlightingTheHotSquare()
                        // These won't make sense when not in this state
                       ) {
                        // Only do this if we're not using the debug camera
                        if (!ArcadecraftGame.ShouldUseDebugCamera()) {
                            // Reissued every frame, so the transition rate is recomputed from the
                            // remaining distance each time; the camera therefore covers 1/25 of
                            // the remaining gap per unit that GetFrameBasedTimer returns, slowing
                            // as it nears the goal. Boundary clamping uses whatever
                            // mForcePositionalBoundaryChecks was last set to.
                            TransitionToPosition(game_time, mViewPosition_SetAndFixedByGameplay + offset_from_center_of_room_pos);

                            // Follows the grid selector so the view target tracks the player's
                            // cursor.
                            TransitionToViewTarget(game_time, ArcadecraftGame.GetGridSelectorsTranslation());
                        }
                    }
                }
            }

            // Shake time advances here, so it only progresses on frames where the game is active.
            UpdateCameraShake(game_time);
        }

        /// <summary>
        /// Produces mCameraMatrix, the only view matrix this class exposes, from the current
        /// position, target and shake.
        /// </summary>
        private void UpdateMatrices()
        {
            // construct a world->view matrix
            Matrix
                rot_world = Matrix.CreateFromYawPitchRoll(mViewRotation.X, mViewRotation.Y, mViewRotation.Z);

            Vector3
                target;

            // Outside free-camera mode the target comes only from mViewTarget, so mViewRotation
            // has no effect on the view there.
            if (!ArcadecraftGame.IsFreeCamActive()) {
                // Just set the target
                target = mViewTarget;
            }
            else {
                // Look ahead of the free camera's position
                target = mViewPosition + Vector3.Transform(Vector3.Backward, rot_world);

                // Keep the view target in sync with the free camera
                mViewTarget = target;
            }

            // The same offset is added to the position and the target, so the camera jitters
            // sideways without changing where it points.
            if (mCameraShakeInfo.mShaking)
            {
                mViewPosition += mCameraShakeInfo.mShakeOffset;
                target += mCameraShakeInfo.mShakeOffset;
            }

            Vector3
                up = Vector3.Up;

            // Up is fixed at +Y; the pitch clamp in UpdateWorldPositions keeps the free camera's
            // view direction from lining up with it.
            mCameraMatrix = Matrix.CreateLookAt(mViewPosition, target, up);
        }

        /// <summary>
        /// Sets the current FOV at once; any easing toward a different goal continues on later
        /// GetCameraFOV calls.
        /// </summary>
        public void SetCameraFOV(float fov) {
            mCameraFOV = fov;
        }

        /// <summary>
        /// Only stores the goal and the rate; the FOV moves only when GetCameraFOV is called.
        /// </summary>
        public void SetCameraFOVToReach(float fov, float fov_speed) {
            mCameraFOVToReach = fov;
            mCameraFOVSpeed = fov_speed;
        }

        /// <summary>
        /// Eases toward the goal and returns the new value, so calling it changes state. Each call
        /// moves one step of size GetFrameBasedTimer(rate) and only if the goal is more than a full
        /// step away. With FOV 35, goal 40 and a step of 1 the result is 36; with FOV 39.5 and the
        /// same step it stays 39.5, since neither comparison holds.
        /// </summary>
        public float GetCameraFOV(GameTime game_time) {
            float
        // Note: No point is seen in adding in the seconds, if you elapsed past this completely, the amount will be over
                change_timer = ArcadecraftGame.GetFrameBasedTimer(game_time, mCameraFOVSpeed);

            if (mCameraFOVToReach > mCameraFOV + change_timer) {
                mCameraFOV += change_timer;
            }
            else if (mCameraFOVToReach < mCameraFOV - change_timer) {
                mCameraFOV -= change_timer;
            }

            return mCameraFOV;
        }

        /// <summary>
        /// 35 is the default field of view; the game start path later raises it to 41.
        /// </summary>
        public void ResetCameraFOV()
        {
            mCameraFOV = 35.0f;
            mCameraFOVToReach = 35.0f;
        }

        /// <summary>
        /// Restarts any running shake; the new shake fades from the given magnitude to zero over
        /// duration seconds.
        /// </summary>
        public void DoCameraShake(float magnitude, float duration)
        {
            mCameraShakeInfo.mShaking = true;
            mCameraShakeInfo.mShakeMagnitude = magnitude;
            mCameraShakeInfo.mShakeDuration = duration;
            mCameraShakeInfo.mShakeTimer = 0.0f;
        }

        /// <summary>
        /// Each active frame advances the timer and draws a fresh random offset whose size falls
        /// off as 1 - t squared, with t the fraction of the duration elapsed.
        /// </summary>
        private void UpdateCameraShake(GameTime game_time)
        {
            if (mCameraShakeInfo.mShaking) {
                mCameraShakeInfo.mShakeTimer += (float)game_time.ElapsedGameTime.TotalSeconds;
                // The timer is clamped to the duration on the last frame, so t becomes exactly 1
                // and the final offset is zero.
                if (mCameraShakeInfo.mShakeTimer >= mCameraShakeInfo.mShakeDuration) {
                    mCameraShakeInfo.mShaking = false;
                    mCameraShakeInfo.mShakeTimer = mCameraShakeInfo.mShakeDuration;
                }

                // Example: magnitude 0.2 and duration 1 second; at 0.5 seconds t is 0.5 and shake
                // is 0.2 * (1 - 0.25) = 0.15.
                float
                    timer = mCameraShakeInfo.mShakeTimer / mCameraShakeInfo.mShakeDuration,
                    shake = mCameraShakeInfo.mShakeMagnitude * (1.0f - timer * timer);
                // Each axis gets an independent random value in [-1, 1] scaled by the current
                // shake size, so the jitter box shrinks as the shake fades.
                mCameraShakeInfo.mShakeOffset = new Vector3(RNG.GetRandomFloat(-1.0f, 1.0f), RNG.GetRandomFloat(-1.0f, 1.0f), RNG.GetRandomFloat(-1.0f, 1.0f)) * shake;
            }
        }

#region DEBUG_TEXT
        /// <summary>
        /// Draws the camera's position, target, rotation and field of view as debug text, only when
        /// the game's debug info display is on.
        /// </summary>
        public void DrawText(GraphicsDeviceManager
graphics, SpriteBatch
            sprite_batch) {
            if (!ArcadecraftGame.IsShowDebugInfo()) {
                return;
            }

            Vector2
                position = new Vector2(25, 180);
            SpriteFont
                sprite_font = ArcadecraftGame.mcFont_12;

            // Coordinates use three decimals in the current culture, so the decimal separator
            // follows the machine's locale.
            string
                string_to_check = "Cam Pos: " +
                                  mViewPosition.X.ToString("0.000", CultureInfo.CurrentCulture) + ", " +
                                  mViewPosition.Y.ToString("0.000", CultureInfo.CurrentCulture) + ", " +
                                  mViewPosition.Z.ToString("0.000", CultureInfo.CurrentCulture) +
                                  "\nCam Target: " +
                                  mViewTarget.X.ToString("0.000", CultureInfo.CurrentCulture) + ", " +
                                  mViewTarget.Y.ToString("0.000", CultureInfo.CurrentCulture) + ", " +
                                  mViewTarget.Z.ToString("0.000", CultureInfo.CurrentCulture) +
                                  "\nCam Rot: " +
                                  mViewRotation.X.ToString("0.000", CultureInfo.CurrentCulture) + ", " +
                                  mViewRotation.Y.ToString("0.000", CultureInfo.CurrentCulture) + ", " +
                                  mViewRotation.Z.ToString("0.000", CultureInfo.CurrentCulture);
            // FOV is appended with default formatting rather than the three-decimal format used
            // above.
            string_to_check += "\nCam FOV: " + mCameraFOV;

            ArcadecraftGame.DrawStringWithShadow(sprite_batch, sprite_font, string_to_check, position, Color.Yellow);
        }
#endregion


        /// <summary>
        /// Returns the matrix built by the last UpdateMatrices call; before the first call it is
        /// the identity.
        /// </summary>
        public Matrix GetCameraViewMatrix() {
            return mCameraMatrix;
        }

    // CAMERA POSITION METHODS
        public void SetCameraViewTarget(Vector3 translation) {
            // Snaps the target with no transition; a running view transition keeps stepping toward
            // its own goal from this new value.
            mViewTarget = translation;
        }


// PRIVATE:
    // CAMERA TRANSITION METHODS
        // Used for transitioning to a certain position
        
        // Transitions the camera forward from it's current position to this new position
        private void TransitionToPosition(GameTime game_time, Vector3 new_pos) {
            // Starts or retargets the eased move of mViewPosition toward new_pos. Boundary
            // clamping applies first, only when the caller set mForcePositionalBoundaryChecks, so
            // every SetGameCameraTo_ method sets that flag just before calling here.
            if (mForcePositionalBoundaryChecks) {
               new_pos = ForcePositionalBoundaries(new_pos);
            }

            // If the target and current position are the same, no need to do anything
            if (new_pos != mViewPosition) {
                // A goal equal to the current position returns early and leaves
                // mIsTransitioningToPosition as it was.
                mTransitionToPosition = new_pos;
                mIsTransitioningToPosition = true;
            }
            else {
                return;
            }

            mTransitionToPositionAmountOverTime = Vector3.Zero;

            // Per-axis rate is the remaining distance divided by 25. Example: moving X from 0 to 5
            // gives 0.2, made negative below if the goal lies at a lower value.
            float
                x__transition_to_position_amount = Math.Abs(mViewPosition.X - mTransitionToPosition.X) / mTRANSITION_TO_POSITION_DURATION,
                y__transition_to_position_amount = Math.Abs(mViewPosition.Y - mTransitionToPosition.Y) / mTRANSITION_TO_POSITION_DURATION,
                z__transition_to_position_amount = Math.Abs(mViewPosition.Z - mTransitionToPosition.Z) / mTRANSITION_TO_POSITION_DURATION;

            if (mTransitionToPosition.X < mViewPosition.X) {
                x__transition_to_position_amount = -x__transition_to_position_amount;
            }

            if (mTransitionToPosition.Y < mViewPosition.Y) {
                y__transition_to_position_amount = -y__transition_to_position_amount;
            }

            if (mTransitionToPosition.Z < mViewPosition.Z) {
                z__transition_to_position_amount = -z__transition_to_position_amount;
            }

            // Replaces any earlier rate, so a new call redirects a transition already in progress.
            mTransitionToPositionAmountOverTime = new Vector3(x__transition_to_position_amount, y__transition_to_position_amount, z__transition_to_position_amount);
        }
        /// <summary>
        /// Does nothing while the free camera is active; a pending transition stays pending and
        /// resumes when the free camera is turned off.
        /// </summary>
        private void UpdateTransitionToPosition(GameTime game_time) {
            if (ArcadecraftGame.IsFreeCamActive()) {
                return;
            }

            if (mIsTransitioningToPosition) {
                // The per-axis rate is passed through GetFrameBasedTimer to get this frame's step,
                // and the step is added per frame.
                float
                    delta_x = ArcadecraftGame.GetFrameBasedTimer(game_time, mTransitionToPositionAmountOverTime.X),
                    delta_y = ArcadecraftGame.GetFrameBasedTimer(game_time, mTransitionToPositionAmountOverTime.Y),
                    delta_z = ArcadecraftGame.GetFrameBasedTimer(game_time, mTransitionToPositionAmountOverTime.Z);

                mViewPosition += new Vector3(delta_x, delta_y, delta_z);

                float
                    delta = (mViewPosition - mTransitionToPosition).Length();
                // Within 0.001 units the position is set exactly to the goal and the transition
                // ends; the step is never limited to the remaining distance.
                if (delta < mTRANSITION_POSITION_MIN_DISTANCE_TO_BE_CONSIDERED_DONE) {
                    mViewPosition = mTransitionToPosition;
                    mIsTransitioningToPosition = false;
                }
            }
        }
        /// <summary>
        /// Clamps X and Z to the area allowed for the current wall camera, only during actual
        /// gameplay; Y is never clamped. Example: for the front wall, an X below its left boundary
        /// becomes that boundary.
        /// </summary>
        private Vector3 ForcePositionalBoundaries(Vector3 pos) {
            if (ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME) {
                return pos;
            }

            if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__FRONT_WALL) {
                if (pos.X < ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_WALL__LEFT) pos.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_WALL__LEFT;
                if (pos.X > ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_WALL__RIGHT) pos.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_WALL__RIGHT;
                if (pos.Z < ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_WALL__TOP) pos.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_WALL__TOP;
                if (pos.Z > ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_WALL__BOTTOM) pos.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_WALL__BOTTOM;
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__RIGHT_WALL) {
                if (pos.X < ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_RIGHT_WALL__LEFT) pos.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_RIGHT_WALL__LEFT;
                if (pos.X > ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_RIGHT_WALL__RIGHT) pos.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_RIGHT_WALL__RIGHT;
                if (pos.Z < ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_RIGHT_WALL__TOP) pos.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_RIGHT_WALL__TOP;
                if (pos.Z > ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_RIGHT_WALL__BOTTOM) pos.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_RIGHT_WALL__BOTTOM;
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__LEFT_WALL) {
                if (pos.X < ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_LEFT_WALL__LEFT) pos.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_LEFT_WALL__LEFT;
                if (pos.X > ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_LEFT_WALL__RIGHT) pos.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_LEFT_WALL__RIGHT;
                if (pos.Z < ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_LEFT_WALL__TOP) pos.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_LEFT_WALL__TOP;
                if (pos.Z > ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_LEFT_WALL__BOTTOM) pos.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_LEFT_WALL__BOTTOM;
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__BETWEEN_FRONT_AND_RIGHT_WALL) {
                if (pos.X < ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__LEFT) pos.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__LEFT;
                if (pos.X > ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__RIGHT) pos.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__RIGHT;
                if (pos.Z < ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__TOP) pos.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__TOP;
                if (pos.Z > ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__BOTTOM) pos.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_RIGHT_WALL__BOTTOM;
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__BETWEEN_LEFT_AND_FRONT_WALL) {
                if (pos.X < ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__LEFT) pos.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__LEFT;
                if (pos.X > ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__RIGHT) pos.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__RIGHT;
                if (pos.Z < ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__TOP) pos.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__TOP;
                if (pos.Z > ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__BOTTOM) pos.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_POSITION_FOR_FRONT_AND_LEFT_WALL__BOTTOM;
            }

            return pos;
        }

        // Used for transitioning to a certain view target
        // Transitions the camera's view forward from it's current view to this new view
        private void TransitionToViewTarget(GameTime game_time, Vector3 new_pos) {
            // Same scheme as TransitionToPosition, applied to mViewTarget, with
            // mForceViewTargetBoundaryChecks choosing whether ForceViewTargetBoundaries clamps the
            // goal first.
            if (mForceViewTargetBoundaryChecks) {
                new_pos = ForceViewTargetBoundaries(new_pos);
            }

            // If the view and current view are the same, no need to do anything
            if (new_pos != mViewTarget) {
                // An unchanged goal returns early without touching mIsTransitioningToView.
                mTransitionToView = new_pos;
                mIsTransitioningToView = true;
            }
            else {
                return;
            }

            mTransitionToViewAmountOverTime = Vector3.Zero;

            // Rates are the remaining distance per axis divided by 25, signed toward the goal,
            // exactly like the position transition.
            float
                x__transition_to_view_amount = Math.Abs(mViewTarget.X - mTransitionToView.X) / mTRANSITION_TO_VIEW_DURATION,
                y__transition_to_view_amount = Math.Abs(mViewTarget.Y - mTransitionToView.Y) / mTRANSITION_TO_VIEW_DURATION,
                z__transition_to_view_amount = Math.Abs(mViewTarget.Z - mTransitionToView.Z) / mTRANSITION_TO_VIEW_DURATION;

            if (mTransitionToView.X < mViewTarget.X) {
                x__transition_to_view_amount = -x__transition_to_view_amount;
            }

            if (mTransitionToView.Y < mViewTarget.Y) {
                y__transition_to_view_amount = -y__transition_to_view_amount;
            }

            if (mTransitionToView.Z < mViewTarget.Z) {
                z__transition_to_view_amount = -z__transition_to_view_amount;
            }

            mTransitionToViewAmountOverTime = new Vector3(x__transition_to_view_amount, y__transition_to_view_amount, z__transition_to_view_amount);
        }
        /// <summary>
        /// Frozen while the free camera is active, since the free camera then writes mViewTarget
        /// itself in UpdateMatrices.
        /// </summary>
        private void UpdateTransitionToViewTarget(GameTime game_time) {
            if (ArcadecraftGame.IsFreeCamActive()) {
                return;
            }

            if (mIsTransitioningToView) {
                float
                    delta_x = ArcadecraftGame.GetFrameBasedTimer(game_time, mTransitionToViewAmountOverTime.X),
                    delta_y = ArcadecraftGame.GetFrameBasedTimer(game_time, mTransitionToViewAmountOverTime.Y),
                    delta_z = ArcadecraftGame.GetFrameBasedTimer(game_time, mTransitionToViewAmountOverTime.Z);

                mViewTarget += new Vector3(delta_x, delta_y, delta_z);

                float
                    delta = (mViewTarget - mTransitionToView).Length();

                // Snaps to the goal once within 0.001 units and clears the flag.
                if (delta < mTRANSITION_VIEW_MIN_DISTANCE_TO_BE_CONSIDERED_DONE) {
                    mViewTarget = mTransitionToView;
                    mIsTransitioningToView = false;
                }
            }
        }
        /// <summary>
        /// Clamps the view target's X and Z per wall camera with the environment's view boundaries,
        /// only in the gameplay state; Y passes through.
        /// </summary>
        private Vector3 ForceViewTargetBoundaries(Vector3 view) {
            if (ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME) {
                return view;
            }

            if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__FRONT_WALL) {
                if (view.X < ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_WALL__LEFT) view.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_WALL__LEFT;
                if (view.X > ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_WALL__RIGHT) view.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_WALL__RIGHT;
                if (view.Z < ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_WALL__TOP) view.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_WALL__TOP;
                if (view.Z > ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_WALL__BOTTOM) view.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_WALL__BOTTOM;
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__RIGHT_WALL) {
                if (view.X < ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_RIGHT_WALL__LEFT) view.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_RIGHT_WALL__LEFT;
                if (view.X > ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_RIGHT_WALL__RIGHT) view.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_RIGHT_WALL__RIGHT;
                if (view.Z < ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_RIGHT_WALL__TOP) view.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_RIGHT_WALL__TOP;
                if (view.Z > ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_RIGHT_WALL__BOTTOM) view.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_RIGHT_WALL__BOTTOM;
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__LEFT_WALL) {
                if (view.X < ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_LEFT_WALL__LEFT) view.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_LEFT_WALL__LEFT;
                if (view.X > ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_LEFT_WALL__RIGHT) view.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_LEFT_WALL__RIGHT;
                if (view.Z < ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_LEFT_WALL__TOP) view.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_LEFT_WALL__TOP;
                if (view.Z > ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_LEFT_WALL__BOTTOM) view.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_LEFT_WALL__BOTTOM;
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__BETWEEN_FRONT_AND_RIGHT_WALL) {
                if (view.X < ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__LEFT) view.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__LEFT;
                if (view.X > ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__RIGHT) view.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__RIGHT;
                if (view.Z < ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__TOP) view.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__TOP;
                if (view.Z > ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__BOTTOM) view.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_RIGHT_WALL__BOTTOM;
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__BETWEEN_LEFT_AND_FRONT_WALL) {
                if (view.X < ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__LEFT) view.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__LEFT;
                if (view.X > ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__RIGHT) view.X = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__RIGHT;
                if (view.Z < ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__TOP) view.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__TOP;
                if (view.Z > ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__BOTTOM) view.Z = ArcadecraftGame.mEnvironmentManager.BOUNDARY_VIEW_FOR_FRONT_AND_LEFT_WALL__BOTTOM;
            }

            return view;
        }

        // Used for selecting a game camera and transitioning to that position and target
        public void SelectNextGameCamera(GameTime game_time) {
            // Steps forward through eGameCameras by its integer value. Landing on the left wall
            // turns into staying on the right wall with no camera move, so from FRONT_WALL
            // repeated calls go to BETWEEN_FRONT_AND_RIGHT_WALL, then RIGHT_WALL, and stop there.
            // From BETWEEN_LEFT_AND_FRONT_WALL the value becomes count and wraps to FRONT_WALL.
            bool
                skip = false;

            { // Go to the next game camera
                mCurrentGameCamera = (eGameCameras)((int)mCurrentGameCamera + 1);
                if (mCurrentGameCamera == eGameCameras.count) {
                    mCurrentGameCamera = eGameCameras.GAME_CAMERA__FRONT_WALL;
                }
                else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__LEFT_WALL) {
                    skip = true;
                    mCurrentGameCamera = eGameCameras.GAME_CAMERA__RIGHT_WALL;
                }
            }

            if (!skip) {
                bool
                    use_title_safe_area = false;
                // false here means a full camera change, including the wall visibility updates in
                // SetGameCameraTo_Selected.
                SetGameCameraTo_Selected(game_time, use_title_safe_area);
            }
        }

        /// <summary>
        /// Mirror of SelectNextGameCamera: from FRONT_WALL the value drops below zero and wraps to
        /// BETWEEN_LEFT_AND_FRONT_WALL, then LEFT_WALL, and a further step onto RIGHT_WALL is
        /// turned back to LEFT_WALL with no camera move.
        /// </summary>
        public void SelectPreviousGameCamera(GameTime game_time) {
            bool
                skip = false;

            { // Go to the previous game camera
                mCurrentGameCamera = (eGameCameras)((int)mCurrentGameCamera - 1);
                if ((int)mCurrentGameCamera < 0) {
                    mCurrentGameCamera = eGameCameras.GAME_CAMERA__BETWEEN_LEFT_AND_FRONT_WALL;
                }
                else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__RIGHT_WALL) {
                    skip = true;
                    mCurrentGameCamera = eGameCameras.GAME_CAMERA__LEFT_WALL;
                }
            }

            if (!skip) {
                bool
                    use_title_safe_area = false;
                SetGameCameraTo_Selected(game_time, use_title_safe_area);
            }
        }

        /// <summary>
        /// Raises the pan offset by 1 per call up to 2. Example: offset 1 becomes 2 and the camera
        /// moves; at 2 it becomes 3, is clamped back to 2, and no transition is started.
        /// </summary>
        public void PanGameplayCameraUp(GameTime game_time) {
            mCameraUpDownPanningOffset += PANNING_HEIGHT_SPEED;

            if (mCameraUpDownPanningOffset > MAX_HEIGHT_INCREASE_FOR_PANNING) {
                mCameraUpDownPanningOffset = MAX_HEIGHT_INCREASE_FOR_PANNING;
            }
            else {
                bool
                    use_title_safe_area = true;
                // use_title_safe_area is passed as pan_up_down_only, so only the height changes
                // and wall visibility is left alone.
                SetGameCameraTo_Selected(game_time, use_title_safe_area);
            }
        }
        /// <summary>
        /// Lowers the pan offset by 1 per call down to -4; a call that hits the limit clamps and
        /// starts no transition.
        /// </summary>
        public void PanGameplayCameraDown(GameTime game_time) {
            mCameraUpDownPanningOffset -= PANNING_HEIGHT_SPEED;

            if (mCameraUpDownPanningOffset < MIN_HEIGHT_DECREASE_FOR_PANNING) {
                mCameraUpDownPanningOffset = MIN_HEIGHT_DECREASE_FOR_PANNING;
            }
            else {
                bool
                    use_title_safe_area = true;
                SetGameCameraTo_Selected(game_time, use_title_safe_area);
            }
        }

        public eGameCameras GetCurrentGameCamera() {
            return mCurrentGameCamera;
        }

        /// <summary>
        /// Places the camera for the main menu. The position snaps there unless returning from name
        /// entry, when it eases instead. The target snaps to the start point on the first call
        /// after ResetToPressStartScreen and on later calls eases toward the end point, producing a
        /// single pan from start to end.
        /// </summary>
        private void SetGameCameraTo_MainMenu(GameTime game_time, bool with_transition) {
            if (with_transition) {
                // Recorded as the gameplay position too, so later snapping does not pull back
                // toward the name entry spot.
                mViewPosition_SetAndFixedByGameplay = ArcadecraftGame.mEnvironmentManager.CAM_POS__MAIN_MENU;
                mForcePositionalBoundaryChecks = false;
                TransitionToPosition(game_time, ArcadecraftGame.mEnvironmentManager.CAM_POS__MAIN_MENU);
            }
            else {
                mViewPosition = ArcadecraftGame.mEnvironmentManager.CAM_POS__MAIN_MENU;
            }

            if (!mCamTarget_MainMenu_IsPanningDown) {
                mCamTarget_MainMenu_IsPanningDown = true;
                mViewTarget = ArcadecraftGame.mEnvironmentManager.CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_START;
            }
            else {
                mForceViewTargetBoundaryChecks = false;
                TransitionToViewTarget(game_time, ArcadecraftGame.mEnvironmentManager.CAM_TARGET__MAIN_MENU_FIRST_TIME_IN_END);
            }
        }

        /// <summary>
        /// Snaps position and target with no transition, so the tutorial shot appears at once.
        /// </summary>
        private void SetGameCameraTo_BookKeeperTutorial(GameTime game_time) {
            mViewPosition_SetAndFixedByGameplay = ArcadecraftGame.mEnvironmentManager.CAM_POS__BOOKKEEPER_TUTORIAL;

            mViewPosition = ArcadecraftGame.mEnvironmentManager.CAM_POS__BOOKKEEPER_TUTORIAL;

            mViewTarget = ArcadecraftGame.mEnvironmentManager.CAM_TARGET__BOOKKEEPER_TUTORIAL;
        }

        /// <summary>
        /// Eases to the name entry shot; boundary checks are off because these fixed shots may lie
        /// outside the gameplay camera's allowed area.
        /// </summary>
        private void SetGameCameraTo_NameEntry(GameTime game_time) {
            mViewPosition_SetAndFixedByGameplay = ArcadecraftGame.mEnvironmentManager.CAM_POS__NAME_ENTRY;

            mForcePositionalBoundaryChecks = false;
            TransitionToPosition(game_time, ArcadecraftGame.mEnvironmentManager.CAM_POS__NAME_ENTRY);

            mForceViewTargetBoundaryChecks = false;
            TransitionToViewTarget(game_time, ArcadecraftGame.mEnvironmentManager.CAM_TARGET__NAME_ENTRY);
        }

        /// <summary>
        /// Same pattern as name entry for the super gamer's request: unclamped eased move to the
        /// environment's fixed position and target.
        /// </summary>
        private void SetGameCameraTo_SuperGamerRequest(GameTime game_time) {
            mViewPosition_SetAndFixedByGameplay = ArcadecraftGame.mEnvironmentManager.CAM_POS__SUPER_GAMER_REQUEST;

            mForcePositionalBoundaryChecks = false;
            TransitionToPosition(game_time, ArcadecraftGame.mEnvironmentManager.CAM_POS__SUPER_GAMER_REQUEST);

            mForceViewTargetBoundaryChecks = false;
            TransitionToViewTarget(game_time, ArcadecraftGame.mEnvironmentManager.CAM_TARGET__SUPER_GAMER_REQUEST);
        }

        /// <summary>
        /// Unclamped eased move to the game collector's fixed shot.
        /// </summary>
        private void SetGameCameraTo_GameCollectorRequest(GameTime game_time) {
            mViewPosition_SetAndFixedByGameplay = ArcadecraftGame.mEnvironmentManager.CAM_POS__GAME_COLLECTOR_REQUEST;

            mForcePositionalBoundaryChecks = false;
            TransitionToPosition(game_time, ArcadecraftGame.mEnvironmentManager.CAM_POS__GAME_COLLECTOR_REQUEST);

            mForceViewTargetBoundaryChecks = false;
            TransitionToViewTarget(game_time, ArcadecraftGame.mEnvironmentManager.CAM_TARGET__GAME_COLLECTOR_REQUEST);
        }

        /// <summary>
        /// Unclamped eased move to the salesman's fixed shot.
        /// </summary>
        private void SetGameCameraTo_SalesmanRequest(GameTime game_time) {
            mViewPosition_SetAndFixedByGameplay = ArcadecraftGame.mEnvironmentManager.CAM_POS__SALESMAN_REQUEST;

            mForcePositionalBoundaryChecks = false;
            TransitionToPosition(game_time, ArcadecraftGame.mEnvironmentManager.CAM_POS__SALESMAN_REQUEST);

            mForceViewTargetBoundaryChecks = false;
            TransitionToViewTarget(game_time, ArcadecraftGame.mEnvironmentManager.CAM_TARGET__SALESMAN_REQUEST);
        }

        private void SetGameCameraTo_HighlightTheStorageRoom(GameTime game_time) {
            mViewPosition_SetAndFixedByGameplay = ArcadecraftGame.mEnvironmentManager.CAM_POS__HIGHLIGHT_THE_STORAGE_ROOM;

            mForcePositionalBoundaryChecks = false;
            TransitionToPosition(game_time, ArcadecraftGame.mEnvironmentManager.CAM_POS__HIGHLIGHT_THE_STORAGE_ROOM);

            mForceViewTargetBoundaryChecks = false;
            // Uses this class's own fixed target, not one from the environment manager.
            TransitionToViewTarget(game_time, CAM_TARGET__HIGHLIGHT_THE_STORAGE_ROOM);
        }

        /// <summary>
        /// Only the target moves: the hot square's width and height, read as integers, become the
        /// target's X and Z at height 0. The position and gameplay position are left unchanged.
        /// </summary>
        private void SetGameCameraTo_HighlightTheHotSquare(GameTime game_time) {
            Vector3
                view_target = Vector3.Zero;

            int
                hot_square_width = 0;
            int
                hot_square_height = 0;
            ArcadecraftGame.GetHotSquareWidthAndHeight(ref hot_square_width, ref hot_square_height);

            view_target.X = hot_square_width;
            view_target.Y = 0.0f;
            view_target.Z = hot_square_height;


            mForceViewTargetBoundaryChecks = false;
            TransitionToViewTarget(game_time, view_target);
        }

        private void SetGameCameraTo_DebugCamera(GameTime game_time) {
            Vector3
                pos = Vector3.Zero;
            Vector3
                target = Vector3.Zero;
            // The game fills pos and target with the selected debug camera's values through the
            // ref parameters.
            ArcadecraftGame.GetCurrentDebugCamera(ref pos, ref target);

            mViewPosition_SetAndFixedByGameplay = pos;

            mForcePositionalBoundaryChecks = false;
            TransitionToPosition(game_time, pos);

            mForceViewTargetBoundaryChecks = false;
            TransitionToViewTarget(game_time, target);
        }

        /// <summary>
        /// Moves to the selected wall camera. The target eases to the grid selector with boundary
        /// checks on. When pan_up_down_only is false, the walls, ceiling, exterior, vent duct,
        /// scaffold and front glass are updated so the walls between camera and room are hidden.
        /// The position is the wall preset raised by the pan offset, eased there with clamping.
        /// </summary>
        public void SetGameCameraTo_Selected(GameTime game_time, bool pan_up_down_only) {
            mForceViewTargetBoundaryChecks = true;
            TransitionToViewTarget(game_time, ArcadecraftGame.GetGridSelectorsTranslation());

            if (!pan_up_down_only) {
                ArcadecraftGame.mEnvironmentManager.ShowAllWalls();
                ArcadecraftGame.mEnvironmentManager.HideTheCeiling();
                ArcadecraftGame.mEnvironmentManager.HideTheBuildingExterior();
                ArcadecraftGame.mEnvironmentManager.HideTheVentDuct();
                ArcadecraftGame.mEnvironmentManager.HideTheScaffold();
                ArcadecraftGame.mEnvironmentManager.HideTheFrontGlass();
            }

            // Stays zero for any value outside the five wall cameras.
            Vector3
                pos = Vector3.Zero;
            if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__FRONT_WALL) {
                pos = ArcadecraftGame.mEnvironmentManager.CAM_POS__FRONT_WALL;
                if (!pan_up_down_only) {
                    ArcadecraftGame.mEnvironmentManager.HideTheFrontWall();
                }
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__BETWEEN_FRONT_AND_RIGHT_WALL) {
                pos = ArcadecraftGame.mEnvironmentManager.CAM_POS__BETWEEN_FRONT_AND_RIGHT_WALL;
                if (!pan_up_down_only) {
                    ArcadecraftGame.mEnvironmentManager.HideTheFrontWall();
                    ArcadecraftGame.mEnvironmentManager.HideTheRightWall();
                }
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__RIGHT_WALL) {
                pos = ArcadecraftGame.mEnvironmentManager.CAM_POS__RIGHT_WALL;
                if (!pan_up_down_only) {
                    ArcadecraftGame.mEnvironmentManager.HideTheRightWall();
                }
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__LEFT_WALL) {
                pos = ArcadecraftGame.mEnvironmentManager.CAM_POS__LEFT_WALL;
                if (!pan_up_down_only) {
                    ArcadecraftGame.mEnvironmentManager.HideTheLeftWall();
                }
            }
            else if (mCurrentGameCamera == eGameCameras.GAME_CAMERA__BETWEEN_LEFT_AND_FRONT_WALL) {
                pos = ArcadecraftGame.mEnvironmentManager.CAM_POS__BETWEEN_LEFT_AND_FRONT_WALL;
                if (!pan_up_down_only) {
                    ArcadecraftGame.mEnvironmentManager.HideTheLeftWall();
                    ArcadecraftGame.mEnvironmentManager.HideTheFrontWall();
                }
            }

            // The pan offset only ever changes height.
            pos.Y += mCameraUpDownPanningOffset;

            // Stored so gameplay snapping in UpdateWorldPositions keeps steering to this spot,
            // plus the grid offset, on later frames.
            mViewPosition_SetAndFixedByGameplay = pos;

            bool
                use_title_safe_area = false; // Already accounted for it in the camera position, so don't do it again here
            // Refreshes the game's stored grid offset from the current grid without the title-safe
            // adjustment, since the camera position already accounts for it.
            ArcadecraftGame.SetGridOffsetFromCenterOfRoomPosition(ArcadecraftGame.GetGridOffsetFromCenterOfRoomPosition(use_title_safe_area));
            // Set just before the call because TransitionToPosition reads it; the target clamp
            // flag was set at the top.
            mForcePositionalBoundaryChecks = true;
            TransitionToPosition(game_time, pos);
        }

        /// <summary>
        /// Finishes both transitions at once by jumping to their goals, so no easing from an
        /// earlier mode carries into a snapped camera.
        /// </summary>
        public void StopPositionAndViewTransitions() {
            if (mIsTransitioningToPosition) {
                mViewPosition = mTransitionToPosition;
                mIsTransitioningToPosition = false;
            }

            if (mIsTransitioningToView) {
                mViewTarget = mTransitionToView;
                mIsTransitioningToView = false;
            }
        }

        /// <summary>
        /// Lets the next main menu visit start its target pan again from the first-time start
        /// point.
        /// </summary>
        public void ResetToPressStartScreen() {
            mCamTarget_MainMenu_IsPanningDown = false;
        }

        /// <summary>
        /// Must be called after the game has toggled its machine info flag, because the flag's new
        /// value chooses the direction. Turning on saves the current camera and moves to a close-up
        /// of the machine; turning off restores the saved camera and then re-selects the wall
        /// camera.
        /// </summary>
        public void ToggleMachineInfo(GameTime game_time, int machine_index) {
            if (ArcadecraftGame.IsMachineInfoEnabled()) {
                // Saved before the close-up overwrites them, so turning machine info off can
                // return here.
                mCameraPositionBeforeMachineInfo = mViewPosition;
                mCameraTargetBeforeMachineInfo = mViewTarget;

                // Eases the field of view to 40 for the close-up.
                SetCameraFOVToReach(40.0f, 5.0f);

                SetCamerasPositionAndTargetToThisMachine(machine_index);
            }
            else {
                // When the machine info is turned off, move back to where the camera was before the machine info was enabled
                ArcadecraftGame.SetCameraPosition(mCameraPositionBeforeMachineInfo);
                // Restores the saved target directly; the following SetGameCameraTo_Selected then
                // starts transitions toward the wall camera and grid selector from these restored
                // values.
                SetCameraViewTarget(mCameraTargetBeforeMachineInfo);

                // Eases the field of view to 41, the value used during normal play.
                SetCameraFOVToReach(41.0f, 5.0f);

                bool
                    use_title_safe_area = false;
                SetGameCameraTo_Selected(game_time, use_title_safe_area);

                // And make sure the avatars aren't still showing their speech bubbles
                ArcadeMachineEntity
                    arcade_machine = ArcadecraftGame.GetArcadeMachine_FromArcadeRoomIndex(machine_index);
                // Machines outside the arcade room have no entity here, so no avatar bubbles are
                // cleared for them.
                if (arcade_machine == null) {
                    // This is the machine not even in the arcade room, it's in the super gamer's room or the warehouse
                    return;
                }

                int
                    avatar_index_player_1 = arcade_machine.GetAvatarIndex_Player1();
                // -1 means no avatar is on that player slot.
                if (avatar_index_player_1 != -1) {
                    // Also, make sure the avatar isn't still pushing the controllers buttons
                    ArcadecraftGame.ClearAvatarsWordBubble(avatar_index_player_1);
                }

                int
                    avatar_index_player_2 = arcade_machine.GetAvatarIndex_Player2();
                if (avatar_index_player_2 != -1) {
                    // Also, make sure the avatar isn't still pushing the controllers buttons
                    ArcadecraftGame.ClearAvatarsWordBubble(avatar_index_player_2);
                }
            }
        }

        /// <summary>
        /// Builds the machine-info close-up: in the storage room a fixed shot, otherwise a spot in
        /// front of and to the left of the machine, mirrored back inside the room if it falls
        /// outside it, looking at the machine.
        /// </summary>
        private void SetCamerasPositionAndTargetToThisMachine(int machine_index) {
            // Ends running transitions first so UpdateTransitionToPosition cannot drag the camera
            // away from the close-up set below.
            StopPositionAndViewTransitions();

            SceneObject
                machine_model = ArcadecraftGame.GetMachinesSceneObject_ON_Model(machine_index);

            // Without a model there is nothing to aim at, so the camera stays where the stopped
            // transitions left it.
            if (machine_model == null) {
                return;
            }

            // Taken from the first mesh's transform, so that mesh's orientation defines the
            // machine's left.
            Vector3
                machine_left = machine_model.RenderableMeshes[0].MeshToObject.Left;

        // Show all walls
            ArcadecraftGame.mEnvironmentManager.ShowAllWalls();

        // Position the camera above the machine but away from it towards the ceiling
            bool
                is_machine_in_storage_room = ArcadecraftGame.IsMachineInStorageRoom(machine_index);
            bool
                position_correction__occurred = false;

            Vector3
                machines_translation = ArcadecraftGame.GetMachinesTranslation(machine_index);

            Vector3
                target_position = Vector3.Zero;
            // The storage room uses fixed constants instead of the geometry-based placement.
            if (is_machine_in_storage_room) {
                target_position = MACHINE_INFO__CAMERA_POSITION_FOR_THE_STORAGE_ROOM;
            }
            else { // In the arcade room
                Vector3
                    machines_forward = machine_model.RenderableMeshes[0].MeshToObject.Backward;
                // Offset along the first mesh's Backward vector, scaled by 3000, then 2 units
                // along its left; the height is then set to 2.4 whatever the machine's height.
                target_position = machines_translation + MACHINE_INFO__IN_FRONT_OF_MACHINE_DISTANCE_FOR_POS * machines_forward;

                target_position += MACHINE_INFO__TO_THE_LEFT_DISTANCE_FOR_POS * machine_left;
                target_position.Y = MACHINE_INFO__HEIGHT_OFFSET_FOR_POS;

            // Check if our new position is outside the walls
                float
                    grid_unit_size_width_div_100 = ArcadecraftGame.GetGridUnitSize_WIDTH() / 100.0f,
                    max_grid_unit_size_width_mul_unit_size_div_100 = (ArcadecraftGame.GetMaxNumGridUnits_WIDTH() * ArcadecraftGame.GetGridUnitSize_WIDTH() - 1) / 100.0f,
                    grid_unit_size_height_div_100 = ArcadecraftGame.GetGridUnitSize_HEIGHT() / 100.0f,
                    max_grid_unit_size_height_mul_unit_size_div_100 = (ArcadecraftGame.GetMaxNumGridUnits_HEIGHT() * ArcadecraftGame.GetGridUnitSize_HEIGHT() - 1) / 100.0f;
                // Room limits on each axis run from one grid unit divided by 100 to (maximum grid
                // units times unit size minus 1) divided by 100. A position past a limit is
                // mirrored back inside by the overshoot. Example: unit width 100 gives a left
                // limit of 1.0, so X = 0.4 becomes 1.0 + 0.6 = 1.6.
                if (target_position.X < grid_unit_size_width_div_100) // Too far to the left?
                {
                    position_correction__occurred = true;
                    target_position.X = grid_unit_size_width_div_100 + Math.Abs(grid_unit_size_width_div_100 - target_position.X);
                }
                if (target_position.Z < grid_unit_size_height_div_100) // Too far to the front?
                {
                    position_correction__occurred = true;
                    // The front correction adds one more unit beyond the mirrored overshoot,
                    // pushing the camera further into the room.
                    target_position.Z = grid_unit_size_height_div_100 + Math.Abs(grid_unit_size_height_div_100 - target_position.Z) + 1.0f;
                }
                if (target_position.X > max_grid_unit_size_width_mul_unit_size_div_100) // Too far to the right?
                {
                    position_correction__occurred = true;
                    // Example: 10 units of width 100 give a right limit of (1000 - 1) / 100 =
                    // 9.99, so X = 10.5 becomes 9.99 - 0.51 = 9.48.
                    target_position.X = max_grid_unit_size_width_mul_unit_size_div_100 - (target_position.X - max_grid_unit_size_width_mul_unit_size_div_100);
                }
                if (target_position.Z > max_grid_unit_size_height_mul_unit_size_div_100) // Too far to the back?
                {
                    position_correction__occurred = true;
                    target_position.Z = max_grid_unit_size_height_mul_unit_size_div_100 - (target_position.Z - max_grid_unit_size_height_mul_unit_size_div_100);
                }
            }

            // The camera is placed through the game object rather than by writing mViewPosition
            // here.
            ArcadecraftGame.SetCameraPosition(target_position);

        // Set the target as the machine itself
            Vector3
                target_view = Vector3.Zero;

            if (is_machine_in_storage_room) {
                target_view = MACHINE_INFO__CAMERA_TARGET_FOR_THE_STORAGE_ROOM;
            }
            else {
                // After a correction the camera is on the mirrored side, so it aims at the
                // machine's own position rather than at a point offset to its left.
                if (position_correction__occurred) {
                    target_view = machines_translation;
                }
                else { // In the arcade room
                    // Offset half a unit along the machine's left, as the existing comment notes.
                    target_view = machines_translation + 0.5f * machine_left; // The joystick position for this particular machine
                }

                // Target height is fixed at 1.2, just under the camera's 2.4, so the shot looks
                // slightly down.
                target_view.Y = MACHINE_INFO__HEIGHT_OFFSET_FOR_TARGET;
            }
            SetCameraViewTarget(target_view);
        }

        // These are here for ease of extending the functionality of starting a game
        public void Game_StartNew(GameTime game_time) {
            // Starting a new game and resuming share one camera setup.
            Game_StartNewOrResume(game_time);
        }

        public void Game_Resume(GameTime game_time) {
            Game_StartNewOrResume(game_time);
        }

        public void Game_StartNewOrResume(GameTime game_time) {
            // The current FOV is set straight to 41 and the goal matches, so play starts with no
            // FOV easing.
            mCameraFOV = 41;
            SetCameraFOVToReach(41.0f, 5.0f);

            bool
                use_title_safe_area = false;
            SetGameCameraTo_Selected(game_time, use_title_safe_area);
        }

        public void Game_End(GameTime game_time) {
            // Returns the camera to its main menu start-up pose.
            Reset();
        }
#endregion


#region MEMBER_VARIABLES
    // PUBLIC MEMBER VARIABLES
        public Vector3
            mViewPosition,
            mViewTarget;
        /// <summary>
        /// Yaw, pitch and roll in radians, in the X, Y and Z components; the starting values are
        /// used until stick input changes them.
        /// </summary>
        public Vector3
            mViewRotation = new Vector3(-3.143f, 0.71773f, 0.000f);

        /// <summary>
        /// Identity until the first UpdateMatrices call.
        /// </summary>
        public Matrix
            mCameraMatrix = Matrix.Identity;

        /// <summary>
        /// Shake state shared by DoCameraShake, UpdateCameraShake and UpdateMatrices.
        /// </summary>
        public tCameraShakeInfo
            mCameraShakeInfo;

        /// <summary>
        /// Current FOV, goal FOV and easing rate passed to GetFrameBasedTimer; the current FOV is 0
        /// until Reset sets it to 35.
        /// </summary>
        private float
            mCameraFOV = 0.0f,
            mCameraFOVToReach = 0.0f,
            mCameraFOVSpeed = 5.0f;

        /// <summary>
        /// Free-camera movement speed in world units per second at full input, before the
        /// right-trigger slowdown.
        /// </summary>
        private const float
            mFreeCamMoveScale = 10.0f;

        private float
            mCenterOfWorld_RotX = 9.43f,
            mCenterOfWorld_RotY = 0.71773f,
            mCenterOfWorld_RotZ = 0.000f;

        /// <summary>
        /// FOV change per frame while a D-pad direction is held in free-camera mode.
        /// </summary>
        private float
            FOV_CHANGE_AMOUNT = 0.1f;

        /// <summary>
        /// True when name entry chose the camera this frame, or the main menu is still easing back
        /// from it; see Update.
        /// </summary>
        private bool
            mLastCamStateWas_NAME_ENTRY = false;
        /// <summary>
        /// Read by the transition starters to decide whether to clamp goals; each SetGameCameraTo_
        /// method sets them right before starting its transitions.
        /// </summary>
        private bool
            mForcePositionalBoundaryChecks = false,
            mForceViewTargetBoundaryChecks = false;

        /// <summary>
        /// The done threshold and the rate divisor for position transitions; a larger divisor gives
        /// slower moves.
        /// </summary>
        private const float
            mTRANSITION_POSITION_MIN_DISTANCE_TO_BE_CONSIDERED_DONE = 0.001f,
            mTRANSITION_TO_POSITION_DURATION = 25.0f;
        /// <summary>
        /// Public so code outside this class can tell whether the camera is still moving.
        /// </summary>
        public bool
            mIsTransitioningToPosition = false;
        private Vector3
            mTransitionToPosition = Vector3.Zero,
            mTransitionToPositionAmountOverTime = Vector3.Zero;
        /// <summary>
        /// Updated by each SetGameCameraTo_ method that picks a position, and read by gameplay
        /// snapping every frame.
        /// </summary>
        private Vector3
            mViewPosition_SetAndFixedByGameplay = Vector3.Zero; // The current position as set and fixed by the gameplay


        public bool
            mIsTransitioningToView = false;
        private Vector3
            mTransitionToView = Vector3.Zero,
            mTransitionToViewAmountOverTime = Vector3.Zero;

        /// <summary>
        /// Same threshold and divisor as the position transition, for the view target.
        /// </summary>
        private const float
            mTRANSITION_VIEW_MIN_DISTANCE_TO_BE_CONSIDERED_DONE = 0.001f,
            mTRANSITION_TO_VIEW_DURATION = 25.0f;

    // GAME CAMERAS
        private eGameCameras
            mCurrentGameCamera = eGameCameras.GAME_CAMERA__FRONT_WALL;

    // HIGHLIGHTING THE STORAGE ROOM
        private readonly Vector3
            CAM_TARGET__HIGHLIGHT_THE_STORAGE_ROOM = new Vector3(8.012f, 1.337f, 2.088f);


        /// <summary>
        /// Distances for the arcade room close-up; the POS values place the camera and the height
        /// offset for the target sets the look-at height.
        /// </summary>
        private const float
            MACHINE_INFO__TO_THE_LEFT_DISTANCE_FOR_TARGET = 0.5f,
            MACHINE_INFO__HEIGHT_OFFSET_FOR_TARGET = 1.2f,

            MACHINE_INFO__TO_THE_LEFT_DISTANCE_FOR_POS = 2.0f,
            MACHINE_INFO__HEIGHT_OFFSET_FOR_POS = 2.4f,
            MACHINE_INFO__IN_FRONT_OF_MACHINE_DISTANCE_FOR_POS = 3000.0f;

        /// <summary>
        /// Pan offset limits and step: the camera can rise at most 2 units and drop at most 4 below
        /// the wall preset, 1 unit per call.
        /// </summary>
        private float
            MAX_HEIGHT_INCREASE_FOR_PANNING = 2.0f,
            MIN_HEIGHT_DECREASE_FOR_PANNING = -4.0f,
            PANNING_HEIGHT_SPEED = 1.0f;
        /// <summary>
        /// Added to the wall preset's height in SetGameCameraTo_Selected; Reset sets it to zero.
        /// </summary>
        private float
            mCameraUpDownPanningOffset = 0.0f;

    #region DEBUG_CAMERAS
        /// <summary>
        /// Sized by the game's debug camera count; Initialize zeroes every entry.
        /// </summary>
        public tDebugCameraInfo[] mDebugCameras = new tDebugCameraInfo[ArcadecraftGame.MAX_DEBUG_CAMERAS];
    #endregion

    #region MAIN_MENU_CAMERAS
        /// <summary>
        /// False until the first main menu frame snaps the target to its start point; cleared again
        /// only by ResetToPressStartScreen, not by Reset.
        /// </summary>
        private bool
            mCamTarget_MainMenu_IsPanningDown = false; // Make sure this resets when we're at the press start screen
	#endregion

    #region MACHINE_INFO
        // Remembers where the camera was before the machine information was enabled
        private Vector3
            mCameraPositionBeforeMachineInfo = Vector3.Zero,
            mCameraTargetBeforeMachineInfo = Vector3.Zero;

        /// <summary>
        /// Fixed close-up position and target for machines in the storage room, used instead of the
        /// machine's geometry.
        /// </summary>
        private readonly Vector3
            MACHINE_INFO__CAMERA_POSITION_FOR_THE_STORAGE_ROOM = new Vector3(8.15f, 1.876f, 5.281f),
            MACHINE_INFO__CAMERA_TARGET_FOR_THE_STORAGE_ROOM = new Vector3(8.15f, 1.65f, 4.074f);
        #endregion

#endregion

    /// <summary>
    /// Position and target pair for a debug camera; Init zeroes both.
    /// </summary>
    public struct tDebugCameraInfo
    {
        public Vector3
            mViewPosition,
            mViewTarget;

        /// <summary>
        /// Structs start zeroed anyway, but Initialize calls this on each array element to zero it
        /// explicitly.
        /// </summary>
        public void Init() {
            mViewPosition = Vector3.Zero;
            mViewTarget = Vector3.Zero;
        }
    }

    // The game cameras:
    public enum eGameCameras
    {
        /// <summary>
        /// The numeric order matters: SelectNextGameCamera and SelectPreviousGameCamera step
        /// through these by adding or subtracting 1.
        /// </summary>
        GAME_CAMERA__FRONT_WALL = 0,
        GAME_CAMERA__BETWEEN_FRONT_AND_RIGHT_WALL,
        GAME_CAMERA__RIGHT_WALL,
        GAME_CAMERA__LEFT_WALL,
        GAME_CAMERA__BETWEEN_LEFT_AND_FRONT_WALL,

        /// <summary>
        /// Sentinel equal to the number of cameras; SelectNextGameCamera wraps to FRONT_WALL when
        /// it reaches it.
        /// </summary>
        count
    }
    
    }
}
