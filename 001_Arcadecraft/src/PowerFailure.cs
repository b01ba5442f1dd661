/*
 * Simulates random power outages in the arcade room with a three-state machine (power on, power
 * off, flickering back on) that Update advances once per frame. While the power is on, a countdown
 * periodically rolls for an outage and, on success, calls the game's TriggerPowerFailure. Once the
 * power is off, a short countdown plays a restore cue and then alternates the lights on and off
 * before turning everything back on, neon included. The lights are the emissive maps of two scene
 * objects and the storage room, the neon item, and six smoke lights. LoadContent must run first,
 * because it caches the emissive textures and lights that the on/off methods use.
 */
using System;
using System.IO;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Effects;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;

using SkinnedModel;

using DPSF;
using DPSF.ParticleSystems;


namespace Arcadecraft
{
    public class PowerFailure
    {
        /// <summary>
        /// The order of these values is not relied on; Update switches on them by name.
        /// </summary>
        private enum eStates
        {
            POWER_FAILURE__POWER_ON,
            POWER_FAILURE__POWER_FLICKERING_ON,
            POWER_FAILURE__POWER_OFF,
        }

        /// <summary>
        /// The count of flicker steps, alternating on and off, before the power is fully restored.
        /// </summary>
        private const int MAX_TIMES_TO_FLICKER_LIGHTS_ON = 8;

        /// <summary>
        /// Range in milliseconds of the random delay between flicker steps.
        /// </summary>
        private const float MIN_FLICKER_TIME = 100f;
        private const float MAX_FLICKER_TIME = 400f;

        /// <summary>
        /// TurnOnAllLights and TurnOffAllLights also overwrite this, not only the Update handlers.
        /// </summary>
        private eStates mState = eStates.POWER_FAILURE__POWER_ON;

        /// <summary>
        /// Counts down to the next outage roll. It is the only state that Serialize saves.
        /// </summary>
        private TimeSpan mPowerFailureCheck_Timer = TimeSpan.Zero;

        private TimeSpan mPowerBackOn_Timer = TimeSpan.Zero;

        private TimeSpan mPowerFlickeringOn_Timer = TimeSpan.Zero;
        /// <summary>
        /// Flicker step index. Even values switch the lights on and odd values switch them off.
        /// </summary>
        private Int32 mFlickeringLightsCount = 0;


        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        private ArcadecraftGame arcadecraft_game = null;

        private ArcadeRoom mArcadeRoom = null;

        private SceneObject mPowerPropAtlas_Object = null;
        /// <summary>
        /// The emissive texture cached at load time, so it can be put back after DisableEmmisiveMap
        /// nulls it.
        /// </summary>
        private Texture2D mPowerPropAtlas_EmmisiveTexture = null;

        private SceneObject mArcadeSign_Object = null;
        private Texture2D mArcadeSign_EmmisiveTexture = null;

        /// <summary>
        /// Any of these stays null if LightManager.Find finds no light of that name; every use
        /// checks for null first.
        /// </summary>
        private ILight mSmokeLight01 = null;
        private ILight mSmokeLight02 = null;
        private ILight mSmokeLight03 = null;
        private ILight mSmokeLight04 = null;
        private ILight mSmokeLight05 = null;
        private ILight mSmokeLight06 = null;


        /// <summary>
        /// Resets the state to power-on and sets a normal-length interval before the first outage
        /// roll.
        /// </summary>
        public void Initialize(ArcadecraftGame arcadecraft_game,
                                ArcadeRoom arcade_room)
        {
            ArcadecraftGame = arcadecraft_game;
            mArcadeRoom = arcade_room;

            mState = eStates.POWER_FAILURE__POWER_ON;

            Init();
        }

        private void Init()
        {
            // Uses the long interval and clears the flicker step.
            bool check_next_power_failure_sooner_than_normal = false;
            SetNextTimeToCheckForPowerFailure(check_next_power_failure_sooner_than_normal);

            mFlickeringLightsCount = 0;
        }

        public void Disable()
        {
            Init();
        }

        public void LoadContent()
        {
            // Caches each object's emissive texture while it is still assigned; turning the lights
            // off later nulls it on the material.
            mPowerPropAtlas_Object = ArcadecraftGame.mEnvironmentManager.GetThePowerPropAtlasObject();
            PrepForEmmisiveMap(mPowerPropAtlas_Object, ref mPowerPropAtlas_EmmisiveTexture);

            mArcadeSign_Object = ArcadecraftGame.mEnvironmentManager.GetTheArcadeSignObject();
            PrepForEmmisiveMap(mArcadeSign_Object, ref mArcadeSign_EmmisiveTexture);

            ArcadecraftGame.mSceneInterface.LightManager.Find("SmokeLight01", false, out mSmokeLight01);
            ArcadecraftGame.mSceneInterface.LightManager.Find("SmokeLight02", false, out mSmokeLight02);
            ArcadecraftGame.mSceneInterface.LightManager.Find("SmokeLight03", false, out mSmokeLight03);
            ArcadecraftGame.mSceneInterface.LightManager.Find("SmokeLight04", false, out mSmokeLight04);
            ArcadecraftGame.mSceneInterface.LightManager.Find("SmokeLight05", false, out mSmokeLight05);
            ArcadecraftGame.mSceneInterface.LightManager.Find("SmokeLight06", false, out mSmokeLight06);
        }

