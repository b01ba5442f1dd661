/*
 * Wraps a snow particle system: LoadContent creates it and registers it with the game's particle
 * manager, Enable initializes it on first use, and Disable destroys it. LoadContent must run
 * before Enable or Disable, since both use the particle system without a null check.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using DPSF;
using DPSF.ParticleSystems;

namespace Arcadecraft
{
    public class Snow
    {
        /// <summary>
        /// Stays null until LoadContent creates it.
        /// </summary>
        private DPSF.ParticleSystems.SnowParticleSystem mcSnowParticleSystem = null;

        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        //
        // Methods
        //
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
        }

        public void LoadContent()
        {
            // Create a new instance of the SnowParticleSystem class
            mcSnowParticleSystem = new SnowParticleSystem(this.ArcadecraftGame);
            if (mcSnowParticleSystem != null)
            {
                // Set the Draw Order for the particle system 
                mcSnowParticleSystem.DrawOrder = 130;

                // Add the custom particle system to the Particle Manager to be initialized & automatically updated 
                this.ArcadecraftGame.mcParticleSystemManager.AddParticleSystem(mcSnowParticleSystem);
            }
        }

        public void UnloadContent()
        {
        }

        public void Enable()
        {
            // Setup runs only when Enable finds the system uninitialized: it gets the graphics
            // device, content manager and sprite batch, automatic memory management is switched
            // off and the emitter is placed at the origin.
            if (mcSnowParticleSystem.IsInitialized == false)
            {
                mcSnowParticleSystem.AutoInitialize(this.ArcadecraftGame.GraphicsDevice, this.ArcadecraftGame.Content, this.ArcadecraftGame.mcSpriteBatch);
                mcSnowParticleSystem.AutoMemoryManagerSettings.MemoryManagementMode = AutoMemoryManagerModes.Disabled;
                Vector3 particle_pos_vector = new Vector3(0, 0, 0);

                mcSnowParticleSystem.Emitter.PositionData.Position = particle_pos_vector;
            }
        }

        public void Disable()
        {
            mcSnowParticleSystem.Destroy();
        }

        /// <summary>
        /// Empty, although WeatherManager still calls it each frame while snow is the active
        /// weather.
        /// </summary>
        public void Update(GameTime game_time)
        {
        }
    }
}
