using System;
using System.IO;

using Microsoft.Xna.Framework;

using SynapseGaming.LightingSystem.Rendering;

using DPSF;
using DPSF.ParticleSystems;


namespace Arcadecraft
{
	public class ArcadeMachineDamageComponent
	{
		//  A list of the types of damage an ArcadeMachine can sustain.
        public enum eDamageTypes
        {
            DAMAGE_TYPE__INVALID = -1,

            DAMAGE_TYPE__CONTROL_PANEL = 0,
            DAMAGE_TYPE__COIN_SLOT_JAMMED,
            DAMAGE_TYPE__POWER_SUPPLY,
            DAMAGE_TYPE__MONITOR,
            DAMAGE_TYPE__MOTHERBOARD,
            DAMAGE_TYPE__OUT_OF_SODA,   //  Soft Drink Machine ONLY.
            DAMAGE_TYPE__COIN_BOX_FULL,	//	Arcade Machines ONLY.
            DAMAGE_TYPE__POWER_OUTAGE,	//	Arcade Machines ONLY.

            Count
        }

        //  Some constants that define where to spawn effect particles.
        private const int FLYING_SPARKS_BURST_INTERVAL_IN_SECONDS = 1;
		private const int FLYING_SPARKS_PARTICLE_EFFECTS_SECONDS_TO_DISABLE = 2;
		private const float SPARKS_HEIGHT_FROM_GROUND__STANDUP = 120f;
		private const float SPARKS_HEIGHT_FROM_GROUND__SITDOWN = 80f;
		private const float REPAIR_ICON_HEIGHT_FROM_GROUND__STANDUP = 220f;
		private const float REPAIR_ICON_HEIGHT_FROM_GROUND__SITDOWN = 150f;
		private const float REPAIR_ICON_ORIENTATION_OFFSET_X = 90f;
		private const float REPAIR_ICON_ORIENTATION_OFFSET_Y = 180f;
		private const float REPAIR_ICON_ORIENTATION_OFFSET_Z = 180f;
		private const float REPAIR_ICON_SPIN_SPEED = 0.1f;			//decrement in degrees per ms

		//  A reference to the game this damage component belongs to.
		private ArcadecraftGame arcadecraft_game;
		public ArcadecraftGame ArcadecraftGame
		{
			get { return arcadecraft_game; }
			set { arcadecraft_game = value; }
		}

		//  A local reference to the Arcade Machine object this damage component is associated with.
		ArcadeMachineEntity mArcadeMachineEntity = null;

		//	This is how much money was just spent on repairing this machine.  We need this local
		//	variable to properly credit, or deduct, the cost of repairing this machine.
		public float mRepairCostsToDate = 0f;

		//  This keeps track of what type of damage we have sustained.
		private eDamageTypes mCurrentDamageType = eDamageTypes.DAMAGE_TYPE__INVALID;

		//  This is the amount of time before the machine will incur repairable damage.
		//  If the machine is damaged, set this timer so that all machines will not 
		//  become damaged around the same exact time, but spread it out for awhile.
		private TimeSpan mDamageCheck_Timer = TimeSpan.Zero;

		//  These are the parameters for the Flying Sparks Particle System Effect.
		private FlyingSparksParticleSystem mcFlyingSparksParticleSystem = null;
		private TimeSpan mFlyingSparksTimer = TimeSpan.Zero;

		//  These are the parameters for the Repair Icon Particle System Effect.
		private RepairIconParticleSystem mcRepairIconParticleSystem = null;
		private float mRepairIconSpin = REPAIR_ICON_ORIENTATION_OFFSET_Y;


		//  Initialize()
		//	-	Setup for the Arcade Machine Damage.
        //
        public void Initialize(ArcadecraftGame arcadecraft_game, ArcadeMachineEntity arcade_machine)
        {
			ArcadecraftGame = arcadecraft_game;
            mArcadeMachineEntity = arcade_machine;
         
			mFlyingSparksTimer = TimeSpan.Zero;
			SetNextTimeToCheckForDamage();
			mRepairCostsToDate = 0f;
		}