        public void UnloadContent()
        {
        }

        /// <summary>
        /// Only the handler for the current state runs, so each state's timer counts down only
        /// while that state is active.
        /// </summary>
        public void Update(GameTime game_time)
        {
            switch (mState)
            {
                case eStates.POWER_FAILURE__POWER_ON:
                    Update_CheckForPowerFailure(game_time);
                    break;

                case eStates.POWER_FAILURE__POWER_OFF:
                    Update_CheckForPowerBackOn(game_time);
                    break;

                case eStates.POWER_FAILURE__POWER_FLICKERING_ON:
                    Update_CheckForPowerFlickeringOn(game_time);
                    break;
            }
        }

        public void Update_CheckForPowerFailure(GameTime game_time)
        {
            // Subtracts this frame's elapsed time and rolls only once the timer reaches zero; a
            // large frame step just clamps it.
            mPowerFailureCheck_Timer -= game_time.ElapsedGameTime;
            if (mPowerFailureCheck_Timer <= TimeSpan.Zero)
            {
                mPowerFailureCheck_Timer = TimeSpan.Zero;

                bool check_next_power_failure_sooner_than_normal = false;

                float rand = RNG.GetRandomFloat(0.0f, 1.0f);
                // Roughly a 40% chance of an outage on each roll.
                if (rand <= 0.4f)
                {
                    // While a super gamer or game collector state is active, no outage happens and
                    // the roll is retried after the short 37.5-second interval.
                    if (ArcadecraftGame.GetSuperGamerState() != SuperGamer.eSuperGamerState.SUPER_GAMER_TYPE__INVALID ||
                        ArcadecraftGame.GetGameCollectorState() != GameCollector.eGameCollectorState.GAME_COLLECTOR_TYPE__INVALID)
                    {
                        check_next_power_failure_sooner_than_normal = true;
                        SetNextTimeToCheckForPowerFailure(check_next_power_failure_sooner_than_normal);
                        return;
                    }

                    ArcadecraftGame.TriggerPowerFailure(game_time);
                }
                else
                {
                    // A failed roll also retries after 37.5 seconds, so once the long wait has
                    // elapsed, rolls repeat frequently until one succeeds.
                    check_next_power_failure_sooner_than_normal = true;
                    SetNextTimeToCheckForPowerFailure(check_next_power_failure_sooner_than_normal);
                }
            }
        }

        public void Update_CheckForPowerBackOn(GameTime game_time)
        {
            // While either debug view is active the restore countdown is paused, so the power
            // stays off.
            if (ArcadecraftGame.IsDebugMenu_IsHideAllButCurrentMachine() == true ||
                ArcadecraftGame.IsDebugMenu_IsHideAllButAvatars() == true)
            {
                return;
            }

            mPowerBackOn_Timer -= game_time.ElapsedGameTime;
            if (mPowerBackOn_Timer <= TimeSpan.Zero)
            {
                mPowerBackOn_Timer = TimeSpan.Zero;

                ArcadecraftGame.mcAudioManager.Play3DCue("PowerRestored", ArcadecraftGame.GetAudioCameraObject());

                // The first flicker step comes one second after the restore cue.
                mPowerFlickeringOn_Timer = TimeSpan.FromSeconds(1.0f);
                mState = eStates.POWER_FAILURE__POWER_FLICKERING_ON;
            }
        }

