// Stand-in for SunBurn (SynapseGaming.LightingSystem.Effects.BaseMaterialEffect): a scene mesh's material. It
// keeps the diffuse and emissive textures the game sets; nothing is drawn with them.
using Microsoft.Xna.Framework.Graphics;

namespace SynapseGaming.LightingSystem.Effects
{
    public class BaseMaterialEffect
    {
        public Texture2D DiffuseMapTexture { get; set; }
        public Texture2D EmissiveMapTexture { get; set; }
    }
}
