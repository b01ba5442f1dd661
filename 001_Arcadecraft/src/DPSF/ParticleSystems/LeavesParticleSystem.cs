using System;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DPSF.ParticleSystems
{
#if WINDOWS
    [Serializable]
#endif
    internal class LeavesParticleSystem : DefaultTexturedQuadTextureCoordinatesParticleSystem
    {
        private static float PARTICLE_EFFECT_SCALE_AMOUNT = 10.0f;

        //Wind Info
        public Vector3 mcMaxWindForce = new Vector3(50, 10, 0);

        public LeavesParticleSystem(Game cGame) : base(cGame) { }

        public void InitializeParticleLeaves(DefaultTextureQuadTextureCoordinatesParticle cParticle)
        {
            
            switch (this.RandomNumber.Next(0, 4))
            {
                case 0:
                    cParticle.SetTextureCoordinates(0, 0, 32, 128, 128, 128);
                    break;
                case 1:
                    cParticle.SetTextureCoordinates(32, 0, 64, 128, 128, 128);
                    break;
                case 2:
                    cParticle.SetTextureCoordinates(64, 0, 96, 128, 128, 128);
                    break;
                case 3:
                    cParticle.SetTextureCoordinates(96, 0, 128, 128, 128, 128);
                    break;
            }

            

            Vector3 pos = this.Emitter.PositionData.Position;
            pos.Y = this.RandomNumber.Next(5, 100);
            pos.X = pos.X + this.RandomNumber.Next(-200, 200);
            pos.Z = pos.Z + this.RandomNumber.Next(-200, 200);
            pos = pos / PARTICLE_EFFECT_SCALE_AMOUNT;     

            
            cParticle.Lifetime = 0.0f;
            cParticle.Position = pos;
            cParticle.Size = 0.5f;            
            cParticle.Orientation = Orientation3D.Rotate(Matrix.CreateRotationZ(this.RandomNumber.Between(0, MathHelper.TwoPi)), cParticle.Orientation);
            cParticle.Velocity = new Vector3(this.RandomNumber.Next(-10, 3), this.RandomNumber.Next(-15, -5), this.RandomNumber.Next(-10, 10));
            cParticle.Velocity = cParticle.Velocity / 10;
            cParticle.Acceleration = Vector3.Zero;
            cParticle.RotationalVelocity.Z = this.RandomNumber.Between(-MathHelper.PiOver2, MathHelper.PiOver2);
        }

        public void LoadLeavesEvents()
        {
            this.ParticleInitializationFunction = InitializeParticleLeaves;
            this.ParticleEvents.RemoveAllEvents();
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleChangeVelocityAndRotation, 100);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionUsingExternalForce, 100);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticlePositionAndVelocityUsingAcceleration, 500);
            this.ParticleEvents.AddEveryTimeEvent(UpdateParticleDieOnceGroundIsHit, 1000);
        }

        protected void UpdateParticleDieOnceGroundIsHit(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            if (cParticle.Position.Y < -5)
            {
                cParticle.Lifetime = 1.0f;
            }
            else
            {
                if (cParticle.Position.Y < 9 && 
                    cParticle.Position.X >= 0 && cParticle.Position.X <= 11 && 
                    cParticle.Position.Z >= 0 && cParticle.Position.Z <= 11)
                {
                    cParticle.Lifetime = 1.0f;
                }
            }
        }

        protected void UpdateParticleChangeVelocityAndRotation(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            if (this.RandomNumber.Next(0, 100) == 50)
            {
                Vector3 velocity = new Vector3(this.RandomNumber.Next(-3, 3), this.RandomNumber.Next(-3, 3), this.RandomNumber.Next(-3, 3));
                velocity = velocity / 10;
                cParticle.Velocity = cParticle.Velocity + velocity;
                cParticle.RotationalVelocity.Z = cParticle.RotationalVelocity.Z + this.RandomNumber.Between(-MathHelper.PiOver4, MathHelper.PiOver4);
            }   
        }

        protected void UpdateParticleAddWindForce(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            cParticle.ExternalForce = Vector3.Lerp(Vector3.Zero, mcMaxWindForce, this.RandomNumber.Between(.1f, 1.0f));
        }

        protected void UpdateParticleRemoveWindForce(DefaultTexturedQuadParticle cParticle, float fElapsedTimeInSeconds)
        {
            cParticle.ExternalForce = Vector3.Zero;
        }

        public void AddWindForce()
        {
            this.ParticleEvents.AddOneTimeEvent(UpdateParticleAddWindForce);
        }

        public void RemoveWindForce()
        {
            this.ParticleEvents.AddOneTimeEvent(UpdateParticleRemoveWindForce);
        }
    }
}
