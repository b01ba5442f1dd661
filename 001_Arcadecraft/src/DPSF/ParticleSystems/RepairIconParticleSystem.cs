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
    /// Repair icon particle system.
    /// Shows a single icon (the particle system's Texture, set by the damage component) over a broken
    ///   machine. The icon rises up to the emitter and fades in, then bobs gently there. It keeps
    ///   following the emitter's position and orientation, so moving or turning the emitter moves or
    ///   turns the icon.
    /// </summary>
    [Serializable]
    public class RepairIconParticleSystem : DefaultTexturedQuadParticleSystem
    {
        //===================================================================================
        //===================================================================================

        #region Members
        private const float ICON_SIZE = 0.5f;
        // The icon rises this far up to the emitter, over RISE_TIME seconds.
        private const float RISE_DISTANCE = 0.3f;
        private const float RISE_TIME = 0.5f;
        // Then it bobs this far above and below the emitter, once every BOB_PERIOD seconds.
        private const float BOB_DISTANCE = 0.05f;
        private const float BOB_PERIOD = 2.0f;
        // One icon is emitted at once when there is none, after a tenth of a second at most.
        private const float ICONS_PER_SECOND = 10.0f;
        #endregion Members

        //===================================================================================
        //===================================================================================

        #region Constructor - RepairIconParticleSystem(Game)
        public RepairIconParticleSystem(Microsoft.Xna.Framework.Game cGame)
            : base(cGame)
        {
        }
        #endregion Constructor - RepairIconParticleSystem(Game)

        //===================================================================================
        //===================================================================================

        #region AutoInitialize(GraphicsDevice, ContentManager, SpriteBatch)
        public override void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, SpriteBatch cSpriteBatch)
        {
            // The base readies an empty system with default settings; the events are loaded on top of it.
            base.AutoInitialize(cGraphicsDevice, cContentManager, cSpriteBatch);
            LoadRepairIconEvents();
        }
        #endregion AutoInitialize(GraphicsDevice, ContentManager, SpriteBatch)

        //===================================================================================
        //===================================================================================

        #region InitializeParticleRepairIcon(DefaultTexturedQuadParticle)
        public void InitializeParticleRepairIcon(DefaultTexturedQuadParticle cParticle)
        {
            // The icon lives until the particles are removed.
            cParticle.Lifetime = 0.0f;
            cParticle.Size = ICON_SIZE;
            cParticle.Color = new Color(255, 255, 255, 0);
            cParticle.Velocity = Vector3.Zero;
            cParticle.Acceleration = Vector3.Zero;
            UpdateParticleFollowTheEmitter(cParticle, 0.0f);
        }
        #endregion InitializeParticleRepairIcon(DefaultTexturedQuadParticle)

        //===================================================================================
        //===================================================================================

        #region Repair Icon Events : LoadRepairIconEvents()
        public void LoadRepairIconEvents()
        {
            // Initialize Particle To The Repair Icon
            this.ParticleInitializationFunction = InitializeParticleRepairIcon;

            // Remove All The Events
            this.ParticleEvents.RemoveAllEvents();

            // Follow the emitter, rising and bobbing, and fade in.
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleFollowTheEmitter, 100);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleFadeIn, 200);

            // A single icon, emitted as soon as there is none.
            this.Emitter.ParticlesPerSecond = ICONS_PER_SECOND;
            this.Emitter.EmitParticlesAutomatically = true;
            this.MaxNumberOfParticlesAllowed = 1;
        }

        // Place The Icon At The Emitter, Below It While Rising And Bobbing Once Risen
        protected void UpdateParticleFollowTheEmitter(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            float f_height;
            if (cParticle.ElapsedTime < RISE_TIME)
            {
                // Rise quickly at first and slow down on arriving.
                float f_remaining = 1.0f - (cParticle.ElapsedTime / RISE_TIME);
                f_height = -RISE_DISTANCE * f_remaining * f_remaining;
            }
            else
            {
                f_height = BOB_DISTANCE * (float)Math.Sin((cParticle.ElapsedTime - RISE_TIME) * MathHelper.TwoPi / BOB_PERIOD);
            }

            cParticle.Position = this.Emitter.PositionData.Position + (Vector3.Up * f_height);
            cParticle.Orientation = this.Emitter.OrientationData.Orientation;
        }

        // Fade The Icon In While It Rises
        protected void UpdateParticleFadeIn(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            cParticle.Color.A = (byte)(255.0f * MathHelper.Clamp(cParticle.ElapsedTime / RISE_TIME, 0.0f, 1.0f));
        }
        #endregion Repair Icon Events : LoadRepairIconEvents()
    }
}
