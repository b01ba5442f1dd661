/*
 * Models one arcade cabinet placed in the simulated arcade. It loads ON and OFF versions of the
 * cabinet model, plus optional chair, floor-shadow and shadow-caster meshes, and keeps their
 * visibility and transforms in step as the machine is switched on or off, picked up, dropped,
 * rotated or wobbled. On each Update it advances popularity, durability and earnings while the
 * simulation runs, then drives helper components for the coin box, damage, wobble, milestones and
 * the coin-slot mini game, along with particles, lights and audio. Position and rotation setters
 * only raise a dirty flag, and UpdatePosition rebuilds the mesh matrices through
 * CalculateRotation. Serialize saves and restores the per-machine figures and then chains to the
 * helper components in a fixed order.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Net;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Lights;
using DPSF;
using DPSF.ParticleSystems;
using System;
using System.Windows.Forms;

namespace Arcadecraft
{
	/// <summary>
	/// Extends ObjectEntity, whose SceneObject holds the lit ON model; this class adds the unlit
	/// twin and every extra mesh that must follow it. Most members dereference the helper
	/// components and scene objects created in Initialize directly, so Initialize must run before
	/// anything else is called.
	/// </summary>
	public class ArcadeMachineEntity : ObjectEntity
	{
		/// <summary>
		/// Machine states held in mState. Serialize writes them as an int, so the order of these
		/// members fixes the saved values; Count follows the three real states.
		/// </summary>
		public enum Actions
		{
			ARCADE_MACHINE_STATE_INACTIVE,
			ARCADE_MACHINE_STATE_ACTIVE,
			ARCADE_MACHINE_STATE_BEING_EDITED,
			Count
		};
		public const int INVALID_WIDTH_HEIGHT = -1;
		public const int INVALID_MACHINE_INDEX = -1;
		public const int INVALID_UNIQUE_MACHINE_IDENTIFIER = -1;
		public const int INVALID_UNIQUE_SEQUEL_GROUP_CODE = -1;
		/// <summary>
		/// Only the SetMachineState_* methods and Serialize assign this. ACTIVE is the only state
		/// in which durability decays, earnings accrue, custom audio plays and ordinary avatars are
		/// accepted.
		/// </summary>
		public Actions mState;
		public ArcadeMachinePopularity mArcadeMachinePopularity = null;
		private ArcadeMachineMilestones mArcadeMachineMilestones = null;
		/// <summary>
		/// Bounds in whole seconds passed to RNG.GetRandomInt by SetCoolOffPeriod. The result is
		/// doubled while Is1984Event() is true.
		/// </summary>
		private const int MIN_AVATAR_COOLOFF_PERIOD = 3;
		private const int MAX_AVATAR_COOLOFF_PERIOD = 5;
		/// <summary>
		/// Both indexes start at -1. SetMachineIndex also copies mMachineIndex into the coin-slot
		/// mini game, and the game uses this index for sit-down checks and coin-box emptying
		/// lookups.
		/// </summary>
		private int mMachineInStoreIndex = INVALID_MACHINE_INDEX;
		private int mMachineIndex = INVALID_MACHINE_INDEX;
		/// <summary>
		/// A value of exactly zero makes CALCULATION_UpdateEarnings return before adding any money.
		/// Any other value is only stored, saved and returned; it is not used as a multiplier here.
		/// </summary>
		private float mPhysicallyPlayableAmount = 0.0f;
		/// <summary>
		/// Dirty flag for the mesh matrices. CalculateRotation rebuilds every matrix only while it
		/// is true and then clears it, so a change to Position or mCurrentRotation that skips
		/// SetPosition or SetRotation stays invisible until something else raises the flag.
		/// </summary>
		private bool mUpdatePositionAndRotation = true;
		/// <summary>
		/// Sequel bookkeeping set from outside. A change to the count first syncs last week's
		/// popularity in the popularity component, and ClearMachinesSequelingInfo returns all three
		/// fields to their defaults.
		/// </summary>
		private int mNumSequelMachinesBesideUs = 0;
		private bool mMachineIsPartOfSequelCheck = false;
		private int mUniqueSequelGroupCode = INVALID_UNIQUE_SEQUEL_GROUP_CODE;
		/// <summary>
		/// Checked at the top of Update. When true, it runs PrepForEmmisiveMap once, clears itself,
		/// and puts the OFF model back for any machine that is not active.
		/// </summary>
		private bool mPrepForEmmisiveMap_Requested = false;
		/// <summary>
		/// Yaw in degrees, converted with MathHelper.ToRadians whenever matrices are built.
		/// IsValidTimeToDropMachine treats only exact values of 0, 90, 180 and 270 as settled.
		/// </summary>
		private float mCurrentRotation = 0.0f;
		/// <summary>
		/// Shown in place of SceneObject whenever the machine is unlit. EnableEmmisiveMap and
		/// DisableEmmisiveMap swap the two, and RotateMachineModel gives both the same mesh matrix.
		/// </summary>
		public SceneObject SceneObject_OFF = null; // the ON SceneObject will go in the ObjectEntity.cs file
		/// <summary>
		/// Chair objects exist only for the cocktail type (left and right) and the
		/// sit-down-with-chair type (left only); otherwise they stay null.
		/// SetDefaultObjectVisibilityOptions and SetThePhysicallyPlayableAmount copy each ON
		/// chair's visibility onto its OFF chair.
		/// </summary>
		public SceneObject mChairLeft_ON = null;
		public SceneObject mChairRight_ON = null;
		public SceneObject mChairLeft_OFF = null;
		public SceneObject mChairRight_OFF = null;
		/// <summary>
		/// Floor shadow and shadow-caster objects are found by mesh name in shared models. Any of
		/// them may stay null when no mesh matches, and every use below checks for null first.
		/// </summary>
		public SceneObject mUnderShadow = null;
		public SceneObject mShadowCaster_Machine = null;
		public SceneObject mShadowCaster_LeftChair = null;
		public SceneObject mShadowCaster_RightChair = null;
        private int mCurrentWidth = ArcadeMachineEntity.INVALID_WIDTH_HEIGHT; // width = z / top to bottom
        private int mCurrentHeight = ArcadeMachineEntity.INVALID_WIDTH_HEIGHT; // height = y / left to right
		private int mNumDuplicateMachinesOnTheFloor = 0;
		public bool mMachineIsLocked = false;
		public string mUniqueStringForUnlocking = "";
		public int mReleaseYear = 0;
		public int mReleaseMonth = 0;
		public string mFakeGameTitle = "";
		public int mSequelCode = -1;
		public string mFakeCompanyName = "";
		public float mDefaultPricePerPlay = 0.0f;
		public float mMaximumPeakPopularity = 0.0f;
		public int mPeakPopularityDuration = 0;
		public int mPeakPopularityTailoffDuration = 0;
		public float mDefaultDifficulty = 0.0f;
        public float mMonthlyPowerFee = 0.0f;
		public float mPercentDamagePerMonth = 0.0f;
		public float mRandomPercentOfBreakagePerMonth = 0f;
		public string mAssetName = "";
		public int mGridSpaces = 1;
		public string mFlyerInformation = "";
		/// <summary>
		/// Distance along the body mesh's Backward vector at which DoCoinSlotEffect places the coin
		/// emitter. Pinball machines use the larger value.
		/// </summary>
		private const float IN_FRONT_OF_MACHINE_DISTANCE_FOR_COINS = 500.0f;
		private const float IN_FRONT_OF_MACHINE_DISTANCE_FOR_COINS__PINBALLS = 1950.0f;
		/// <summary>
		/// Seconds since the last spew after which EnableDisableCoinSlotEffect turns the particle
		/// system off, while the mini game is not running.
		/// </summary>
		private const int COIN_SLOT_PARTICLE_EFFECTS_SECONDS_TO_DISABLE = 10;
		/// <summary>
		/// Emitter heights, set after the position has been scaled up by 100 and before it is
		/// scaled back down. The final Y is therefore 0.6 for stand-ups, 0.8 for pinballs and 0.4
		/// for sit-downs.
		/// </summary>
		private const float COIN_SLOT_HEIGHT_FROM_GROUND__STANDUP = 60.0f;
		private const float COIN_SLOT_HEIGHT_FROM_GROUND__PINBALL = 80.0f;
		private const float COIN_SLOT_HEIGHT_FROM_GROUND__SITDOWN = 40.0f;
		/// <summary>
		/// Coins added on each update while the mini game runs. Any request of
		/// NUM_COINS_SPEWED_ON_REPAIR (50) or more coins doubles the particle velocity range.
		/// </summary>
		private int NUM_COINS_SPEWED_PER_UPDATE = 2;
		public int NUM_COINS_SPEWED_ON_REPAIR = 50;
		private FountainParticleSystem mcCoinSlotParticleSystem = null;
		/// <summary>
		/// Time since the last coin spew. It is accumulated in EnableDisableCoinSlotEffect and
		/// reset by DoCoinSlotEffect and by SetMachineState_ACTIVE.
		/// </summary>
		private TimeSpan mCoinSlotTimer = TimeSpan.Zero;
		private CoinSlotMiniGame mCoinSlotMiniGame = null;
		public CoinBox mCoinBox = null;
		private ArcadeMachineDamageComponent mArcadeMachineDamageComponent = null;
		private MachineWobble mMachineWobble = null;
        /// <summary>
        /// Countdown until the next title-specific sound. It is re-rolled between 10 and 20 seconds
        /// each time it expires and on game start or resume.
        /// </summary>
        public TimeSpan mMachineAmbientTimer = TimeSpan.Zero;
		private TimeSpan mCustomAudioEffectTimer = TimeSpan.Zero;
		/// <summary>
		/// Mesh indices inside the cabinet model. Cocktail models hold the left chair, body and
		/// right chair at 0, 1 and 2, and sit-down-with-chair models hold the body at 0 and the
		/// chair at 1. Every other type uses mesh 0 for the body.
		/// </summary>
		private const int COCKTAIL_MACHINE_SCENE_INDEX = 1;
		private const int COCKTAIL_MACHINE_LEFT_CHAIR_INDEX = 0;
		private const int COCKTAIL_MACHINE_RIGHT_CHAIR_INDEX = 2;
		private const int SITDOWN_WITH_CHAIR_MACHINE_SCENE_INDEX = 0;
		private const int SITDOWN_WITH_CHAIR_MACHINE_CHAIR_INDEX = 1;
		public string mCurrentMachineDamage = "";
        private bool mHomeVersionAvailable = false;
		/// <summary>
		/// Per-machine identifier stored here for other code; it starts at -1 and is only set and
		/// read through its accessors.
		/// </summary>
		private int mUniqueMachineIdentifier = INVALID_UNIQUE_MACHINE_IDENTIFIER;
		public bool mHasMachineBeenActiveAtLeastOnce = false;
		public bool mIsOverHotSquare = false;
		public ArcadeRoom.eBackToTheWall mHasBackToAWall = ArcadeRoom.eBackToTheWall.BACK_TO_A_WALL__INVALID;

		public bool mMachineAvailableForGameCollector = true;
		public bool mHasExpired = false;

        /// <summary>
        /// Avatar slots, where INVALID_AVATAR_INDEX means free. A nonzero cool-off period blocks
        /// ordinary avatars from taking a free slot; see CanMachineSupportAnAvatar.
        /// </summary>
        public int mAvatarIndex_Player1 = AvatarManagerBase.INVALID_AVATAR_INDEX;
		public int mAvatarIndex_Player2 = AvatarManagerBase.INVALID_AVATAR_INDEX;
		public TimeSpan mAvatarCoolOffPeriod = TimeSpan.Zero;

		private const float MIN_CUSTOM_AUDIO_EFFECT_DELAY = 10.0f;
		private const float MAX_CUSTOM_AUDIO_EFFECT_DELAY = 20.0f;
 
		public ArcadeMachineDefinition.eGenres mGenre;
		public ArcadeMachineDefinition.eControlType mControlType;
		public ArcadeMachineDefinition.eDisplayType mDisplayType;
		public ArcadeMachineDefinition.Types mType;

		/// <summary>
		/// Christmas-tree state. The timer counts down to the next toggle of the lit model, one
		/// second apart.
		/// </summary>
		private TimeSpan mChristmasLightsTimer = TimeSpan.Zero;
		private bool mChristmasLightsOn = false;
        private float CHRISTMAS_LIGHTS_FLICKER_DELAY = 1.0f;

        /// <summary>
        /// The order matters here. Helper components come first because LoadContent uses the damage
        /// component; both model variants load before Disable, which touches their meshes; shadows
        /// load after Disable. mType and mFakeCompanyName choose the meshes, so they must already
        /// hold this machine's values.
        /// </summary>
        public override void Initialize(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, string path, Matrix worldmatrix)
		{
			ArcadecraftGame = arcadecraft_game;

			// Each helper receives this entity, and the milestone component also loads its content
			// here.
			mArcadeMachinePopularity = new ArcadeMachinePopularity();
			mArcadeMachinePopularity.Initialize(arcadecraft_game, this);
            mArcadeMachineMilestones = new ArcadeMachineMilestones();
            mArcadeMachineMilestones.Initialize(arcadecraft_game, this);
			mArcadeMachineMilestones.LoadContent();

			mCoinSlotMiniGame = new CoinSlotMiniGame();
			mCoinSlotMiniGame.Initialize(arcadecraft_game, this);
			mCoinBox = new CoinBox();
			mCoinBox.Initialize(arcadecraft_game, this);
			mArcadeMachineDamageComponent = new ArcadeMachineDamageComponent();
			mArcadeMachineDamageComponent.Initialize(arcadecraft_game, this);
			mMachineWobble = new MachineWobble();
			mMachineWobble.Initialize(arcadecraft_game, this);

			mAssetName = "Models/ArcadeMachines/" + path + "OFF";  // we load this first because we overwrite SceneObject_OFF in the enable function
			SceneObject_OFF = LoadMachineModel(mAssetName, SceneObject_OFF, ref mChairLeft_OFF, ref mChairRight_OFF, sceneinterface, worldmatrix);

			mAssetName = "Models/ArcadeMachines/" + path; // set the new mAssetName here and then call LoadMachineModel() now that the OFF version is loaded
			SceneObject = LoadMachineModel(mAssetName, SceneObject, ref mChairLeft_ON, ref mChairRight_ON, sceneinterface, worldmatrix);

			// Forces the first CalculateRotation to build every matrix from the starting position.
			mUpdatePositionAndRotation = true;

			PrepForEmmisiveMap();
			mCurrentRotation = 0.0f;

			LoadContent(arcadecraft_game, sceneinterface, worldmatrix); // load content before diabling, which calls DisableObject_EmmisiveMap()
			// Disable leaves the machine inactive at the origin with the body and chairs hidden.
			// SetDefaultObjectVisibilityOptions at the end then shows the OFF model and the
			// chairs.
			Disable();

			mAvatarIndex_Player1 = AvatarManagerBase.INVALID_AVATAR_INDEX;
			mAvatarIndex_Player2 = AvatarManagerBase.INVALID_AVATAR_INDEX;
			ResetMachinesCoolOffPeriod();

			// These objects are created after Disable, so Disable neither hid nor moved them;
			// SetDefaultObjectVisibilityOptions below sets their visibility.
			GetMachinesUnderShadow(sceneinterface, worldmatrix);
			GetShadowCasterForThisMachine(sceneinterface, worldmatrix);

			mCoinSlotTimer = TimeSpan.Zero;
			mMachineAmbientTimer = TimeSpan.Zero;

			// On a fresh machine the sequel count is zero, so this only resets the sequel fields
			// and does not touch the popularity component.
			ClearMachinesSequelingInfo();

			mHasMachineBeenActiveAtLeastOnce = false;
			mIsOverHotSquare = false;
			mHasBackToAWall = ArcadeRoom.eBackToTheWall.BACK_TO_A_WALL__INVALID;
			mMachineAvailableForGameCollector = true;
            mHasExpired = false;
			// A random first delay between 10 and 20 seconds keeps machines placed together from
			// playing their sounds in step.
			mCustomAudioEffectTimer = TimeSpan.FromSeconds(RNG.GetRandomFloat(MIN_CUSTOM_AUDIO_EFFECT_DELAY, MAX_CUSTOM_AUDIO_EFFECT_DELAY));

			// Because Disable left the state inactive, this shows SceneObject_OFF, hides
			// SceneObject and sets every shadow object.
			SetDefaultObjectVisibilityOptions();
		}

		/// <summary>
		/// Loads path into the inherited Model, builds a SceneObject from the body mesh and, for
		/// chair types, separate chair objects, then submits each one to the scene's object
		/// manager. The incoming scene_object value is replaced rather than reused. The chair refs
		/// are written only for the two chair types, so for other types they keep what the caller
		/// passed. Model is left holding the last model loaded, which is the ON model after
		/// Initialize.
		/// </summary>
		private SceneObject LoadMachineModel(string path, SceneObject scene_object, ref SceneObject scene_object_chair_left, ref SceneObject scene_object_chair_right, SceneInterface sceneinterface, Matrix worldmatrix)
		{
			Model = ArcadecraftGame.mContentRepository.Load<Model>(path);

			// Body mesh index: 1 for the cocktail type and 0 for everything else, because the
			// sit-down-with-chair index is also 0.
			int mesh_id = 0;
			if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
			{
				mesh_id = COCKTAIL_MACHINE_SCENE_INDEX;
			}
			else if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR)
			{
				mesh_id = SITDOWN_WITH_CHAIR_MACHINE_SCENE_INDEX;
			}

			// set the arcade machine
			ModelMesh mesh = Model.Meshes[mesh_id];
			scene_object = new SceneObject(mesh);
			scene_object.World = worldmatrix;
			scene_object.UpdateType = UpdateType.Moving;  // we need to tell the graphics engine that we might change anything about SUbjectFollower at any time
			sceneinterface.ObjectManager.Submit(scene_object);

			// set the left chair
			if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
			{
				mesh = Model.Meshes[COCKTAIL_MACHINE_LEFT_CHAIR_INDEX];
				scene_object_chair_left = new SceneObject(mesh);
				scene_object_chair_left.World = worldmatrix;
				scene_object_chair_left.UpdateType = UpdateType.Moving;
				sceneinterface.ObjectManager.Submit(scene_object_chair_left);

				mesh = Model.Meshes[COCKTAIL_MACHINE_RIGHT_CHAIR_INDEX];
				scene_object_chair_right = new SceneObject(mesh);
				scene_object_chair_right.World = worldmatrix;
				scene_object_chair_right.UpdateType = UpdateType.Moving;
				sceneinterface.ObjectManager.Submit(scene_object_chair_right);
			}
			else if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR)
			{
				mesh = Model.Meshes[SITDOWN_WITH_CHAIR_MACHINE_CHAIR_INDEX];
				scene_object_chair_left = new SceneObject(mesh);
				scene_object_chair_left.World = worldmatrix;
				scene_object_chair_left.UpdateType = UpdateType.Moving;
				sceneinterface.ObjectManager.Submit(scene_object_chair_left);

				// Single-chair machines have no right chair, so the right ref is cleared.
				scene_object_chair_right = null;
			}

			return scene_object;
		}

		/// <summary>
		/// Builds the floor shadow by name: "UnderShadow" plus a two-letter type suffix, for
		/// example "UnderShadowCT" for a cocktail table, with "SU" for any type not listed. If the
		/// shared model is missing or has no mesh with that name, mUnderShadow stays null and all
		/// floor-shadow handling is skipped.
		/// </summary>
		private void GetMachinesUnderShadow(SynapseGaming.LightingSystem.Core.SceneInterface sceneinterface, Matrix worldmatrix)
		{
			string mesh_name = "UnderShadow";
			if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_ENCLOSED)
			{
				mesh_name += "SD";
			}
			else if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
			{
				mesh_name += "CT";
			}
			else if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR)
			{
				mesh_name += "SW";
			}
			else if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_PINBALL_MACHINE)
			{
				mesh_name += "PB";
			}
			else
			{
				mesh_name += "SU";
			}

			// Linear search by mesh name. The first match wins and the loop stops.
			Model model = ArcadecraftGame.GetUnderShadowModels();
			if (model != null)
			{
				for (int i = 0; i < model.Meshes.Count; i++)
				{
					if (model.Meshes[i].Name == mesh_name)
					{
						ModelMesh mesh = model.Meshes[i];
						mUnderShadow = new SceneObject(mesh);
		
						mUnderShadow.World = worldmatrix;
						mUnderShadow.UpdateType = UpdateType.Moving;  // we need to tell the graphics engine that we might change anything about SUbjectFollower at any time
						sceneinterface.ObjectManager.Submit(mUnderShadow);
		
						break;
					}
				}
			}
		}

		/// <summary>
		/// Builds the shadow caster for the body and, for chair types, for each chair. Stand-up and
		/// sit-down-with-chair types append a suffix to "Shadow" plus the company name, so company
		/// X on a stand-up looks for "ShadowXSU". The other listed types use fixed names. Any other
		/// type returns early and gets no casters at all.
		/// </summary>
		private void GetShadowCasterForThisMachine(SynapseGaming.LightingSystem.Core.SceneInterface sceneinterface, Matrix worldmatrix)
		{
			string mesh_name = "Shadow" + mFakeCompanyName;
			if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_1_PLAYER || 
				mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS)
			{
				// Returning here skips every caster for this title, chair casters included.
				if (mFakeGameTitle == "Orbitron")
				{
					return; // we manually load this shadow caster in for this machine in ArcadeRoom::Initialize()
				}
				mesh_name += "SU";
			}
			else if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR)
			{
				mesh_name += "SW";
			}
			else if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
			{
				mesh_name = "ShadowCocktailCT";
			}
			else if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_ENCLOSED)
			{
				mesh_name = "ShadowWaveSD";
			}
			else if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_PINBALL_MACHINE)
			{
				mesh_name = "ShadowPinballlPB";
			}
			else
			{
				return;
			}

			// The chair casters below also come from this same cabinet-shadow model.
			Model model = ArcadecraftGame.GetCabinetShadowModels();
			if (model != null)
			{
				for (int i = 0; i < model.Meshes.Count; i++)
				{
					if (model.Meshes[i].Name == mesh_name)
					{
						ModelMesh mesh = model.Meshes[i];
						mShadowCaster_Machine = new SceneObject(mesh);
			
						mShadowCaster_Machine.World = worldmatrix;
						mShadowCaster_Machine.UpdateType = UpdateType.Moving;  // we need to tell the graphics engine that we might change anything about SUbjectFollower at any time
						sceneinterface.ObjectManager.Submit(mShadowCaster_Machine);
			
						break;
					}
				}
			}

			// Sit-down-with-chair machines get a left chair caster only, while cocktail tables get
			// left and right. Both types look up the same left-chair mesh name.
			if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR)
			{
				mesh_name = "ShadowChair_Left";
				if (model != null)
				{
					for (int i = 0; i < model.Meshes.Count; i++)
					{
						if (model.Meshes[i].Name == mesh_name)
						{
							ModelMesh mesh = model.Meshes[i];
							mShadowCaster_LeftChair = new SceneObject(mesh);
			
							mShadowCaster_LeftChair.World = worldmatrix;
							mShadowCaster_LeftChair.UpdateType = UpdateType.Moving;  // we need to tell the graphics engine that we might change anything about SUbjectFollower at any time
							sceneinterface.ObjectManager.Submit(mShadowCaster_LeftChair);
			
							break;
						}
					}
				}
			}
			else if (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
			{
				mesh_name = "ShadowChair_Left";
				if (model != null)
				{
					for (int i = 0; i < model.Meshes.Count; i++)
					{
						if (model.Meshes[i].Name == mesh_name)
						{
							ModelMesh mesh = model.Meshes[i];
							mShadowCaster_LeftChair = new SceneObject(mesh);
			
							mShadowCaster_LeftChair.World = worldmatrix;
							mShadowCaster_LeftChair.UpdateType = UpdateType.Moving;  // we need to tell the graphics engine that we might change anything about SUbjectFollower at any time
							sceneinterface.ObjectManager.Submit(mShadowCaster_LeftChair);
			
							break;
						}
					}
				}

				mesh_name = "ShadowChair_Right";
				if (model != null)
				{
					for (int i = 0; i < model.Meshes.Count; i++)
					{
						if (model.Meshes[i].Name == mesh_name)
						{
							ModelMesh mesh = model.Meshes[i];
							mShadowCaster_RightChair = new SceneObject(mesh);
			
							mShadowCaster_RightChair.World = worldmatrix;
							mShadowCaster_RightChair.UpdateType = UpdateType.Moving;  // we need to tell the graphics engine that we might change anything about SUbjectFollower at any time
							sceneinterface.ObjectManager.Submit(mShadowCaster_RightChair);
			
							break;
						}
					}
				}
			}
		}

		public void Add_GenericArcadePopularityIncrease(ArcadeMachinePopularity.eGenericArcadePopularityIncreaseType type, float popularity_amount, TimeSpan exipry_date)
		{
			mArcadeMachinePopularity.Add_GenericArcadePopularityIncrease(type, popularity_amount, exipry_date);
		}

		/// <summary>
		/// Store index stored for other code; -1 until set.
		/// </summary>
		public void SetMachineInStoreIndex(int machine_in_store_index)
		{
			mMachineInStoreIndex = machine_in_store_index;
		}

		public int GetMachineInStoreIndex()
		{
			return mMachineInStoreIndex;
		}

		/// <summary>
		/// The mini game keeps its own copy of the index, so the two are always set together here.
		/// </summary>
		public void SetMachineIndex(int machine_index)
		{
			mMachineIndex = machine_index;
			mCoinSlotMiniGame.mMachineIndex = machine_index;
		}

		public int GetMachineIndex()
		{
			return mMachineIndex;
		}

		public void SetNextTimeToCheckForDamage()
		{
			mArcadeMachineDamageComponent.SetNextTimeToCheckForDamage();
		}

		public bool IsValidTimeToBreakMachine()
		{
			bool result = mArcadeMachineDamageComponent.IsValidTimeToBreakMachine();
			return result;
		}

		/// <summary>
		/// A change in the count syncs last week's popularity before the new count is stored;
		/// setting the same count again does nothing to popularity.
		/// </summary>
		public void SetNumSequelMachinesBesideUs(int num_sequel_machines)
		{
			if (mNumSequelMachinesBesideUs != num_sequel_machines)
			{
				mArcadeMachinePopularity.ForcePopularityFromLastWeekToBeInSync();
			}
			mNumSequelMachinesBesideUs = num_sequel_machines;
		}

		/// <summary>
		/// Syncs popularity only when the machine was counted as having sequels beside it, then
		/// clears the count, the check flag and the group code.
		/// </summary>
		public void ClearMachinesSequelingInfo()
		{
            if (mNumSequelMachinesBesideUs > 0)
            {
                mArcadeMachinePopularity.ForcePopularityFromLastWeekToBeInSync();
            }
			mNumSequelMachinesBesideUs = 0;
			mMachineIsPartOfSequelCheck = false;
			mUniqueSequelGroupCode = INVALID_UNIQUE_SEQUEL_GROUP_CODE;
		}

		public int GetNumSequelMachinesBesideUs()
		{
			return mNumSequelMachinesBesideUs;
		}

		public void SetMachineIsPartOfSequelCheck(bool state)
		{
			mMachineIsPartOfSequelCheck = state;
		}

		public bool IsMachineIsPartOfSequelCheck()
		{
			return mMachineIsPartOfSequelCheck;
		}

		public void SetMachinesUniqueGroupCode(int code)
		{
			mUniqueSequelGroupCode = code;
		}

		public int GetMachinesUniqueGroupCode()
		{
			return mUniqueSequelGroupCode;
		}

		/// <summary>
		/// Negative counts are ignored, so the stored value never drops below zero through this
		/// setter.
		/// </summary>
		public void SetNumDuplicateMachinesOnTheFloor(int num_duplicate_machines)
		{
			if (num_duplicate_machines >= 0)
			{
				mNumDuplicateMachinesOnTheFloor = num_duplicate_machines;
			}
		}

		public void IncrementNumDuplicateMachinesOnTheFloor()
		{
			mNumDuplicateMachinesOnTheFloor++;
		}

		/// <summary>
		/// Clamped at zero: decrementing from 0 leaves 0.
		/// </summary>
		public void DecrementNumDuplicateMachinesOnTheFloor()
		{
			if (mNumDuplicateMachinesOnTheFloor > 0)
			{
				mNumDuplicateMachinesOnTheFloor--;
			}
		}

		public int GetNumDuplicateMachinesOnTheFloor()
		{
			return mNumDuplicateMachinesOnTheFloor;
		}

		/// <summary>
		/// Stores the playable amount and shows or hides each chair by whether its player can play.
		/// A hidden chair uses Skip, and a shown chair uses GetVisibilityOptions. The OFF chairs
		/// then copy the ON chairs so the unlit model matches.
		/// </summary>
		public void SetThePhysicallyPlayableAmount(float playable_amount, bool player_1_playable, bool player_2_playable)
		{
			mPhysicallyPlayableAmount = playable_amount;

			if (Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL)
			{
				if (player_1_playable)
				{
					mChairLeft_ON.Visibility = GetVisibilityOptions();
				}
				else
				{
					mChairLeft_ON.Visibility = ObjectVisibility.Skip;
				}

				if (player_2_playable)
				{
					mChairRight_ON.Visibility = GetVisibilityOptions();
				}
				else
				{
					mChairRight_ON.Visibility = ObjectVisibility.Skip;
				}
			}
			else if (Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_1_PLAYER_WITH_CHAIR)
			{
				if (player_1_playable)
				{
					mChairLeft_ON.Visibility = GetVisibilityOptions();
				}
				else
				{
					mChairLeft_ON.Visibility = ObjectVisibility.Skip;
				}
			}

			// mChairLeft_ON is set whenever mChairLeft_OFF is, because both come from the same
			// chair type in LoadMachineModel.
			if (mChairLeft_OFF != null)
			{
				mChairLeft_OFF.Visibility = mChairLeft_ON.Visibility;
			}

			if (mChairRight_OFF != null)
			{
				mChairRight_OFF.Visibility = mChairRight_ON.Visibility;
			}
		}

		public float GetThePhysicallyPlayableAmount()
		{
			return mPhysicallyPlayableAmount;
		}

		/// <summary>
		/// A pending emissive preparation runs first. While the simulation runs, an active machine
		/// advances its super-gamer and generic popularity timers, durability, popularity and then
		/// earnings, in that order, and an idle machine only updates popularity. Components,
		/// position, particles, the mini game, lights and audio update every call regardless of
		/// state.
		/// </summary>
		public override void Update(GameTime game_time)
		{
			if (mPrepForEmmisiveMap_Requested)
			{
				PrepForEmmisiveMap();
				mPrepForEmmisiveMap_Requested = false;

				// Machines left inactive or being edited go back to showing the OFF model after
				// the preparation.
				if (mState != Actions.ARCADE_MACHINE_STATE_ACTIVE)
				{
					DisableEmmisiveMap();
				}
			}

			if (ArcadecraftGame.IsSimEngineEnabled())
			{
				if (mState == Actions.ARCADE_MACHINE_STATE_ACTIVE)
				{
					mArcadeMachinePopularity.Update_SuperGamerPopularityTimer(game_time);
					mArcadeMachinePopularity.Update_GenericArcadePopularityIncrease(game_time);
					CALCULATION_UpdateDurability(game_time);
					// Earnings read mCurrentPopularity, so popularity is updated before
					// CALCULATION_UpdateEarnings in the same call.
					mArcadeMachinePopularity.CALCULATION_UpdatePopularity(game_time);
					CALCULATION_UpdateEarnings(game_time);
				}
				else
				{
					mArcadeMachinePopularity.CALCULATION_UpdatePopularity(game_time);
				}
			}

			Update_CoolOffPeriod(game_time);
			mCoinBox.Update(game_time);
			mArcadeMachineDamageComponent.Update(game_time);
			mMachineWobble.Update(game_time);
			mArcadeMachineMilestones.Update(game_time);

			// Recomputes matrices and bounds if anything is dirty, and makes a carried machine
			// follow the grid selector.
			UpdatePosition();
			UpdateParticleEffects(game_time);
			mCoinSlotMiniGame.Update(game_time);
			
            FlickerChristmasLights(game_time);
			UpdateCustomAudioEffect(game_time);

			// While a wobble runs the flag is raised every update. The CalculateRotation in the
			// next update's UpdatePosition then applies the new wobble angle.
			if (mMachineWobble.mWobbleActive)
			{
				mUpdatePositionAndRotation = true;
			}
		}

		/// <summary>
		/// Runs only while active. When the countdown reaches zero it draws a new 10 to 20 second
		/// delay and asks the audio manager for the sound tied to this machine's title.
		/// </summary>
		public void UpdateCustomAudioEffect(GameTime game_time)
		{
            if (IsActive())
            {
				mCustomAudioEffectTimer -= game_time.ElapsedGameTime;
				if (mCustomAudioEffectTimer <= TimeSpan.Zero)
				{
					mCustomAudioEffectTimer = TimeSpan.FromSeconds(RNG.GetRandomFloat(MIN_CUSTOM_AUDIO_EFFECT_DELAY, MAX_CUSTOM_AUDIO_EFFECT_DELAY));

					ArcadecraftGame.mcAudioManager.PlayMachineSpecificAudio(GetFakeGameTitle_FIXED(), this);
				}
			}
		}

        /// <summary>
        /// Applies only to the Christmas-tree type while it is active. Each second it flips the
        /// flag and swaps between the lit and unlit models, so the lights blink on for one second
        /// and off for the next.
        /// </summary>
        public void FlickerChristmasLights(GameTime game_time)
        {
            if (Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
            {
                if (mState == Actions.ARCADE_MACHINE_STATE_ACTIVE)
                {
                    mChristmasLightsTimer -= game_time.ElapsedGameTime;
                    if (mChristmasLightsTimer <= TimeSpan.Zero)
                    {
                        mChristmasLightsOn = !mChristmasLightsOn;
                        mChristmasLightsTimer = TimeSpan.FromSeconds(CHRISTMAS_LIGHTS_FLICKER_DELAY);
                        if (mChristmasLightsOn)
                        {
                            EnableEmmisiveMap();
                        }
                        else
                        {
                            DisableEmmisiveMap();
                        }
                    }
                }
            }
        }

		public bool UpdateMachineWobble(GameTime game_time)
		{
			return mMachineWobble.Update(game_time);
		}

        /// <summary>
        /// Removes mPercentDamagePerMonth / 150 durability per elapsed second and clamps at zero.
        /// With a value of 3, that is 0.02 per second, so a machine at durability 1.0 reaches zero
        /// after 50 seconds of active play.
        /// </summary>
        private void CALCULATION_UpdateDurability(GameTime game_time)
        {
            float elapsed_time = (float)game_time.ElapsedGameTime.TotalSeconds;
            float actual_time_to_destroy_in_seconds = (float)mPercentDamagePerMonth / 150.0f;
            float seconds_to_update_by = elapsed_time * actual_time_to_destroy_in_seconds;

            mCurrentDurability -= seconds_to_update_by;
            if (mCurrentDurability < 0.0f)
            {
                mCurrentDurability = 0.0f;
            }
        }

        public void HandleDamageToMachine(GameTime game_time, ArcadeMachineDamageComponent.eDamageTypes damage_type)
        {
            mArcadeMachineDamageComponent.HandleDamageToMachine(game_time, damage_type);
        }

		/// <summary>
		/// Earnings are zero while a super gamer holds the machine, for Christmas trees, and when
		/// the playable amount is zero. Otherwise a base rate from difficulty is scaled by price,
		/// type, room popularity and machine popularity, and the elapsed share of that rate is
		/// added to the three money totals and the coin box.
		/// </summary>
		private void CALCULATION_UpdateEarnings(GameTime game_time)
		{
            if (mPhysicallyPlayableAmount == 0.0f)
            {
                return;  // can't earn money where there's nothing to play
            }

			if (DoesMachineHaveSuperGamerAttached() == false)
			{
				if (Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
                {
                    return;
                }

				float elapsed_time = (float)game_time.ElapsedGameTime.TotalSeconds;

				mEarningsPerSecond = 0.0f;
				float price_per_play = GetCurrentPricePerPlay();
				float difficulty = GetCurrentDifficulty();

				// The comparisons are exact, so only difficulties of 0, 0.5 and 1 give a base
				// rate; any other value leaves mEarningsPerSecond at 0 and the machine earns
				// nothing.
				if (difficulty == 0.0f)
				{
					mEarningsPerSecond = 6.0f;
				}
				else if (difficulty == 0.50f)
				{
					mEarningsPerSecond = 10.0f;
				}
				else if (difficulty == 1.0f)
				{
                    mEarningsPerSecond = 13.333333f;
                }

				// Pop machines and jukeboxes earn a tenth of the cabinet rate.
				if ((Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_POP_MACHINE) ||
                    (Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_JUKEBOX))
				{
                    mEarningsPerSecond *= 0.1f;
				}

				// Price is also matched exactly. At 0.25 or any other unlisted price the rate is
				// unchanged, at 0.5 it doubles, and at 1.0 it is multiplied by four.
				if (price_per_play == 0.50f)
				{
					mEarningsPerSecond *= 2.0f;
				}
				else if (price_per_play == 1.0f)
				{
					mEarningsPerSecond *= 4.0f;
				}

				// The rate is scaled by the room's popularity, and by 1.5 times that popularity
				// for two-player simultaneous machines.
				float room_popularity = ArcadecraftGame.GetArcadePopularity();

				if (CanMachineSupportTwoAvatars_Simultaneously())
				{
					// we're assuming the avatars are playing soly on the "Machine Play Area", and not on the "Avatar Walking Area" (near the dance pad)
					room_popularity *= 1.5f;
				}

				mEarningsPerSecond *= room_popularity;  // make the machine more or less attractive to play based on how good the room is
				float earnings_this_time = 0.0f;

				// Worked example: difficulty 0.5 gives 10, price 1.0 makes it 40, room popularity
				// 0.8 makes it 32, and machine popularity 0.5 leaves 16 per second. A 1/60 second
				// frame therefore adds about 0.267 to each total.
				mEarningsPerSecond *= mArcadeMachinePopularity.mCurrentPopularity;
				earnings_this_time = elapsed_time * mEarningsPerSecond;

				mMoneyMadeThisMonth += earnings_this_time;
				mMoneyMadeSoFar += earnings_this_time;
				mMoneyMadeSinceLastRepair += earnings_this_time;
				mCoinBox.AddEarnings(earnings_this_time);
			}
		}

		public override void Game_StartNew(GameTime game_time)
		{
		}

		/// <summary>
		/// Resume first clears avatars and timers through the shared start path, then lets the coin
		/// box and damage component restore their own timing.
		/// </summary>
		public override void Game_Resume(GameTime game_time)
		{
			Game_StartNewOrResume(game_time);
			mCoinBox.Game_Resume(game_time);
			mArcadeMachineDamageComponent.Game_Resume(game_time);
		}

		/// <summary>
		/// Clears both avatar slots and the cool-off, and re-rolls the audio delay, so a started or
		/// resumed game begins with an empty machine.
		/// </summary>
		public override void Game_StartNewOrResume(GameTime game_time)
		{
			mAvatarIndex_Player1 = AvatarManagerBase.INVALID_AVATAR_INDEX; // have to do this in Game_StartNewOrResume() instead because of the order this and SetDefaultObjectVisibilityOptions() are called
			mAvatarIndex_Player2 = AvatarManagerBase.INVALID_AVATAR_INDEX;
			ResetMachinesCoolOffPeriod();
			mCustomAudioEffectTimer = TimeSpan.FromSeconds(RNG.GetRandomFloat(MIN_CUSTOM_AUDIO_EFFECT_DELAY, MAX_CUSTOM_AUDIO_EFFECT_DELAY));
		}

		/// <summary>
		/// Ending a game hides every mesh and parks the machine at the origin.
		/// </summary>
		public override void Game_End(GameTime game_time)
		{
			Disable();
		}

		/// <summary>
		/// Returns GeometryAndShadow when a body shadow caster exists and LightShadow when it does
		/// not. Both visible models and the chairs use this choice.
		/// </summary>
		private ObjectVisibility GetVisibilityOptions()
		{
			if (mShadowCaster_Machine != null)
			{
				return (ObjectVisibility.GeometryAndShadow);  // we do this so we can add Alpha to each shadow caster later on
			}
			else
			{
				return (ObjectVisibility.LightShadow);
			}
		}

		/// <summary>
		/// Shows exactly one of the ON and OFF body models, depending on whether the machine is
		/// active. It also shows both chair sets with the same visibility and turns the floor
		/// shadow and casters on unless a debug hide mode is set.
		/// </summary>
		public override void SetDefaultObjectVisibilityOptions()
		{
			if (IsActive())
			{
				SceneObject.Visibility = GetVisibilityOptions();
				SceneObject_OFF.Visibility = ObjectVisibility.Skip;
			}
			else
			{
				SceneObject.Visibility = ObjectVisibility.Skip;
				SceneObject_OFF.Visibility = GetVisibilityOptions();
			}

			if (mChairLeft_ON != null)
			{
				mChairLeft_ON.Visibility = GetVisibilityOptions();
			}
			if (mChairRight_ON != null)
			{
				mChairRight_ON.Visibility = GetVisibilityOptions();
			}

			if (mChairLeft_OFF != null)
			{
				mChairLeft_OFF.Visibility = mChairLeft_ON.Visibility;
			}
			if (mChairRight_OFF != null)
			{
				mChairRight_OFF.Visibility = mChairRight_ON.Visibility;
			}

			EnableUnderShadow();
			EnableShadowCasters();
		}

		/// <summary>
		/// The particle system is created only once, so a second LoadContent reuses it. It is
		/// registered with the game's particle manager, uses draw order 114, has automatic memory
		/// management turned off and starts disabled until DoCoinSlotEffect enables it.
		/// </summary>
		public override void LoadContent(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, Matrix worldmatrix)
		{
            mArcadeMachineDamageComponent.LoadContent();

			if(this.mcCoinSlotParticleSystem == null)
			{
				this.mcCoinSlotParticleSystem = new FountainParticleSystem(this.ArcadecraftGame);
				this.mcCoinSlotParticleSystem.DrawOrder = 114;
				this.ArcadecraftGame.mcParticleSystemManager.AddParticleSystem(this.mcCoinSlotParticleSystem);
				this.mcCoinSlotParticleSystem.AutoInitialize(this.ArcadecraftGame.GraphicsDevice, this.ArcadecraftGame.Content, this.ArcadecraftGame.mcSpriteBatch);
				this.mcCoinSlotParticleSystem.AutoMemoryManagerSettings.MemoryManagementMode = AutoMemoryManagerModes.Disabled;
				this.mcCoinSlotParticleSystem.Enabled = false;
			}
		}
 
		/// <summary>
		/// Unloads the damage and milestone content and destroys the particle system, then asks the
		/// game for a garbage collection and has the scene's object manager optimize.
		/// </summary>
		public override void UnloadContent()
		{
			mArcadeMachineDamageComponent.UnloadContent();
			mArcadeMachineMilestones.UnloadContent();

			if (this.mcCoinSlotParticleSystem != null)
			{
				this.mcCoinSlotParticleSystem.Destroy();
			}

			ArcadecraftGame.Request_GarbageCollection();
			ArcadecraftGame.mSceneInterface.ObjectManager.Optimize();
		}

		/// <summary>
		/// SetMachineState_ACTIVE can leave the machine inactive when it is damaged, and the
		/// visibility call that follows reflects whichever state actually resulted.
		/// </summary>
		public override void Enable()
		{
			SetMachineState_ACTIVE();
			SetDefaultObjectVisibilityOptions();

			UpdatePosition();
		}

		/// <summary>
		/// Parks the machine at the origin. Because Position is then zero, each mesh matrix built
		/// below is a translation by zero, with no rotation. Every body, chair and shadow object is
		/// hidden and both avatar slots are freed. Chair, floor-shadow and caster objects are
		/// single-mesh, so only mesh 0 is set for them.
		/// </summary>
		public override void Disable()
		{
			SetMachineState_INACTIVE();

			SetPosition(Vector3.Zero);
			for (int i = 0; i < SceneObject.RenderableMeshes.Count; i++)
			{
				RenderableMesh mesh = SceneObject.RenderableMeshes[i];
				Matrix mesh_to_world = Matrix.CreateTranslation(Position);
				mesh.MeshToObject = mesh_to_world;
			}
			SceneObject.Visibility = ObjectVisibility.Skip;

			for (int i = 0; i < SceneObject_OFF.RenderableMeshes.Count; i++)
			{
				RenderableMesh mesh = SceneObject_OFF.RenderableMeshes[i];
				Matrix mesh_to_world = Matrix.CreateTranslation(Position);
				mesh.MeshToObject = mesh_to_world;
			}
			SceneObject_OFF.Visibility = ObjectVisibility.Skip;

			if (mChairLeft_ON != null)
			{
				RenderableMesh mesh = mChairLeft_ON.RenderableMeshes[0];
				Matrix mesh_to_world = Matrix.CreateTranslation(Position);
				mesh.MeshToObject = mesh_to_world;

				mChairLeft_ON.Visibility = ObjectVisibility.Skip;
			}

			if (mChairRight_ON != null)
			{
				RenderableMesh mesh = mChairRight_ON.RenderableMeshes[0];
				Matrix mesh_to_world = Matrix.CreateTranslation(Position);
				mesh.MeshToObject = mesh_to_world;

				mChairRight_ON.Visibility = ObjectVisibility.Skip;
			}

			if (mChairLeft_OFF != null)
			{
				RenderableMesh mesh = mChairLeft_OFF.RenderableMeshes[0];
				Matrix mesh_to_world = Matrix.CreateTranslation(Position);
				mesh.MeshToObject = mesh_to_world;

				mChairLeft_OFF.Visibility = ObjectVisibility.Skip;
			}

			if (mChairRight_OFF != null)
			{
				RenderableMesh mesh = mChairRight_OFF.RenderableMeshes[0];
				Matrix mesh_to_world = Matrix.CreateTranslation(Position);
				mesh.MeshToObject = mesh_to_world;

				mChairRight_OFF.Visibility = ObjectVisibility.Skip;
			}

            mAvatarIndex_Player1 = AvatarManagerBase.INVALID_AVATAR_INDEX;
            mAvatarIndex_Player2 = AvatarManagerBase.INVALID_AVATAR_INDEX;

            if (mUnderShadow != null)
            {
                RenderableMesh mesh = mUnderShadow.RenderableMeshes[0];
                Matrix mesh_to_world = Matrix.CreateTranslation(Position);
                mesh.MeshToObject = mesh_to_world;

                mUnderShadow.Visibility = ObjectVisibility.Skip;
            }

			if (mShadowCaster_Machine != null)
			{
				RenderableMesh mesh = mShadowCaster_Machine.RenderableMeshes[0];
				Matrix mesh_to_world = Matrix.CreateTranslation(Position);
				mesh.MeshToObject = mesh_to_world;

				mShadowCaster_Machine.Visibility = ObjectVisibility.Skip;
			}

			if (mShadowCaster_LeftChair != null)
			{
				RenderableMesh mesh = mShadowCaster_LeftChair.RenderableMeshes[0];
				Matrix mesh_to_world = Matrix.CreateTranslation(Position);
				mesh.MeshToObject = mesh_to_world;

				mShadowCaster_LeftChair.Visibility = ObjectVisibility.Skip;
			}

			if (mShadowCaster_RightChair != null)
			{
				RenderableMesh mesh = mShadowCaster_RightChair.RenderableMeshes[0];
				Matrix mesh_to_world = Matrix.CreateTranslation(Position);
				mesh.MeshToObject = mesh_to_world;

				mShadowCaster_RightChair.Visibility = ObjectVisibility.Skip;
			}
		}

		/// <summary>
		/// Called from Initialize and from Update when a preparation was requested.
		/// </summary>
		private void PrepForEmmisiveMap()
		{
		}

		/// <summary>
		/// Lighting a machine means showing the ON model and hiding the OFF one; the disable method
		/// does the reverse.
		/// </summary>
		private void EnableEmmisiveMap()
		{
			SceneObject.Visibility = GetVisibilityOptions();
			SceneObject_OFF.Visibility = ObjectVisibility.Skip;
		}

		private void DisableEmmisiveMap()
		{
			SceneObject.Visibility = ObjectVisibility.Skip;
			SceneObject_OFF.Visibility = GetVisibilityOptions();
		}

		public void DrawText(SpriteBatch sprite_batch)
		{
			mArcadeMachineMilestones.DrawText(sprite_batch);
		}

		public void ApplyWobble(bool do_big_wobble, MachineWobble.eWobbleDirections wobble_direction, bool pause_while_emptying_coin_box)
		{
			mMachineWobble.ApplyWobble(do_big_wobble, wobble_direction, pause_while_emptying_coin_box);
		}

		public void UnPauseWobble(bool force_end_without_wobble_animation)
		{
			mMachineWobble.UnPauseWobble(force_end_without_wobble_animation);
		}

		public bool IsWobbleActive()
		{
			return mMachineWobble.mWobbleActive;
		}

		/// <summary>
		/// Rebuilds the body, chair and floor-shadow matrices only when the dirty flag is set, then
		/// clears it. A caller that needs fresh matrices must set the flag first, for example
		/// through SetPosition or SetRotation.
		/// </summary>
		public void CalculateRotation()
		{
			if (mUpdatePositionAndRotation)
			{
				RotateMachineModel();
				RotateChairModels();
				RotateMachinesUnderShadow();

				mUpdatePositionAndRotation = false;
			}
		}

		/// <summary>
		/// Builds one matrix shared by both body models and, when visible, the body shadow caster.
		/// XNA multiplies row vectors, so spin * translation rotates about the model origin first
		/// and then moves the result to Position.
		/// </summary>
		private void RotateMachineModel()
		{
			Matrix translation_matrix = Matrix.Identity;
			Matrix spin_matrix = Matrix.Identity;
			Matrix mesh_to_world = Matrix.Identity;

			translation_matrix = Matrix.CreateTranslation(Position);
			// Turns the model about X by roughly minus a quarter turn before applying the yaw in
			// degrees.
			spin_matrix = Matrix.CreateRotationX(-1.57f);
			spin_matrix *= Matrix.CreateRotationY(MathHelper.ToRadians(mCurrentRotation));

			// The wobble tilts about X, about Z or both by the wobble component's current amount,
			// after the yaw has been applied.
			if (mMachineWobble.mWobbleActive)
			{
				if (mMachineWobble.mWobbleOn_XAxis)
				{
					float roation_amount = mMachineWobble.mCurrentWobbleAmount;
					spin_matrix *= Matrix.CreateRotationX(roation_amount);
				}
				if (mMachineWobble.mWobbleOn_ZAxis)
				{
					spin_matrix *= Matrix.CreateRotationZ(mMachineWobble.mCurrentWobbleAmount);
				}
			}

			mesh_to_world = spin_matrix * translation_matrix;

			int limiter = 0;
			for (limiter = 0; limiter < SceneObject.RenderableMeshes.Count; limiter++)
			{
				RenderableMesh mesh = SceneObject.RenderableMeshes[limiter];
				mesh.MeshToObject = mesh_to_world;
			}
			for (limiter = 0; limiter < SceneObject_OFF.RenderableMeshes.Count; limiter++)
			{
				RenderableMesh mesh = SceneObject_OFF.RenderableMeshes[limiter];
				mesh.MeshToObject = mesh_to_world;
			}
			// A hidden caster keeps its old matrix until it becomes visible and the flag is raised
			// again.
			if (mShadowCaster_Machine != null && mShadowCaster_Machine.Visibility != ObjectVisibility.Skip)
			{
				RenderableMesh mesh = mShadowCaster_Machine.RenderableMeshes[0];
				mesh.MeshToObject = mesh_to_world;
			}
		}

		/// <summary>
		/// Chairs get the base orientation and yaw but never the wobble tilt. A chair caster is
		/// moved only when a matching ON or OFF chair exists.
		/// </summary>
		private void RotateChairModels()
		{
			Matrix translation_matrix = Matrix.Identity;
			Matrix spin_matrix = Matrix.Identity;
			Matrix mesh_to_world = Matrix.Identity;

			translation_matrix = Matrix.CreateTranslation(Position);
			spin_matrix = Matrix.CreateRotationX(-1.57f);
			spin_matrix *= Matrix.CreateRotationY(MathHelper.ToRadians(mCurrentRotation));
			mesh_to_world = spin_matrix * translation_matrix;

			RenderableMesh mesh = null;
			if (mChairLeft_ON != null)
			{ 
				mesh = mChairLeft_ON.RenderableMeshes[0];
				mesh.MeshToObject = mesh_to_world;
			}
			if (mChairRight_ON != null)
			{
				mesh = mChairRight_ON.RenderableMeshes[0];
				mesh.MeshToObject = mesh_to_world;
			}

			if (mChairLeft_OFF != null)
			{ 
				mesh = mChairLeft_OFF.RenderableMeshes[0];
				mesh.MeshToObject = mesh_to_world;
			}
			if (mChairRight_OFF != null)
			{
				mesh = mChairRight_OFF.RenderableMeshes[0];
				mesh.MeshToObject = mesh_to_world;
			}

			if (mShadowCaster_LeftChair != null && (mChairLeft_ON != null || mChairLeft_OFF != null))
			{
				mesh = mShadowCaster_LeftChair.RenderableMeshes[0];
				mesh.MeshToObject = mesh_to_world;
			}
			if (mShadowCaster_RightChair != null && (mChairRight_ON != null || mChairRight_OFF != null))
			{
				mesh = mShadowCaster_RightChair.RenderableMeshes[0];
				mesh.MeshToObject = mesh_to_world;
			}
		}

		/// <summary>
		/// The floor shadow uses Position with Y forced to 0, so it stays on the floor while the
		/// machine is lifted 30 units during editing. It is skipped while hidden.
		/// </summary>
		private void RotateMachinesUnderShadow()
		{
			if (mUnderShadow != null && mUnderShadow.Visibility != ObjectVisibility.Skip)
			{
				Matrix translation_matrix = Matrix.Identity;
				Matrix spin_matrix = Matrix.Identity;
				Matrix mesh_to_world = Matrix.Identity;

				Vector3 new_position = Position;
				new_position.Y = 0.0f;

				RenderableMesh mesh = mUnderShadow.RenderableMeshes[0];
				translation_matrix = Matrix.CreateTranslation(new_position);
				spin_matrix = Matrix.CreateRotationX(-1.57f);
				spin_matrix *= Matrix.CreateRotationY(MathHelper.ToRadians(mCurrentRotation));
				mesh.MeshToObject = spin_matrix * translation_matrix;
			}
		}

		/// <summary>
		/// While the machine is being edited, or while its coin box is emptied after it was picked
		/// up, the machine tracks the grid selector 30 units above it. Matrices are then rebuilt if
		/// dirty, and the bounds of every existing object are recalculated before the audio update.
		/// </summary>
		public void UpdatePosition()
		{
			if (mState == Actions.ARCADE_MACHINE_STATE_BEING_EDITED || (mCoinBox.mIsEmptyingCoinBox && mCoinBox.mLastStateBeforeEmptyingCoinBox == Actions.ARCADE_MACHINE_STATE_BEING_EDITED))
			{
				Vector3 new_position = ArcadecraftGame.GetCurrentGridSelectorPosition();
				new_position.Y += 30.0f;
				
				SetPosition(new_position);
			}

			CalculateRotation();
			SceneObject.CalculateBounds();
			SceneObject_OFF.CalculateBounds();
			if (mChairLeft_ON != null) { mChairLeft_ON.CalculateBounds(); }
			if (mChairRight_ON != null) { mChairRight_ON.CalculateBounds(); }
			if (mChairLeft_OFF != null) { mChairLeft_OFF.CalculateBounds(); }
			if (mChairRight_OFF != null) { mChairRight_OFF.CalculateBounds(); }
			if (mUnderShadow != null) { mUnderShadow.CalculateBounds(); }
			if (mShadowCaster_Machine != null) { mShadowCaster_Machine.CalculateBounds(); }
			if (mShadowCaster_LeftChair != null) { mShadowCaster_LeftChair.CalculateBounds(); }
			if (mShadowCaster_RightChair != null) { mShadowCaster_RightChair.CalculateBounds(); }

			UpdateAudio();
		}

		private void UpdateParticleEffects(GameTime game_time)
		{
			EnableDisableCoinSlotEffect(game_time);
		}

		/// <summary>
		/// The timer grows every update. While the mini game runs, coins spew each update and each
		/// spew resets the timer, so the effect shuts off only after 10 seconds have passed without
		/// the mini game. Disabling also removes every live particle.
		/// </summary>
		private void EnableDisableCoinSlotEffect(GameTime game_time)
		{
			mCoinSlotTimer += game_time.ElapsedGameTime;

			if (mCoinSlotMiniGame.IsCoinSlotMiniGameActive())
			{
				bool spew_from_dollar_sign = false;
				DoCoinSlotEffect(spew_from_dollar_sign, Color.White, NUM_COINS_SPEWED_PER_UPDATE);
			}
			else
			{
				if (mcCoinSlotParticleSystem != null)
				{
					if (mcCoinSlotParticleSystem.Enabled)
					{
						if (mCoinSlotTimer > TimeSpan.FromSeconds(COIN_SLOT_PARTICLE_EFFECTS_SECONDS_TO_DISABLE))
						{
							mcCoinSlotParticleSystem.Enabled = false;
							mcCoinSlotParticleSystem.RemoveAllParticles();
						}
					}
				}
			}
		}

		/// <summary>
		/// Picking up puts the machine in the editing state, which unlights it. A jammed coin slot
		/// also tells the mini game about the pickup.
		/// </summary>
		public void PickupMachine(GameTime game_time)
		{
			SetMachineState_BEING_EDITED();

			if (GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED)
			{
				mCoinSlotMiniGame.PickupMachine(game_time);
			}
		}

		/// <summary>
		/// Undoes the 30-unit lift, then snaps to the grid selector's position if X or Z differ.
		/// Dropping clears a power-outage fault as a free repair and resets the Christmas-tree
		/// blink so the next update lights it at once.
		/// </summary>
		public void DropMachine(GameTime game_time)
		{
			Vector3 new_position = Position;
			new_position.Y -= 30.0f;
			SetPosition(new_position);

			Vector3 position_before_dropping = ArcadecraftGame.GetCurrentGridSelectorPosition();
			if (position_before_dropping.X != Position.X || position_before_dropping.Z != Position.Z)
			{
				SetPosition(position_before_dropping);
			}

			mCoinSlotMiniGame.DropMachine(game_time);

			if (GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__POWER_OUTAGE)
            {
                float repair_cost = 0.0f;
				MachineJustGotRepaired(repair_cost);
			}

			mChristmasLightsTimer = TimeSpan.Zero; // for the Christmas Tree
			mChristmasLightsOn = false; // for the Christmas Tree
		}

		/// <summary>
		/// Shows the floor shadow with geometry and shadow unless either debug hide option is on,
		/// in which case it is hidden.
		/// </summary>
		private void EnableUnderShadow()
		{
            if (mUnderShadow != null)
            {
				if (ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine() == false && ArcadecraftGame.IsDebugMenu_IsHideAllButAvatars() == false)
				{
					mUnderShadow.Visibility = ObjectVisibility.GeometryAndShadow;
				}
				else
				{
					DisableUnderShadow();
				}
            }
		}

		private void DisableUnderShadow()
		{
            if (mUnderShadow != null)
            {
                mUnderShadow.Visibility = ObjectVisibility.Skip;
            }
		}

		/// <summary>
		/// Casters show as shadow only, or are skipped while either debug hide option is on.
		/// </summary>
		private void EnableShadowCasters()
		{
			ObjectVisibility visibilty = (ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine() == false && ArcadecraftGame.IsDebugMenu_IsHideAllButAvatars() == false) ? ObjectVisibility.Shadow : ObjectVisibility.Skip;
			if (mShadowCaster_Machine != null)
			{
				mShadowCaster_Machine.Visibility = visibilty;
			}
			if (mShadowCaster_LeftChair != null)
			{
				mShadowCaster_LeftChair.Visibility = visibilty;
			}
			if (mShadowCaster_RightChair != null)
			{
				mShadowCaster_RightChair.Visibility = visibilty;
			}
		}

		/// <summary>
		/// A machine with any damage type other than INVALID is forced inactive and returns without
		/// touching the lit model or the cool-off. Otherwise activating starts a fresh cool-off,
		/// lights the model, tells the damage component and restarts the particle shut-off
		/// countdown if coins are still showing.
		/// </summary>
		public void SetMachineState_ACTIVE()
		{
			if (GetCurrentDamageType() != ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__INVALID)
			{
				mState = Actions.ARCADE_MACHINE_STATE_INACTIVE;
				return;
			}

			mState = Actions.ARCADE_MACHINE_STATE_ACTIVE;
			mUpdatePositionAndRotation = true;

			SetCoolOffPeriod();
			EnableEmmisiveMap();
			mArcadeMachineDamageComponent.SetMachineState_ACTIVE();

			if (mcCoinSlotParticleSystem != null)
			{
				if (mcCoinSlotParticleSystem.Enabled)
				{
					mCoinSlotTimer = TimeSpan.Zero;
				}
			}
		}

		public void SetMachineState_INACTIVE()
		{
			mState = Actions.ARCADE_MACHINE_STATE_INACTIVE;
			mUpdatePositionAndRotation = true;

			DisableEmmisiveMap();
		}

		/// <summary>
		/// Editing unlights the machine but leaves the dirty flag alone; UpdatePosition raises it
		/// through SetPosition as the machine follows the selector.
		/// </summary>
		public void SetMachineState_BEING_EDITED()
		{
			mState = Actions.ARCADE_MACHINE_STATE_BEING_EDITED;

			DisableEmmisiveMap();
		}

		public bool IsActive()
		{
			return (mState == Actions.ARCADE_MACHINE_STATE_ACTIVE);
		}

		public bool IsBeingEdited()
		{
			return (mState == Actions.ARCADE_MACHINE_STATE_BEING_EDITED);
		}

		public void SetAvatarIndex(int avatar_index, bool is_player_1)
		{
			if (is_player_1)
			{
				mAvatarIndex_Player1 = avatar_index;
			}
			else
			{
				mAvatarIndex_Player2 = avatar_index;
			}
		}

		public int GetAvatarIndex(bool is_player_1)
		{
			if (is_player_1)
			{
				return mAvatarIndex_Player1;
			}
			return mAvatarIndex_Player2;
		}

		public int GetAvatarIndex_Player1()
		{
			return mAvatarIndex_Player1;
		}

		public int GetAvatarIndex_Player2()
		{
			return mAvatarIndex_Player2;
		}

		/// <summary>
		/// Checks run in order. An inactive machine accepts only the change boy, and only when the
		/// coin box is full. Super gamers and Christmas trees refuse everyone. Angry gamers are
		/// refused on non-arcade, two-player simultaneous and sit-down machines. Zero popularity
		/// refuses everyone. Finally a free slot is needed, and for ordinary avatars the cool-off
		/// must also be zero.
		/// </summary>
		public bool CanMachineSupportAnAvatar(bool is_angry_gamer, bool is_change_boy)
		{
			if (IsActive() == false)
			{
				if (is_change_boy)
				{
					if (GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL)
					{
						return(true);
					}
				}

				return false;  // machines not available to play should not be adding avatars
			}

			if (DoesMachineHaveSuperGamerAttached() || Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_CHRISTMAS_TREE)
			{
				return false;  // the super gamer doesn't like other avatars when he's playing!
			}

			if (is_angry_gamer)
			{
				if (ArcadecraftGame.IsMachineAnArcadeMachine(this) == false || Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS || ArcadecraftGame.IsMachineASitDown(mMachineIndex))
				{
					return false;
				}
			}

			if (mArcadeMachinePopularity.GetCurrentMachinePopularity() <= 0.0f)
			{
				return(false);
			}

			bool result = false;

			// Example: a cocktail table with player 1 seated, player 2 free and no cool-off
			// accepts one more avatar; a single-player machine with player 1 seated accepts none.
			if (mAvatarCoolOffPeriod == TimeSpan.Zero || is_angry_gamer || is_change_boy)
			{
				if (CanMachineSupportTwoAvatars())
				{
					result = (mAvatarIndex_Player1 == AvatarManagerBase.INVALID_AVATAR_INDEX || mAvatarIndex_Player2 == AvatarManagerBase.INVALID_AVATAR_INDEX);
				}
				else
				{
					result = (mAvatarIndex_Player1 == AvatarManagerBase.INVALID_AVATAR_INDEX);
				}
			}

			return(result);
		}

		/// <summary>
		/// Returns false whenever the game reports no super gamer, even if both slots are occupied.
		/// </summary>
		public bool DoesMachineHaveSuperGamerAttached()
		{
			int super_gamer_index = ArcadecraftGame.GetSuperGamerAvatarIndex();
			if (super_gamer_index == AvatarManagerBase.INVALID_AVATAR_INDEX)
			{
				return (false);
			}
			else if (mAvatarIndex_Player1 == super_gamer_index || mAvatarIndex_Player2 == super_gamer_index)
			{
				return (true);
			}

			return false;
		}

		/// <summary>
		/// Player 2's avatar is consulted only when the player 1 slot is empty.
		/// </summary>
		public bool DoesMachineHaveAngryGamerAttached()
		{
			if (mAvatarIndex_Player1 != AvatarManagerBase.INVALID_AVATAR_INDEX)
			{
				if (ArcadecraftGame.GetAvatarInfo(mAvatarIndex_Player1).mIsAngryGamer)
				{
					return (true);
				}
			}
			else if (mAvatarIndex_Player2 != AvatarManagerBase.INVALID_AVATAR_INDEX)
			{
				if (ArcadecraftGame.GetAvatarInfo(mAvatarIndex_Player2).mIsAngryGamer)
				{
					return (true);
				}
			}

			return false;
		}

		/// <summary>
		/// Two slots are offered on cocktail tables and on two-player simultaneous stand-ups, but
		/// only the stand-up counts as simultaneous for the earnings bonus.
		/// </summary>
		public bool CanMachineSupportTwoAvatars()
		{
			return(mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_SITDOWN_2_PLAYER_COCKTAIL || mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS);
		}

		public bool CanMachineSupportTwoAvatars_Simultaneously()
		{
			return (mType == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_STANDUP_2_PLAYER_SIMULTANEOUS);
		}

		/// <summary>
		/// Seating an avatar starts a new cool-off, so no other ordinary avatar can join until it
		/// expires.
		/// </summary>
		public void EnableAvatar(int avatar_index, bool is_player_1)
		{
			SetAvatarIndex(avatar_index, is_player_1);
			SetCoolOffPeriod();
		}

		/// <summary>
		/// Player 1 is matched first. The cool-off restarts only when a slot was actually freed, so
		/// an unknown index changes nothing.
		/// </summary>
		public void DisableAvatar(int avatar_index)
		{
			bool avatar_disabled = false;
			if (mAvatarIndex_Player1 == avatar_index)
			{
				mAvatarIndex_Player1 = AvatarManagerBase.INVALID_AVATAR_INDEX;
				avatar_disabled = true;
			}
			else if (mAvatarIndex_Player2 == avatar_index)
			{
				mAvatarIndex_Player2 = AvatarManagerBase.INVALID_AVATAR_INDEX;
				avatar_disabled = true;
			}

			if (avatar_disabled)
			{
				SetCoolOffPeriod();
			}
		}

		/// <summary>
		/// Once less than a whole second remains, the period snaps to zero. A 4-second period
		/// therefore frees the machine after about 3 seconds, and an already-zero period is reset
		/// to zero on every call.
		/// </summary>
		private void Update_CoolOffPeriod(GameTime game_time)
		{
			mAvatarCoolOffPeriod -= game_time.ElapsedGameTime;
			if (mAvatarCoolOffPeriod.TotalSeconds < 1.0f)
			{
				ResetMachinesCoolOffPeriod();
			}
		}

		/// <summary>
		/// Draws a whole-second period from the 3 to 5 bounds and doubles it while Is1984Event() is
		/// true.
		/// </summary>
		public void SetCoolOffPeriod()
		{
			int seconds = RNG.GetRandomInt(MIN_AVATAR_COOLOFF_PERIOD, MAX_AVATAR_COOLOFF_PERIOD);
			if (ArcadecraftGame.Is1984Event())
			{
				seconds *= 2;
			}
			mAvatarCoolOffPeriod = TimeSpan.FromSeconds(seconds);
		}

		public void ResetMachinesCoolOffPeriod()
		{
			mAvatarCoolOffPeriod = TimeSpan.Zero;
		}

		/// <summary>
		/// Places the coin emitter in front of the coin slot, or at the milestone component's
		/// position when spewing from the dollar sign, then enables the system and adds num_coins
		/// particles by hand. Particles are not emitted automatically. Spewing resets the shut-off
		/// timer.
		/// </summary>
		public void DoCoinSlotEffect(bool spew_from_dollar_sign, Color color, int num_coins)
		{
			Vector3 pos = Vector3.Zero;
			if (spew_from_dollar_sign == false)
			{
				float distance_of_particles = IN_FRONT_OF_MACHINE_DISTANCE_FOR_COINS;
				if (Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_PINBALL_MACHINE)
				{
					distance_of_particles = IN_FRONT_OF_MACHINE_DISTANCE_FOR_COINS__PINBALLS;
					pos.Y = COIN_SLOT_HEIGHT_FROM_GROUND__SITDOWN;
				}

				// The body mesh's world translation and its local Backward direction give the
				// point in front of the machine. The position is scaled by 100 so the fixed
				// heights can be written in the same units, and the final division brings it back.
				Vector3 position = SceneObject.RenderableMeshes[0].World.Translation;
				Vector3 direction = SceneObject.RenderableMeshes[0].MeshToObject.Backward;

				pos = position + (distance_of_particles * direction);
				pos *= 100.0f;
				if (ArcadecraftGame.IsMachineASitDown(mMachineIndex))
				{
					pos.Y = COIN_SLOT_HEIGHT_FROM_GROUND__SITDOWN;
				}
				else if (Get_mType() == ArcadeMachineDefinition.Types.ARCADE_MACHINE_TYPE_PINBALL_MACHINE)
				{
					pos.Y = COIN_SLOT_HEIGHT_FROM_GROUND__PINBALL;
				}
				else
				{
					pos.Y = COIN_SLOT_HEIGHT_FROM_GROUND__STANDUP;
				}
			}
			else
			{
				pos = mArcadeMachineMilestones.GetCoinSlotEffectPosition();
			}

			// Both branches divide by 100 here, so the milestone position is expected in the
			// scaled-up units.
			pos /= 100.0f;
			mcCoinSlotParticleSystem.Emitter.PositionData.Position = pos;
			mcCoinSlotParticleSystem.Enabled = true;
			mcCoinSlotParticleSystem.Emitter.EmitParticlesAutomatically = false;

			// Velocity bounds are set on every call, so a large spew doubles them only for that
			// call; the next smaller spew restores the defaults.
			if (num_coins >= NUM_COINS_SPEWED_ON_REPAIR)
			{
				mcCoinSlotParticleSystem.InitialProperties.VelocityMin = mcCoinSlotParticleSystem.VELOCITY_MIN * 2.0f;
				mcCoinSlotParticleSystem.InitialProperties.VelocityMax = mcCoinSlotParticleSystem.VELOCITY_MAX * 2.0f;
			}
			else
			{
				mcCoinSlotParticleSystem.InitialProperties.VelocityMin = mcCoinSlotParticleSystem.VELOCITY_MIN;
				mcCoinSlotParticleSystem.InitialProperties.VelocityMax = mcCoinSlotParticleSystem.VELOCITY_MAX;
			}

			for (int i = 0; i < num_coins; i++)
			{
				mcCoinSlotParticleSystem.AddParticle();
			}

			mCoinSlotTimer = TimeSpan.Zero;
		}

		public bool IsCoinSlotMiniGameActive()
		{
			return (mCoinSlotMiniGame.IsCoinSlotMiniGameActive());
		}

		public bool IsValidTimeToPickupMachine() // WHENEVER WE CHANGE THIS WE NEED TO UPDATE BOTH VERSIONS IN ArcadeRoom.TestTouching_Position() -> IsValidTimeToPickupMachine() && !mEmptyingCoinBox
		{
			bool we_or_we_are_changeboy = ArcadecraftGame.ChangeBoy_IsEmptyingThisMachine(GetMachineIndex());
			bool result = ( (mCoinSlotMiniGame.IsValidTimeToPickupMachine()) && (mCoinBox.mIsEmptyingCoinBox == false || (mCoinBox.mIsEmptyingCoinBox && we_or_we_are_changeboy)) );
			return result;
		}

		/// <summary>
		/// Drops are refused while the coin box is being emptied. When the yaw has not settled on a
		/// right angle, releasing the mouse snaps it to the grid selector's rotation, copies that
		/// into the selector's spin and allows the drop; otherwise the drop waits.
		/// </summary>
		public bool IsValidTimeToDropMachine(bool mouse_is_up_for_dropping_object)
		{
			if (mCoinBox.mIsEmptyingCoinBox == true) // WHENEVER WE CHANGE THIS YOU NEED TO UPDATE ArcadeRoom.TestTouching_Position() -> IsValidTimeToDropMachine()
			{
				return false;
			}

			bool still_spinning = (mCurrentRotation != 0.0f && mCurrentRotation != 90.0f && mCurrentRotation != 180.0f && mCurrentRotation != 270.0f);  // rounding errors...
			if (still_spinning)
			{
				if (mouse_is_up_for_dropping_object)
				{
					mCurrentRotation = ArcadecraftGame.mArcadeRoom.mGridSelector.mCurrentRotation;
					ArcadecraftGame.mArcadeRoom.mGridSelector.mCurrentSpin = mCurrentRotation;

					return true;
				}
				else
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// A player may empty any box holding at least 0.25 when its button has been released since
		/// the last emptying, the machine is not being edited and no super gamer is playing. The
		/// change boy faces stricter rules set below, and also needs the box not already being
		/// emptied and the machine not open in the machine info view.
		/// </summary>
		public bool IsValidTimeToEmptyCoinBox(bool is_change_boy)
		{
			bool result = false;

			if (is_change_boy == false)
			{
				result = (mCoinBox.mJustEmptiedCoinBox_ButtonStillDown == false && (mState != Actions.ARCADE_MACHINE_STATE_BEING_EDITED && DoesMachineHaveSuperGamerAttached() == false && GetMoneyInCoinBox() >= 0.25f));
			}
			else
			{
				// auto machine state adjustment for the change boy because the machine is picked up durring coin box emptying
				bool machine_is_empty = (mState == Actions.ARCADE_MACHINE_STATE_ACTIVE);
				if (machine_is_empty == false && mState == Actions.ARCADE_MACHINE_STATE_INACTIVE)
				{
					if (GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_BOX_FULL)
					{
						machine_is_empty = true;
					}
				}

				// The change boy normally waits for 250 in the box. When cash is negative any 0.25
				// will do, and when this month's bills would push cash below zero the threshold
				// drops to 50.
				float min_coins_to_empty = 250.0f;
				if (ArcadecraftGame.GetCurrentCurrency() < 0.0f)
				{
					min_coins_to_empty = 0.25f;
					// this is an emergency request
				}
				else
				{
                    // Example: with cash at 300 and bills of 412.10, the bills round to 412.00 and
                    // leave -112, so the threshold becomes 50.
                    float all_upcoming_bills = ArcadecraftGame.CALCULATION_GetTotalCostDueAtTheEndOfThisMonth();
                    float all_upcoming_bills_rounded = (float)ArcadecraftGame.RoundToTheNearestQuarter(all_upcoming_bills);
                    float cash_after_paying_bills = ArcadecraftGame.GetCurrentCurrency() /* now */ - all_upcoming_bills_rounded;

					if (cash_after_paying_bills < 0.0f)
					{
						min_coins_to_empty = 50.0f;
					}
				}

				result = (machine_is_empty == true && IsEmptyingCoinBox() == false && DoesMachineHaveSuperGamerAttached() == false && GetMoneyInCoinBox() >= min_coins_to_empty && (ArcadecraftGame.IsMachineInfoEnabled() == false || ArcadecraftGame.GetCurrentMachineSelectorIndex() != mMachineIndex)); // WHENEVER WE CHANGE THIS YOU NEED TO UPDATE ArcadeRoom.TestTouching_Position() -> IsValidTimeToEmptyCoinBox
			}

			return result;
		}

		public void EmptyCoinBox(bool is_change_boy)
		{
			mCoinBox.EmptyCoinBox(is_change_boy);
		}

		public bool IsEmptyingCoinBox()
		{
			return mCoinBox.mIsEmptyingCoinBox;
		}

		public void EmptyingCoinBox_End(bool force_end_without_wobble_animation)
		{
			mCoinBox.EmptyingCoinBox_End(force_end_without_wobble_animation);
			mArcadeMachineMilestones.EmptyingCoinBox_End();
		}

		public void MachineJustGotRepaired(float repair_cost)
		{
			mArcadeMachineDamageComponent.MachineJustGotRepaired(repair_cost);
		}

		/// <summary>
		/// Acts only during gameplay. It plays the cash register sound unless it is already
		/// playing, then has the game move this machine's coin box money into the player's cash.
		/// </summary>
		public void RemovingMachineConfirmed()
		{
			if (ArcadecraftGame.GetGameState() != ArcadecraftGame.Actions.GAMESTATE_GAME)
			{
				return;
			}

			if (ArcadecraftGame.mcAudioManager.IsPlaying("CashRegister") == false)
			{
				ArcadecraftGame.mcAudioManager.Play3DCue("CashRegister", ArcadecraftGame.GetAudioCameraObject());
			}
			ArcadecraftGame.MoveAllMoneyFromCoinBoxToCurrency(GetMachineIndex());
		}

		public void RemoveArcadeMachine()
		{
			mArcadeMachineMilestones.RemoveArcadeMachine();
		}

		/// <summary>
		/// Rounds the box to the nearest quarter before paying out; for example, 12.37 becomes
		/// 12.25. A total that rounds to zero or less pays nothing and leaves the box and
		/// milestones untouched.
		/// </summary>
		public void MoveAllMoneyFromCoinBoxToCurrency()
		{
            float coins = (float)mCoinBox.mMoneyInCoinBox;
            coins = (float)ArcadecraftGame.RoundToTheNearestQuarter(coins);
			
			if (coins > 0.0f)
			{
				ArcadecraftGame.AddMoney(coins);
				ArcadecraftGame.AddRevenueToSummary((float)coins);
				mCoinBox.Clear();

				mArcadeMachineMilestones.EmptyingCoinBox_End();
			}
		}

		/// <summary>
		/// Marks the machine expired, pins its popularity at 0.05 and syncs last week's figure so
		/// both report the drop at once.
		/// </summary>
		public void SetMachineTo_EXPIRED()
		{
			mArcadeMachinePopularity.mPopularityState = ArcadeMachinePopularity.ePopularityState.POPULARITY_STATE__EXPIRED;
			mArcadeMachinePopularity.mCurrentPopularity = 0.05f;
			mArcadeMachinePopularity.ForcePopularityFromLastWeekToBeInSync();
			mHasExpired = true;
		}

		/// <summary>
		/// Adds 100 to lifetime earnings and the revenue summary without putting anything in the
		/// coin box or the monthly total.
		/// </summary>
		public void DEBUG_IncreasePayoffs()
		{
			float payoff_amount = 100.0f;
			mMoneyMadeSoFar += payoff_amount;
			ArcadecraftGame.AddRevenueToSummary((float)payoff_amount);
		}

		/// <summary>
		/// Resets the mini game only while the coin slot is jammed.
		/// </summary>
		public void ResetCoinSlotMiniGame()
		{
			if (mArcadeMachineDamageComponent.GetCurrentDamageType() == ArcadeMachineDamageComponent.eDamageTypes.DAMAGE_TYPE__COIN_SLOT_JAMMED)
			{
				mCoinSlotMiniGame.Reset();
			}
		}

		/// <summary>
		/// An unchanged position does not raise the dirty flag, so repeated calls with the same
		/// value cause no matrix rebuild.
		/// </summary>
		public void SetPosition(Vector3 position)
		{
			if (Position != position)
			{
				mUpdatePositionAndRotation = true;
				Position = position;
			}
		}

        public void SetCurrentHeightPosition(int new_height)
        {
            mCurrentHeight = new_height;
        }

        public int GetCurrentGridHeightPosition()
        {
            return mCurrentHeight;
        }

        public void SetCurrentWidthPosition(int new_width)
        {
            mCurrentWidth = new_width;
        }

        public int GetCurrentGridWidthPosition()
        {
            return mCurrentWidth;
        }

		public float GetRotation()
		{
			return (mCurrentRotation);
		}

		/// <summary>
		/// As with SetPosition, only a real change raises the dirty flag.
		/// </summary>
		public void SetRotation(float rotation)
		{
			if (mCurrentRotation != rotation)
			{
				mUpdatePositionAndRotation = true;
				mCurrentRotation = rotation;
			}
		}

        // these will not change at anytime
        public string GetFakeGameTitle_FIXED()
        {
            return (mFakeGameTitle);
        }
        public int GetSequelCode_FIXED()
        {
            return (mSequelCode);
        }

        public int GetReleaseYear_FIXED()
        {
            return (mReleaseYear);
        }

        public int GetReleaseMonth_FIXED()
        {
            return (mReleaseMonth);
        }

		public ArcadeMachineDefinition.eGenres GetGenre()
		{
			return mGenre;
		}

		public ArcadeMachineDefinition.eControlType GetControlType()
		{
			return mControlType;
		}

		public ArcadeMachineDefinition.eDisplayType GetDisplayType()
		{
			return mDisplayType;
		}

		public ArcadeMachineDefinition.Types Get_mType()
		{
			return mType;
		}

        public int GetNumGridSpacesWeOccupy()
        {
            return (mGridSpaces);
        }

        /// <summary>
        /// Clamps into 0..1 before storing on the popularity component; 1.3 is stored as 1.0 and
        /// -0.2 as 0.
        /// </summary>
        public void SetCalculatedPeakPopularity(float peak_popularity)
        {
            if (peak_popularity < 0.0f)
            {
                peak_popularity = 0.0f;
            }

            if (peak_popularity > 1.0f)
            {
                peak_popularity = 1.0f;
            }

            mArcadeMachinePopularity.mCalculatedPeakPopularityAtPurchase = peak_popularity;
        }
        
		/// <summary>
		/// Purchase and money figures. Earnings add to the monthly, lifetime and since-repair
		/// totals, and Serialize saves them all.
		/// </summary>
		private int mLifeOfMachine_InDays = 0;
		private string mPurchaseDateAsString = "";
		private int mYearOfPurchase = 0;
		private int mMonthOfPurchase = 0;
		private int mDayOfPurchase = 0;
		private float mCostOfPurchase = 0;
		private float mMoneyMadeThisMonth  = 0;
		public float mMoneyMadeSoFar = 0;
		public float mMoneyMadeSinceLastRepair = 0;
		public float mEarningsPerSecond = 0.0f;
		public float mCurrentDifficulty = 0.0f;
		public float mCurrentPricePerPlay = 0.0f;
		/// <summary>
		/// Runs from 1.0 down to a floor of 0 in CALCULATION_UpdateDurability.
		/// </summary>
		private float mCurrentDurability = 1.0f;

        public void SetLifeOfMachine_InDays(int life_of_machine_in_days)
		{
			mLifeOfMachine_InDays = life_of_machine_in_days;
		}

		public int GetLifeOfMachine_InDays()
		{
			return mLifeOfMachine_InDays;
		}

		public bool IsClassic()
		{
			return (mArcadeMachineMilestones.IsClassic());
		}

		public void SetPurchaseDateAsString(string purchase_date)
		{
			mPurchaseDateAsString = purchase_date;
		}

		public string GetPurchaseDateAsString()
		{
			return mPurchaseDateAsString;
		}

		public void SetYearOfPurchase(int year)
		{
			mYearOfPurchase = year;
		}

		public int GetYearOfPurchase()
		{
			return mYearOfPurchase;
		}

		public void SetMonthOfPurchase(int month)
		{
			mMonthOfPurchase = month;
		}

		public int GetMonthOfPurchase()
		{
			return mMonthOfPurchase;
		}

		public void SetDayOfPurchase(int day)
		{
			mDayOfPurchase = day;
		}

		public int GetDayOfPurchase()
		{
			return mDayOfPurchase;
		}

		public void SetCostOfPurchase(float cost_of_purchase)
		{
			mCostOfPurchase = cost_of_purchase;
		}

		public float GetCostOfPurchase()
		{
			return mCostOfPurchase;
		}

		public void SetMoneyMadeThisMonth(float money_made_this_month)
		{
			mMoneyMadeThisMonth = money_made_this_month;
		}

		public float GetMoneyMadeThisMonth()
		{
			return mMoneyMadeThisMonth;
		}

		public float GetMoneyMadeSoFar()
		{
			return mMoneyMadeSoFar;
		}

		public float GetRepairCostsToDate()
		{
			return mArcadeMachineDamageComponent.GetRepairCostsToDate();
		}

		public void ResetMoneyMadeSinceLastRepair()
		{
			mMoneyMadeSinceLastRepair = 0;
		}

		public float GetMoneyInCoinBox()
		{
			return mCoinBox.mMoneyInCoinBox;
		}

		/// <summary>
		/// Writes the coin box total directly, bypassing CoinBox.AddEarnings.
		/// </summary>
		public void SetMoneyInCoinBox(float amount)
		{
			mCoinBox.mMoneyInCoinBox = amount;
		}

		public float GetMaximumMachinePopularity_FIXED()
		{
			return (mMaximumPeakPopularity);
		}

        public void SetCurrentMachinePopularity(float popularity)
        {
            mArcadeMachinePopularity.SetCurrentMachinePopularity(popularity);
        }

        public float GetCurrentMachinePopularity()
        {
            return (mArcadeMachinePopularity.GetCurrentMachinePopularity());
        }

        public float GetCurrentMachinePopularityFromLastWeek()
        {
            return (mArcadeMachinePopularity.GetCurrentMachinePopularityFromLastWeek());
        }

		public float GetDefaultDifficulty_FIXED()
		{
			return (mDefaultDifficulty);
		}

		public void SetCurrentDifficulty(float difficulty)
		{
			mCurrentDifficulty = difficulty;
		}

		public float GetCurrentDifficulty()
		{
			return (mCurrentDifficulty);
		}

		public float GetMonthlyPowerFee_FIXED()
		{
			return (mMonthlyPowerFee);
		}

        public void SetMonthlyPowerFee_FIXED(float cost)
        {
                mMonthlyPowerFee = cost;
        }
    
		public float GetDefaultPricePerPlay_FIXED()
		{
			return (mDefaultPricePerPlay);
		}

		public void SetCurrentPricePerPlay(float price_per_play)
		{
			mCurrentPricePerPlay = price_per_play;
		}

		public float GetCurrentPricePerPlay()
		{
			return (mCurrentPricePerPlay);
		}

		/// <summary>
		/// Starts the super-gamer popularity timer and syncs last week's popularity straight away.
		/// </summary>
		public void SetMachinesSuperGamerPopularityTimer()
		{
			mArcadeMachinePopularity.SetMachinesSuperGamerPopularityTimer();
			mArcadeMachinePopularity.ForcePopularityFromLastWeekToBeInSync();
		}

		public float GetCurrentDurability()
		{
			return (mCurrentDurability);
		}

		public void SetCurrentDurability(float durability)
		{
			mCurrentDurability = durability;
		}

		public ArcadeMachineDamageComponent.eDamageTypes GetCurrentDamageType()
		{
			return (mArcadeMachineDamageComponent.GetCurrentDamageType());
		}

		public void SetCurrentDamageType(ArcadeMachineDamageComponent.eDamageTypes damage_type)
		{
			mArcadeMachineDamageComponent.SetCurrentDamageType(damage_type);
		}

		public void SetHomeVersionAvailable(bool state)
		{
			mHomeVersionAvailable = state;
		}

		public bool GetHomeVersionAvailable()
		{
			return (mHomeVersionAvailable);
		}

		public void SetUniqueMachineIdentifier(int identifier)
		{
			mUniqueMachineIdentifier = identifier;
		}

		public int GetUniqueMachineIdentifier()
		{
			return (mUniqueMachineIdentifier);
		}

		public bool GetMachineAvailableForGameCollector()
		{
			return (mMachineAvailableForGameCollector);
		}

		public void SetMachineAvailableForGameCollector(bool state)
		{
			mMachineAvailableForGameCollector = state;
		}

		/// <summary>
		/// One method serves both directions: a non-null writer saves, and otherwise the reader
		/// loads. Fields must be read in exactly the order they are written, behind the same header
		/// string. A header mismatch returns false without throwing, and any exception is caught
		/// and also returns false.
		/// </summary>
		public bool Serialize(System.IO.BinaryReader reader, System.IO.BinaryWriter writer, string version_number)
		{
			bool result = false;

            string machine_header = "MACHINE_ENTITY";
            try
            {
                if (writer != null)
                {
                    writer.Write(machine_header);

					writer.Write((int)mState);
					writer.Write(mPhysicallyPlayableAmount);
					writer.Write(mNumSequelMachinesBesideUs);
					writer.Write(mUniqueSequelGroupCode);
					writer.Write(mNumDuplicateMachinesOnTheFloor);
					writer.Write(mLifeOfMachine_InDays);
					writer.Write(mPurchaseDateAsString);
					writer.Write(mYearOfPurchase);
					writer.Write(mMonthOfPurchase);
					writer.Write(mDayOfPurchase);
					writer.Write(mCostOfPurchase);
					writer.Write(mMoneyMadeThisMonth);
					writer.Write(mMoneyMadeSoFar);
					writer.Write(mMoneyMadeSinceLastRepair);

					writer.Write(mCurrentDifficulty);
					writer.Write(mCurrentPricePerPlay);
					writer.Write(mCurrentDurability);

					writer.Write(mHomeVersionAvailable);
					
					writer.Write(mHasMachineBeenActiveAtLeastOnce);
					writer.Write(mIsOverHotSquare);
					writer.Write((int)(mHasBackToAWall));
					writer.Write(mHasExpired);
					writer.Write(mMachineAvailableForGameCollector);

                    result = true;
                }
                else
                {
                    string tag_header = reader.ReadString();

                    if (tag_header == machine_header)
                    {
                        mState = (Actions)(reader.ReadInt32());
                        // The saved state is applied before the remaining fields are read. An
                        // active machine goes through Enable so its shadows and visibility are
                        // restored as well, and any other saved state, including being edited,
                        // loads as inactive.
                        if (mState == Actions.ARCADE_MACHINE_STATE_ACTIVE)
                        {
                            Enable();  // use Enable() instead of SetMachineState_ACTIVE() because we need to Enable() the UnderShadow as well
                        }
                        else
                        {
                            SetMachineState_INACTIVE();
                        }

						mPhysicallyPlayableAmount = reader.ReadSingle();
						mNumSequelMachinesBesideUs = reader.ReadInt32();
						mUniqueSequelGroupCode = reader.ReadInt32();
						mNumDuplicateMachinesOnTheFloor = reader.ReadInt32();
						mLifeOfMachine_InDays = reader.ReadInt32();
						mPurchaseDateAsString = reader.ReadString();
						mYearOfPurchase = reader.ReadInt32();
						mMonthOfPurchase = reader.ReadInt32();
						mDayOfPurchase = reader.ReadInt32();
						mCostOfPurchase = reader.ReadSingle();
						mMoneyMadeThisMonth = reader.ReadSingle();
						mMoneyMadeSoFar = reader.ReadSingle();
						mMoneyMadeSinceLastRepair = reader.ReadSingle();

						mCurrentDifficulty = reader.ReadSingle();
						mCurrentPricePerPlay = reader.ReadSingle();
						mCurrentDurability = reader.ReadSingle();

						mHomeVersionAvailable = reader.ReadBoolean();

						mHasMachineBeenActiveAtLeastOnce = reader.ReadBoolean();
						mIsOverHotSquare = reader.ReadBoolean();
						mHasBackToAWall = (ArcadeRoom.eBackToTheWall)(reader.ReadInt32());
						mHasExpired = reader.ReadBoolean();
						mMachineAvailableForGameCollector = reader.ReadBoolean();

						result = true;
                    }
                }
            }
            catch
            {
                result = false;  // something is corrupted somewhere
            }

			// The coin box, damage, popularity and milestone sections are read or written after
			// this entity's block only when that block succeeded, so a bad header or a caught
			// exception makes the method return false. Each later section runs only while the
			// previous one succeeded, which means the reader and writer must walk the sections
			// in exactly this order.
			if (result)
				result = mCoinBox.Serialize(reader, writer, version_number);
			if (result)
				result = mArcadeMachineDamageComponent.Serialize(reader, writer, version_number);
			if (result)
				result = mArcadeMachinePopularity.Serialize(reader, writer, version_number);
			if (result)
				result = mArcadeMachineMilestones.Serialize(reader, writer, version_number);

			return result;
		}
	}
}