        public void Update_CheckForPowerFlickeringOn(GameTime game_time)
        {
            // Worked sequence: steps 0 to 7 go on, off, on, off, on, off, on, off. After step 7
            // the count reaches 8, and all lights, neon included, come back on.
            mPowerFlickeringOn_Timer -= game_time.ElapsedGameTime;
            if (mPowerFlickeringOn_Timer <= TimeSpan.Zero)
            {
                mPowerFlickeringOn_Timer = TimeSpan.Zero;

                bool including_neon;
                if (mFlickeringLightsCount % 2 == 0)
                {
                    including_neon = false;
                    // The neon is left off during the flicker and only returns on the final step.
                    TurnOnAllLights(game_time, including_neon);
                }
                else
                {
                    TurnOffAllLights();
                }

                mFlickeringLightsCount++;
                if (mFlickeringLightsCount >= MAX_TIMES_TO_FLICKER_LIGHTS_ON)
                {
                    including_neon = true;
                    TurnOnAllLights(game_time, including_neon);
                    // TurnOnAllLights has already set POWER_ON; this keeps the final state
                    // explicit.
                    mState = eStates.POWER_FAILURE__POWER_ON;
                }
                else
                {
                    float rand = RNG.GetRandomFloat(MIN_FLICKER_TIME, MAX_FLICKER_TIME);
                    mPowerFlickeringOn_Timer = TimeSpan.FromMilliseconds(rand);
                    // Needed because the TurnOnAllLights and TurnOffAllLights calls above
                    // overwrite mState; without this the flicker would stop after one step.
                    mState = eStates.POWER_FAILURE__POWER_FLICKERING_ON;
                }
            }
        }

        /// <summary>
        /// The delay is 37.5 seconds times a multiplier: 1 when sooner, otherwise a random int from
        /// RNG.GetRandomInt(20, 28). For example, 20 gives 750 seconds and 27 gives 1012.5 seconds.
        /// </summary>
        private void SetNextTimeToCheckForPowerFailure(bool check_next_power_failure_sooner_than_normal)
        {
            int rand;
            if (check_next_power_failure_sooner_than_normal == true)
            {
                rand = 1;
            }
            else
            {
                rand = RNG.GetRandomInt(20, 28);
            }

            mPowerFailureCheck_Timer = TimeSpan.FromSeconds(37.5f * rand);
        }

        /// <summary>
        /// Darkens everything, schedules the next outage roll at the long interval, and gives the
        /// power two seconds before the restore cue.
        /// </summary>
        public void TriggerPowerFailure(GameTime game_time)
        {
            TurnOffAllLights();

            bool check_next_power_failure_sooner_than_normal = false;
            SetNextTimeToCheckForPowerFailure(check_next_power_failure_sooner_than_normal);

            mPowerBackOn_Timer = TimeSpan.FromSeconds(2.0f);

            mFlickeringLightsCount = 0;

            mState = eStates.POWER_FAILURE__POWER_OFF;
        }

        public void TurnOnAllLights(GameTime game_time, bool including_neon)
        {
            // The storage room's emissive map is restored only when machines are stored there, but
            // it is always turned off during an outage.
            if (ArcadecraftGame.AreThereAnyMachinesInTheStorageRoom() == true)
            {
                ArcadecraftGame.mEnvironmentManager.StorageRoom_EnableEmmisiveMap();
            }
            EnableEmmisiveMap(mPowerPropAtlas_Object, mPowerPropAtlas_EmmisiveTexture);
            EnableEmmisiveMap(mArcadeSign_Object, mArcadeSign_EmmisiveTexture);

            if (including_neon == true)
            {
                if (ArcadecraftGame.mEnvironmentManager.GetTheNeonObject() != null)
                {
                    bool play_token_drop = false;
                    // If the neon item is re-enabled and this requires a camera transition, the
                    // camera is returned to the selected view.
                    bool camera_transition = ArcadecraftGame.EnableCustomizedItem_NEON_IfOwned(game_time, play_token_drop);
                    if (camera_transition == true)
                    {
                        bool detach_customization_camera = false;
                        ArcadecraftGame.SetGameCameraTo_Selected(game_time, detach_customization_camera);
                    }
                }
            }

            if (mSmokeLight01 != null) mSmokeLight01.Enabled = true;
            if (mSmokeLight02 != null) mSmokeLight02.Enabled = true;
            if (mSmokeLight03 != null) mSmokeLight03.Enabled = true;
            if (mSmokeLight04 != null) mSmokeLight04.Enabled = true;
            if (mSmokeLight05 != null) mSmokeLight05.Enabled = true;
            if (mSmokeLight06 != null) mSmokeLight06.Enabled = true;

            // Any call, even mid-flicker, leaves the machine in the power-on state.
            mState = eStates.POWER_FAILURE__POWER_ON;
        }

        public void TurnOffAllLights()
        {
            ArcadecraftGame.mEnvironmentManager.StorageRoom_DisableEmmisiveMap();
            DisableEmmisiveMap(mPowerPropAtlas_Object);
            DisableEmmisiveMap(mArcadeSign_Object);

            ArcadecraftGame.mEnvironmentManager.DisableCustomizedItem_NEON();

            if (mSmokeLight01 != null) mSmokeLight01.Enabled = false;
            if (mSmokeLight02 != null) mSmokeLight02.Enabled = false;
            if (mSmokeLight03 != null) mSmokeLight03.Enabled = false;
            if (mSmokeLight04 != null) mSmokeLight04.Enabled = false;
            if (mSmokeLight05 != null) mSmokeLight05.Enabled = false;
            if (mSmokeLight06 != null) mSmokeLight06.Enabled = false;

            // This puts the state machine into POWER_OFF, so later updates count down
            // mPowerBackOn_Timer, which is only set in TriggerPowerFailure.
            mState = eStates.POWER_FAILURE__POWER_OFF;
        }


