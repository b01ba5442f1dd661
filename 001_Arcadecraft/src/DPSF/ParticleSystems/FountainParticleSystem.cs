using System;

#region XNA Framework

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
#endregion Using Statements

#endregion XNA Framework

namespace DPSF.ParticleSystems
{
    /// <summary>
    /// Fountain particle system.
    /// Throws coins up from the emitter (the coin slot), each with a velocity picked between the
    ///   initial properties' VelocityMin and VelocityMax; gravity pulls them back down and they vanish
    ///   on reaching the floor. Coins are added one at a time with AddParticle().
    /// </summary>
    [Serializable]
    public class FountainParticleSystem : DefaultTexturedQuadParticleSystem
    {
        //===================================================================================
        //===================================================================================

        #region Members
        // Unit/s. Up between 1 and 2, and up to 0.3 to either side, so a coin rises 0.1 to 0.5 units
        // above the slot before falling back.
        public readonly Vector3 VELOCITY_MIN = new Vector3(-0.3f, 1.0f, -0.3f);
        public readonly Vector3 VELOCITY_MAX = new Vector3(0.3f, 2.0f, 0.3f);

        private const float GRAVITY = 4.0f;
        private const float COIN_SIZE = 0.05f;
        // A coin that has not reached the floor by then is removed anyway.
        private const float COIN_LIFETIME = 3.0f;
        private const int MAX_NUMBER_OF_COINS = 500;
        #endregion Members

        //===================================================================================
        //===================================================================================

        #region Constructor - FountainParticleSystem(Game)
        public FountainParticleSystem(Microsoft.Xna.Framework.Game cGame)
            : base(cGame)
        {
        }
        #endregion Constructor - FountainParticleSystem(Game)

        //===================================================================================
        //===================================================================================

        #region AutoInitialize(GraphicsDevice, ContentManager, SpriteBatch)
        public override void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, SpriteBatch cSpriteBatch)
        {
            // The base readies an empty system with default settings; the events are loaded on top of it.
            base.AutoInitialize(cGraphicsDevice, cContentManager, cSpriteBatch);
            LoadFountainEvents();
        }
        #endregion AutoInitialize(GraphicsDevice, ContentManager, SpriteBatch)

        //===================================================================================
        //===================================================================================

        #region InitializeParticleCoin(DefaultTexturedQuadParticle)
        public void InitializeParticleCoin(DefaultTexturedQuadParticle cParticle)
        {
            Vector3 c_velocity_min = this.InitialProperties.VelocityMin;
            Vector3 c_velocity_max = this.InitialProperties.VelocityMax;

            cParticle.Position = this.Emitter.PositionData.Position;
            // Each axis is picked on its own, so coins spread out in a cone above the slot.
            cParticle.Velocity = new Vector3(this.RandomNumber.Between(c_velocity_min.X, c_velocity_max.X),
                                             this.RandomNumber.Between(c_velocity_min.Y, c_velocity_max.Y),
                                             this.RandomNumber.Between(c_velocity_min.Z, c_velocity_max.Z));
            cParticle.Acceleration = new Vector3(0.0f, -GRAVITY, 0.0f);
            cParticle.Lifetime = COIN_LIFETIME;
            cParticle.Size = COIN_SIZE;
            cParticle.Color = Color.White;
        }
        #endregion InitializeParticleCoin(DefaultTexturedQuadParticle)

        //===================================================================================
        //===================================================================================

        #region Fountain Events : LoadFountainEvents()
        public void LoadFountainEvents()
        {
            // Initialize Particle To A Coin
            this.ParticleInitializationFunction = InitializeParticleCoin;

            // Remove All The Events
            this.ParticleEvents.RemoveAllEvents();

            // Fly and fall, face the camera, then test for the floor with this frame's final position.
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration, 100);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleToFaceTheCamera, 200);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleDieOnceFloorIsHit, 1000);

            // Coins are only added by AddParticle(), at the normal velocities until they are changed.
            this.Emitter.EmitParticlesAutomatically = false;
            this.InitialProperties.VelocityMin = VELOCITY_MIN;
            this.InitialProperties.VelocityMax = VELOCITY_MAX;
            this.MaxNumberOfParticlesAllowed = MAX_NUMBER_OF_COINS;
        }

        // Remove The Coin Once It Falls Through The Floor
        protected void UpdateParticleDieOnceFloorIsHit(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            if (cParticle.Position.Y < 0.0f)
            {
                // A normalized elapsed time of 1 marks the particle as dead.
                cParticle.NormalizedElapsedTime = 1.0f;
            }
        }
        #endregion Fountain Events : LoadFountainEvents()
    }
}
