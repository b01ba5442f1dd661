/*
 * Provides an object entity that owns no model and no scene object. Initialize stores the game
 * reference, clears both, and puts Position at the origin, while every content, enable and
 * game-lifecycle override is left empty.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;

namespace Arcadecraft
{
    class AudioCameraObject : ObjectEntity
    {
        public override void Initialize(ArcadecraftGame arcadecraft_game, SynapseGaming.LightingSystem.Core.SceneInterface sceneinterface,
                                        string path, Matrix worldmatrix)
        {
            ArcadecraftGame = arcadecraft_game;

            // Both are cleared rather than loaded, and LoadContent adds nothing, so this entity
            // contributes no geometry to the scene.
            Model = null;
            SceneObject = null;

            Position = new Vector3(0, 0, 0);
        }

        public override void SetDefaultObjectVisibilityOptions()
        {
            SceneObject.Visibility = SynapseGaming.LightingSystem.Core.ObjectVisibility.Rendered;
        }

        public override void LoadContent(ArcadecraftGame arcadecraft_game, SynapseGaming.LightingSystem.Core.SceneInterface sceneinterface,
                                         Matrix worldmatrix)
        {
        }

        public override void UnloadContent()
        {

        }

        public override void Enable()
        {

        }

        public override void Disable()
        {

        }

        public override void Game_StartNew(GameTime game_time)
        {
        }

        public override void Game_Resume(GameTime game_time)
        {
        }

        public override void Game_StartNewOrResume(GameTime game_time)
        {
        }

        public override void Game_End(GameTime game_time)
        {
        }

        /// <summary>
        /// With an empty Update, Position keeps the origin value set in Initialize from frame to
        /// frame.
        /// </summary>
        public override void Update(GameTime game_time)
        { 
        
        }
    }
}
