// Stand-in for SunBurn (SynapseGaming.LightingSystem.Core.ContentRepository): a content repository loaded through
// an XNA ContentManager. Its assets are named relative to that manager's root folder. XNA types (textures, fonts,
// models, effects) are the XNA stand-in's placeholders; SunBurn scenes and environments are not written here,
// so they load empty. Assets are cached by path until Clear or Dispose.
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework.Content;
using SynapseGaming.LightingSystem.Rendering;

namespace SynapseGaming.LightingSystem.Core
{
    public class ContentRepository : IDisposable
    {
        private readonly ContentManager mLoader;
        private readonly string mRootDirectory;
        private readonly Dictionary<string, object> mLoaded = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private bool mDisposed;

        // Called by ContentManager.Load<ContentRepository>(assetName).
        internal ContentRepository(ContentManager loader, string assetName)
        {
            mLoader = loader;
            mRootDirectory = loader.RootDirectory;
        }

        public T Load<T>(string path)
        {
            if (mDisposed) throw new ObjectDisposedException("ContentRepository");
            if (string.IsNullOrEmpty(path)) throw new ArgumentNullException("path");
            string key = ContentManager.AssetPath(mRootDirectory, path);
            object asset;
            if (!mLoaded.TryGetValue(key, out asset))
            {
                if (typeof(T) == typeof(Scene)) asset = new Scene();
                else if (typeof(T) == typeof(SceneEnvironment)) asset = new SceneEnvironment();
                else asset = ContentManager.LoadPlaceholder(typeof(T), mRootDirectory, path, mLoader.Device);
                if (asset == null)
                    throw new ContentLoadException("Error loading \"" + path + "\". " + typeof(T).Name + " is not a content type.");
                mLoaded[key] = asset;
            }
            if (!(asset is T))
                throw new ContentLoadException("Error loading \"" + path + "\". Asset already loaded as " + asset.GetType().Name + ", not " + typeof(T).Name + ".");
            return (T)asset;
        }

        /// <summary>Disposes every asset loaded through the repository and forgets them.</summary>
        public void Clear()
        {
            foreach (object asset in mLoaded.Values)
            {
                IDisposable disposable = asset as IDisposable;
                if (disposable != null) disposable.Dispose();
            }
            mLoaded.Clear();
        }

        public void Dispose()
        {
            if (mDisposed) return;
            Clear();
            mDisposed = true;
        }
    }
}
