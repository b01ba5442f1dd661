// Stand-in for SunBurn (SynapseGaming.LightingSystem.Rendering.Scene): a scene made in SunBurn's editor, the
// objects and lights that the object and light managers take when it is submitted. Engine scenes are not
// written here, so a loaded scene holds none.
using System.Collections.Generic;
using SynapseGaming.LightingSystem.Lights;

namespace SynapseGaming.LightingSystem.Rendering
{
    public class Scene
    {
        internal readonly List<SceneObject> Objects = new List<SceneObject>();
        internal readonly List<ILight> Lights = new List<ILight>();
    }
}
