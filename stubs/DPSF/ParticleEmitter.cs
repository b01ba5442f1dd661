// Stand-in for DPSF (Dynamic Particle System Framework): the particle emitter. It keeps its position and orientation
// and tells the particle system how many particles to emit on each update: ParticlesPerSecond while emitting
// automatically or during a BurstTime, plus any BurstParticles on the next update. A disabled emitter emits nothing.
using System;
using Microsoft.Xna.Framework;

namespace DPSF
{
    public class PositionData
    {
        public Vector3 Position { get; set; }
    }

    public class OrientationData
    {
        public Quaternion Orientation { get; set; }

        public OrientationData()
        {
            Orientation = Quaternion.Identity;
        }
    }

    public class ParticleEmitter
    {
        private float mfParticlesOwed = 0f;

        public PositionData PositionData = new PositionData();
        public OrientationData OrientationData = new OrientationData();

        public float ParticlesPerSecond { get; set; }
        public int BurstParticles { get; set; }
        public float BurstTime { get; set; }
        public bool EmitParticlesAutomatically { get; set; }
        public bool Enabled { get; set; }

        public ParticleEmitter()
        {
            ParticlesPerSecond = 100f;
            EmitParticlesAutomatically = true;
            Enabled = true;
        }

        // The number of particles to emit for this much elapsed time; bursts are used up.
        internal int TakeNumberOfParticlesToEmit(float fElapsedTimeInSeconds)
        {
            if (!Enabled)
                return 0;

            float fEmittingTime = EmitParticlesAutomatically ? fElapsedTimeInSeconds : Math.Min(BurstTime, fElapsedTimeInSeconds);
            BurstTime = Math.Max(0f, BurstTime - fElapsedTimeInSeconds);
            mfParticlesOwed += ParticlesPerSecond * fEmittingTime;

            int iNumberToEmit = (int)mfParticlesOwed;
            mfParticlesOwed -= iNumberToEmit;
            iNumberToEmit += BurstParticles;
            BurstParticles = 0;
            return iNumberToEmit;
        }
    }
}
