// Stand-in for DPSF (Dynamic Particle System Framework): the particle system manager. It keeps the systems added to it,
// updates them at its UpdatesPerSecond (every call when 0) and passes the camera position, the world, view and
// projection matrices and the systems' own update rate on to them. Drawing does nothing.
using System.Collections.Generic;
using Microsoft.Xna.Framework;

namespace DPSF
{
    public class ParticleSystemManager
    {
        private readonly List<DPSF<DefaultTexturedQuadParticle, DefaultTexturedQuadParticleVertex>> mcQuadSystems =
            new List<DPSF<DefaultTexturedQuadParticle, DefaultTexturedQuadParticleVertex>>();
        private readonly List<DPSF<DefaultTextureQuadTextureCoordinatesParticle, DefaultTexturedQuadParticleVertex>> mcTextureCoordinatesSystems =
            new List<DPSF<DefaultTextureQuadTextureCoordinatesParticle, DefaultTexturedQuadParticleVertex>>();
        private float mfTimeSinceLastUpdate = 0f;

        public int UpdatesPerSecond { get; set; }

        public void AddParticleSystem(DefaultTexturedQuadParticleSystem cParticleSystem)
        {
            if (!mcQuadSystems.Contains(cParticleSystem))
                mcQuadSystems.Add(cParticleSystem);
        }

        public void AddParticleSystem(DefaultTexturedQuadTextureCoordinatesParticleSystem cParticleSystem)
        {
            if (!mcTextureCoordinatesSystems.Contains(cParticleSystem))
                mcTextureCoordinatesSystems.Add(cParticleSystem);
        }

        public void DestroyAndRemoveAllParticleSystems()
        {
            mcQuadSystems.ForEach(s => s.Destroy());
            mcTextureCoordinatesSystems.ForEach(s => s.Destroy());
            mcQuadSystems.Clear();
            mcTextureCoordinatesSystems.Clear();
        }

        /// <summary>
        /// This stub draws nothing, unlike DPSF, whose manager draws each particle system it holds.
        /// </summary>
        public void DrawAllParticleSystems()
        {
        }

        public void SetCameraPositionForAllParticleSystems(Vector3 sCameraPosition)
        {
            mcQuadSystems.ForEach(s => s.CameraPosition = sCameraPosition);
            mcTextureCoordinatesSystems.ForEach(s => s.CameraPosition = sCameraPosition);
        }

        public void SetUpdatesPerSecondForAllParticleSystems(int iUpdatesPerSecond)
        {
            mcQuadSystems.ForEach(s => s.UpdatesPerSecond = iUpdatesPerSecond);
            mcTextureCoordinatesSystems.ForEach(s => s.UpdatesPerSecond = iUpdatesPerSecond);
        }

        public void SetWorldViewProjectionMatricesForAllParticleSystems(Matrix sWorld, Matrix sView, Matrix sProjection)
        {
            mcQuadSystems.ForEach(s => { s.World = sWorld; s.View = sView; s.Projection = sProjection; });
            mcTextureCoordinatesSystems.ForEach(s => { s.World = sWorld; s.View = sView; s.Projection = sProjection; });
        }

        public void UpdateAllParticleSystems(float fElapsedTimeInSeconds)
        {
            if (!DPSFHelper.IsUpdateDue(UpdatesPerSecond, ref mfTimeSinceLastUpdate, ref fElapsedTimeInSeconds))
                return;

            mcQuadSystems.ForEach(s => s.Update(fElapsedTimeInSeconds));
            mcTextureCoordinatesSystems.ForEach(s => s.Update(fElapsedTimeInSeconds));
        }
    }
}