        /// <summary>
        /// Scans every mesh, so the texture kept is the one from the last mesh that uses a
        /// BaseMaterialEffect. It leaves the ref untouched when the object is null or has no such
        /// mesh.
        /// </summary>
        private void PrepForEmmisiveMap(SceneObject scene_object, ref Texture2D texture)
        {
            if (scene_object == null)
            {
                return;
            }

            for (int renderable_mesh = 0; renderable_mesh < scene_object.RenderableMeshes.Count; renderable_mesh++)
            {
                RenderableMesh the_renderable_mesh = scene_object.RenderableMeshes[renderable_mesh];
                if (the_renderable_mesh.Effect is BaseMaterialEffect)
                {
                    texture = (the_renderable_mesh.Effect as BaseMaterialEffect).EmissiveMapTexture;
                }
            }
        }


        /// <summary>
        /// Updates only the first mesh that uses a BaseMaterialEffect. If no texture was cached,
        /// nothing is assigned and that mesh keeps whatever emissive map it has.
        /// </summary>
        private void EnableEmmisiveMap(SceneObject scene_object, Texture2D texture)
        {
            if (scene_object == null)
            {
                return;
            }

            for (int renderable_mesh = 0; renderable_mesh < scene_object.RenderableMeshes.Count; renderable_mesh++)
            {
                RenderableMesh the_renderable_mesh = scene_object.RenderableMeshes[renderable_mesh];

                if (the_renderable_mesh.Effect is BaseMaterialEffect)
                {
                    if (texture != null)
                    {
                        (the_renderable_mesh.Effect as BaseMaterialEffect).EmissiveMapTexture = texture;
                    }

                    return;
                }
            }
        }

        /// <summary>
        /// Nulls the emissive map on the first BaseMaterialEffect mesh only, then stops.
        /// </summary>
        public void DisableEmmisiveMap(SceneObject scene_object)
        {
            if (scene_object == null)
            {
                return;
            }

            for (int renderable_mesh = 0; renderable_mesh < scene_object.RenderableMeshes.Count; renderable_mesh++)
            {
                RenderableMesh the_renderable_mesh = scene_object.RenderableMeshes[renderable_mesh];

                if (the_renderable_mesh.Effect is BaseMaterialEffect)
                {
                    (the_renderable_mesh.Effect as BaseMaterialEffect).EmissiveMapTexture = null;

                    return;
                }
            }
        }



        /// <summary>
        /// Init runs after the shared start-up step, giving a new game a fresh long interval before
        /// its first outage roll.
        /// </summary>
        public void Game_StartNew(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            Init();
        }

        /// <summary>
        /// A resumed game always starts with every light on, even if the save was made during an
        /// outage, because the outage state is not serialized.
        /// </summary>
        public void Game_Resume(GameTime game_time)
        {
            Game_StartNewOrResume(game_time);

            bool including_neon = true;
            TurnOnAllLights(game_time, including_neon);
        }

        public void Game_StartNewOrResume(GameTime game_time)
        {
        }

        /// <summary>
        /// Restores the lights only when a game ends during an outage or a flicker.
        /// </summary>
        public void Game_End(GameTime game_time)
        {
            if (mState != eStates.POWER_FAILURE__POWER_ON)
            {
                bool including_neon = true;
                TurnOnAllLights(game_time, including_neon);
            }
        }

        /// <summary>
        /// Writes when writer is non-null, otherwise reads from reader. The record is the
        /// identifier string followed by the timer in seconds as a double.
        /// </summary>
        public Boolean Serialize(BinaryReader reader, BinaryWriter writer, String version_number)
        {
            Boolean is_serialize_successful = false;
            String identifier = "POWER_FAILURE";
            try
            {
                if (writer != null) //WRITE!!!
                {
                    writer.Write(identifier);
                    writer.Write(mPowerFailureCheck_Timer.TotalSeconds);
                    is_serialize_successful = true;
                }
                else
                {
                    String identifier_check = reader.ReadString();
                    // A mismatched identifier returns false without reading the timer, so the
                    // stream is not advanced past the string.
                    if (identifier_check == identifier)
                    {
                        mPowerFailureCheck_Timer = TimeSpan.FromSeconds(reader.ReadDouble());
                        is_serialize_successful = true;
                    }
                }
            }
            catch 
            {
                is_serialize_successful = false;
            }
            return (is_serialize_successful);
        }
    }
}
