// Stand-in for SunBurn (SynapseGaming.LightingSystem.Core.SceneEntity): the named base of what a scene holds.
namespace SynapseGaming.LightingSystem.Core
{
    public class SceneEntity
    {
        public string Name { get; set; }
    }
}
