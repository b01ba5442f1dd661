/*
 * Draws one-pixel-thick lines by stretching and rotating a 1x1 texture through a SpriteBatch. Init
 * must run before any DrawLine; the pixel is filled white on the first draw so the tint color
 * becomes the line color.
 */
using System;

//

// XNA Framework Namespaces
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Graphics;
//

namespace Arcadecraft
{
    public static class DebugLines
    {
        #region Variables

        private static Texture2D _empty_texture;
        private static bool _set_data = false;

        #endregion Variables

        #region Interface 

        public static void Init(GraphicsDevice device)
        {
            _empty_texture = new Texture2D(device, 1, 1, false, SurfaceFormat.Color);
        }

        public static void DrawLine(SpriteBatch batch, Color color, Vector2 point1, Vector2 point2)
        {
            DrawLine(batch, color, point1, point2, 0.0f);
        }

        public static void DrawLine(SpriteBatch batch, Color color, Vector2 point1, Vector2 point2, float Layer)
        {
            // v2.1 - texture data is set at draw time, see:
            // https://community.monogame.net/t/texture2d-setdata-c-v2-1/13253
            if (_set_data == false)
            {
                _empty_texture.SetData(new[] { Color.White });
                // Set once so later draws skip the upload.
                _set_data = true;
            }

            float angle = (float)Math.Atan2(point2.Y - point1.Y, point2.X - point1.X);
            // For a line from (0,0) to (3,4), the angle is about 0.93 radians and the length is 5.
            float length = (point2 - point1).Length();

            // Scale (length, 1) widens the single texel to length pixels; the zero origin makes
            // the rotation pivot on point1.
            batch.Draw(_empty_texture, point1, null, color, angle, Vector2.Zero, new Vector2(length, 1), SpriteEffects.None, Layer);
        }

        #endregion Interface
    }
} // namespace Arcadecraft
