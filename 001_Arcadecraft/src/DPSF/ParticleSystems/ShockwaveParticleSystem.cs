using System;
using System.Collections.Generic;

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
    /// Shockwave particle system.
    /// Explode() sends out one ring from the emitter for each enabled axis. A ring lies across its axis
    ///   (the Y axis gives a flat, horizontal ring), grows to the shockwave size and fades out over the
    ///   shockwave duration.
    /// </summary>
    [Serializable]
    public class ShockwaveParticleSystem : DefaultTexturedQuadParticleSystem
    {
        //===================================================================================
        //===================================================================================

        #region Members
        // A ring's final width is the shockwave size divided by this, so a size of 50 grows to 5 units.
        private const float SHOCKWAVE_SIZE_SCALE_AMOUNT = 10.0f;
        private const int MAX_NUMBER_OF_RINGS = 100;
        private static readonly Color SHOCKWAVE_RING_COLOR = Color.Yellow;

        // The axis the next ring emitted by AddParticle lies across.
        private Vector3 mcNextRingAxis = Vector3.Up;
        #endregion Members

        //===================================================================================
        //===================================================================================

        #region Shockwave Properties
        /// <summary>
        /// Alpha (0 to 1) the shockwave starts with; it fades to 0 over the duration.
        /// </summary>
        public float ShockwaveTransparency { get; set; } = 1.0f;

        /// <summary>
        /// Seconds the shockwave lasts.
        /// </summary>
        public float ShockwaveDuration { get; set; } = 1.0f;

        /// <summary>
        /// How big the shockwave gets. Read on every update, so changing it also changes rings in flight.
        /// </summary>
        public int ShockwaveSize { get; set; } = 10;

        // Each enabled axis gets its own ring on Explode(). The two-letter axes are the diagonals between
        // their axes, (1, 1, 0) for XY; the Negative ones use the other diagonal, (1, -1, 0) for XY.
        public bool ShockwaveXAxisEnabled { get; set; }
        public bool ShockwaveYAxisEnabled { get; set; } = true;
        public bool ShockwaveZAxisEnabled { get; set; }
        public bool ShockwaveXYAxisEnabled { get; set; }
        public bool ShockwaveXYNegativeAxisEnabled { get; set; }
        public bool ShockwaveXZAxisEnabled { get; set; }
        public bool ShockwaveXZNegativeAxisEnabled { get; set; }
        public bool ShockwaveYZAxisEnabled { get; set; }
        public bool ShockwaveYZNegativeAxisEnabled { get; set; }
        #endregion Shockwave Properties

        //===================================================================================
        //===================================================================================

        #region Constructor - ShockwaveParticleSystem(Game)
        public ShockwaveParticleSystem(Microsoft.Xna.Framework.Game cGame)
            : base(cGame)
        {
        }
        #endregion Constructor - ShockwaveParticleSystem(Game)

        //===================================================================================
        //===================================================================================

        #region AutoInitialize(GraphicsDevice, ContentManager, SpriteBatch)
        public override void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, SpriteBatch cSpriteBatch)
        {
            // The base readies an empty system with default settings; the events are loaded on top of it.
            base.AutoInitialize(cGraphicsDevice, cContentManager, cSpriteBatch);
            LoadEvents();
        }
        #endregion AutoInitialize(GraphicsDevice, ContentManager, SpriteBatch)

        //===================================================================================
        //===================================================================================

        #region Shockwave Axes
        /// <summary>
        /// The unit directions of the enabled axes.
        /// </summary>
        protected List<Vector3> GetEnabledShockwaveAxes()
        {
            List<Vector3> c_axes = new List<Vector3>();
            if (ShockwaveXAxisEnabled)          c_axes.Add(new Vector3(1.0f, 0.0f, 0.0f));
            if (ShockwaveYAxisEnabled)          c_axes.Add(new Vector3(0.0f, 1.0f, 0.0f));
            if (ShockwaveZAxisEnabled)          c_axes.Add(new Vector3(0.0f, 0.0f, 1.0f));
            if (ShockwaveXYAxisEnabled)         c_axes.Add(Vector3.Normalize(new Vector3(1.0f, 1.0f, 0.0f)));
            if (ShockwaveXYNegativeAxisEnabled) c_axes.Add(Vector3.Normalize(new Vector3(1.0f, -1.0f, 0.0f)));
            if (ShockwaveXZAxisEnabled)         c_axes.Add(Vector3.Normalize(new Vector3(1.0f, 0.0f, 1.0f)));
            if (ShockwaveXZNegativeAxisEnabled) c_axes.Add(Vector3.Normalize(new Vector3(1.0f, 0.0f, -1.0f)));
            if (ShockwaveYZAxisEnabled)         c_axes.Add(Vector3.Normalize(new Vector3(0.0f, 1.0f, 1.0f)));
            if (ShockwaveYZNegativeAxisEnabled) c_axes.Add(Vector3.Normalize(new Vector3(0.0f, 1.0f, -1.0f)));
            return c_axes;
        }

        /// <summary>
        /// The orientation that turns a quad's front (its Backward, +Z) to face along the given unit direction.
        /// </summary>
        protected static Quaternion GetOrientationFacing(Vector3 mDirection)
        {
            // Backward turned by a pitch and then a yaw points at (cos(p) sin(y), -sin(p), cos(p) cos(y)).
            float f_yaw = (float)Math.Atan2(mDirection.X, mDirection.Z);
            float f_pitch = -(float)Math.Asin(MathHelper.Clamp(mDirection.Y, -1.0f, 1.0f));
            return Quaternion.CreateFromYawPitchRoll(f_yaw, f_pitch, 0.0f);
        }
        #endregion Shockwave Axes

        //===================================================================================
        //===================================================================================

        #region InitializeParticleShockwaveRing(DefaultTexturedQuadParticle)
        public void InitializeParticleShockwaveRing(DefaultTexturedQuadParticle cParticle)
        {
            cParticle.Position = this.Emitter.PositionData.Position;
            // The ring's quad lies across its axis, so the Y axis gives a ring flat on the floor.
            cParticle.Orientation = GetOrientationFacing(mcNextRingAxis);
            cParticle.Velocity = Vector3.Zero;
            cParticle.Acceleration = Vector3.Zero;
            // At least a tenth of a second, as a lifetime of 0 would keep the ring forever.
            cParticle.Lifetime = Math.Max(ShockwaveDuration, 0.1f);
            // Rings start as a point and grow in UpdateParticleShockwaveRingSize.
            cParticle.Size = 0.0f;
            cParticle.Color = SHOCKWAVE_RING_COLOR;
            cParticle.Color.A = (byte)(255.0f * MathHelper.Clamp(ShockwaveTransparency, 0.0f, 1.0f));
        }
        #endregion InitializeParticleShockwaveRing(DefaultTexturedQuadParticle)

        //===================================================================================
        //===================================================================================

        #region Shockwave Events : LoadEvents()
        protected virtual void LoadEvents()
        {
            // Initialize Particle To A Shockwave Ring
            this.ParticleInitializationFunction = InitializeParticleShockwaveRing;

            // Remove All The Events
            this.ParticleEvents.RemoveAllEvents();

            // Grow the rings, then fade them.
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleShockwaveRingSize, 100);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleShockwaveRingTransparency, 200);

            // Rings only appear through Explode().
            this.Emitter.EmitParticlesAutomatically = false;
            this.MaxNumberOfParticlesAllowed = MAX_NUMBER_OF_RINGS;
        }

        // Grow The Ring Quickly At First And Slower Towards Its Full Size
        protected void UpdateParticleShockwaveRingSize(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            float f_remaining = 1.0f - cParticle.NormalizedElapsedTime;
            cParticle.Size = (ShockwaveSize / SHOCKWAVE_SIZE_SCALE_AMOUNT) * (1.0f - f_remaining * f_remaining);
        }

        // Fade The Ring From The Shockwave Transparency To Nothing Over Its Life
        protected void UpdateParticleShockwaveRingTransparency(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            float f_alpha = MathHelper.Clamp(ShockwaveTransparency, 0.0f, 1.0f) * (1.0f - cParticle.NormalizedElapsedTime);
            cParticle.Color.A = (byte)(255.0f * f_alpha);
        }

        /// <summary>
        /// Sends out one ring for each enabled axis from the emitter's current position.
        /// </summary>
        public virtual void Explode()
        {
            foreach (Vector3 c_axis in GetEnabledShockwaveAxes())
            {
                // AddParticle initialises the ring at once, so it takes this axis.
                mcNextRingAxis = c_axis;
                this.AddParticle();
            }
        }
        #endregion Shockwave Events : LoadEvents()
    }
}
