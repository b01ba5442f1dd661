// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Graphics): the sprite batch. Textures draw nothing (the
// renderer is plain); DrawString draws the text on the device's frame with System.Drawing, through the
// 2D part of the transform given to Begin.
using System.Drawing;
using Matrix = Microsoft.Xna.Framework.Matrix;

namespace Microsoft.Xna.Framework.Graphics
{
    public class SpriteBatch
    {
        private System.Drawing.Drawing2D.Matrix mTransform;

        public SpriteBatch(GraphicsDevice graphicsDevice)
        {
            GraphicsDevice = graphicsDevice;
        }

        public GraphicsDevice GraphicsDevice { get; private set; }

        public void Begin(SpriteSortMode sortMode, BlendState blendState)
        {
            mTransform = null;
        }

        public void Begin(SpriteSortMode sortMode, BlendState blendState, SamplerState samplerState,
            DepthStencilState depthStencilState, RasterizerState rasterizerState, Effect effect, Matrix transformMatrix)
        {
            Matrix m = transformMatrix;
            mTransform = new System.Drawing.Drawing2D.Matrix(m.M11, m.M12, m.M21, m.M22, m.M41, m.M42);
        }

        /// <summary>
        /// End flushes nothing here, since DrawString has already drawn; in XNA, End is where the
        /// batched sprites and text are drawn.
        /// </summary>
        public void End()
        {
        }

        /// <summary>
        /// Every Draw overload draws nothing here, unlike XNA, which draws the texture.
        /// </summary>
        public void Draw(Texture2D texture, Rectangle destinationRectangle, Color color) { }

        public void Draw(Texture2D texture, Rectangle destinationRectangle, Rectangle? sourceRectangle, Color color) { }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color) { }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, Vector2 scale, SpriteEffects effects, float layerDepth) { }

        public void Draw(Texture2D texture, Vector2 position, Rectangle? sourceRectangle, Color color,
            float rotation, Vector2 origin, float scale, SpriteEffects effects, float layerDepth) { }

        public void DrawString(SpriteFont spriteFont, string text, Vector2 position, Color color)
        {
            GraphicsDevice device = GraphicsDevice;
            if (spriteFont == null || string.IsNullOrEmpty(text) || device == null) return;
            lock (device.FrameLock)
            {
                if (!device.DrawsToFrame) return;
                System.Drawing.Graphics g = device.FrameGraphics;
                if (mTransform != null) g.Transform = mTransform; else g.ResetTransform();
                g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                using (SolidBrush brush = new SolidBrush(System.Drawing.Color.FromArgb(color.A, color.R, color.G, color.B)))
                    spriteFont.Draw(g, text, brush, position.X, position.Y);
            }
        }
    }
}
