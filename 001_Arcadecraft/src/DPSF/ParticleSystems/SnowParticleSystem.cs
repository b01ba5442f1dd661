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
    /// Snow particle system.
    /// Emits snow flakes above the emitter that drift slowly down, swaying from side to side, and
    ///   die once they hit the ground, like the rain and the leaves.
    /// </summary>
    [Serializable]
    public class SnowParticleSystem : DefaultTexturedQuadParticleSystem
    {
        //===================================================================================
        //===================================================================================

        #region Members
        private const float PARTICLE_EFFECT_SCALE_AMOUNT = 10.0f;
        private const float FLAKES_PER_SECOND = 40.0f;
        private const int MAX_NUMBER_OF_FLAKES = 1000;
        // Sideways velocity changes by up to this much per second, and never gets faster than
        // MAX_DRIFT_SPEED (units/s) along X or Z.
        private const float DRIFT_CHANGE_PER_SECOND = 0.5f;
        private const float MAX_DRIFT_SPEED = 0.3f;
        #endregion Members

        //===================================================================================
        //===================================================================================

        #region Constructor - SnowParticleSystem(Game)
        public SnowParticleSystem(Microsoft.Xna.Framework.Game cGame)
            : base(cGame)
        {
        }
        #endregion Constructor - SnowParticleSystem(Game)

        //===================================================================================
        //===================================================================================

        #region AutoInitialize(GraphicsDevice, ContentManager, SpriteBatch)
        public override void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, SpriteBatch cSpriteBatch)
        {
            // The base readies an empty system with default settings; the events are loaded on top of it.
            base.AutoInitialize(cGraphicsDevice, cContentManager, cSpriteBatch);
            LoadSnowEvents();
        }
        #endregion AutoInitialize(GraphicsDevice, ContentManager, SpriteBatch)

        //===================================================================================
        //===================================================================================

        #region InitializeParticleSnow(DefaultTexturedQuadParticle)
        public void InitializeParticleSnow(DefaultTexturedQuadParticle cParticle)
        {
            Vector3 mRandomParticlePosition = this.Emitter.PositionData.Position;
            // As for the rain: Y is an absolute height of 5 to 99 and X and Z are offsets of -200 to 199
            // from the emitter, all divided by the scale.
            mRandomParticlePosition.Y = this.RandomNumber.Next(5, 100);
            mRandomParticlePosition.X += this.RandomNumber.Next(-200, 200);
            mRandomParticlePosition.Z += this.RandomNumber.Next(-200, 200);
            mRandomParticlePosition /= PARTICLE_EFFECT_SCALE_AMOUNT;

            // The flake lives until it hits the ground.
            cParticle.Lifetime = 0;
            cParticle.Position = mRandomParticlePosition;
            cParticle.Size = this.RandomNumber.Between(0.5f, 1.0f) / PARTICLE_EFFECT_SCALE_AMOUNT;
            cParticle.Color = DPSFHelper.LerpColor(new Color(255, 255, 255, 150), new Color(255, 255, 255, 255), RandomNumber.NextFloat());
            // Falling 0.5 to 1.5 units a second, far slower than the rain.
            cParticle.Velocity = new Vector3(this.RandomNumber.Next(-3, 4), this.RandomNumber.Next(-15, -4), this.RandomNumber.Next(-3, 4));
            cParticle.Velocity /= PARTICLE_EFFECT_SCALE_AMOUNT;
            cParticle.Acceleration = Vector3.Zero;
        }
        #endregion InitializeParticleSnow(DefaultTexturedQuadParticle)

        //===================================================================================
        //===================================================================================

        #region Snow Events : LoadSnowEvents()
        public void LoadSnowEvents()
        {
            // Initialize Particle To Snow
            this.ParticleInitializationFunction = InitializeParticleSnow;

            // Remove All The Events
            this.ParticleEvents.RemoveAllEvents();

            // Sway, move, face the camera, then test for the ground with this frame's final position.
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleDrift, 100);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration, 500);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleToFaceTheCamera, 600);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleDieOnceGroundIsHit, 1000);

            this.Emitter.ParticlesPerSecond = FLAKES_PER_SECOND;
            this.Emitter.EmitParticlesAutomatically = true;
            this.MaxNumberOfParticlesAllowed = MAX_NUMBER_OF_FLAKES;
        }

        // Kill Particle Once Ground Has Been Hit
        protected void UpdateParticleDieOnceGroundIsHit(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            // The same ground as the rain: below -5 anywhere, or below 9 over the arcade, the square
            // from 0 to 11 on X and Z.
            bool b_over_arcade = (cParticle.Position.X >= 0.0f) && (cParticle.Position.X <= 11.0f) &&
                                 (cParticle.Position.Z >= 0.0f) && (cParticle.Position.Z <= 11.0f);
            if ((cParticle.Position.Y < -5.0f) || (b_over_arcade && (cParticle.Position.Y < 9.0f)))
            {
                // A normalized elapsed time of 1 marks the particle as dead.
                cParticle.NormalizedElapsedTime = 1.0f;
            }
        }

        // Sway The Flake: Nudge Its Sideways Velocity A Little Each Update
        protected void UpdateParticleDrift(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            float f_change = DRIFT_CHANGE_PER_SECOND * fElapsedTimeInSeconds;
            Vector3 c_velocity = cParticle.Velocity;
            c_velocity.X = MathHelper.Clamp(c_velocity.X + this.RandomNumber.Between(-f_change, f_change), -MAX_DRIFT_SPEED, MAX_DRIFT_SPEED);
            c_velocity.Z = MathHelper.Clamp(c_velocity.Z + this.RandomNumber.Between(-f_change, f_change), -MAX_DRIFT_SPEED, MAX_DRIFT_SPEED);
            cParticle.Velocity = c_velocity;
        }
        #endregion Snow Events : LoadSnowEvents()
    }
}
