// Stand-in for SunBurn (SynapseGaming.LightingSystem.Core): the option enums the game names. The renderer is
// plain, so these values are only kept and compared.
using System;

namespace SynapseGaming.LightingSystem.Core
{
    /// <summary>How a scene object takes part in rendering: a set of Rendered and CastShadows. The other names
    /// the game uses are those sets under the names it gives them.</summary>
    [Flags]
    public enum ObjectVisibility
    {
        None = 0,
        Rendered = 1,
        CastShadows = 2,
        RenderedAndCastShadows = Rendered | CastShadows,

        Invisible = None,
        Skip = None,
        Immaterial = None,
        Main = Rendered,
        RenderedLightingOnly = Rendered,
        RenderAllButShadow = Rendered,
        Shadow = CastShadows,
        Shadowed = CastShadows,
        RenderAll = Rendered | CastShadows,
        DrawAllPasses = Rendered | CastShadows,
        GeometryAndShadow = Rendered | CastShadows,
        LightShadow = Rendered | CastShadows
    }

    /// <summary>Who moves a scene object: the engine (Automatic), the engine each frame (Moving) or the game.</summary>
    public enum UpdateType
    {
        Automatic = 0,
        Moving = 1,
        UserCode = 2
    }

    public enum DetailPreference
    {
        High = 0,
        Medium = 1,
        Off = 3
    }

    public enum SamplingPreference
    {
        Anisotropic = 2
    }

    [Flags]
    public enum SystemStatisticCategory
    {
        Timing = 1,
        Totals = 2,
        All = Timing | Totals
    }
}
