/*
 * Lets the player spell a name of up to ten characters in a row of 3D letter slots, then stores it
 * on the game object as the arcade name. Each slot is a SceneObject from one of two ten-entry
 * arrays on the game, outside and inside. A slot shows a letter by taking one mesh of the letter
 * model, with A at index 0 up to Z at index 25. Enable resets the state, shows the selector at
 * slot 0 and puts the default letter there, and ProcessInput is then called each frame until it
 * returns false, which happens once NameEntryDone sets the completion flag. The typed text, the
 * cursor slot and the letter under edit are shared by nearly every method, and slot positioning
 * always reads the cursor slot, so callers set the cursor before they redraw a slot.
 */
#region Using Statements
using System;
using System.Collections.Generic;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Content;

using DPSF;
using DPSF.ParticleSystems;

using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

#endregion

namespace Arcadecraft
{
    /// <summary>
    /// Holds the typed text and the cursor, and drives the letter-slot scene objects and the
    /// selector that the game object owns.
    /// </summary>
    public class NameEntryDialog : ObjectEntity
    {
        /// <summary>
        /// Used in two ways: as a letter index (character code minus 65) and, cast to Keys, as the
        /// space key. A lowercase 'a' (97 - 65 = 32) therefore hides a slot just as a space does.
        /// </summary>
        private const int SLOT_CHARACTER_SPACE_KEY = 32;
        /// <summary>
        /// Index that SetSlotToLetter gives to an empty or single-space string; such a slot is
        /// hidden instead of being given a mesh.
        /// </summary>
        private const int EMPTY_SLOT_CHARACTER = -1;
        private const string DEFAULT_LETTER = "A";

        #region Functions - Initialization

        /// <summary>
        /// The game and the scene are stored before LoadContent runs, because LoadContent and Reset
        /// both read ArcadecraftGame.
        /// </summary>
        public override void Initialize(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, String path, Matrix worldmatrix)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mSceneInterface = sceneinterface;
            LoadContent(this.ArcadecraftGame, sceneinterface, worldmatrix);

            // Reset also clears the arcade name stored on the game, so every initialization starts
            // from an empty name.
            Reset();
        }

        /// <summary>
        /// Puts the dialog back into its disabled, empty state with the cursor at slot 0 and every
        /// timer at zero, hides all letters and ends by flushing the game's keyboard and controller
        /// input.
        /// </summary>
        public void Reset()
        {
            mNameEntryDialogEnabled = false;
            mTextEntryComplete = false;

            mLastKeyPressed = "";
            // Keyboard snapshot that the typing loop in ProcessInput compares against, so only
            // keys that change after this point count.
            mLastKeyState = Keyboard.GetState();

            mTextEntered = "";
            // The stored name is cleared together with the typed text, so the two stay in step.
            this.ArcadecraftGame.SetArcadeName(mTextEntered);

            SetDefaultObjectVisibilityOptions();

            mCurrentSlotBeingEdited = 0;
            mCurrentLetterBeingEdited = "";

            mProcessInputTimer = TimeSpan.Zero;

            mLetterCyclingAutoRepeatTimer_Initial = TimeSpan.Zero;
            mLetterCyclingAutoRepeatTimer_Secondary = TimeSpan.Zero;

            this.ArcadecraftGame.FlushKeyboardAndController();
        }

        /// <summary>
        /// Ignores its arguments. It loads the shared models if needed, takes them over and then
        /// hides everything.
        /// </summary>
        public override void LoadContent(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, Matrix worldmatrix)
        {
            LoadTexturesBasedOnResolution();
            // Must run before SetDefaultObjectVisibilityOptions, which dereferences the selector
            // and every slot entry of both arrays.
            ReloadAfterEnviornmentChange();
            SetDefaultObjectVisibilityOptions();
        }

        /// <summary>
        /// Has an empty body; VideoResolutionChanged and LoadContent both route through it.
        /// </summary>
        public void LoadTexturesBasedOnResolution()
        {
        }

        public void VideoResolutionChanged()
        {
            LoadTexturesBasedOnResolution();
        }

        /// <summary>
        /// Drops the references to all ten slots of both arrays and to the selector. Until the
        /// models are reloaded, the show and hide helpers would dereference null.
        /// </summary>
        public override void UnloadContent()
        {
            int index = 0;
            for (index = 0; (index < 10); index++)
            {
                this.ArcadecraftGame.mLetterSlots_Outside[index] = null;
                this.ArcadecraftGame.mLetterSlots_Inside[index] = null;
            }
            this.ArcadecraftGame.mLetterSelecter = null;
        }

        /// <summary>
        /// Drops this object's SceneObject, the selector and every slot. A null selector is what
        /// makes ReloadAfterEnviornmentChange load the models again.
        /// </summary>
        public void ResetBeforeEnviornmentChange()
        {
            SceneObject =   null;
            this.ArcadecraftGame.mLetterSelecter =   null;
            for (int index = 0; (index < 10); index++)
            {
                this.ArcadecraftGame.mLetterSlots_Outside[index] = null;
                this.ArcadecraftGame.mLetterSlots_Inside[index] = null;
            }
        }
        
