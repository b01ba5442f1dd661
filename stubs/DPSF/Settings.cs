// Stand-in for DPSF (Dynamic Particle System Framework): settings objects of a particle system, kept as set: the
// automatic memory manager's mode (particles are kept in a list, so there is no memory to manage), the render
// properties (nothing is drawn) and the initial properties used by the default particle initialisation.
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;

namespace DPSF
{
    public enum AutoMemoryManagerModes
    {
        Disabled = 0
    }

    public class AutoMemoryManagerSettings
    {
        public AutoMemoryManagerModes MemoryManagementMode { get; set; }
    }

    public class RenderProperties
    {
        public RasterizerState RasterizerState;
    }

    /// <summary>
    /// Used when a particle system has no ParticleInitializationFunction: a new particle starts at the emitter, with
    /// the emitter's orientation and a velocity picked per axis between VelocityMin and VelocityMax.
    /// </summary>
    public class InitialProperties
    {
        public Vector3 VelocityMin { get; set; }
        public Vector3 VelocityMax { get; set; }
    }
}