		//  LoadContent()
		//	-	Load any game-world Content for this component.
		//
		public void LoadContent()
        {
            if (mcFlyingSparksParticleSystem == null)
            {
				mcFlyingSparksParticleSystem = new FlyingSparksParticleSystem(ArcadecraftGame);
				mcFlyingSparksParticleSystem.DrawOrder = 112;
				ArcadecraftGame.mcParticleSystemManager.AddParticleSystem(mcFlyingSparksParticleSystem);
				mcFlyingSparksParticleSystem.AutoInitialize(ArcadecraftGame.GraphicsDevice, ArcadecraftGame.Content, ArcadecraftGame.mcSpriteBatch);
				mcFlyingSparksParticleSystem.LoadEvents();
				// The memory manager is disabled so the particle pool keeps its set size while
				// sparks come in bursts.
				mcFlyingSparksParticleSystem.AutoMemoryManagerSettings.MemoryManagementMode = AutoMemoryManagerModes.Disabled;
				mcFlyingSparksParticleSystem.Enabled = false;
			}

			if (mcRepairIconParticleSystem == null)
			{
				mcRepairIconParticleSystem = new RepairIconParticleSystem(ArcadecraftGame);
				mcRepairIconParticleSystem.DrawOrder = 113;
				ArcadecraftGame.mcParticleSystemManager.AddParticleSystem(mcRepairIconParticleSystem);
				mcRepairIconParticleSystem.AutoInitialize(ArcadecraftGame.GraphicsDevice, ArcadecraftGame.Content, ArcadecraftGame.mcSpriteBatch);
				// The repair icon system is capped at one particle, so only a single icon is ever
				// shown per machine.
				mcRepairIconParticleSystem.MaxNumberOfParticlesAllowed = 1;
				mcRepairIconParticleSystem.AutoMemoryManagerSettings.MemoryManagementMode = AutoMemoryManagerModes.Disabled;
				mcRepairIconParticleSystem.Enabled = false;
			}
		}

		//  UnloadContent()
		//	-	Unload any game-world Content for this component.
		//
		public void UnloadContent()
        {
			if (mcFlyingSparksParticleSystem != null)
            {
				mcFlyingSparksParticleSystem.Destroy();
            }

			if (mcRepairIconParticleSystem != null)
			{
				mcRepairIconParticleSystem.Destroy();
			}
		}

        //  Update()
        //  -   Update the damage for this Arcade Machine.
        //  -   Also update any effects related to Arcade Machine damage.
        //
		public void Update(GameTime game_time)
		{
			if ( ArcadecraftGame.IsSimEngineEnabled() )
				Update_CheckIfWereDamagedNow( game_time );

			UpdateParticleEffects( game_time );
		}

        private void Update_CheckIfWereDamagedNow( GameTime game_time )
        {
            if ( mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE )
            {
                //  If the pop machine has run out of soda, we have a separate check for it.
                //	We will only check for when the pop machine is "damaged" if it makes at
				//	least a certain amount of money
                HandlePopMachineRunningOutOfSoda( game_time );
            }
            else if ( mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE )
            {
                // Christmas tree machines never take damage, neither from the timer here nor from
                // HandleDamageToMachine.
                return;
            }
            else
            {
                // A full coin box takes priority over random breakage. On the frame it is detected
                // the random roll is skipped, which keeps a second damage type from overwriting
                // COIN_BOX_FULL.
                if ( HandleMachineHavingFullCoinBox( game_time ) )
                    return;

                if ( mArcadeMachineEntity.GetCurrentDurability() < 0.75f )
                {
                    //  The machine is damaged, so check to see if it gets worse over time.
                    mDamageCheck_Timer -= game_time.ElapsedGameTime;
                    // The timer only counts down while durability is under 0.75. A machine at or
                    // above that threshold keeps its remaining time frozen until it wears down.
                    if ( mDamageCheck_Timer <= TimeSpan.Zero )
                    {
                        //  Its time to check to see if the machine has actually gotten worse.
                        mDamageCheck_Timer = TimeSpan.Zero;

                        //  We can pass if a random percent is below the machine's reliability, otherwise break it.
                        float current_check = RNG.GetRandomFloat( 0.0f, 1.0f );
                        // The machine breaks when the roll lands at or under its breakage percent.
                        // Otherwise the timer is rearmed, so a machine that passes waits another
                        // full interval instead of being rolled again every frame.
                        if ( current_check <= mArcadeMachineEntity.mRandomPercentOfBreakagePerMonth && IsValidTimeToBreakMachine() && !mArcadeMachineEntity.mHasExpired )
                        {
                            HandleDamageToMachine( game_time, ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__INVALID );    //    Random damage
                        }
                        else
                        {
                            SetNextTimeToCheckForDamage();
                        }
                    }
                }
            }
        }

