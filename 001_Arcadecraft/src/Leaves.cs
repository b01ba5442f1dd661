/*
 * Wraps a leaves particle effect for the game. Initialize stores the game link, and LoadContent
 * then creates the particle system and registers it with the game's particle system manager.
 * Enable sets the system up for drawing, loads its leaf events, turns off automatic memory
 * management and places the emitter at the origin, while Disable destroys it. Enable and Disable
 * use the field without a null check, so LoadContent must run before either. Update and
 * UnloadContent do nothing.
 */
using DPSF.ParticleSystems;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Net;

namespace Arcadecraft
{
    public class Leaves
    {
        //-------------------------------------------------------
        // The access and set methods
        //-------------------------------------------------------
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }
        
        //-------------------------------------------------------
        // Public Methods
        //-------------------------------------------------------
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
        }

        public void LoadContent()
        {
            // Add Leaves Particle System
            mcLeavesParticleSystem = new LeavesParticleSystem(this.ArcadecraftGame);
            if (mcLeavesParticleSystem != null)
            {
                mcLeavesParticleSystem.DrawOrder = 140;
                this.ArcadecraftGame.mcParticleSystemManager.AddParticleSystem(mcLeavesParticleSystem);
            }
        }

        public void UnloadContent()
        {
        }

        /// <summary>
        /// Can run again after Disable: it re-initializes the same instance, which stays registered
        /// with the manager from LoadContent.
        /// </summary>
        public void Enable()
        {
            // Start particle system
            mcLeavesParticleSystem.AutoInitialize(this.ArcadecraftGame.GraphicsDevice, this.ArcadecraftGame.Content, this.ArcadecraftGame.mcSpriteBatch);
            mcLeavesParticleSystem.LoadLeavesEvents();
            mcLeavesParticleSystem.AutoMemoryManagerSettings.MemoryManagementMode = DPSF.AutoMemoryManagerModes.Disabled;

            // Make the particle system fill the entire screen
            Vector3 position = new Vector3(0.0f, 0.0f, 0.0f);
            mcLeavesParticleSystem.Emitter.PositionData.Position = position;
        }

        public void Disable()
        {
            // Destroy is called on the system but the field is kept, so a later Enable reuses it.
            mcLeavesParticleSystem.Destroy();
        }

        public void Update(GameTime game_time)
        {
        }


        private ArcadecraftGame arcadecraft_game;
        private LeavesParticleSystem mcLeavesParticleSystem = null;

    };
};
