using System;

#region XNA Framework

#region Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
#endregion Using Statements

#endregion XNA Framework

namespace DPSF.ParticleSystems
{
    /// <summary>
    /// Rain particle system.
    /// Emits rain drops above the emitter that fall down, die once they hit
    ///   the ground, and can be pushed around by a wind force.
    /// </summary>
    [Serializable]
    class RainParticleSystem : DefaultTexturedQuadParticleSystem
    {
        //===================================================================================
        //===================================================================================

        #region Members
		private const float PARTICLE_EFFECT_SCALE_AMOUNT = 10.0f;
        public Vector3 mcMaxWindForce = new Vector3(50.0f, 10.0f, 0.0f);
        #endregion Members

        //===================================================================================
        //===================================================================================

        #region Constructor - RainParticleSystem(Game)
        public RainParticleSystem(Microsoft.Xna.Framework.Game cGame)
            : base(cGame)
        {
        }
        #endregion Constructor - RainParticleSystem(Game)

        //===================================================================================
        //===================================================================================

        #region InitializeParticleRain(DefaultTexturedQuadParticle)
        public void InitializeParticleRain(DefaultTexturedQuadParticle cParticle)
        {
            Vector3 mRandomParticlePosition = this.Emitter.PositionData.Position;
            // Y is set as an absolute height of 5 to 99, not relative to the emitter. X and Z are
            // offsets of -200 to 199 from the emitter.
            mRandomParticlePosition.Y = this.RandomNumber.Next(5, 100);
            mRandomParticlePosition.X += this.RandomNumber.Next(-200, 200);
            mRandomParticlePosition.Z += this.RandomNumber.Next(-200, 200);

            // The whole position, emitter part included, is divided by the scale, so the emitter
            // position is in unscaled units.
            mRandomParticlePosition /= PARTICLE_EFFECT_SCALE_AMOUNT;

            cParticle.Lifetime = 0;
            cParticle.Position = mRandomParticlePosition;
            cParticle.Size /= PARTICLE_EFFECT_SCALE_AMOUNT;
            // Alpha is picked randomly between 50 and 255 so drops differ in opacity.
            cParticle.Color = DPSFHelper.LerpColor(new Color(255, 255, 255, 50), new Color(255, 255, 255, 255), RandomNumber.NextFloat());
            cParticle.Velocity = new Vector3(-50.0f, -150.0f, -50.0f);
            cParticle.Velocity /= PARTICLE_EFFECT_SCALE_AMOUNT;
            cParticle.Acceleration = Vector3.Zero;

            cParticle.Height = 0.5f;
            cParticle.Width = 0.01f;
        }
        #endregion InitializeParticleRain(DefaultTexturedQuadParticle)

        //===================================================================================
        //===================================================================================

        #region Rain Events : LoadRainEvents()
        public void LoadRainEvents()
        {            
            // Initialize Particle To Rain
            this.ParticleInitializationFunction = InitializeParticleRain;
            
		    // Remove All The Events
		    this.ParticleEvents.RemoveAllEvents();

            // External Force Event
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionUsingExternalForce, 100);

            // Add Events
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration, 500);
			
            // Kill Particle When It Hits The Ground
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleDieOnceGroundIsHit, 1000);

            // Events run in ascending order number: wind 100, movement 500, camera facing 600,
            // ground test 1000. The ground test therefore sees this frame's final position.
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleToFaceTheCamera, 600);
        }


        // Kill Particle Once Ground Has Been Hit So That Only Single Rain Drop Appears On The Ground
        protected void UpdateParticleDieOnceGroundIsHit(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            // Remove Particle Once It has Passed Through Trashcans, Arcade & Other Objects
            if (cParticle.Position.Y < -5.0f)
            {
                // A normalized lifetime of 1 marks the particle as dead.
                cParticle.Lifetime = 1.0f;

                return;
            }

            // Remove Particle Once It Has Hit The Floor Of The Arcade
            if (cParticle.Position.Y < 9.0f)
            {
                // The arcade floor is the square from 0 to 11 on X and Z. Drops falling outside it
                // live on until Y drops below -5.
                if ((cParticle.Position.X >= 0.0f) && (cParticle.Position.X <= 11.0f))
                {
                    if ((cParticle.Position.Z >= 0.0f) && (cParticle.Position.Z <= 11.0f))
                    {
                        cParticle.Lifetime = 1.0f;
                    }
                }
            }
        }

        // Randomly Nudge The Particle's Velocity
        protected void UpdateParticleChangeVelocityAndRotation(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            // There is a 1 in 100 chance per call.
            if (this.RandomNumber.Next(0, 100) == 50)
            {
                // Next(-1, 1) returns only -1 or 0, so nudges point toward negative axes.
                Vector3 c_new_velocity = new Vector3( (float)this.RandomNumber.Next(-1, 1), (float)this.RandomNumber.Next(-1, 1), (float)this.RandomNumber.Next(-1, 1) );
                c_new_velocity /= PARTICLE_EFFECT_SCALE_AMOUNT;
                cParticle.Velocity += c_new_velocity;
            }
        }

        /// <summary>
        /// Particle External Force (Position)
        ///   This function applies a random wind force to each particle.
        ///   The wind force will be a random amount between 10% and 100% of the max wind amount.
        /// </summary>
        /// <param name="cParticle"></param>
        /// <param name="fElapsedTimeInSeconds"></param>
        protected void UpdateParticleAddWindForce(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            // Each particle gets 10% to 100% of the maximum wind, chosen independently.
            cParticle.ExternalForce = Vector3.Lerp(Vector3.Zero, this.mcMaxWindForce, this.RandomNumber.Between(0.1f, 1.0f));
        }

        /// <summary>
        /// Particle External Force (Position)
        ///   This function removes the wind force from each particle.
        /// </summary>
        /// <param name="cParticle"></param>
        /// <param name="fElapsedTimeInSeconds"></param>
        protected void UpdateParticleRemoveWindForce(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            cParticle.ExternalForce = Vector3.Zero;
        }

        /// <summary>
        /// Adds the wind force to all of the particles for one frame.
        /// </summary>
        public void AddWindForce()
        {
            // A one-time event runs for one frame only. The force it sets stays on existing
            // particles until RemoveWindForce clears it.
            this.ParticleEvents.AddOneTimeEvent(UpdateParticleAddWindForce);
        }

        /// <summary>
        /// Removes the wind force from all of the particles for one frame.
        /// </summary>
        public void RemoveWindForce()
        {
            this.ParticleEvents.AddOneTimeEvent(UpdateParticleRemoveWindForce);
        }
        #endregion Rain Events : LoadRainEvents()        
    }
}