        public bool IsValidTimeToBreakMachine()
        {
            if ( ArcadecraftGame.IsDebugMenu_IsToggleMachinesNotBreaking() )
                return false;

            // A machine that already carries any damage type is not eligible to break again. That
            // way a pending repair is never replaced by a new random damage.
            return !mArcadeMachineEntity.DoesMachineHaveSuperGamerAttached() && GetCurrentDamageType() == eDamageTypes.DAMAGE_TYPE__INVALID;
        }

        //  UpdateParticleEffects()
        //	-	Update any particle effects related to Arcade Machine damage.
        //
        private void UpdateParticleEffects(GameTime game_time)
		{
			EnableDisableSparksEffect(game_time);
		}

		private bool IsValidTimeForSparksEffectForCurrentDamageType()
		{
			// Coin box full, power outage and out of soda are states rather than breakdowns, so
			// they show only the repair icon and never sparks. A new non-breakdown damage type has
			// to be added here as well.
			return mCurrentDamageType != eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL && mCurrentDamageType != eDamageTypes.DAMAGE_TYPE__POWER_OUTAGE && mCurrentDamageType != eDamageTypes.DAMAGE_TYPE__OUT_OF_SODA;
		}

		private void EnableDisableSparksEffect(GameTime game_time)
		{
			//	As long as we still have damage sustained, then always update the timer.
			mFlyingSparksTimer += game_time.ElapsedGameTime;

			if (mCurrentDamageType != eDamageTypes.DAMAGE_TYPE__INVALID)
			{
				//	Get the effect position for the particle effect system.
				Vector3 pos = mArcadeMachineEntity.Position;
				bool is_sitdown = mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL;

				//	If the current damage type can not spawn a "sparks effect", then don't.
				if (IsValidTimeForSparksEffectForCurrentDamageType())
				{
					//  Setup the position of the effect and draw it.
					if (mFlyingSparksTimer > TimeSpan.FromSeconds(FLYING_SPARKS_BURST_INTERVAL_IN_SECONDS))
					{
						if (is_sitdown)
						{
							pos.Y += SPARKS_HEIGHT_FROM_GROUND__SITDOWN;
						}
						else
						{
							pos.Y += SPARKS_HEIGHT_FROM_GROUND__STANDUP;
						}

						DoFlyingSparksEffect(pos, Color.White);
					}
				}

				//  Setup the position of the repair icon effect and update it.
				pos = mArcadeMachineEntity.Position;
				if (is_sitdown)
				{
					pos.Y += REPAIR_ICON_HEIGHT_FROM_GROUND__SITDOWN;
				}
				else
				{
					pos.Y += REPAIR_ICON_HEIGHT_FROM_GROUND__STANDUP;
				}

				UpdateRepairIconEffect(game_time, pos);
			}
			else
			{
				if (mcFlyingSparksParticleSystem.Enabled)
				{
					// After a repair, sparks already in flight get 2 seconds to finish before the
					// systems are switched off and emptied. The repair icon is only hidden here,
					// and only while the sparks system is still enabled.
					if (mFlyingSparksTimer > TimeSpan.FromSeconds(FLYING_SPARKS_PARTICLE_EFFECTS_SECONDS_TO_DISABLE))
					{
						mcFlyingSparksParticleSystem.Enabled = false;
						mcFlyingSparksParticleSystem.RemoveAllParticles();
						if (mcRepairIconParticleSystem.Enabled)
						{
							mcRepairIconParticleSystem.Enabled = false;
							mcRepairIconParticleSystem.RemoveAllParticles();
						}
					}
				}
			}
		}

