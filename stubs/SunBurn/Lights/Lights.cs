// Stand-in for SunBurn (SynapseGaming.LightingSystem.Lights): the scene lights. Each keeps its name, whether it
// is on, its colour and intensity, and a directional light its direction; the renderer lights nothing.
using Microsoft.Xna.Framework;

namespace SynapseGaming.LightingSystem.Lights
{
    public interface ILight
    {
        string Name { get; set; }
        bool Enabled { get; set; }
        Vector3 DiffuseColor { get; set; }
        float Intensity { get; set; }
    }

    public class AmbientLight : ILight
    {
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public Vector3 DiffuseColor { get; set; } = new Vector3(1f, 1f, 1f);
        public float Intensity { get; set; } = 1f;
    }

    public class DirectionalLight : ILight
    {
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public Vector3 DiffuseColor { get; set; } = new Vector3(1f, 1f, 1f);
        public float Intensity { get; set; } = 1f;
        public Vector3 Direction { get; set; } = new Vector3(0f, -1f, 0f);
    }

    public class PointLight : ILight
    {
        public string Name { get; set; }
        public bool Enabled { get; set; } = true;
        public Vector3 DiffuseColor { get; set; } = new Vector3(1f, 1f, 1f);
        public float Intensity { get; set; } = 1f;
    }
}
