/*
 * Watches one arcade machine for three one-off celebrations and plays each of them. The first is a
 * floating dollar amount when the money in the coin box crosses a fixed threshold. The second is a
 * spinning dollar-sign model when net earnings reach the purchase cost. The third is a spinning
 * classic-sign model when the machine's age reaches its default life plus three months. Initialize
 * must run before Update: each frame it checks the trigger for each effect and then advances
 * whichever effect is running, and DrawText draws only the money text. Sign models are taken from
 * the game on trigger and hidden and dropped when their six-second timer runs out. Serialize
 * stores only the latch flags, so effects that already fired do not fire again after a load.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SkinnedModel;
using DPSF;
using DPSF.ParticleSystems;

namespace Arcadecraft
{
   /// <summary>
   /// Holds the milestone state for the single machine entity passed to Initialize.
   /// </summary>
   public class ArcadeMachineMilestones
    {
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        /// <summary>
        /// Set by Initialize and nulled by RemoveArcadeMachine; drawing, the classic check and the
        /// sign updates return early while it is null.
        /// </summary>
        private ArcadeMachineEntity mArcadeMachineEntity = null;

        /// <summary>
        /// Taken from the game in Initialize and used both to measure and to draw the dollar text.
        /// </summary>
        private SpriteFont mFontToUse = null;

        //----------------------------------

        public class MoneyMilestoneInfo
        {
            /// <summary>
            /// Seconds the dollar text stays up before UpdateMoneyMilestones turns it off.
            /// </summary>
            public const int NUM_SECONDS_TO_DISPLAY_TEXT = 3;
            /// <summary>
            /// Lowest alpha the fade is clamped to; the text fades from 255 down toward this 0.
            /// </summary>
            public const float MAX_TRANSPARENCY = 0;
            /// <summary>
            /// Starting alpha of 255, fully opaque, set each time a milestone fires.
            /// </summary>
            public const float MIN_TRANSPARENCY = 255;
            /// <summary>
            /// Step handed to GetFrameBasedTimer and subtracted from the alpha on each update.
            /// </summary>
            public const float TRANSPARENCY_SPEED = 3f;
            /// <summary>
            /// World Y the dollar text starts at before it rises.
            /// </summary>
            public const float TEXT_HEIGHT_OFFSET = 1f;

            /// <summary>
            /// Length of both threshold arrays; every loop over them runs to this count, so it must
            /// match their sizes.
            /// </summary>
            public const int NUM_DOLLAR_MILESTONES = 6;

            /// <summary>
            /// True while the dollar text is counting down and being drawn.
            /// </summary>
            public bool mEnabled;
            public string mDollarAmount_String;
            public TimeSpan mTextDisplayTimer;
            /// <summary>
            /// Alpha as a float so fractional steps accumulate; it is cast to a byte when drawn.
            /// </summary>
            public float mTextTransparency;

            /// <summary>
            /// Absolute world Y that replaces the machine's scaled Y when the text is projected.
            /// </summary>
            public float mTextPosition_Y;
            /// <summary>
            /// Rise per frame-based step, assigned in Init rather than declared const.
            /// </summary>
            public float TEXT_RISING_SPEED;



            public void Init()
            {
                mEnabled = false;

                mDollarAmount_String = "";
                mTextDisplayTimer = TimeSpan.Zero;
                mTextTransparency = MIN_TRANSPARENCY;

                mTextPosition_Y = TEXT_HEIGHT_OFFSET;
                TEXT_RISING_SPEED = 0.015f;

                mDollarMilestones[0] = 50;
            }


            /// <summary>
            /// Ascending dollar thresholds; index i pairs with mDollarMilestonesDisplayed[i].
            /// </summary>
            public float[] mDollarMilestones = { 50, 100, 200, 300, 400, 500 };
            /// <summary>
            /// One flag per threshold, so each fires once until EmptyingCoinBox_End recomputes the
            /// flags or a load replaces them.
            /// </summary>
            public bool[] mDollarMilestonesDisplayed = new bool[NUM_DOLLAR_MILESTONES];
        }

        /// <summary>
        /// Created in Initialize; Update, DrawText and Serialize all assume it is non-null.
        /// </summary>
        private MoneyMilestoneInfo mMoneyMilestone;


        //------------------------------------

        public class MachinesPaidOffInfo
        {
            /// <summary>
            /// Countdown length in seconds; during the last 2 seconds the spin eases to a full
            /// turn.
            /// </summary>
            public const float MAX_SECONDS_FOR_BEING_ACTIVE = 6;
            /// <summary>
            /// Degrees added to the rotation on each update of the paid-off sign.
            /// </summary>
            public const float ROTATION_SPEED = 5;
            public const int MAX_VERTIAL_SPEED = 2;
            /// <summary>
            /// Height added to the machine's Y for standing machines, where the sign is placed
            /// higher than over cocktail machines.
            /// </summary>
            public const float MAX_VERTICAL_HEIGHT_FOR_STANDUPS = 235;
            /// <summary>
            /// Height used only for the two-player cocktail sit-down type.
            /// </summary>
            public const float MAX_VERTICAL_HEIGHT_FOR_SITDOWNS = 140;


            public bool mEnabled;
            /// <summary>
            /// Latch that stops the paid-off check once it has fired; it is saved and loaded by
            /// Serialize.
            /// </summary>
            public bool mMachineAlreadyPaidOff;
            /// <summary>
            /// Model taken from the game's pool; while it is null, the update and disable methods
            /// do nothing.
            /// </summary>
            public SceneObject mDollarSignModel;
            public Vector3 mPosition;
            /// <summary>
            /// Spin in degrees; it is wrapped back once it goes above 360.
            /// </summary>
            public float mCurrentRotation;
            public float mMaxVerticalHeight;
            /// <summary>
            /// Time left before DisableMachinesPaidOffSign hides the model.
            /// </summary>
            public TimeSpan mActiveTimer;


            public void Init()
            {
                mEnabled = false;
                mMachineAlreadyPaidOff = false;
                mDollarSignModel = null;
                mPosition = Vector3.Zero;
                mCurrentRotation = 0.0f;
                mMaxVerticalHeight = 0.0f;
                mActiveTimer = TimeSpan.Zero;
            }
        }

        private MachinesPaidOffInfo mMachinesPaidOffInfo;



        //-------------------------------------
        public class MachinesClassicInfo
        {
            public const float MAX_SECONDS_FOR_BEING_ACTIVE = 6;
            public const float ROTATION_SPEED = 10;
            public const int MAX_VERTIAL_SPEED = 2;
            public const float MAX_VERTICAL_HEIGHT_FOR_STANDUPS = 235;
            public const float MAX_VERTICAL_HEIGHT_FOR_SITDOWNS = 140;


            public bool mEnabled;
            /// <summary>
            /// Latch for the classic check, saved and loaded by Serialize and reported by
            /// IsClassic.
            /// </summary>
            public bool mIsClassic;
            /// <summary>
            /// Model taken from GetNextAvailableClassicSignModel; when it is null, the update skips
            /// the animation.
            /// </summary>
            public SceneObject mClassicSignModel;
            public Vector3 mPosition;
            public float mCurrentRotation;
            public float mMaxVerticalHeight;
            public TimeSpan mActiveTimer;


            public void Init()
            {
                mEnabled = false;
                mIsClassic = false;
                mClassicSignModel = null;
                mPosition = Vector3.Zero;
                mCurrentRotation = 0.0f;
                mMaxVerticalHeight = 0.0f;
                mActiveTimer = TimeSpan.Zero;
            }
        }

        private MachinesClassicInfo mMachinesClassicInfo;

        //-------------------------------------
        //-------------------------------------
        public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeMachineEntity machine)
        {
            this.ArcadecraftGame = arcadecraft_game;
            mArcadeMachineEntity = machine;
            mFontToUse = ArcadecraftGame.mcFont_28; 

            mMoneyMilestone = new MoneyMilestoneInfo();
            mMoneyMilestone.Init();

            mMachinesPaidOffInfo = new MachinesPaidOffInfo();
            mMachinesPaidOffInfo.Init();

            mMachinesClassicInfo = new MachinesClassicInfo();
            mMachinesClassicInfo.Init();

        }

        public void LoadContent()
        {
        }

        /// <summary>
        /// Hides and releases only the paid-off sign model; the classic sign is left as it is.
        /// </summary>
        public void UnloadContent()
        {
            DisableMachinesPaidOffSign();
        }

        /// <summary>
        /// Each trigger check runs before its update, so an effect that fires this frame is
        /// advanced in the same frame.
        /// </summary>
        public void Update(GameTime game_time)
        {
            SeeIfItsTimetoEnableMoneyMilestones();
            UpdateMoneyMilestones(game_time);

            SeeIfItsTimetoEnableMachinesPaidOffSign(game_time);
            UpdateMachinesPaidOffSign(game_time);

            SeeIfItsTimetoEnableMachinesClassicSign(game_time);
            UpdateMachinesClassicSign(game_time);

        }

        public void DrawText(SpriteBatch sprite_batch)
        {
            DrawMoneyMilestones(sprite_batch);
        }

        //-------------------------------------
        //-------------------------------------


        private void SeeIfItsTimetoEnableMoneyMilestones()
        {

            // Current coin box total, compared against every threshold.
            float coinbox_money = mArcadeMachineEntity.GetMoneyInCoinBox();

            // Walks from the highest threshold down and fires each reached threshold that has not
            // been shown. Each call overwrites the text, so the lowest one fired is the one left
            // showing. For example, going from $99 to $320 fires 300, then 200, then 100, flags
            // all three and shows "$100".
            for(int dollar_milestone_i = MoneyMilestoneInfo.NUM_DOLLAR_MILESTONES-1; dollar_milestone_i >= 0; --dollar_milestone_i)
            {
                //Have we made a new milestone?
                if (coinbox_money >= mMoneyMilestone.mDollarMilestones[dollar_milestone_i] &&
                    mMoneyMilestone.mDollarMilestonesDisplayed[dollar_milestone_i] == false)
                {
                    //We have one dollar away, Display this dollar amount
                    EnableMoneyMilestones(mMoneyMilestone.mDollarMilestones[dollar_milestone_i]);
                    mMoneyMilestone.mDollarMilestonesDisplayed[dollar_milestone_i] = true; //mark as displayed

                    //Display one at a time, but make sure one at a time doesnt get missed at higher sim speeds, say we have $99, then $300ish dollars appear at once
                    //$100, $200, & $300
                }
            }
        }

        /// <summary>
        /// Counts the display timer down, then lowers the alpha with a floor of 0 and raises the
        /// text's Y by a frame-based step.
        /// </summary>
        private void UpdateMoneyMilestones(GameTime game_time)
        {
            if (mMoneyMilestone.mEnabled == false)
            {
                return;
            }


            mMoneyMilestone.mTextDisplayTimer -= game_time.ElapsedGameTime;

            // The expiry check comes before the fade, so text that has expired is neither faded
            // nor moved.
            if (mMoneyMilestone.mTextDisplayTimer <= TimeSpan.Zero)
            {
                mMoneyMilestone.mEnabled = false; //disable
                return;
            }

            // For example, alpha 255 minus a step of 3 gives 252. Near the end, a step larger than
            // the remaining alpha is clamped so the value never goes below 0.
            mMoneyMilestone.mTextTransparency -= ArcadecraftGame.GetFrameBasedTimer(game_time, MoneyMilestoneInfo.TRANSPARENCY_SPEED);
            if (mMoneyMilestone.mTextTransparency < MoneyMilestoneInfo.MAX_TRANSPARENCY)
            {
                mMoneyMilestone.mTextTransparency = MoneyMilestoneInfo.MAX_TRANSPARENCY;
            }
            //Remember, the less transparency, the higher up
            mMoneyMilestone.mTextPosition_Y += ArcadecraftGame.GetFrameBasedTimer(game_time, mMoneyMilestone.TEXT_RISING_SPEED);

        }

        /// <summary>
        /// Formats the amount with "$" and the "0,0" pattern, which uses the current culture's
        /// group separator. For example, 500 becomes "$500". Firing restarts the timer, alpha and
        /// height even if other text is already showing.
        /// </summary>
        private void EnableMoneyMilestones(float dollar_amount)
        {
            mMoneyMilestone.mDollarAmount_String = "$" + dollar_amount.ToString("0,0", System.Globalization.CultureInfo.CurrentCulture);
            // Passes the string by ref so the game helper can strip characters in place before it
            // is measured and drawn.
            ArcadecraftGame.RemoveUnsupportedCharsFromString(ref mMoneyMilestone.mDollarAmount_String);
            mMoneyMilestone.mTextDisplayTimer = TimeSpan.FromSeconds(MoneyMilestoneInfo.NUM_SECONDS_TO_DISPLAY_TEXT);
            mMoneyMilestone.mTextTransparency = MoneyMilestoneInfo.MIN_TRANSPARENCY;
            mMoneyMilestone.mTextPosition_Y = MoneyMilestoneInfo.TEXT_HEIGHT_OFFSET;
            mMoneyMilestone.mEnabled = true;
            
        }


        /// <summary>
        /// Projects a world point above the machine to the screen, centres the text on it
        /// horizontally and draws it with a shadow in orange at the current alpha.
        /// </summary>
        private void DrawMoneyMilestones(SpriteBatch sprite_batch)
        {
            if (mArcadeMachineEntity == null)
            {
                return;
            }

            if (mMoneyMilestone.mEnabled == false)
            {
                return;
            }


            // X and Z come from the machine position divided by 100, while Y is replaced with the
            // rising text height.
            Vector3 position = (mArcadeMachineEntity.Position / 100.0f);
            position.Y = mMoneyMilestone.mTextPosition_Y;

            try
            {
                // The world matrix is Identity because the point is already in world space.
                Vector3 screenPos = ArcadecraftGame.GetViewPort().Project(position,
                                                              ArcadecraftGame.msProjectionMatrix, ArcadecraftGame.msViewMatrix,
                                                              Matrix.Identity);
                // A depth outside 0 to 1 lies outside the projection's near and far range, so only
                // this frame's draw is skipped and the text stays enabled.
                if ((screenPos.Z < 0) || (screenPos.Z > 1))
                {
                    return;
                }

                int x = (int)screenPos.X;
                int y = (int)screenPos.Y;

                Vector2 draw_pos = new Vector2(x, y);

                Color draw_color = Color.Orange;
                // Truncates the float alpha to a byte; for example, 127.6 becomes 127.
                draw_color.A = (byte)mMoneyMilestone.mTextTransparency;
                
                //center it
                Vector2 string_size = mFontToUse.MeasureString(mMoneyMilestone.mDollarAmount_String);
                // Subtracts half the measured width so the text is centred on the projected X.
                draw_pos.X -= (string_size.X / 2.0f);
                
                ArcadecraftGame.DrawStringWithShadow(sprite_batch, mFontToUse, mMoneyMilestone.mDollarAmount_String, draw_pos, draw_color);
            }
            catch
            {
                // Any exception while projecting, measuring or drawing turns the text off instead
                // of letting the exception out of the draw call.
                mMoneyMilestone.mEnabled = false;
            }
        }

        /// <summary>
        /// Drops the machine reference and turns off the money text and the paid-off flag; the
        /// classic state is left as it is.
        /// </summary>
        public void RemoveArcadeMachine()
        {
            mArcadeMachineEntity = null;
            mMoneyMilestone.mEnabled = false;
            mMachinesPaidOffInfo.mEnabled = false;
        }


        //---------------------------------------------------
        //---------------------------------------------------
        private void LoadMachinesPaidOffModel()
        {
        }

        /// <summary>
        /// Fires once when the money made minus repair costs reaches the purchase cost; Christmas
        /// tree machines are skipped. For example, 900 made with 150 in repairs against a cost of
        /// 700 gives 750, which is at least 700, so it fires.
        /// </summary>
        private void SeeIfItsTimetoEnableMachinesPaidOffSign(GameTime game_time)
        {
            if (mMachinesPaidOffInfo.mMachineAlreadyPaidOff)
            {
                return; //already enabled this in the past
            }

            if (mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
            {
                return;
            }

            float money_made_so_far = ArcadecraftGame.GetMoneyMadeSoFar(mArcadeMachineEntity.GetMachineIndex());
            float repair_costs_to_date = ArcadecraftGame.GetRepairCostsToDate(mArcadeMachineEntity.GetMachineIndex());

            float cost_of_machine = ArcadecraftGame.GetCostOfPurchase(mArcadeMachineEntity.GetMachineIndex());
            bool paid_off = (money_made_so_far - repair_costs_to_date) >= cost_of_machine;

            if (paid_off)
            {
                // Latched before the model lookup, so the check is never retried even if no model
                // is available.
                mMachinesPaidOffInfo.mMachineAlreadyPaidOff = true;

                // Fetches a model only when none is held, so an existing model is not taken twice.
                if (mMachinesPaidOffInfo.mDollarSignModel == null) //Only get the model if we need one
                {
                    mMachinesPaidOffInfo.mDollarSignModel = ArcadecraftGame.GetNextAvailableDollarSignModel();
                    if (mMachinesPaidOffInfo.mDollarSignModel == null)
                    {
                        mMachinesPaidOffInfo.mEnabled = false;                        
                        //No more dollar signs to display! Oh well
                    }
                }

                // Runs even without a model, so the sound and the bookkeeper dialog still play
                // while Update skips the animation because the model is null.
                EnableMachinesPaidOffSign(game_time);
            }
        }


        /// <summary>
        /// Follows the machine's position each frame, counts down six seconds and spins 5 degrees
        /// per call. With under 2 seconds left, each step is capped to finish the turn exactly. For
        /// example, at 357 degrees the remaining 3 is added, giving 360, and it then stays at 360.
        /// </summary>
        private void UpdateMachinesPaidOffSign(GameTime game_time)
        {
            if (mMachinesPaidOffInfo.mEnabled == false || mArcadeMachineEntity == null || mMachinesPaidOffInfo.mDollarSignModel == null)
            {
                return;
            }



            // Re-reads the machine position every update so the sign follows a machine that has
            // been moved.
            mMachinesPaidOffInfo.mPosition = mArcadeMachineEntity.Position;
            mMachinesPaidOffInfo.mPosition.Y += mMachinesPaidOffInfo.mMaxVerticalHeight;

            mMachinesPaidOffInfo.mActiveTimer -= game_time.ElapsedGameTime;
            // On expiry the model is hidden and released, so later updates return early at the
            // null check.
            if (mMachinesPaidOffInfo.mActiveTimer <= TimeSpan.Zero)
            {
                DisableMachinesPaidOffSign();
                return;
            }
            else if (mMachinesPaidOffInfo.mActiveTimer.TotalSeconds < 2) //Slow it down 2 seconds from disabling
            {
                //So it dosent jump if out of its rotation
                float off_rotation = 360.0f - mMachinesPaidOffInfo.mCurrentRotation;
                if (off_rotation <= MachinesPaidOffInfo.ROTATION_SPEED)
                {
                    mMachinesPaidOffInfo.mCurrentRotation += off_rotation;
                }
                else
                {
                    mMachinesPaidOffInfo.mCurrentRotation += MachinesPaidOffInfo.ROTATION_SPEED;
                }
            }
            else
            {
                mMachinesPaidOffInfo.mCurrentRotation += MachinesPaidOffInfo.ROTATION_SPEED;
            }
            // Only values above 360 wrap, for example 362 becomes 2; an exact 360 is kept so the
            // final settle holds still.
            if (mMachinesPaidOffInfo.mCurrentRotation > 360)
            {
                mMachinesPaidOffInfo.mCurrentRotation = mMachinesPaidOffInfo.mCurrentRotation - 360.0f;
            }

            CalculateMachinesPaidOffSignsRotation();

            // Recomputes the scene object's bounds after its mesh transform changes.
            mMachinesPaidOffInfo.mDollarSignModel.CalculateBounds();
        }

        /// <summary>
        /// Builds the mesh transform for mesh 0. With XNA's row-vector order, the fixed X-axis tilt
        /// is applied first, then the spin about Y, then the translation to the sign position.
        /// </summary>
        private void CalculateMachinesPaidOffSignsRotation()
        {
            RenderableMesh mesh1;
            mesh1 = mMachinesPaidOffInfo.mDollarSignModel.RenderableMeshes[0];//Eh whatever (only 1)

            Matrix position, y_rotation, model_rotation;

            //POSITION
            position = Matrix.CreateTranslation(mMachinesPaidOffInfo.mPosition);                     

            //We must correct the model rotation
            model_rotation = Matrix.CreateRotationX(-1.57f);

            //ROTATION about Y-axis
            y_rotation = Matrix.CreateRotationY(MathHelper.ToRadians(mMachinesPaidOffInfo.mCurrentRotation));

            //2: do all the rotation
            model_rotation *= y_rotation;

            //Start model render box dead center            
            mesh1.MeshToObject = model_rotation * position;
        }

        /// <summary>
        /// Turns the sign on. It plays the 3D cue at the machine, chooses the height by machine
        /// type, places and shows the model if one is held, starts the six-second timer and opens
        /// the bookkeeper's paid-off chapter under the machine's title.
        /// </summary>
        private void EnableMachinesPaidOffSign(GameTime game_time)
        {
            if (mArcadeMachineEntity == null)
            {
                return;
            }
            mMachinesPaidOffInfo.mEnabled = true;

            //Audio
            ArcadecraftGame.mcAudioManager.Play3DCue("MachinePaysItselfOff", mArcadeMachineEntity);

            // Only the cocktail sit-down type gets the lower height of 140; every other type gets
            // 235.
            if (mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
            {
                mMachinesPaidOffInfo.mMaxVerticalHeight = MachinesPaidOffInfo.MAX_VERTICAL_HEIGHT_FOR_SITDOWNS;
            }
            else
            {
                mMachinesPaidOffInfo.mMaxVerticalHeight = MachinesPaidOffInfo.MAX_VERTICAL_HEIGHT_FOR_STANDUPS;
            }
            mMachinesPaidOffInfo.mPosition = mArcadeMachineEntity.Position;
            mMachinesPaidOffInfo.mPosition.Y += mMachinesPaidOffInfo.mMaxVerticalHeight;
            mMachinesPaidOffInfo.mCurrentRotation = 0.0f;
            if (mMachinesPaidOffInfo.mDollarSignModel != null)
            {
                mMachinesPaidOffInfo.mDollarSignModel.Visibility = ObjectVisibility.Rendered;
            }
            mMachinesPaidOffInfo.mActiveTimer = TimeSpan.FromSeconds(MachinesPaidOffInfo.MAX_SECONDS_FOR_BEING_ACTIVE);

            ArcadecraftGame.Bookkeeper_SetCurrentMachineName(mArcadeMachineEntity.GetFakeGameTitle_FIXED());
            ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_CHAPTER__MACHINE_PAID_OFF, game_time);

        }

        /// <summary>
        /// Acts only while a model is held. It resets the mesh transform to a plain translation by
        /// zero, hides the object and drops the reference, so the model is not touched again.
        /// </summary>
        private void DisableMachinesPaidOffSign()
        {
            if (mMachinesPaidOffInfo.mDollarSignModel != null)
            {
                mMachinesPaidOffInfo.mEnabled = false;

                //Move it waaayyy off the map to hide it
                RenderableMesh mesh1;
                mesh1 = mMachinesPaidOffInfo.mDollarSignModel.RenderableMeshes[0];//Eh whatever (only 1)
                Matrix position;
                position = Matrix.CreateTranslation(Vector3.Zero);
                mesh1.MeshToObject = position;

                //Disable it as well
                mMachinesPaidOffInfo.mDollarSignModel.Visibility = ObjectVisibility.None;
                mMachinesPaidOffInfo.mDollarSignModel = null;               
            }
        }



        //---------------------------------------------------
        //---------------------------------------------------
        private void LoadMachinesClassicModel()
        {
        }

        /// <summary>
        /// Fires once when the machine's age in months reaches its default life plus 3. Christmas
        /// trees, pop machines and jukeboxes are skipped. For example, a default life of 12 fires
        /// at age 15.
        /// </summary>
        private void SeeIfItsTimetoEnableMachinesClassicSign(GameTime game_time)
        {
            if (mArcadeMachineEntity == null)
            {
                return;
            }

            if (mMachinesClassicInfo.mIsClassic)
            {
                return; //already classic
            }


            if (mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE ||
                mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE ||
                mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX)
            {
                return;
            }

            // Looks up the machine's definition by its game title to read the default life.
            ArcadeMachineDefinition arcade_machine_info = ArcadecraftGame.GetArcadeMachineDefinition_FromGameTitle(mArcadeMachineEntity.GetFakeGameTitle_FIXED());
            int default_life = arcade_machine_info.mDefaulLifeOfMachine;
            int month_old_machine_is_now = ArcadecraftGame.HowOldInMonthsIsMachinesReleaseDateFromToday(mArcadeMachineEntity.GetMachineIndex());

            //Note, this is the same number for all types
            if (month_old_machine_is_now >= default_life + 3) //Calls machine classics 3 months after they end
            {
                // Latched before the model lookup, as with the paid-off sign, so the check is
                // never retried.
                mMachinesClassicInfo.mIsClassic = true;

                if (mMachinesClassicInfo.mClassicSignModel == null) //Only get the model if we need one
                {
                    mMachinesClassicInfo.mClassicSignModel = ArcadecraftGame.GetNextAvailableClassicSignModel();
                    if (mMachinesClassicInfo.mClassicSignModel == null)
                    {
                        mMachinesClassicInfo.mEnabled = false;                        
                        //No more classic signs to display! Oh well
                    }
                }

                // Runs even when no model was available, so the bookkeeper dialog still opens
                // while the update skips the animation.
                EnableMachinesClassicSign(game_time);
            }
        }


        /// <summary>
        /// Moves, times and spins the classic sign in the same way as the paid-off sign, with the
        /// same 2-second settle and wrap at 360.
        /// </summary>
        private void UpdateMachinesClassicSign(GameTime game_time)
        {
            if (mArcadeMachineEntity == null)
            {
                return;
            }

            if (mMachinesClassicInfo.mEnabled == false)
            {
                return;
            }

            if (mMachinesClassicInfo.mClassicSignModel != null)
            {
                mMachinesClassicInfo.mPosition = mArcadeMachineEntity.Position;
                mMachinesClassicInfo.mPosition.Y += mMachinesClassicInfo.mMaxVerticalHeight;

                mMachinesClassicInfo.mActiveTimer -= game_time.ElapsedGameTime;
                if (mMachinesClassicInfo.mActiveTimer <= TimeSpan.Zero)
                {
                    DisableMachinesClassicSign();
                    return;
                }
                else if (mMachinesClassicInfo.mActiveTimer.TotalSeconds < 2) //Slow it down 2 seconds from disabling
                {
                    //So it dosent jump if out of its rotation
                    float off_rotation = 360.0f - mMachinesClassicInfo.mCurrentRotation;
                    // The step and cap here read MachinesPaidOffInfo.ROTATION_SPEED (5), so
                    // changing that constant changes the spin of both signs.
                    if (off_rotation <= MachinesPaidOffInfo.ROTATION_SPEED)
                    {
                        mMachinesClassicInfo.mCurrentRotation += off_rotation;
                    }
                    else
                    {
                        mMachinesClassicInfo.mCurrentRotation += MachinesPaidOffInfo.ROTATION_SPEED;
                    }
                }
                else
                {
                    mMachinesClassicInfo.mCurrentRotation += MachinesPaidOffInfo.ROTATION_SPEED;
                }
                // Wraps only above 360, for example 365 becomes 5, so the final settle can hold at
                // exactly 360.
                if (mMachinesClassicInfo.mCurrentRotation > 360)
                {
                    mMachinesClassicInfo.mCurrentRotation = mMachinesClassicInfo.mCurrentRotation - 360.0f;
                }

                CalculateMachinesClassicSignsRotation();

                mMachinesClassicInfo.mClassicSignModel.CalculateBounds();
            }
            
        }

        /// <summary>
        /// Same matrix order as the paid-off sign: X-axis tilt, then Y spin, then translation,
        /// applied to mesh 0 of the classic model.
        /// </summary>
        private void CalculateMachinesClassicSignsRotation()
        {
            RenderableMesh mesh1;
            mesh1 = mMachinesClassicInfo.mClassicSignModel.RenderableMeshes[0];//Eh whatever (only 1)

            Matrix position, y_rotation, model_rotation;

            //POSITION
            position = Matrix.CreateTranslation(mMachinesClassicInfo.mPosition);                     

            //We must correct the model rotation
            model_rotation = Matrix.CreateRotationX(-1.57f);

            //ROTATION about Y-axis
            y_rotation = Matrix.CreateRotationY(MathHelper.ToRadians(mMachinesClassicInfo.mCurrentRotation));

            //2: do all the rotation
            model_rotation *= y_rotation;

            //Start model render box dead center            
            mesh1.MeshToObject = model_rotation * position;
        }

        /// <summary>
        /// Turns the classic sign on. It chooses the height by type, places and shows the model if
        /// one is held, starts the six-second timer and opens the bookkeeper's classic chapter
        /// under the machine's title; unlike the paid-off sign, it plays no sound cue.
        /// </summary>
        private void EnableMachinesClassicSign(GameTime game_time)
        {
            if (mArcadeMachineEntity == null)
            {
                return;
            }
            mMachinesClassicInfo.mEnabled = true;

            if (mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
            {
                mMachinesClassicInfo.mMaxVerticalHeight = MachinesClassicInfo.MAX_VERTICAL_HEIGHT_FOR_SITDOWNS;
            }
            else
            {
                mMachinesClassicInfo.mMaxVerticalHeight = MachinesClassicInfo.MAX_VERTICAL_HEIGHT_FOR_STANDUPS;
            }
            mMachinesClassicInfo.mPosition = mArcadeMachineEntity.Position;
            mMachinesClassicInfo.mPosition.Y += mMachinesClassicInfo.mMaxVerticalHeight;
            mMachinesClassicInfo.mCurrentRotation = 0.0f;
            if (mMachinesClassicInfo.mClassicSignModel != null)
            {
                mMachinesClassicInfo.mClassicSignModel.Visibility = ObjectVisibility.Rendered;
            }
            mMachinesClassicInfo.mActiveTimer = TimeSpan.FromSeconds(MachinesClassicInfo.MAX_SECONDS_FOR_BEING_ACTIVE);

            ArcadecraftGame.Bookkeeper_SetCurrentMachineName(mArcadeMachineEntity.GetFakeGameTitle_FIXED());
            ArcadecraftGame.EnableBookKeeperDialog(ArcadecraftGame.eBookKeeperChapters.BOOKKEEPER_MACHINE_IS_NOW_A_CLASSIC, game_time);
        }        

        /// <summary>
        /// Only when a model is held: it clears the flag, resets the mesh transform, hides the
        /// object and drops the reference.
        /// </summary>
        private void DisableMachinesClassicSign()
        {
            if (mMachinesClassicInfo.mClassicSignModel != null)
            {
                mMachinesClassicInfo.mEnabled = false;

                //Move it waaayyy off the map to hide it
                RenderableMesh mesh1;
                mesh1 = mMachinesClassicInfo.mClassicSignModel.RenderableMeshes[0];//Eh whatever (only 1)
                Matrix position;
                position = Matrix.CreateTranslation(Vector3.Zero);
                mesh1.MeshToObject = position;

                //Disable it as well
                mMachinesClassicInfo.mClassicSignModel.Visibility = ObjectVisibility.None;
                mMachinesClassicInfo.mClassicSignModel = null;
            }
        }

        /// <summary>
        /// Reports the classic latch, which is true after the age check fires or after a load
        /// restores it.
        /// </summary>
        public bool IsClassic()
        {
            return mMachinesClassicInfo.mIsClassic;
        }


        /// <summary>
        /// Called as part of the "Trading machines in" dialog.
        /// When the player trades a machine in
        /// </summary>
        public void SellMachineConfirmed(int machine_index)
        {
            //dispse if its in unmanged memory
            DisableMachinesPaidOffSign();                       
        }


        /// <summary>
        /// Returns the paid-off sign's last stored position lowered by 50 on Y. That position is
        /// written only at enable time and during its updates, so otherwise it is the last value
        /// held or zero.
        /// </summary>
        public Vector3 GetCoinSlotEffectPosition()
        {
            Vector3 position = mMachinesPaidOffInfo.mPosition;
            position.Y -= 50;
            return position;
        }


        /// <summary>
        /// Recomputes every threshold flag from the money now in the coin box. Thresholds that are
        /// still reached stay flagged, and the rest are cleared so they can fire again. For
        /// example, $120 left flags 50 and 100 and clears the other four.
        /// </summary>
        public void EmptyingCoinBox_End()
        {
            if (mArcadeMachineEntity == null)
            {
                return;
            }

            float coinbox_money = mArcadeMachineEntity.GetMoneyInCoinBox();

            for (int dollar_milestone_i = MoneyMilestoneInfo.NUM_DOLLAR_MILESTONES - 1; dollar_milestone_i >= 0; --dollar_milestone_i)
            {
                //Have we made a new milestone?
                if (coinbox_money >= mMoneyMilestone.mDollarMilestones[dollar_milestone_i])
                {
                    mMoneyMilestone.mDollarMilestonesDisplayed[dollar_milestone_i] = true;
                }
                else
                {
                    mMoneyMilestone.mDollarMilestonesDisplayed[dollar_milestone_i] = false;
                }
            }
        }


        /// <summary>
        /// Writes when a writer is given and reads otherwise. The data is a header string, six
        /// threshold flags, the paid-off latch and the classic latch, in that order, and reading
        /// must follow the same order. A header that does not match returns false with the state
        /// untouched. Any exception returns false, and fields read before the failure keep their
        /// new values.
        /// </summary>
        public bool Serialize(System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number)
        {
            bool success = false;
            string header = "MACHINE_MILESTONES";

            try
            {
                if (writer != null)
                {                    
                    writer.Write(header);

                    for (int dollar_milestone_i = 0; dollar_milestone_i < MoneyMilestoneInfo.NUM_DOLLAR_MILESTONES; ++dollar_milestone_i)
                    {
                        writer.Write(mMoneyMilestone.mDollarMilestonesDisplayed[dollar_milestone_i]);
                    }

                    writer.Write(mMachinesPaidOffInfo.mMachineAlreadyPaidOff);
                    writer.Write(mMachinesClassicInfo.mIsClassic);

                    success = true;
                }
                else
                {
                    string check_header = reader.ReadString();
                    if (check_header == header)
                    {                     
                        for (int dollar_milestone_i = 0; dollar_milestone_i < MoneyMilestoneInfo.NUM_DOLLAR_MILESTONES; ++dollar_milestone_i)
                        {
                            mMoneyMilestone.mDollarMilestonesDisplayed[dollar_milestone_i] = reader.ReadBoolean();
                        }

                        mMachinesPaidOffInfo.mMachineAlreadyPaidOff = reader.ReadBoolean();
                        mMachinesClassicInfo.mIsClassic = reader.ReadBoolean();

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
    }
}