		public void DoFlyingSparksEffect(Vector3 effect_pos, Color color)
        {
			// Entity positions are in centimeters and the particle emitters work in meters, so 120
			// cm above the base becomes 1.2 m.
			effect_pos /= 100f;             //    Centimeters to Meters

			mcFlyingSparksParticleSystem.Emitter.PositionData.Position = effect_pos;
            mcFlyingSparksParticleSystem.Enabled = true;
            mcFlyingSparksParticleSystem.Emitter.BurstParticles = 7;
            mcFlyingSparksParticleSystem.Explode();

            mFlyingSparksTimer = TimeSpan.Zero;
        }

		//  SetMachineState_ACTIVE()
		//	-	Called when this Machine has been spawned, which means it should being ticking.
		//
		public void SetMachineState_ACTIVE()
		{
			//  Reset our sparks timer to prevent a couple sparks from appearing
			//  on this machine as soon as it is spawned.
			if (mcFlyingSparksParticleSystem.Enabled)
			{
				mFlyingSparksTimer = TimeSpan.Zero;
			}

			if (mcRepairIconParticleSystem.Enabled)
			{
				// The repair icon is not disabled here. Instead its emitter is moved far below the
				// floor so the single icon particle is not seen at the old spot.
				Vector3 pos = Vector3.Zero;
				pos.Y = -10000f;
				mcRepairIconParticleSystem.Emitter.PositionData.Position = pos;
			}
        }

