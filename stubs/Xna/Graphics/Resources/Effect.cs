// Stand-in for XNA 4.0 effects (Effect, BasicEffect): blank shader objects that keep the settings the code
// gives them; nothing is compiled or drawn.
namespace Microsoft.Xna.Framework.Graphics
{
    public class Effect : GraphicsResource
    {
        internal Effect(GraphicsDevice graphicsDevice) : base(graphicsDevice)
        {
        }
    }

    public class BasicEffect : Effect
    {
        public BasicEffect(GraphicsDevice device) : base(device)
        {
            World = Matrix.Identity;
            View = Matrix.Identity;
            Projection = Matrix.Identity;
            DiffuseColor = new Vector3(1f, 1f, 1f);
        }

        public Matrix World { get; set; }
        public Matrix View { get; set; }
        public Matrix Projection { get; set; }
        public Vector3 DiffuseColor { get; set; }
        public bool LightingEnabled { get; set; }
    }
}
