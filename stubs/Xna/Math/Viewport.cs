// Stand-in for XNA 4.0 (Microsoft.Xna.Framework.Graphics): Viewport, the screen rectangle and depth range, with
// Project (world point to screen) and Unproject (screen point back to world) as XNA computes them.
using System;
using System.Globalization;

namespace Microsoft.Xna.Framework.Graphics
{
    [Serializable]
    public struct Viewport
    {
        public Viewport(int x, int y, int width, int height) : this()
        {
            X = x; Y = y; Width = width; Height = height; MinDepth = 0f; MaxDepth = 1f;
        }

        public int X { get; set; }
        public int Y { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public float MinDepth { get; set; }
        public float MaxDepth { get; set; }

        public float AspectRatio { get { return Width != 0 && Height != 0 ? (float)Width / Height : 0f; } }

        // source * world * view * projection, divided by w, mapped to the viewport (y down, depth in MinDepth..MaxDepth).
        public Vector3 Project(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            Matrix m = world * view * projection;
            Vector3 v = Vector3.Transform(source, m);
            float w = source.X * m.M14 + source.Y * m.M24 + source.Z * m.M34 + m.M44;
            if (!WithinEpsilon(w, 1f)) v = v / w;
            return new Vector3((v.X + 1f) * 0.5f * Width + X, (-v.Y + 1f) * 0.5f * Height + Y, v.Z * (MaxDepth - MinDepth) + MinDepth);
        }

        // The inverse of Project.
        public Vector3 Unproject(Vector3 source, Matrix projection, Matrix view, Matrix world)
        {
            Matrix m = Matrix.Invert(world * view * projection);
            Vector3 s = new Vector3((source.X - X) / Width * 2f - 1f, -((source.Y - Y) / Height * 2f - 1f), (source.Z - MinDepth) / (MaxDepth - MinDepth));
            Vector3 v = Vector3.Transform(s, m);
            float w = s.X * m.M14 + s.Y * m.M24 + s.Z * m.M34 + m.M44;
            if (!WithinEpsilon(w, 1f)) v = v / w;
            return v;
        }

        private static bool WithinEpsilon(float a, float b) { float d = a - b; return -float.Epsilon <= d && d <= float.Epsilon; }

        public override string ToString()
        {
            return string.Format(CultureInfo.CurrentCulture, "{{X:{0} Y:{1} Width:{2} Height:{3} MinDepth:{4} MaxDepth:{5}}}", X, Y, Width, Height, MinDepth, MaxDepth);
        }
    }
}
