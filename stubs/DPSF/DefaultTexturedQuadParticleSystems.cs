// Stand-in for DPSF (Dynamic Particle System Framework): the two textured quad particle systems the game's particle
// systems derive from, and their vertex type (unused: nothing is drawn).
using Microsoft.Xna.Framework;

namespace DPSF
{
    public struct DefaultTexturedQuadParticleVertex
    {
    }

    public class DefaultTexturedQuadParticleSystem : DPSF<DefaultTexturedQuadParticle, DefaultTexturedQuadParticleVertex>
    {
        public DefaultTexturedQuadParticleSystem(Game cGame) : base(cGame) { }
    }

    public class DefaultTexturedQuadTextureCoordinatesParticleSystem : DPSF<DefaultTextureQuadTextureCoordinatesParticle, DefaultTexturedQuadParticleVertex>
    {
        public DefaultTexturedQuadTextureCoordinatesParticleSystem(Game game) : base(game) { }
    }
}
