// Stand-in for DPSF (Dynamic Particle System Framework): the particle system base class. Particles are simulated for
// real: each update runs the particle-system events, ages the particles, runs the particle events in execution order,
// removes the particles whose normalised age reaches 1 and emits new ones from the emitter. Nothing is drawn.
using System.Collections.Generic;
using System.Linq;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace DPSF
{
    public class DPSF<TParticle, TVertex> where TParticle : DefaultTexturedQuadParticle, new() where TVertex : struct
    {
        public delegate void InitializeParticleDelegate(TParticle cParticle);
        public delegate void UpdateParticleDelegate(TParticle cParticle, float fElapsedTimeInSeconds);
        public delegate void UpdateParticleSystemDelegate(float fElapsedTimeInSeconds);

        /// <summary>
        /// The particle events: every-time events run on each particle at every update, one-time events at the next
        /// update only; both run in ascending execution order (in the order added for equal orders).
        /// </summary>
        public class CParticleEvents
        {
            private readonly List<KeyValuePair<int, UpdateParticleDelegate>> mcEveryTimeEvents = new List<KeyValuePair<int, UpdateParticleDelegate>>();
            private readonly List<KeyValuePair<int, UpdateParticleDelegate>> mcOneTimeEvents = new List<KeyValuePair<int, UpdateParticleDelegate>>();

            public void AddEveryTimeEvent(UpdateParticleDelegate cFunctionToCall)
            {
                AddEveryTimeEvent(cFunctionToCall, 0);
            }

            public void AddEveryTimeEvent(UpdateParticleDelegate cFunctionToCall, int iExecutionOrder)
            {
                mcEveryTimeEvents.Add(new KeyValuePair<int, UpdateParticleDelegate>(iExecutionOrder, cFunctionToCall));
            }

            public void AddOneTimeEvent(UpdateParticleDelegate cFunctionToCall)
            {
                mcOneTimeEvents.Add(new KeyValuePair<int, UpdateParticleDelegate>(0, cFunctionToCall));
            }

            public void RemoveAllEvents()
            {
                mcEveryTimeEvents.Clear();
                mcOneTimeEvents.Clear();
            }

            // The events of this update in execution order; the one-time events are used up.
            internal List<UpdateParticleDelegate> TakeEventsForThisUpdate()
            {
                List<UpdateParticleDelegate> cEvents = mcEveryTimeEvents.Concat(mcOneTimeEvents)
                    .OrderBy(e => e.Key).Select(e => e.Value).ToList();
                mcOneTimeEvents.Clear();
                return cEvents;
            }
        }

        private const int DEFAULT_MAX_NUMBER_OF_PARTICLES = 1000;

        private readonly List<TParticle> mcParticles = new List<TParticle>();
        private float mfTimeSinceLastUpdate = 0f;

        public DPSF(Game cGame)
        {
            ResetSettings();
        }

        public AutoMemoryManagerSettings AutoMemoryManagerSettings { get; private set; }
        public int DrawOrder { get; set; }
        public ParticleEmitter Emitter { get; set; }
        public bool Enabled { get; set; }
        public bool IsInitialized { get; private set; }
        public int MaxNumberOfParticlesAllowed { get; set; }
        public int NumberOfActiveParticles { get { return mcParticles.Count; } }
        public Texture2D Texture { get; set; }
        public InitialProperties InitialProperties;
        public CParticleEvents ParticleEvents { get; private set; }
        public ParticleSystemEvents<TParticle, TVertex> ParticleSystemEvents { get; set; }
        public InitializeParticleDelegate ParticleInitializationFunction { get; set; }
        public RandomNumbers RandomNumber { get; private set; }
        public RenderProperties RenderProperties { get; set; }

        // Passed on by the ParticleSystemManager.
        internal int UpdatesPerSecond { get; set; }
        internal Vector3 CameraPosition { get; set; }
        internal Matrix World { get; set; }
        internal Matrix View { get; set; }
        internal Matrix Projection { get; set; }

        private void ResetSettings()
        {
            mcParticles.Clear();
            AutoMemoryManagerSettings = new AutoMemoryManagerSettings();
            Emitter = new ParticleEmitter();
            InitialProperties = new InitialProperties();
            ParticleEvents = new CParticleEvents();
            ParticleSystemEvents = new ParticleSystemEvents<TParticle, TVertex>();
            ParticleInitializationFunction = null;
            RandomNumber = new RandomNumbers();
            MaxNumberOfParticlesAllowed = DEFAULT_MAX_NUMBER_OF_PARTICLES;
            Enabled = true;
            mfTimeSinceLastUpdate = 0f;
        }

        /// <summary>
        /// Readies the system with default settings (no particles, no events, a new emitter) and sets up its render
        /// properties. Particle systems override it to load their own settings and events after calling it.
        /// </summary>
        public virtual void AutoInitialize(GraphicsDevice cGraphicsDevice, ContentManager cContentManager, SpriteBatch cSpriteBatch)
        {
            ResetSettings();
            IsInitialized = true;
            InitializeRenderProperties();
        }

        protected virtual void InitializeRenderProperties()
        {
            RenderProperties = new RenderProperties();
            RenderProperties.RasterizerState = new RasterizerState { CullMode = CullMode.CullCounterClockwiseFace };
        }

        public void Destroy()
        {
            mcParticles.Clear();
            ParticleEvents.RemoveAllEvents();
            ParticleSystemEvents = new ParticleSystemEvents<TParticle, TVertex>();
            IsInitialized = false;
        }

        public void RemoveAllParticles()
        {
            mcParticles.Clear();
        }

        /// <summary>
        /// Adds one particle, initialised by the ParticleInitializationFunction, or when none is set from the emitter
        /// and the InitialProperties. Nothing is added once MaxNumberOfParticlesAllowed particles are active.
        /// </summary>
        public void AddParticle()
        {
            if (!IsInitialized || mcParticles.Count >= MaxNumberOfParticlesAllowed)
                return;

            TParticle cParticle = new TParticle();
            if (ParticleInitializationFunction != null)
                ParticleInitializationFunction(cParticle);
            else
                InitializeParticleUsingInitialProperties(cParticle);
            mcParticles.Add(cParticle);
        }

        private void InitializeParticleUsingInitialProperties(TParticle cParticle)
        {
            Vector3 sMin = InitialProperties.VelocityMin, sMax = InitialProperties.VelocityMax;
            cParticle.Position = Emitter.PositionData.Position;
            cParticle.Orientation = Emitter.OrientationData.Orientation;
            cParticle.Velocity = new Vector3(RandomNumber.Between(sMin.X, sMax.X), RandomNumber.Between(sMin.Y, sMax.Y), RandomNumber.Between(sMin.Z, sMax.Z));
        }

        /// <summary>
        /// Advances the system by the elapsed time, at most UpdatesPerSecond times a second (every call when 0).
        /// </summary>
        internal void Update(float fElapsedTimeInSeconds)
        {
            if (!IsInitialized || !Enabled)
                return;

            if (!DPSFHelper.IsUpdateDue(UpdatesPerSecond, ref mfTimeSinceLastUpdate, ref fElapsedTimeInSeconds))
                return;

            ParticleSystemEvents.Update(fElapsedTimeInSeconds);
            UpdateParticles(fElapsedTimeInSeconds);

            int iNumberToEmit = Emitter.TakeNumberOfParticlesToEmit(fElapsedTimeInSeconds);
            for (int i = 0; i < iNumberToEmit; i++)
                AddParticle();
        }

        private void UpdateParticles(float fElapsedTimeInSeconds)
        {
            List<UpdateParticleDelegate> cEvents = ParticleEvents.TakeEventsForThisUpdate();
            foreach (TParticle cParticle in mcParticles)
            {
                cParticle.UpdateElapsedTime(fElapsedTimeInSeconds);
                foreach (UpdateParticleDelegate cEvent in cEvents)
                    cEvent(cParticle, fElapsedTimeInSeconds);
            }
            mcParticles.RemoveAll(cParticle => !cParticle.IsActive);
        }

        //---------------------------------------------------------------------
        // Built-in particle update functions
        //---------------------------------------------------------------------

        protected void UpdateParticlePositionAndVelocityUsingAcceleration(TParticle cParticle, float fElapsedTimeInSeconds)
        {
            cParticle.Velocity += cParticle.Acceleration * fElapsedTimeInSeconds;
            cParticle.Position += cParticle.Velocity * fElapsedTimeInSeconds;
        }

        protected void UpdateParticlePositionUsingExternalForce(TParticle cParticle, float fElapsedTimeInSeconds)
        {
            cParticle.Position += cParticle.ExternalForce * fElapsedTimeInSeconds;
        }

        // Turns the quad's front (its Backward direction) toward the camera, keeping its up direction as far as possible.
        protected void UpdateParticleToFaceTheCamera(TParticle cParticle, float fElapsedTimeInSeconds)
        {
            Vector3 sToCamera = CameraPosition - cParticle.Position;
            if (sToCamera.Length() < 0.0001f)
                return;
            cParticle.Orientation = Orientation3D.FromBackwardAndUp(Vector3.Normalize(sToCamera), Vector3.Transform(Vector3.Up, cParticle.Orientation));
        }

        // Alpha rises from 0 to full over the first 10% of the lifetime, then falls back to 0 over the rest.
        protected void UpdateParticleTransparencyWithQuickFadeInAndSlowFadeOut(TParticle cParticle, float fElapsedTimeInSeconds)
        {
            float fAge = cParticle.NormalizedElapsedTime;
            float fAlpha = (fAge < 0.1f) ? (fAge / 0.1f) : (1f - (fAge - 0.1f) / 0.9f);
            cParticle.Color.A = (byte)(255f * MathHelper.Clamp(fAlpha, 0f, 1f));
        }
    }
}
