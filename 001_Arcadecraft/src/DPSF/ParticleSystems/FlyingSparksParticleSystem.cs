#region Using Statements
using System;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
#endregion

namespace DPSF.ParticleSystems
{
    /// <summary>
    /// A "flying sparks" particle system implementation.  The particles are texture quads
    /// that burst out from the emitter in random directions and fade out.
    /// </summary>
    [System.Serializable]
    public class FlyingSparksParticleSystem : DefaultTexturedQuadTextureCoordinatesParticleSystem
    {
        #region Explosion Porperties
        // The current color of the explosion.
        Color mCurrentExplosionColor;
        /// <summary>
        /// Color given to each particle when it is initialized; later changes only affect particles
        /// emitted afterwards.
        /// </summary>
        public Color ExplosionColor
        {
            get { return mCurrentExplosionColor;  }
            set { mCurrentExplosionColor = value; }
        }

        // The square root of the current size of the explosion particles.
        int mCurrentExplosionParticleSize;
        /// <summary>
        /// Divided by PARTICLE_SIZE_HACK to give the quad width, so a value of 1 gives a width of
        /// 0.5.
        /// </summary>
        public int ExplosionParticleSize
        {
            get { return mCurrentExplosionParticleSize; }
            set { mCurrentExplosionParticleSize = value; }
        }

        // The current intensity of the explosion.
        int mCurrentExplosionIntensity;
        /// <summary>
        /// Number of particles emitted in one burst by Explode().
        /// </summary>
        public int ExplosionIntensity
        {
            get { return mCurrentExplosionIntensity; }
            set { mCurrentExplosionIntensity = value; }
        }
        #endregion
        #region Other Misc Variables
        /// <summary>
        /// Height-to-width ratio applied to every particle quad, keeping the spark texture's
        /// proportions.
        /// </summary>
        float _textureAspectRatio = 0.1015625f;
        float PARTICLE_SIZE_HACK = 2f;
        #endregion



        public FlyingSparksParticleSystem(Game game)
            : base(game)
        {
        }



        //---------------------------------------------------------------------
        //---------------------------------------------------------------------

        protected override void InitializeRenderProperties()
        {
            // The base render properties must be set up before the cull mode is overridden, or the
            // base call would replace it.
            base.InitializeRenderProperties();

            // Set the properties to show up on both sides of the quads.
            base.RenderProperties.RasterizerState.CullMode = CullMode.None;
        }


        //---------------------------------------------------------------------
        //---------------------------------------------------------------------
        #region Particle System Events Handling Code

        public void LoadEvents()
        {
            // Setup the function that gets called when a particle is initialized.
            base.ParticleInitializationFunction =
                new DPSF<DefaultTextureQuadTextureCoordinatesParticle, DefaultTexturedQuadParticleVertex>.InitializeParticleDelegate(InitializeParticleExplosion);

            // Remove all of them first before adding any.  Otherwise the LoadEvents() can be called many times
            // for the same particle system.
            base.ParticleEvents.RemoveAllEvents();

            // Add the events that will run every time the particle system updates.
            base.ParticleEvents.AddEveryTimeEvent(
                new DPSF<DefaultTextureQuadTextureCoordinatesParticle, DefaultTexturedQuadParticleVertex>.UpdateParticleDelegate(
                    UpdateParticlePositionAndVelocityUsingAcceleration));

            // Fade the particles in quickly and out slowly.
            base.ParticleEvents.AddEveryTimeEvent(
                new DPSF<DefaultTextureQuadTextureCoordinatesParticle, DefaultTexturedQuadParticleVertex>.UpdateParticleDelegate(
                    UpdateParticleTransparencyWithQuickFadeInAndSlowFadeOut), 100);

            // Setup the emitter; particles are only emitted in bursts.
            base.Emitter.PositionData.Position = new Vector3(0f, 50f, 0f);
            // Automatic emission is switched off on the next line, so only bursts emit particles.
            base.Emitter.ParticlesPerSecond = 40f;
            base.Emitter.EmitParticlesAutomatically = false;

            // Defaults for every burst until they are changed through the properties or
            // ChangeExplosionColor.
            ExplosionColor = new Color(255, 120, 0);
            ExplosionParticleSize = 1;
            ExplosionIntensity = 20;
        }

        // Sets up the particle system to burst particles every given interval.
        public void SetupToAutoExplodeEveryInterval(float intervalInSeconds)
        {
            // Remove all of them first before adding any to make sure there's no leftovers
            base.ParticleSystemEvents.RemoveAllEventsInGroup(1);

            // Repeat the particle system events every interval.
            base.ParticleSystemEvents.LifetimeData.EndOfLifeOption = CParticleSystemEvents.EParticleSystemEndOfLifeOptions.Repeat;
            // With the Repeat end-of-life option, the timed event at time 0 fires again each time
            // this lifetime elapses.
            base.ParticleSystemEvents.LifetimeData.Lifetime = intervalInSeconds;

            // Setup the function to call to burst particles every time it's triggered.
            base.ParticleSystemEvents.AddTimedEvent(0f,
                        new DPSF<DefaultTextureQuadTextureCoordinatesParticle, DefaultTexturedQuadParticleVertex>.UpdateParticleSystemDelegate(
                            UpdateParticleSystemToExplode), 0, 1);
        }





        /// <summary>
        /// Initializes a particle of the explosion: a short lifetime, the explosion color,
        /// a random direction and a size based on the explosion particle size.
        /// </summary>
        /// <param name="particle"></param>
        public void InitializeParticleExplosion(DefaultTextureQuadTextureCoordinatesParticle particle)
        {
            // Short random lifetime of 0.3 to 0.7 seconds gives the quick flash of a spark.
            particle.Lifetime = RandomNumber.Between(0.3f, 0.7f);
            particle.Color = ExplosionColor;
            particle.Position = Emitter.PositionData.Position;
            // Random direction scaled by a random whole-number speed from RandomNumber.Next(1, 3).
            particle.Velocity = DPSFHelper.RandomNormalizedVector() * (float)(RandomNumber.Next(1, 3));
            // Pointing the quad's right vector back along the velocity stretches the spark along
            // its direction of travel.
            particle.Right = -particle.Velocity;
            particle.Width = ExplosionParticleSize/PARTICLE_SIZE_HACK;
            // Example: a size of 1 gives a width of 1 / 2 = 0.5 and a height of 0.5 * 0.1015625 =
            // 0.05078125.
            particle.Height = (ExplosionParticleSize/PARTICLE_SIZE_HACK) * _textureAspectRatio;
        }

        // Called by the timed particle system event to burst particles.
        protected void UpdateParticleSystemToExplode(float elapsedTimeInSeconds)
        {
            Explode();
        }

        /// <summary>
        /// Emits a burst of particles of the current explosion intensity.
        /// </summary>
        public void Explode()
        {
            // Sets the number of particles to emit on the next emitter update; it does not emit
            // them immediately.
            Emitter.BurstParticles = ExplosionIntensity;
        }

        public void ChangeExplosionColor()
        {
            ExplosionColor = DPSFHelper.RandomColor();
        }

        public void ChangeExplosionColor(Color color)
        {
            ExplosionColor = color;
        }






        #endregion
    }
}
