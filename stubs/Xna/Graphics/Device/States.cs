// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Graphics): the render state objects and enums the game
// names. The renderer is plain, so the states are only kept by the GraphicsDevice and read back.
namespace Microsoft.Xna.Framework.Graphics
{
    public enum ClearOptions { Target = 1, DepthBuffer = 2, Stencil = 4 }
    public enum CullMode { None = 0, CullCounterClockwiseFace = 2 }
    public enum FillMode { Solid = 0, WireFrame = 1 }
    public enum DepthFormat { Depth24 = 2 }
    public enum SurfaceFormat { Color = 0, Bgr565 = 1 }
    public enum SpriteSortMode { Immediate = 1 }
    public enum SpriteEffects { None = 0 }

    /// <summary>
    /// These state objects hold no settings here, so Opaque and NonPremultiplied differ only by
    /// reference, while in XNA each carries its blend functions.
    /// </summary>
    public class BlendState
    {
        public static readonly BlendState Opaque = new BlendState();
        public static readonly BlendState NonPremultiplied = new BlendState();
    }

    public class DepthStencilState
    {
        public static readonly DepthStencilState Default = new DepthStencilState();
        public static readonly DepthStencilState None = new DepthStencilState();
    }

    public class RasterizerState
    {
        public static readonly RasterizerState CullCounterClockwise =
            new RasterizerState { CullMode = CullMode.CullCounterClockwiseFace };

        public CullMode CullMode { get; set; }
    }

    public class SamplerState
    {
        public static readonly SamplerState PointClamp = new SamplerState();
        public static readonly SamplerState AnisotropicClamp = new SamplerState();
    }

    public sealed class SamplerStateCollection
    {
        private readonly SamplerState[] mStates = new SamplerState[16];

        internal SamplerStateCollection() { }

        public SamplerState this[int index]
        {
            get { return mStates[index]; }
            set { mStates[index] = value; }
        }
    }
}
