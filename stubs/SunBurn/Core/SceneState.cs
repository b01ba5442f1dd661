// Stand-in for SunBurn (SynapseGaming.LightingSystem.Core): the per-frame scene state (camera matrices, time,
// environment and frame buffers of the frame being drawn) and the scene environment, whose values are kept.
using Microsoft.Xna.Framework;

namespace SynapseGaming.LightingSystem.Core
{
    public interface ISceneState
    {
        Matrix View { get; }
        Matrix Projection { get; }
    }

    public class SceneState : ISceneState
    {
        private GameTime mGameTime;
        private SceneEnvironment mEnvironment;
        private FrameBuffers mFrameBuffers;
        private bool mRendering;

        public Matrix View { get; private set; } = Matrix.Identity;
        public Matrix Projection { get; private set; } = Matrix.Identity;

        /// <summary>Starts a frame: keeps the camera matrices, time, environment and frame buffers given.</summary>
        public void BeginFrameRendering(Matrix view, Matrix projection, GameTime gameTime, SceneEnvironment environment,
                                        FrameBuffers frameBuffers, bool renderingToScreen)
        {
            View = view;
            Projection = projection;
            mGameTime = gameTime;
            mEnvironment = environment;
            mFrameBuffers = frameBuffers;
            mRendering = true;
        }

        public void EndFrameRendering()
        {
            mRendering = false;
        }
    }

    /// <summary>A scene's environment settings. Engine environments are not written here, so a loaded one holds
    /// the defaults until the game changes them.</summary>
    public class SceneEnvironment
    {
        public float VisibleDistance { get; set; } = 500f;
    }
}
