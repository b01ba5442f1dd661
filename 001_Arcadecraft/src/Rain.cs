using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

using DPSF;
using DPSF.ParticleSystems;

namespace Arcadecraft
{
    public class Rain
    {
        #region Variables
        private RainParticleSystem mcRainParticleSystem = null;
        #endregion


        #region Accessors
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        ArcadecraftGame arcadecraft_game;
        #endregion


        // call this method instead of a typical constructor, so that we can load content at the beginning
        public void Initialize(ArcadecraftGame arcadecraft_game)
        {
            this.ArcadecraftGame = arcadecraft_game;
        }

        public void LoadContent()
        {

            // Particles draw through the game's particle manager; DrawOrder 150 places rain among
            // the other systems the manager draws.
            mcRainParticleSystem = new RainParticleSystem(
                                                            this.ArcadecraftGame);
            if (mcRainParticleSystem != null)
            {
                mcRainParticleSystem.DrawOrder = 150;


                this.ArcadecraftGame.mcParticleSystemManager.AddParticleSystem(mcRainParticleSystem);
            }
        }

        // called when this is removed from our list of objects
        public void UnloadContent()
        {
        }

        public void Enable()
        {
            // Setup happens on each Enable, so Disable, which destroys the system, must come first
            // before rain can be turned on again.
            mcRainParticleSystem.AutoInitialize(
                this.ArcadecraftGame.GraphicsDevice,
                this.ArcadecraftGame.Content,
                this.ArcadecraftGame.mcSpriteBatch);
            mcRainParticleSystem.LoadRainEvents();
            // Automatic memory management is turned off, so the particle buffer is not resized
            // while the system runs.
            mcRainParticleSystem.AutoMemoryManagerSettings.MemoryManagementMode = AutoMemoryManagerModes.Disabled;

            Vector3 zeOffsetY = new Vector3(0f, 0f, 0f);
            // The emitter starts at the world origin.
            mcRainParticleSystem.Emitter.PositionData.Position = zeOffsetY;
            mcRainParticleSystem.AddWindForce();
        }

        public void Disable()
        {
            mcRainParticleSystem.Destroy(); // Destroy Particle System FIRST, so it removes its dependence on the 2D texture assets.
        }

        public void Update(GameTime game_time)
        {
        }
    }
}
