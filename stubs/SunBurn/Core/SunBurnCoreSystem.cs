// Stand-in for SunBurn (SynapseGaming.LightingSystem.Core): the core system, the user's detail preferences, the
// frame buffers and the statistics console. The renderer is plain: settings are kept, nothing is drawn.
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;

namespace SynapseGaming.LightingSystem.Core
{
    public class SunBurnCoreSystem
    {
        private IServiceProvider mServices;
        private ContentManager mContent;

        public SunBurnCoreSystem(IServiceProvider services, ContentManager content)
        {
            if (services == null) throw new ArgumentNullException("services");
            mServices = services;
            mContent = content;
        }

        /// <summary>Lets go of the game's services and content; the core system holds no resources of its own.</summary>
        public void Unload()
        {
            mServices = null;
            mContent = null;
        }
    }

    public class SystemPreferences
    {
        public DetailPreference EffectDetail { get; set; }
        public DetailPreference PostProcessingDetail { get; set; }
        public DetailPreference ShadowDetail { get; set; }
        public float ShadowQuality { get; set; }
        public SamplingPreference TextureSampling { get; set; }
        public int MaxAnisotropy { get; set; }
    }

    /// <summary>The render targets SunBurn draws into, sized from the back buffer; none are made here.</summary>
    public class FrameBuffers
    {
        private readonly IGraphicsDeviceService mGraphicsDeviceService;
        private readonly DetailPreference mPrecision;
        private readonly DetailPreference mAntialiasing;

        public FrameBuffers(IGraphicsDeviceService graphicsDeviceService, DetailPreference precisionMode, DetailPreference antialiasingMode)
        {
            mGraphicsDeviceService = graphicsDeviceService;
            mPrecision = precisionMode;
            mAntialiasing = antialiasingMode;
        }
    }

    public static class SystemConsole
    {
        /// <summary>Would draw the engine's statistics; there are none to show here, so nothing is drawn.</summary>
        public static void Render(SystemStatisticCategory categories, bool showTitle, bool showGraph, Vector2 position,
                                  Vector2 scale, Color color, GameTime gameTime)
        {
        }
    }
}
