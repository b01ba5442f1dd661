// Stand-in for SunBurn (SynapseGaming.LightingSystem.Core.SceneInterface and its managers). The scene interface
// owns the object, light, render and post-process managers and the editor hook. The managers keep what is
// submitted, find it and remove it; preferences are kept, Update keeps the time, and the frame calls draw nothing.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Lights;
using SynapseGaming.LightingSystem.Rendering;

namespace SynapseGaming.LightingSystem.Core
{
    public class SceneInterface
    {
        private SystemPreferences mPreferences;
        private SceneState mFrameState;
        private TimeSpan mTotalTime;

        public SceneInterface(IGraphicsDeviceService graphicsDeviceService)
        {
            GraphicsDeviceService = graphicsDeviceService;
            ObjectManager = new ObjectManager();
            LightManager = new LightManager();
            RenderManager = new BaseRenderManager();
            PostProcessManager = new PostProcessManager();
            Editor = new Editor();
        }

        private IGraphicsDeviceService GraphicsDeviceService { get; set; }

        public ObjectManager ObjectManager { get; set; }
        public LightManager LightManager { get; set; }
        public BaseRenderManager RenderManager { get; set; }
        public PostProcessManager PostProcessManager { get; set; }
        public Editor Editor { get; set; }
        public bool ShowConsole { get; set; }

        public void ApplyPreferences(SystemPreferences preferences)
        {
            if (preferences == null) throw new ArgumentNullException("preferences");
            mPreferences = preferences;
        }

        /// <summary>Keeps the game time; nothing in the scene moves by itself here.</summary>
        public void Update(GameTime gameTime)
        {
            mTotalTime = gameTime.TotalGameTime;
        }

        public void BeginFrameRendering(SceneState sceneState)
        {
            if (sceneState == null) throw new ArgumentNullException("sceneState");
            mFrameState = sceneState;
        }

        public void EndFrameRendering()
        {
            mFrameState = null;
        }

        /// <summary>Removes every object and light from the managers.</summary>
        public void Clear()
        {
            ObjectManager.Clear();
            LightManager.Clear();
        }

        public void Unload()
        {
            ObjectManager.Unload();
            LightManager.Unload();
        }
    }

    /// <summary>Holds the scene objects, in submission order.</summary>
    public class ObjectManager
    {
        private readonly List<SceneObject> mObjects = new List<SceneObject>();

        public void Submit(SceneObject sceneObject)
        {
            if (sceneObject == null) throw new ArgumentNullException("sceneObject");
            if (!mObjects.Contains(sceneObject)) mObjects.Add(sceneObject);
        }

        /// <summary>Submits the objects of a scene.</summary>
        public void Submit(Scene scene)
        {
            if (scene == null) throw new ArgumentNullException("scene");
            foreach (SceneObject sceneObject in scene.Objects) Submit(sceneObject);
        }

        /// <summary>Makes a static scene object of the mesh at the given world and visibility, and submits it.</summary>
        public void SubmitStaticSceneObject(ModelMesh mesh, Matrix world, ObjectVisibility visibility)
        {
            SceneObject sceneObject = new SceneObject(mesh);
            sceneObject.World = world;
            sceneObject.Visibility = visibility;
            Submit(sceneObject);
        }

        public void Remove(SceneObject sceneObject)
        {
            mObjects.Remove(sceneObject);
        }

        /// <summary>Sets the object with the unique id, when one is held and is a T.</summary>
        public void Find<T>(int uniqueId, ref T sceneObject) where T : SceneObject
        {
            foreach (SceneObject candidate in mObjects)
            {
                if (candidate.UniqueId == uniqueId && candidate is T)
                {
                    sceneObject = (T)candidate;
                    return;
                }
            }
        }

        /// <summary>Adds every held object to the list given.</summary>
        public void FindFast(List<SceneEntity> entities)
        {
            if (entities == null) throw new ArgumentNullException("entities");
            entities.AddRange(mObjects);
        }

        /// <summary>Nothing to rebuild: objects are not sorted for drawing here.</summary>
        public void Optimize()
        {
        }

        public void Clear()
        {
            mObjects.Clear();
        }

        /// <summary>No device resources are held; the objects stay until Clear.</summary>
        public void Unload()
        {
        }
    }

    /// <summary>Holds the scene lights, in submission order.</summary>
    public class LightManager
    {
        private readonly List<ILight> mLights = new List<ILight>();

        /// <summary>Submits the lights of a scene.</summary>
        public void Submit(Scene scene)
        {
            if (scene == null) throw new ArgumentNullException("scene");
            foreach (ILight light in scene.Lights)
                if (!mLights.Contains(light)) mLights.Add(light);
        }

        /// <summary>The first light with the name (compared with case when caseSensitive), or null.</summary>
        public void Find(string name, bool caseSensitive, out ILight light)
        {
            StringComparison comparison = caseSensitive ? StringComparison.Ordinal : StringComparison.OrdinalIgnoreCase;
            light = mLights.Find(l => string.Equals(l.Name, name, comparison));
        }

        public void Clear()
        {
            mLights.Clear();
        }

        /// <summary>No device resources are held; the lights stay until Clear.</summary>
        public void Unload()
        {
        }
    }

    /// <summary>Keeps the post processors added, in order; none is run.</summary>
    public class PostProcessManager
    {
        private readonly List<HighDynamicRangePostProcessor> mProcessors = new List<HighDynamicRangePostProcessor>();

        public void AddPostProcessor(HighDynamicRangePostProcessor postProcessor)
        {
            if (postProcessor == null) throw new ArgumentNullException("postProcessor");
            mProcessors.Add(postProcessor);
        }
    }

    /// <summary>SunBurn's in-game editor hook. The editor is not part of this stand-in, so it is never attached.</summary>
    public class Editor
    {
        public bool EditorAttached { get; set; }
    }
}