        public void ReloadAfterEnviornmentChange()
        {
            // A null selector is the sign that the name-entry models must be loaded again;
            // UnloadContent and ResetBeforeEnviornmentChange both leave it null.
            if (this.ArcadecraftGame.mLetterSelecter == null)
            {
                this.ArcadecraftGame.LoadNameEntryModels();
            }
            // Model is the source from which SetSlotToLetter picks a mesh by letter index.
            Model = this.ArcadecraftGame.mLetterSlotsModel;
            SceneObject = this.ArcadecraftGame.mLetterSlotSceneObj;
        }

        /// <summary>
        /// Hides this object's own scene object when there is one, then all twenty letter slots and
        /// the selector.
        /// </summary>
        public override void SetDefaultObjectVisibilityOptions()
        {
            if(SceneObject != null)
            {
                SceneObject.Visibility = ObjectVisibility.None;
            }
            for (int index = 0; (index < 10); index++)
            {
                this.ArcadecraftGame.mLetterSlots_Outside[index].Visibility = ObjectVisibility.None;
                this.ArcadecraftGame.mLetterSlots_Inside[index].Visibility = ObjectVisibility.None;
            }
            this.ArcadecraftGame.mLetterSelecter.Visibility = ObjectVisibility.None;
        }

        /// <summary>
        /// Hides only the outside row; the inside row keeps its visibility.
        /// </summary>
        public void HideAllOutsideLetters()
        {
            for (int index = 0; (index < 10); index++)
            {
                this.ArcadecraftGame.mLetterSlots_Outside[index].Visibility = ObjectVisibility.None;
            }
        }
        /// <summary>
        /// Makes the whole outside row visible in all passes, blank slots included.
        /// </summary>
        public void ShowAllOutsideLetters()
        {
            for (int index = 0; (index < 10); index++)
            {
                this.ArcadecraftGame.mLetterSlots_Outside[index].Visibility = ObjectVisibility.DrawAllPasses;
            }
        }
        #endregion

        #region Functions - Update / Draw

        #region Game_Events Interface


