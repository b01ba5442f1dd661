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
    /// Explosion particle system.
    /// Explode() bursts a ring of puffs from the emitter around each enabled shockwave axis. The puffs
    ///   fly outwards across the axis, slow to a stop at the edge of the explosion, face the camera and
    ///   fade out over the shockwave duration, in the shockwave color.
    /// </summary>
    [Serializable]
    public class ExplosionParticleSystem : ShockwaveParticleSystem
    {
        //===================================================================================
        //===================================================================================

        #region Members
        // Puffs are the shockwave size divided by this wide, and travel the size divided by
        // EXPLOSION_RADIUS_SCALE_AMOUNT; a size of 2 gives puffs 0.5 wide that spread 1 unit.
        private const float PUFF_SIZE_SCALE_AMOUNT = 4.0f;
        private const float EXPLOSION_RADIUS_SCALE_AMOUNT = 2.0f;
        private const int PUFFS_PER_RING = 16;
        private const int MAX_NUMBER_OF_PUFFS = 500;

        // The camera the puffs turn to; set by the game before each explosion.
        public Vector3 mCameraPos = Vector3.Zero;

        // The direction the next puff emitted by AddParticle flies in.
        private Vector3 mcNextPuffDirection = Vector3.Up;
        #endregion Members

        //===================================================================================
        //===================================================================================

        #region Explosion Properties
        /// <summary>
        /// Color given to each puff when it is initialized.
        /// </summary>
        public Color ShockwaveColor { get; set; } = Color.White;
        #endregion Explosion Properties

        //===================================================================================
        //===================================================================================

        #region Constructor - ExplosionParticleSystem(Game)
        public ExplosionParticleSystem(Microsoft.Xna.Framework.Game cGame)
            : base(cGame)
        {
        }
        #endregion Constructor - ExplosionParticleSystem(Game)

        //===================================================================================
        //===================================================================================

        #region InitializeParticleExplosionPuff(DefaultTexturedQuadParticle)
        public void InitializeParticleExplosionPuff(DefaultTexturedQuadParticle cParticle)
        {
            // Puffs live 60% to 100% of the duration (at least a tenth of a second), so the ring
            // breaks up as it fades.
            cParticle.Lifetime = Math.Max(ShockwaveDuration, 0.1f) * this.RandomNumber.Between(0.6f, 1.0f);
            cParticle.Position = this.Emitter.PositionData.Position;

            // Starting at twice the average speed and slowing evenly to a stop, the puff covers the
            // explosion radius (75% to 100% of it) by the end of its life.
            float f_radius = (ShockwaveSize / EXPLOSION_RADIUS_SCALE_AMOUNT) * this.RandomNumber.Between(0.75f, 1.0f);
            cParticle.Velocity = mcNextPuffDirection * (2.0f * f_radius / cParticle.Lifetime);
            cParticle.Acceleration = -cParticle.Velocity / cParticle.Lifetime;

            cParticle.Size = ShockwaveSize / PUFF_SIZE_SCALE_AMOUNT;
            cParticle.Color = ShockwaveColor;
            cParticle.Color.A = (byte)(255.0f * MathHelper.Clamp(ShockwaveTransparency, 0.0f, 1.0f));
            UpdateParticleToFaceTheCameraPos(cParticle, 0.0f);
        }
        #endregion InitializeParticleExplosionPuff(DefaultTexturedQuadParticle)

        //===================================================================================
        //===================================================================================

        #region Explosion Events : LoadEvents()
        protected override void LoadEvents()
        {
            // Initialize Particle To An Explosion Puff
            this.ParticleInitializationFunction = InitializeParticleExplosionPuff;

            // Remove All The Events
            this.ParticleEvents.RemoveAllEvents();

            // Move the puffs, turn them to the camera, then fade them.
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration, 100);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleToFaceTheCameraPos, 200);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleExplosionTransparency, 300);

            // Puffs only appear through Explode().
            this.Emitter.EmitParticlesAutomatically = false;
            this.MaxNumberOfParticlesAllowed = MAX_NUMBER_OF_PUFFS;
        }

        // Turn The Puff To Face mCameraPos
        protected void UpdateParticleToFaceTheCameraPos(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            Vector3 c_to_camera = mCameraPos - cParticle.Position;
            if (c_to_camera.Length() > 0.0001f)
            {
                cParticle.Orientation = GetOrientationFacing(Vector3.Normalize(c_to_camera));
            }
        }

        // Fade The Puff From The Shockwave Transparency To Nothing Over Its Life
        protected void UpdateParticleExplosionTransparency(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            float f_alpha = MathHelper.Clamp(ShockwaveTransparency, 0.0f, 1.0f) * (1.0f - cParticle.NormalizedElapsedTime);
            cParticle.Color.A = (byte)(255.0f * f_alpha);
        }

        /// <summary>
        /// Bursts a ring of puffs around each enabled axis from the emitter's current position.
        /// </summary>
        public override void Explode()
        {
            foreach (Vector3 c_axis in GetEnabledShockwaveAxes())
            {
                // The two directions across the axis span the plane the puffs fly out in.
                Quaternion c_across_axis = GetOrientationFacing(c_axis);
                Vector3 c_right = Vector3.Transform(new Vector3(1.0f, 0.0f, 0.0f), c_across_axis);
                Vector3 c_up = Vector3.Transform(Vector3.Up, c_across_axis);

                for (int i = 0; i < PUFFS_PER_RING; i++)
                {
                    // Evenly spaced around the ring, each nudged by up to a quarter of the spacing.
                    float f_angle = (MathHelper.TwoPi * i / PUFFS_PER_RING) + this.RandomNumber.Between(-0.25f, 0.25f) * (MathHelper.TwoPi / PUFFS_PER_RING);
                    mcNextPuffDirection = (c_right * (float)Math.Cos(f_angle)) + (c_up * (float)Math.Sin(f_angle));
                    this.AddParticle();
                }
            }
        }
        #endregion Explosion Events : LoadEvents()
    }
}
