// Stand-in for DPSF (Dynamic Particle System Framework): the textured quad particles. A particle keeps its motion,
// size, colour and orientation, and its age: Lifetime in seconds (0 = lives until removed), ElapsedTime, and
// NormalizedElapsedTime, 0 at birth and 1 at death.
using System;
using Microsoft.Xna.Framework;

namespace DPSF
{
    public class DefaultTexturedQuadParticle
    {
        public Color Color = Color.White;
        public Quaternion Orientation = Quaternion.Identity;
        public Vector3 RotationalVelocity;

        public Vector3 Position { get; set; }
        public Vector3 Velocity { get; set; }
        public Vector3 Acceleration { get; set; }
        public Vector3 ExternalForce { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        public float Lifetime { get; set; }
        public float ElapsedTime { get; set; }
        public float NormalizedElapsedTime { get; set; }

        public DefaultTexturedQuadParticle()
        {
            Width = 10f;
            Height = 10f;
            Lifetime = 1f;
        }

        // Width and Height together; reading gives the Width.
        public float Size
        {
            get { return Width; }
            set { Width = value; Height = value; }
        }

        // The quad's right direction. Setting it turns the quad so that its right points along the given direction,
        // keeping its front as far as possible.
        public Vector3 Right
        {
            get { return Vector3.Transform(new Vector3(1f, 0f, 0f), Orientation); }
            set
            {
                if (value.Length() >= 0.0001f)
                    Orientation = Orientation3D.FromRightAndBackward(Vector3.Normalize(value), Vector3.Transform(Vector3.Backward, Orientation));
            }
        }

        internal bool IsActive
        {
            get { return NormalizedElapsedTime < 1f && (Lifetime <= 0f || ElapsedTime < Lifetime); }
        }

        internal void UpdateElapsedTime(float fElapsedTimeInSeconds)
        {
            ElapsedTime += fElapsedTimeInSeconds;
            if (Lifetime > 0f)
                NormalizedElapsedTime = Math.Min(1f, ElapsedTime / Lifetime);
        }
    }

    public class DefaultTextureQuadTextureCoordinatesParticle : DefaultTexturedQuadParticle
    {
        private Vector2 msTextureCoordinateTopLeft = Vector2.Zero;
        private Vector2 msTextureCoordinateBottomRight = Vector2.One;

        // Picks the part of the texture (in pixels) that the quad shows, kept normalised to 0..1.
        public void SetTextureCoordinates(int iLeft, int iTop, int iRight, int iBottom, int iTextureWidth, int iTextureHeight)
        {
            msTextureCoordinateTopLeft = new Vector2((float)iLeft / iTextureWidth, (float)iTop / iTextureHeight);
            msTextureCoordinateBottomRight = new Vector2((float)iRight / iTextureWidth, (float)iBottom / iTextureHeight);
        }
    }
}