		//  HandleDamageToMachine()
		//	- Handles a machine getting damaged.
		//
        public void HandleDamageToMachine( GameTime game_time, eDamageTypes damage_type )
        {
            if ( ArcadecraftGame.IsDebugMenu_IsToggleMachinesNotBreaking() )
                return;

            if (mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
            {
                return;
            }

            //	If the state of the machine is BEING_EDITED, do NOT set it's state to INACTIVE.
            //	If we did that, then after the player exited the menu screen, the msg menu
            //	will show up saying the machine is in state INACTIVE, and you can not quit
            //	until you repair it.
            if ( mArcadeMachineEntity.mState != ArcadeMachineEntity.Actions.ARCADE_MACHINE_STATE_BEING_EDITED )
            {
                mArcadeMachineEntity.SetMachineState_INACTIVE();
            }

            if ( damage_type == eDamageTypes.DAMAGE_TYPE__POWER_OUTAGE )
            {
                if ( ArcadecraftGame.DoesMachineHaveAngryGamerAttached( mArcadeMachineEntity.GetMachineIndex() ) )
                {
                    ArcadecraftGame.DisableAngryGamerAvatar();
                }
            }
            else
            {
                // Every damage type except a power outage gives another machine a chance to spawn
                // an angry gamer. A power outage instead dismisses the angry gamer on this
                // machine.
                ArcadecraftGame.SeeIfItsTimeTo_SpawnAngryGamerOnAnotherMachine( mArcadeMachineEntity.GetMachineIndex() );
            }

            //	Set the type of damage we have incurred.
            float current_check;
            if ( damage_type != eDamageTypes.DAMAGE_TYPE__INVALID )
            {
                mCurrentDamageType = damage_type;
            }
            else
            {
                //	The damage type passed in is invalid, so create a random type of damage for this arcade machine.

                //	Pop Machines do not get random damage.
                if ( mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE )
                    return;

                //	Given there is no Damage Type passed in, then just create a random Damage Type.
                current_check = RNG.GetRandomFloat( 0f, 1f );
                // The random damage type is picked from cumulative bands of one roll: up to 0.4 is
                // control panel (40%), then up to 0.6 coin slot (20%), up to 0.8 power supply
                // (20%), up to about 0.9 monitor (10%), and the rest motherboard (10%). The bands
                // have to stay in ascending order for each share to hold.
                if ( current_check <= 0.4f )
                {
                    mCurrentDamageType = eDamageTypes.DAMAGE_TYPE__CONTROL_PANEL;
                }
                else if ( current_check <= 0.6f )
                {
                    mCurrentDamageType = eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED;
                }
                else if ( current_check <= 0.8f )
                {
                    mCurrentDamageType = eDamageTypes.DAMAGE_TYPE__POWER_SUPPLY;
                }
                else if ( current_check <= 0.90000004f )
                {
                    mCurrentDamageType = eDamageTypes.DAMAGE_TYPE__MONITOR;
                }
                else
                {
                    mCurrentDamageType = eDamageTypes.DAMAGE_TYPE__MOTHERBOARD;
                }

                //  Check to see if this machine is too unpopular to need repairing (a coin slot jammed.)
                if ( mArcadeMachineEntity.mArcadeMachinePopularity.GetCurrentMachinePopularity() <= 0f )
                {
                    if ( mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED )
                    {
                        mCurrentDamageType = eDamageTypes.DAMAGE_TYPE__CONTROL_PANEL;
                    }
                }
            }

            if ( mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED )
            {
                bool is_angry_gamer = false;

                // An index of -1 means no avatar is in the player 1 slot, so the avatar lookup is
                // skipped.
                if ( mArcadeMachineEntity.mAvatarIndex_Player1 != -1 )
                    is_angry_gamer = ArcadecraftGame.GetAvatarInfo( mArcadeMachineEntity.mAvatarIndex_Player1 ).mIsAngryGamer;

                if ( is_angry_gamer )
                {
                    //  Angry Gamers break machines more freaquently than normal gamers and AI NPC.
                    mCurrentDamageType = eDamageTypes.DAMAGE_TYPE__CONTROL_PANEL;
                }
            }

                //	Set the appropriate repair icon.
                SetRepairIcon();

            //  Setup the position of the sparks effect and draw it.
            Vector3 effect_pos = mArcadeMachineEntity.Position;
            bool is_sitdown = mArcadeMachineEntity.Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL;
            if ( IsValidTimeForSparksEffectForCurrentDamageType() )
            {
                if ( is_sitdown )
                {
                    effect_pos.Y += SPARKS_HEIGHT_FROM_GROUND__SITDOWN;
                }
                else
                {
                    effect_pos.Y += SPARKS_HEIGHT_FROM_GROUND__STANDUP;
                }


                DoFlyingSparksEffect( effect_pos, Color.White );
            }

            //  Setup the position of the repair icon effect and update it.
            effect_pos = mArcadeMachineEntity.Position;
            if ( is_sitdown )
            {
                effect_pos.Y += REPAIR_ICON_HEIGHT_FROM_GROUND__SITDOWN;
            }
            else
            {
                effect_pos.Y += REPAIR_ICON_HEIGHT_FROM_GROUND__STANDUP;
            }
            UpdateRepairIconEffect( game_time, effect_pos );

            // The icon spin is reset to its starting angle after this frame's update, so every new
            // damage starts the icon from the same facing.
            mRepairIconSpin = REPAIR_ICON_ORIENTATION_OFFSET_Y;

            // Power outages are not reported to the game as machine damage.
            if ( mCurrentDamageType != eDamageTypes.DAMAGE_TYPE__POWER_OUTAGE )
            {
                ArcadecraftGame.MachineJustGotDamaged(mArcadeMachineEntity.GetMachineIndex(), mCurrentDamageType, game_time);
            }
        }

        private void SetRepairIcon()
        {
            if (mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__INVALID)
            {
                return;
            }

            // This first check stands on its own rather than being part of the else-if chain
            // below. It still picks exactly one texture, because each damage type matches only one
            // branch.
            if ( mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__CONTROL_PANEL )
            {
                mcRepairIconParticleSystem.Texture = ArcadecraftGame.GetRepairIcon_mRepairIcon_CONTROL_PANEL();
            }

            if ( mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED )
            {
                mcRepairIconParticleSystem.Texture = ArcadecraftGame.GetRepairIcon_mRepairIcon_mRepairIcon_COIN_SLOT_JAMMED();
            }

            if ( mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__POWER_SUPPLY )
            {
                mcRepairIconParticleSystem.Texture = ArcadecraftGame.GetRepairIcon_mRepairIcon_mRepairIcon_POWER_SUPPLY();
            }
            else if ( mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__MONITOR )
            {
                mcRepairIconParticleSystem.Texture = ArcadecraftGame.GetRepairIcon_mRepairIcon_mRepairIcon_MONITOR();
            }
            else if ( mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__MOTHERBOARD )
            {
                mcRepairIconParticleSystem.Texture = ArcadecraftGame.GetRepairIcon_mRepairIcon_mRepairIcon_MOTHERBOARD();
            }
            else if ( mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__OUT_OF_SODA )
            {
                //	This is a Soft Drink Machine.
                mcRepairIconParticleSystem.Texture = ArcadecraftGame.GetRepairIcon_mRepairIcon_mRepairIcon_OUT_OF_SODA();
            }
            else if ( mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL )
            {
                //    This is an Arcade Machine.
                mcRepairIconParticleSystem.Texture = ArcadecraftGame.GetRepairIcon_mRepairIcon_mRepairIcon_COIN_BOX_FULL();
            }
            else if ( mCurrentDamageType == eDamageTypes.DAMAGE_TYPE__POWER_OUTAGE )
            {
                //    This is an Arcade Machine.
                mcRepairIconParticleSystem.Texture = ArcadecraftGame.GetRepairIcon_mRepairIcon_mRepairIcon_POWER_OUTAGE();
            }
        }

		public void UpdateRepairIconEffect(GameTime game_time, Vector3 effect_pos)
		{
			// The icon cannot be positioned until LoadContent has created and initialized the
			// system, so before that the call does nothing.
			if (mcRepairIconParticleSystem == null || !mcRepairIconParticleSystem.IsInitialized)
				return;

			//  Change the repair icon's position to be at the given effect position.
			effect_pos /= 100f;             //    Centimeters to Meters
			mcRepairIconParticleSystem.Emitter.PositionData.Position = effect_pos;
            mcRepairIconParticleSystem.Enabled = true;

			//	Rotate the icon's direction.
			mRepairIconSpin -= game_time.ElapsedGameTime.Milliseconds * ArcadecraftGame.GetFrameBasedTimer(game_time, REPAIR_ICON_SPIN_SPEED);
			if (mRepairIconSpin < 0f)
			{
				mRepairIconSpin = 360f + mRepairIconSpin;
			}

			Matrix rotationMatrix = Matrix.CreateRotationX(MathHelper.ToRadians(REPAIR_ICON_ORIENTATION_OFFSET_X));
			Quaternion offset_X = Quaternion.CreateFromRotationMatrix(rotationMatrix);
			rotationMatrix = Matrix.CreateRotationY(MathHelper.ToRadians(mRepairIconSpin));
			Quaternion offset_Y = Quaternion.CreateFromRotationMatrix(rotationMatrix);
			rotationMatrix = Matrix.CreateRotationZ(MathHelper.ToRadians(REPAIR_ICON_ORIENTATION_OFFSET_Z));
			Quaternion offset_Z = Quaternion.CreateFromRotationMatrix(rotationMatrix);

			// The icon's orientation is built on the machine's first renderable mesh. The entity
			// therefore needs at least one mesh, or this line throws.
			Matrix mesh_to_object = mArcadeMachineEntity.SceneObject.RenderableMeshes[0].MeshToObject;
			Quaternion mesh_orientation = Quaternion.CreateFromRotationMatrix(mesh_to_object);
			// The order of the quaternion product matters. The machine orientation comes first,
			// then a fixed X tilt, the running Y spin and a fixed Z flip.
			mesh_orientation = mesh_orientation * offset_X * offset_Y * offset_Z;
			mcRepairIconParticleSystem.Emitter.OrientationData.Orientation = mesh_orientation;
		}

        //  HandleMachineHavingFullCoinBox()
        //	-	When an Arcade Machine has reached $500.00 it has a full coin box.
        //
        public bool HandleMachineHavingFullCoinBox( GameTime game_time )
        {
            bool result_has_full_coin_box = false;

            //  Check to see if we are already damaged for having a full coin box.
            if ( GetCurrentDamageType() != eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL )
            {
                //  Check to see if we have a full coin box now.
                if ( mArcadeMachineEntity.GetMoneyInCoinBox() >= 500.0f )
                {
                    result_has_full_coin_box = true;

                    HandleDamageToMachine( game_time, eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL );
                }
            }

            return result_has_full_coin_box;
        }

		//  HandlePopMachineRunningOutOfSoda()
		//	-	When a Pop Machine has made $400.00 it's considered out of soda.
		//
		public void HandlePopMachineRunningOutOfSoda(GameTime game_time)
		{
			// The out-of-soda check uses money made since the last repair, not the coin box total.
			// It only fires when the machine carries no damage at all.
			if ( mArcadeMachineEntity.mMoneyMadeSinceLastRepair >= 400.0f )
			{
				//	Check to see if we are already damaged.
				if (mArcadeMachineEntity.GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__INVALID)
				{
					//  Simulate the soft drink machine running out of soda.
					HandleDamageToMachine(game_time, eDamageTypes.DAMAGE_TYPE__OUT_OF_SODA);
				}
			}
		}

        //  SetNextTimeToCheckForDamage()
        //  -   Set how much time should pass before a random check is done
        //      to see if the machine gets damaged.
        public void SetNextTimeToCheckForDamage()
        {
			int default_num_of_days_an_arcade_machine_is_ok = RNG.GetRandomInt(7, 14);
			mDamageCheck_Timer = TimeSpan.FromSeconds(5f * default_num_of_days_an_arcade_machine_is_ok);
			// Each check waits 5 seconds per rolled day plus a fixed 150 seconds. A roll of 7
			// gives 35 + 150 = 185 seconds, and a roll of 14 gives 70 + 150 = 220 seconds, so
			// machines that drop below the durability threshold together still come up for their
			// damage roll at different times.
			mDamageCheck_Timer += TimeSpan.FromSeconds( 150d );
        }

        //	MachineJustGotRepaired()
        //	-	Called when this machine was repaired.
        //
        public void MachineJustGotRepaired( float repair_cost )
        {
			eDamageTypes damage_type = GetCurrentDamageType();

			//  Reset this machine's durability (reliability).
			if (!( damage_type == eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED
				|| damage_type == eDamageTypes.DAMAGE_TYPE__POWER_OUTAGE
				|| damage_type == eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL
				|| ( mArcadeMachineEntity.IsEmptyingCoinBox() ) )
				 )
            {
				mArcadeMachineEntity.SetCurrentDurability( 1.0f );
			}

            //  Clear out the current machine's damage type.
            SetCurrentDamageType( eDamageTypes.DAMAGE_TYPE__INVALID );

			if (!(damage_type == eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED || damage_type == eDamageTypes.DAMAGE_TYPE__POWER_OUTAGE || damage_type == eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL || mArcadeMachineEntity.IsEmptyingCoinBox() ))
			{
				mArcadeMachineEntity.ResetMoneyMadeSinceLastRepair();
			}

			//	If the machine is being edited then set it's state back to BEING_EDITED.
			bool is_arcade_machine_being_edited = mArcadeMachineEntity.IsBeingEdited();
			//	Set the machine's state to be Active so we can damage it again later.
			mArcadeMachineEntity.SetMachineState_ACTIVE();
			if (is_arcade_machine_being_edited)
			{
				mArcadeMachineEntity.SetMachineState_BEING_EDITED();
			}
			//	Otherwise,
			else
			{
				//	If the machine is in the storage room, set it's state to INACTIVE.
				if (ArcadecraftGame.IsMachineInStorageRoom(mArcadeMachineEntity.GetMachineIndex()))
				{
					mArcadeMachineEntity.SetMachineState_INACTIVE();
				}
			}

			//  Figure out the next time we should check to see if we are damaged.
			if (!(damage_type == eDamageTypes.DAMAGE_TYPE__POWER_OUTAGE || damage_type == eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL || mArcadeMachineEntity.IsEmptyingCoinBox()))
			{
				SetNextTimeToCheckForDamage();
			}

            //	Increase the variable that tracks to total repair costs.
            mRepairCostsToDate += repair_cost;

            //	Play the Machine Repaired Audio Cue.
            ArcadecraftGame.mcAudioManager.MachineJustGotRepaired( mArcadeMachineEntity.GetMachineIndex() );
        }

		public float GetRepairCostsToDate()
		{
			return mRepairCostsToDate;
		}

        public eDamageTypes GetCurrentDamageType()
        {
            return mCurrentDamageType;
        }

        public void SetCurrentDamageType( eDamageTypes damage_type )
        {
            mCurrentDamageType = damage_type;
        }

		public void Game_StartNew( GameTime game_time )
        {
        }

        //  Game_Resume()
        //  -   This is called when we resume from pausing.
        //      We already have everything setup initially when the Arcade Machine was created.
        public void Game_Resume( GameTime game_time )
        {
            Game_StartNewOrResume( game_time );
        }

        public void Game_StartNewOrResume( GameTime game_time )
        {
        }

        //	Game_End()
        //	-	Called when we exit out of the Game Screen.
        //
        public void Game_End( GameTime game_time )
        {
        }

        //	Serialize()
        //	-	Save all persitent game data to a file, and vice-versa.
        //
        public bool Serialize( BinaryReader reader, BinaryWriter writer, string version_number )
        {
            bool result = false;
            string tag = "DAMAGE_COMPONENT";

            try
            {
                // A non-null writer means saving, and a null writer means loading from reader.
                // Fields are written and read in the same order: tag, damage type as an int, timer
                // seconds as a double, then costs as a float.
                if ( writer != null )
                {
                    writer.Write( tag );
                    writer.Write( (int)mCurrentDamageType );
                    writer.Write( mDamageCheck_Timer.TotalSeconds );
					writer.Write(mRepairCostsToDate);
					result = true;
				}
                // We're Loading game data from a file, so overwrite all of our containers
                else
                {
                    string tag_name = reader.ReadString();

                    // If the tag does not match, the method reports failure and nothing is loaded.
                    // Any read exception also returns false, and fields read before the failure
                    // keep their new values.
                    if ( tag_name == tag )
                    {
                        mCurrentDamageType = (eDamageTypes)reader.ReadInt32();
                        mDamageCheck_Timer = TimeSpan.FromSeconds( reader.ReadDouble() );
                        mRepairCostsToDate = reader.ReadSingle();

                        //  Set the right texture for floating repair icon.
                        SetRepairIcon();

                        result = true;
                    }
                }
            }
            catch
            {
                result = false;
            }

            return result;
        }
    }
}