        /// <summary>
        /// Outside the gameplay state, the typed text is re-centered and the outside row is redrawn
        /// after hiding, so the name appears centered.
        /// </summary>
        public override void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            if (this.ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME)
            {
                CenterArcadeName();
                ForceLettersToMatchArcadeName(true, ref this.ArcadecraftGame.mLetterSlots_Outside);
            }
        }

        public override void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);
        }

        /// <summary>
        /// Both a new game and a resume hide the outside row first.
        /// </summary>
        public override void Game_StartNewOrResume(GameTime game_time)
        {
            HideAllOutsideLetters();
        }

        /// <summary>
        /// At game end the outside row is redrawn from the centered text.
        /// </summary>
        public override void Game_End(GameTime game_time)
        {
            CenterArcadeName();
            ForceLettersToMatchArcadeName(true, ref this.ArcadecraftGame.mLetterSlots_Outside);
        }
        #endregion	// Game_Events Interface


        /// <summary>
        /// Empty; input is handled by ProcessInput, which the caller drives.
        /// </summary>
        public override void Update(GameTime game_time)
        {
        }

        
        /// <summary>
        /// Puts one letter mesh into a slot. For example, "C" gives 67 - 65 = 2, so Model.Meshes[2]
        /// is attached. A space or an empty string hides the slot and renames it. The method ends
        /// by positioning the slot at mCurrentSlotBeingEdited, not slot_index, so callers keep the
        /// two equal.
        /// </summary>
        private void SetSlotToLetter(bool is_outside_slots, ref SceneObject[] letters_slots, int slot_index, String str, bool add_centering_offset)
        {
            char chararacter_pressed = 'A';
            int str_to_int = 0;
            // Only the first character is used, and any character other than a space maps by its
            // code. Characters outside A to Z therefore give indices outside 0 to 25.
            if (str != "" && str != " ")
            {
                chararacter_pressed = str[0];
                //Subtract by the Unicode Value of 'A' (65) - so, A = 0, B = 1, ..., Z = 25
                str_to_int = (Convert.ToInt16(chararacter_pressed) - 65);
            }
            else
            {
                str_to_int = EMPTY_SLOT_CHARACTER;
            }
            
            if(str_to_int == SLOT_CHARACTER_SPACE_KEY || str_to_int == EMPTY_SLOT_CHARACTER)
            {
                letters_slots[slot_index].Visibility = ObjectVisibility.None;
                letters_slots[slot_index].Name = "Letter_" + str;
            }
            else
            {
                // The slot is taken out of the scene, emptied, given its new mesh and submitted
                // again at the end of this branch.
                mSceneInterface.ObjectManager.Remove(letters_slots[slot_index]);
                letters_slots[slot_index].Visibility = ObjectVisibility.None;
                // Clear the SceneObject of all meshes.
                letters_slots[slot_index].Clear();

                if (Model != null)
                {
                    // Relies on the model's meshes being ordered A to Z, so the letter index picks
                    // the mesh directly.
                    ModelMesh mesh = Model.Meshes[str_to_int];
                    if (mesh != null)
                    {
                        letters_slots[slot_index].AddModelMesh(mesh, null);
                        letters_slots[slot_index].Name = "Letter_" + str;
                    }
                    else
                    {
                    }
                }
                else
                {
                    // Without a model the slot stays empty of meshes, but it is still made visible
                    // and resubmitted below.
                    letters_slots[slot_index].Name = "Letter_?";
                }

                // Add the mesh to the scene and update states as needed.

                if (is_outside_slots)
                {
                    // Outside letters draw in all passes, while inside letters draw only in the
                    // main pass.
                    letters_slots[slot_index].Visibility = ObjectVisibility.DrawAllPasses;
                }
                else
                {
                    letters_slots[slot_index].Visibility = ObjectVisibility.Main;
                }
                letters_slots[slot_index].UpdateType = UpdateType.Automatic;
                mSceneInterface.ObjectManager.Submit(letters_slots[slot_index]);
            }

            UpdateCurrentLetterPosition(is_outside_slots, add_centering_offset);
        }
        /// <summary>
        /// Places the meshes of the slot at mCurrentSlotBeingEdited. It returns early when either
        /// array entry is null or when the target slot is hidden, so a hidden blank slot keeps its
        /// old transform.
        /// </summary>
        private void UpdateCurrentLetterPosition(bool is_outside_slots, bool add_centering_offset)
        {
            if((this.ArcadecraftGame.mLetterSlots_Outside[mCurrentSlotBeingEdited] == null) || (this.ArcadecraftGame.mLetterSlots_Inside[mCurrentSlotBeingEdited] == null))
            {
                return;
            }

            if(is_outside_slots)
            {
                if(this.ArcadecraftGame.mLetterSlots_Outside[mCurrentSlotBeingEdited].Visibility == ObjectVisibility.None)
                {
                    return;
                }
            }
            else
            {
                if(this.ArcadecraftGame.mLetterSlots_Inside[mCurrentSlotBeingEdited].Visibility == ObjectVisibility.None)
                {
                    return;
                }
            }

            Vector3 outside_slot_position = Vector3.Zero, inside_slot_position = Vector3.Zero;
            if(is_outside_slots)
            {
                outside_slot_position = GetCurrentOutsideSlotPosition(add_centering_offset);
            }
            else
            {
                inside_slot_position = this.ArcadecraftGame.GetArcadeNameCharacterPosition_Inside(mCurrentSlotBeingEdited);
                // Inside slots are spaced by offset and then moved by a fixed amount. For example,
                // slot 3 gets base X + 288 + 415, Y + 390 and Z + 210.
                inside_slot_position.X += offset * mCurrentSlotBeingEdited;
                inside_slot_position.X += 415f;
                inside_slot_position.Y += 390f;
                inside_slot_position.Z += 210f;
                if (add_centering_offset)
                {
                    // Half a slot width (48) shifts the whole row so that an odd-length name sits
                    // centered.
                    inside_slot_position.X += (offset / 2.0f);
                }
            }
            for (int index = 0; (index < this.ArcadecraftGame.mLetterSlots_Outside[mCurrentSlotBeingEdited].RenderableMeshes.Count); index++)
            {
                RenderableMesh renderable_mesh;
                if (is_outside_slots == true)
                {
                    renderable_mesh = this.ArcadecraftGame.mLetterSlots_Outside[mCurrentSlotBeingEdited].RenderableMeshes[index];
                    Matrix translate_matrix = Matrix.CreateTranslation(outside_slot_position);
                    // A rotation of about -90 degrees about X tilts each letter mesh; the selector
                    // uses a rotation of 0 instead.
                    Matrix rotate_matrix = Matrix.CreateRotationX(-1.57f);
                    // With XNA's row-vector matrices the mesh is rotated first and then translated
                    // to the slot position.
                    renderable_mesh.MeshToObject = rotate_matrix * translate_matrix;
                }
                else
                {
                    renderable_mesh = this.ArcadecraftGame.mLetterSlots_Inside[mCurrentSlotBeingEdited].RenderableMeshes[index];
                    Matrix translate_matrix = Matrix.CreateTranslation(inside_slot_position);
                    Matrix rotate_matrix = Matrix.CreateRotationX(-1.57f);
                    renderable_mesh.MeshToObject = rotate_matrix * translate_matrix;
                }
            }
            
            if(is_outside_slots)
            {
                // Bounds are recalculated after MeshToObject changes, so the object's bounds
                // follow the new transform.
                this.ArcadecraftGame.mLetterSlots_Outside[mCurrentSlotBeingEdited].CalculateBounds();
            }
            else
            {
                this.ArcadecraftGame.mLetterSlots_Inside[mCurrentSlotBeingEdited].CalculateBounds();
            }
        }
        /// <summary>
        /// Moves the selector meshes onto the outside position of the cursor slot. A rotation of 0
        /// leaves the matrix a plain translation.
        /// </summary>
        private void UpdateLetterSelectorPosition(bool add_centering_offset)
        {
            Vector3 outside_slot_position = GetCurrentOutsideSlotPosition(add_centering_offset);

            for (int index = 0; (index < this.ArcadecraftGame.mLetterSelecter.RenderableMeshes.Count); index++)
            {
                RenderableMesh renderable_mesh;
                renderable_mesh = this.ArcadecraftGame.mLetterSelecter.RenderableMeshes[index];
                Matrix translate_matrix = Matrix.CreateTranslation(outside_slot_position);
                Matrix rotate_matrix = Matrix.CreateRotationX(0.0f);
                renderable_mesh.MeshToObject = rotate_matrix * translate_matrix;
            }
            this.ArcadecraftGame.mLetterSelecter.CalculateBounds();
        }
        /// <summary>
        /// Example: slot 2 with centering gives the base X + 96 * 2 + 48 = base X + 240.
        /// </summary>
        private Vector3 GetCurrentOutsideSlotPosition(bool add_centering_offset)
        {
            Vector3 outside_slot_position;
            outside_slot_position = this.ArcadecraftGame.GetArcadeNameCharacterPosition_Outside(mCurrentSlotBeingEdited);
            outside_slot_position.X += offset * mCurrentSlotBeingEdited;
            if (add_centering_offset)
            {
                outside_slot_position.X += (offset / 2.0f);
            }

            return outside_slot_position;
        }
        #region Stuff from GUIObject

        /// <summary>
        /// Reset comes first and clears the text and the cursor. The 800 ms input block then makes
        /// ProcessInput ignore input briefly, and slot 0 gets the default letter. The enabled flag
        /// is set only at the end.
        /// </summary>
        public override void Enable()
        {
            Reset();
            mProcessInputTimer = TimeSpan.FromMilliseconds(PROCESS_INPUT_TIME_BLOCKAGE);

            UpdateLetterSelectorPosition(false);
            this.ArcadecraftGame.mLetterSelecter.Visibility = ObjectVisibility.DrawAllPasses;
            SetSlotToLetter(true, ref this.ArcadecraftGame.mLetterSlots_Outside, mCurrentSlotBeingEdited, DEFAULT_LETTER, false);
            mCurrentLetterBeingEdited = DEFAULT_LETTER;
            mNameEntryDialogEnabled = true;
        }

        /// <summary>
        /// Hides the selector, flushes input and clears the enabled flag, then asks the game's
        /// scene object manager to optimize. The letters stay as they are.
        /// </summary>
        public override void Disable()
        {
            this.ArcadecraftGame.mLetterSelecter.Visibility = ObjectVisibility.None;
            this.ArcadecraftGame.FlushKeyboardAndController();
            mNameEntryDialogEnabled = false;

            this.ArcadecraftGame.mSceneInterface.ObjectManager.Optimize();
        }

        public Boolean IsEnabled()
        {
            return mNameEntryDialogEnabled;
        }

        /// <summary>
        /// Empty; the letters are 3D objects, so there is no text to draw.
        /// </summary>
        public void DrawText(GraphicsDeviceManager graphics, SpriteBatch sprite_batch)
        {
        }

        #endregion // Stuff from GUIObject

        // cycle to the next 3d "model" for this key slot
        private void CycleToNextLetter(bool cycle_up)
        {
            // Every step plays a sound. A hidden slot starts at A when going up or at Z when going
            // down. Otherwise the character code moves by one, and moving past Z or before A gives
            // a blank, so the cycle runs A to Z, blank, A.
            this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
            if (this.ArcadecraftGame.mLetterSlots_Outside[mCurrentSlotBeingEdited].Visibility == ObjectVisibility.None)
            {
                if (cycle_up == true)
                {
                    SetSlotToLetter(true, ref this.ArcadecraftGame.mLetterSlots_Outside, mCurrentSlotBeingEdited, "A", false);
                    mCurrentLetterBeingEdited = "A";
                }
                else
                {
                    SetSlotToLetter(true, ref this.ArcadecraftGame.mLetterSlots_Outside, mCurrentSlotBeingEdited, "Z", false);
                    mCurrentLetterBeingEdited = "Z";
                }
            }
            else
            {
                // Example: "Z" going up becomes 91, index 26, which is out of range, so the slot
                // is left blank.
                char chararacter_pressed = mCurrentLetterBeingEdited[0];
                int chararacter_pressed_as_integer = Convert.ToInt16(chararacter_pressed);
                if (cycle_up == true)
                {
                    chararacter_pressed_as_integer++;
                }
                else
                {
                    chararacter_pressed_as_integer--;
                }
                //Subtract by the Unicode Value of 'A' (65) - so, A = 0, B = 1, ..., Z = 25
                int str_to_int = (chararacter_pressed_as_integer - 65);
                if ((str_to_int >= 26) || (str_to_int < 0))
                {
                    SetSlotToLetter(true, ref this.ArcadecraftGame.mLetterSlots_Outside, mCurrentSlotBeingEdited, "", false);
                    mCurrentLetterBeingEdited = "";
                }
                else
                {
                    char chararacter_value = (char)chararacter_pressed_as_integer;
                    String str = chararacter_value.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    SetSlotToLetter(true, ref this.ArcadecraftGame.mLetterSlots_Outside, mCurrentSlotBeingEdited, str, false);
                    mCurrentLetterBeingEdited = str;
                }
            }
        }

        /// <summary>
        /// Returns true while the dialog still wants input and false once the name is complete. It
        /// returns true early, touching no state, while the editor is attached, a confirmation
        /// dialog is up or the free camera is active. Order: input block, fade, letter cycling,
        /// then backspace, accept and done, then typed keys.
        /// </summary>
        public Boolean ProcessInput(GameTime game_time)
        {
            if (this.ArcadecraftGame.mSceneInterface.Editor != null && this.ArcadecraftGame.mSceneInterface.Editor.EditorAttached)
            {
                return true;
            }
            if (this.ArcadecraftGame.IsConfirmationDialogEnabled() == true)
            {
                return true;
            }
            if (this.ArcadecraftGame.IsFreeCamActive() == true)
            {
                return true;
            }

            Boolean input_event_triggered = true;

            // Counts down the block set by Enable. At about 16 ms per frame, 800 ms blocks roughly
            // 50 frames.
            mProcessInputTimer -= game_time.ElapsedGameTime;
            if (mProcessInputTimer > TimeSpan.Zero)
            {
                return input_event_triggered;
            }
            else
            {
                mProcessInputTimer = TimeSpan.Zero;
            }
                    

            if (this.ArcadecraftGame.IsFadingToBlack() == true)
            {
                return input_event_triggered;
            }
            bool key_was_pressed = false;
            // Each direction is skipped while the other direction's auto-repeat is running, so
            // holding one direction never cycles both ways in one frame.
            if(mAutoRepeatRequested_DOWN == false)
            {
                key_was_pressed = this.ProcessInput_HandleScrollingUp(game_time);
            }
            if ((key_was_pressed == false) && (mAutoRepeatRequested_UP == false))
            {
                key_was_pressed = this.ProcessInput_HandleScrollingDown(game_time);
            }
            // A cycling step uses up the frame; buttons and typing are not read.
            if (key_was_pressed == true)
            {
                return input_event_triggered;
            }

            if ((this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NameEntryBackspace.mKey)) ||
                (this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NameEntryBackspace.mButton)))
            {
                // Backspace does nothing at slot 0. Otherwise it blanks the current slot, drops
                // the last character only when the text reaches past the cursor, steps back and
                // makes the last remaining character the letter under edit. Example: text "AB"
                // with the cursor at 2 keeps "AB", moves to 1 and edits 'B'.
                if (mCurrentSlotBeingEdited > 0)
                {
                    this.ArcadecraftGame.mcAudioManager.Play3DCue("BackSelection", this.ArcadecraftGame.GetAudioCameraObject());
                    SetSlotToLetter(true, ref this.ArcadecraftGame.mLetterSlots_Outside, mCurrentSlotBeingEdited, "", false);
                    if (mTextEntered.Length > mCurrentSlotBeingEdited)
                    {
                        //Remove current character slot
                        //If you remove a slot, then update if you are adding spaces or not 
                        mTextEntered = mTextEntered.Remove(mTextEntered.Length - 1, 1);
                    }
                    mCurrentSlotBeingEdited--;
                    char chararacter_pressed = mTextEntered[mTextEntered.Length - 1];
                    String str = chararacter_pressed.ToString(System.Globalization.CultureInfo.InvariantCulture);
                    mCurrentLetterBeingEdited = str;
                    UpdateLetterSelectorPosition(false);
                }
            }
            else if(this.ArcadecraftGame.ButtonWasJustPressed(Buttons.A))
            {
                // The controller's A button locks in the shown letter and moves on, just like
                // typing it.
                AcceptCurrentLetter();
            }
            else if ((this.ArcadecraftGame.KeyWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NameEntryDone.mKey)) ||   
                (this.ArcadecraftGame.ButtonWasJustPressed(this.ArcadecraftGame.mFeaturesInterface.mFeaturesInterface_NameEntryDone.mButton)))
            {
                // The shown letter is accepted first so it counts. A name that trims to empty
                // returns the cursor to slot 0 and keeps the dialog open. Otherwise NameEntryDone
                // runs, and the method returns false at its end.
                AcceptCurrentLetter();

                String text = mTextEntered.Trim();
                if (text != "")
                {
                    NameEntryDone();
                }
                else
                {
                    mTextEntered = "";
                    mCurrentSlotBeingEdited = 0;
                    UpdateLetterSelectorPosition(false);
                    return true;
                }

            }

            // Typing is handled only when the keyboard differs from the last snapshot. The loop
            // stops at the first pressed key that was already down in the snapshot.
            KeyboardState keyboard_state = Keyboard.GetState();
            if (keyboard_state != mLastKeyState)
            {
                Keys[] pressed_keys = keyboard_state.GetPressedKeys();
                foreach (Keys key in pressed_keys)
                {
                    if (mLastKeyState.IsKeyDown(key))
                    {
                        break;
                    }
                    // Handle SPACE key
                    if (key == (Keys)SLOT_CHARACTER_SPACE_KEY)
                    {
                        mCurrentLetterBeingEdited = "";
                        AcceptCurrentLetter();
                        if (mTextEntered.Length < 10)
                        {
                            mCurrentSlotBeingEdited--;
                        }
                        SetSlotToLetter(true, ref this.ArcadecraftGame.mLetterSlots_Outside, mCurrentSlotBeingEdited, "", false);
                        if (mTextEntered.Length < 10)
                        {
                            mCurrentSlotBeingEdited++;
                        }
                        break;
                    }
                    // In XNA the letter keys run from A to Z in the Keys enum, and their names are
                    // "A" to "Z", so the key name becomes the letter shown and accepted.
                    if ((((int)key >= (int)Keys.A) && ((int)key <= (int)Keys.Z)) && (mTextEntered.Length < 11))
                    {
                        mLastKeyPressed = key.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        mCurrentLetterBeingEdited = mLastKeyPressed;
                        SetSlotToLetter(true, ref this.ArcadecraftGame.mLetterSlots_Outside, mCurrentSlotBeingEdited, mCurrentLetterBeingEdited, false);
                        AcceptCurrentLetter();

                        break;
                    }
                }
                // The snapshot is updated only after a change, and the next frame compares against
                // it.
                mLastKeyState = keyboard_state;
            }
            // Stays true until NameEntryDone marks the entry complete.
            input_event_triggered = (mTextEntryComplete == false);
            return input_event_triggered;
        }
        /// <summary>
        /// A press gives one step. While the key is held, the initial timer grows until it passes
        /// 400 ms, which turns on auto-repeat, and after that a step follows each time the
        /// secondary timer passes 100 ms. At 16 ms frames that is a first repeat after 26 frames,
        /// then one every 7 frames. Unlike the down handler, a press here does not skip the
        /// auto-repeat bookkeeping.
        /// </summary>
        private Boolean ProcessInput_HandleScrollingUp(GameTime game_time)
        {
            bool key_was_pressed = false;
            if (this.ArcadecraftGame.IsUsersInputRequest_UP() == true)
            {
                key_was_pressed = true;
            }
            if (this.ArcadecraftGame.IsUsersInputRequest_AutoRepeat_UP() == true)
            {
                if (mAutoRepeatRequested_UP == true)
                {
                    mLetterCyclingAutoRepeatTimer_Secondary += game_time.ElapsedGameTime;
                    if (mLetterCyclingAutoRepeatTimer_Secondary > TimeSpan.FromMilliseconds(LETTER_CYCLING_AUTO_REPEAT_TIMER_SECONDARY))
                    {
                        key_was_pressed = true;
                        mLetterCyclingAutoRepeatTimer_Secondary = TimeSpan.Zero;
                    }
                }
                else
                {
                    mLetterCyclingAutoRepeatTimer_Initial += game_time.ElapsedGameTime;
                    if (mLetterCyclingAutoRepeatTimer_Initial > TimeSpan.FromMilliseconds(LETTER_CYCLING_AUTO_REPEAT_TIMER_INITIAL))
                    {
                        mAutoRepeatRequested_UP = true;
                        mLetterCyclingAutoRepeatTimer_Initial = TimeSpan.Zero;
                        mLetterCyclingAutoRepeatTimer_Secondary = TimeSpan.Zero;
                    }
                }
            }
            else
            {
                // Letting go of up ends auto-repeat, so the next hold waits the full initial delay
                // again.
                mAutoRepeatRequested_UP = false;
            }

            if (key_was_pressed == true)
            {
                Boolean scroll_up = true;
                CycleToNextLetter(scroll_up);
                // Every step restarts the initial delay; both directions share these timers.
                mLetterCyclingAutoRepeatTimer_Initial = TimeSpan.Zero;
            }
            return key_was_pressed;
        }
        /// <summary>
        /// Mirrors the up handler, except that a direct press skips the auto-repeat bookkeeping for
        /// that frame.
        /// </summary>
        private Boolean ProcessInput_HandleScrollingDown(GameTime game_time)
        {
            bool key_was_pressed = false;
            if (this.ArcadecraftGame.IsUsersInputRequest_DOWN() == true)
            {
                key_was_pressed = true;
            }
            else if (this.ArcadecraftGame.IsUsersInputRequest_AutoRepeat_DOWN() == true)
            {
                if (mAutoRepeatRequested_DOWN == true)
                {
                    mLetterCyclingAutoRepeatTimer_Secondary += game_time.ElapsedGameTime;
                    if (mLetterCyclingAutoRepeatTimer_Secondary > TimeSpan.FromMilliseconds(LETTER_CYCLING_AUTO_REPEAT_TIMER_SECONDARY))
                    {
                        key_was_pressed = true;
                        mLetterCyclingAutoRepeatTimer_Secondary = TimeSpan.Zero;
                    }
                }
                else
                {
                    mLetterCyclingAutoRepeatTimer_Initial += game_time.ElapsedGameTime;
                    if (mLetterCyclingAutoRepeatTimer_Initial > TimeSpan.FromMilliseconds(LETTER_CYCLING_AUTO_REPEAT_TIMER_INITIAL))
                    {
                        mAutoRepeatRequested_DOWN = true;
                        mLetterCyclingAutoRepeatTimer_Initial = TimeSpan.Zero;
                        mLetterCyclingAutoRepeatTimer_Secondary = TimeSpan.Zero;
                    }
                }
            }
            else
            {
                mAutoRepeatRequested_DOWN = false;
            }

            if (key_was_pressed == true)
            {
                Boolean scroll_up = false;
                CycleToNextLetter(scroll_up);
                mLetterCyclingAutoRepeatTimer_Initial = TimeSpan.Zero;
            }
            return key_was_pressed;
        }
        /// <summary>
        /// Has no effect once the cursor reaches 10. When the text already has a character at the
        /// cursor (length equals cursor + 1), that character is replaced; for example, cursor 2
        /// with "ABC" becomes "AB" plus the new letter. A blank letter is stored as a space.
        /// </summary>
        private void AcceptCurrentLetter()
        {
            if (mCurrentSlotBeingEdited < 10)
            {
                if ((mCurrentSlotBeingEdited + 1) == mTextEntered.Length)
                {
                    //Remove current character slot
                    //If you remove a slot, then update if you are adding spaces or not 
                    mTextEntered = mTextEntered.Remove(mTextEntered.Length - 1, 1);
                }
                if (mCurrentLetterBeingEdited == "")
                {
                    AppendKey(" ");
                }
                else
                {
                    AppendKey(mCurrentLetterBeingEdited);
                }
            }
        }
        /// <summary>
        /// Accepts only A to Z or a space; anything else is silently dropped. Below ten characters
        /// it moves the cursor on and clears the letter under edit. At ten it leaves the cursor at
        /// 9 and keeps the key as the letter under edit.
        /// </summary>
        private void AppendKey(String key)
        {
            char chararacter_pressed = key[0];
            int char_value = (Convert.ToInt16(chararacter_pressed) - 65);
            if ((char_value >= 0 && char_value < 26) || (chararacter_pressed == ' '))
            {                
                this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionNavigation", this.ArcadecraftGame.GetAudioCameraObject());
                mTextEntered += key;
                if(mTextEntered.Length < 10)
                {
                    mCurrentSlotBeingEdited += 1;
                    mCurrentLetterBeingEdited = "";
                    UpdateLetterSelectorPosition(false);
                }
                else
                {
                    //We are at the end of the name - make sure that the selected letter icon is our current letter
                    mCurrentLetterBeingEdited = key;
                }
            }
        }
        
        /// <summary>
        /// Trims the text, then adds (10 - length) / 2 leading spaces when at least two are needed.
        /// For example, "BOB" needs 7, so it gets 3 spaces and becomes "   BOB". Names of nine or
        /// ten characters are left unpadded. The return value reports whether padding was added.
        /// </summary>
        private bool CenterArcadeName()
        {
            bool performed_offsetting = false;
            mTextEntered = mTextEntered.Trim();
            int text_length = mTextEntered.Length;
            int num_characters_needed_to_center = 10 - text_length;  
            if(num_characters_needed_to_center > 1)
            {
                int slots_needed_on_left = num_characters_needed_to_center/2;
                for(int index = 0; index < slots_needed_on_left; index++)
                {
                    mTextEntered = mTextEntered.Insert(0, " ");
                }
                performed_offsetting = true;
            }
            return performed_offsetting;
        }
        /// <summary>
        /// Rebuilds both rows from the name stored on the game, centered.
        /// </summary>
        public void ForceLettersToMatchArcadeName()
        {
            mTextEntered = this.ArcadecraftGame.GetArcadeName();
            CenterArcadeName();
            ForceLettersToMatchArcadeName(true, ref this.ArcadecraftGame.mLetterSlots_Outside);
            ForceLettersToMatchArcadeName(false, ref this.ArcadecraftGame.mLetterSlots_Inside);
        }
        /// <summary>
        /// A trimmed name of odd length adds the half-slot offset. Each index is made the cursor
        /// before its slot is set, because positioning reads the cursor, which leaves the cursor on
        /// the last index. For example, "   BOB" has an odd length, so 'B' goes to slot 3 plus 48.
        /// </summary>
        private void ForceLettersToMatchArcadeName(bool is_outside_slots, ref SceneObject[] letters_slots)
        {
            bool add_centering_offset = false;
            string trimmed = mTextEntered.Trim();
            if ((trimmed.Length % 2) != 0) 
            {
                add_centering_offset = true;
            }

            for (int index = 0; (index < mTextEntered.Length); index++)
            {
                String str = mTextEntered[index].ToString(System.Globalization.CultureInfo.InvariantCulture);
                mCurrentSlotBeingEdited = index;
                SetSlotToLetter(is_outside_slots, ref letters_slots, index, str, add_centering_offset);
            }
        }
        /// <summary>
        /// Hides the selector and centers the text. The outside row is redrawn only when padding
        /// was added, while the inside row is always redrawn.
        /// </summary>
        private void NameEntryDone()
        {
            this.ArcadecraftGame.mLetterSelecter.Visibility = ObjectVisibility.None;
            bool center_offset_was_performed = CenterArcadeName();
            if (center_offset_was_performed == true)
            {
                //Redraw the Outside Slots
                ForceLettersToMatchArcadeName(true, ref this.ArcadecraftGame.mLetterSlots_Outside);
            }
            //Update the Inside slots
            ForceLettersToMatchArcadeName(false, ref this.ArcadecraftGame.mLetterSlots_Inside);

            // The padding only affects slot placement; the stored name is trimmed.
            mTextEntered = mTextEntered.Trim();
            this.ArcadecraftGame.SetArcadeName(mTextEntered);
            this.ArcadecraftGame.mcAudioManager.Play3DCue("OptionSelection", this.ArcadecraftGame.GetAudioCameraObject()); 
            mTextEntryComplete = true;
        }

        /// <summary>
        /// Returns true when the stored name contains any of the listed substrings, or equals the
        /// single exact-match entry. String.Contains compares ordinally and is case-sensitive,
        /// which fits the upper-case letters this dialog produces.
        /// </summary>
        public Boolean IsArcadeNameBad()
        {
            Boolean arcade_name_is_bad = false;
            string text = this.ArcadecraftGame.GetArcadeName();
            if ((text.Contains("FUCK")) || 
                (text.Contains("TITS")) || 
                (text.Contains("DICK")) ||
                (text.Contains("SHIT")) || 
                (text.Contains("FAG")) || 
                (text.Contains("COCK")) || 
                (text.Contains("CACK")) || 
                (text.Contains("NIGGER")) ||
                (text.Contains("WAP ")) || 
                (text.Contains("HOMO")) || 
                (text.Contains("JEW")) || 
                (text.Contains("CHINK")) || 
                (text.Contains("CRACKER")) || 
                (text.Contains("HONKY")) || 
                (text.Contains("HITLER")) || 
                (text.Contains("KKK")) || 
                (text.Contains("K K K")) || 
                (text.Contains("Pedo Bear")) || 
                (text.Contains("PedoBear")) || 
                (text.Contains("NAMBLA")) || 
                (text.Contains("KILL ")) || 
                (text.Contains(" KILL ")) || 
                (text.Contains(" KILL")) || 
                (text.Contains("CUNT")) || 
                (text.Contains("PORN")) || 
                (text.Contains("BITCH")) || 
                (text.Contains("NUDE")) || 
                (text.Contains("SLUT")) || 
                (text.Contains("PUSSY")) || 
                (text.Contains("GAY")) || 
                (text.Contains("NIGGA")) || 
                (text.Contains("NAZI")) || 
                (text.Contains("PENIS")) || 
                (text.Contains("P E N I S")) || 
                (text.Contains("WHORE")) || 
                (text.Contains("BASTARD")) || 
                (text.Contains("C U N T")) || 
                (text.Contains("FUKER")) || 
                (text.Contains("B I T C H")) || 
                (text.Equals("ASS")) ||
                (text.Contains("ASSHOLE")) || 
                (text.Contains("SEX")))
            {
                arcade_name_is_bad = true;
            }
            return arcade_name_is_bad;
        }

        #endregion  // Functions - Update / Draw

        #region Functions - Helper


        /// <summary>
        /// With a writer it writes a tag followed by the name. Otherwise it reads with the reader,
        /// and the name is taken only when the tag matches. Any exception, including a missing
        /// reader, gives false. Reading centers the typed text but does not redraw the slots.
        /// </summary>
        public bool Serialize(System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number)
        {
            bool success = false;
            string data_string = "NAME_ENTRY";
            try
            {
                if (writer != null)
                {
                    writer.Write(data_string);
                    writer.Write(this.ArcadecraftGame.GetArcadeName());
                    success = true;
                }
                else
                {
                    string file_string = reader.ReadString();
                    if (file_string == data_string)
                    {
                        this.ArcadecraftGame.SetArcadeName(reader.ReadString());
                        mTextEntered = this.ArcadecraftGame.GetArcadeName();
                        CenterArcadeName();
                        success = true;
                    }
                }
            }
            catch
            {
                success = false;
            }
            return success;
        }

        #endregion // Functions - Helper

        #region Fields
        /// <summary>
        /// Scene whose object manager SetSlotToLetter removes slots from and submits them to.
        /// </summary>
        private SynapseGaming.LightingSystem.Core.SceneInterface mSceneInterface;
        // Fields - Private
        private String mTextEntered = "";
        private bool mTextEntryComplete = false;
        private bool mNameEntryDialogEnabled = false;
        private String mLastKeyPressed = "";
        /// <summary>
        /// Slot index from 0 to 9 that the cursor is on; the positioning helpers read it too.
        /// </summary>
        private int mCurrentSlotBeingEdited = 0;
        /// <summary>
        /// An empty string means the slot under edit is blank.
        /// </summary>
        private String mCurrentLetterBeingEdited = "";
        private KeyboardState mLastKeyState;


        /// <summary>
        /// Milliseconds that input is ignored after Enable.
        /// </summary>
        private float PROCESS_INPUT_TIME_BLOCKAGE = 800.0f;
        private TimeSpan mProcessInputTimer = TimeSpan.Zero;
        /// <summary>
        /// Set once a held direction has passed the initial delay; each flag blocks the other
        /// direction's handler in ProcessInput.
        /// </summary>
        private Boolean mAutoRepeatRequested_UP = false;
        private Boolean mAutoRepeatRequested_DOWN = false;
        private TimeSpan mLetterCyclingAutoRepeatTimer_Initial = TimeSpan.Zero;
        /// <summary>
        /// Milliseconds a direction must be held before auto-repeat starts.
        /// </summary>
        private float LETTER_CYCLING_AUTO_REPEAT_TIMER_INITIAL = 400.0f;
        private TimeSpan mLetterCyclingAutoRepeatTimer_Secondary = TimeSpan.Zero;
        /// <summary>
        /// Milliseconds between auto-repeat steps.
        /// </summary>
        private float LETTER_CYCLING_AUTO_REPEAT_TIMER_SECONDARY = 100.0f;

        /// <summary>
        /// Distance between neighbouring slots along X; half of it is the centering offset for
        /// odd-length names.
        /// </summary>
        private float offset = 96f;
        #endregion // Fields
    }
}
