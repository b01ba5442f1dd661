// Stand-in for SunBurn (SynapseGaming.LightingSystem.Rendering): the render manager and the HDR post processor.
// The renderer is plain: the fill mode is kept and Render draws nothing.
using Microsoft.Xna.Framework.Graphics;

namespace SynapseGaming.LightingSystem.Rendering
{
    public class BaseRenderManager
    {
        public FillMode RenderFillMode { get; set; }

        public void Render()
        {
        }
    }

    public class HighDynamicRangePostProcessor
    {
    }
}
