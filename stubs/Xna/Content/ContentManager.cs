// Stand-in for XNA 4.0 content loading (ContentManager, ContentLoadException). There are no compiled .xnb
// assets here: Load<T> builds placeholders from small source files under RootDirectory and caches them by
// name. Texture2D: blank, 64x64 unless "<name>.texsize" holds "width height". SpriteFont: "<name>.spritefont"
// (XNA's font description XML). Model: "<name>.meshes", one mesh a line "Name [cx cy cz radius]" ('#' starts
// a comment); without the file, one mesh named after the asset. An animated model's "<name>.clip" holds
// "seconds clip name": the skinning data the skinned-model processor puts in Model.Tag, one bone at rest
// with that clip. Effect/BasicEffect: blank. Any other type is
// made with its (ContentManager, string assetName) constructor or its parameterless one.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework.Content
{
    public class ContentLoadException : Exception
    {
        public ContentLoadException() { }
        public ContentLoadException(string message) : base(message) { }
        public ContentLoadException(string message, Exception innerException) : base(message, innerException) { }
    }

    public class ContentManager : IDisposable
    {
        private const int DefaultTextureSize = 64;

        private readonly Dictionary<string, object> mLoaded = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
        private readonly List<IDisposable> mDisposables = new List<IDisposable>();
        private readonly IServiceProvider mServiceProvider;
        private bool mDisposed;

        public ContentManager(IServiceProvider serviceProvider) : this(serviceProvider, string.Empty)
        {
        }

        public ContentManager(IServiceProvider serviceProvider, string rootDirectory)
        {
            if (serviceProvider == null) throw new ArgumentNullException("serviceProvider");
            if (rootDirectory == null) throw new ArgumentNullException("rootDirectory");
            mServiceProvider = serviceProvider;
            RootDirectory = rootDirectory;
        }

        public string RootDirectory { get; set; }

        /// <summary>The device of the service provider's IGraphicsDeviceService, looked up when needed (may be null).</summary>
        internal GraphicsDevice Device
        {
            get
            {
                IGraphicsDeviceService service = mServiceProvider.GetService(typeof(IGraphicsDeviceService)) as IGraphicsDeviceService;
                return service == null ? null : service.GraphicsDevice;
            }
        }

        public virtual T Load<T>(string assetName)
        {
            if (mDisposed) throw new ObjectDisposedException("ContentManager");
            if (string.IsNullOrEmpty(assetName)) throw new ArgumentNullException("assetName");
            string key = NormalizePath(assetName);
            lock (mLoaded)
            {
                object asset;
                if (mLoaded.TryGetValue(key, out asset))
                {
                    if (!(asset is T))
                        throw new ContentLoadException("Error loading \"" + assetName + "\". Asset already loaded as " + asset.GetType().Name + ", not " + typeof(T).Name + ".");
                    return (T)asset;
                }
                // XNA reads a compiled .xnb file at this point and throws ContentLoadException
                // when that file is missing. Here no .xnb file is ever opened, so an asset of any
                // type that has a fitting constructor loads even when no file for it exists.
                asset = LoadPlaceholder(typeof(T), RootDirectory, assetName, Device);
                if (asset == null) asset = CreateOther(typeof(T), assetName);
                mLoaded[key] = asset;
                IDisposable disposable = asset as IDisposable;
                if (disposable != null) mDisposables.Add(disposable);
                return (T)asset;
            }
        }

        /// <summary>Disposes every asset this manager loaded and forgets them.</summary>
        public virtual void Unload()
        {
            lock (mLoaded)
            {
                foreach (IDisposable disposable in mDisposables)
                    disposable.Dispose();
                mDisposables.Clear();
                mLoaded.Clear();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (mDisposed) return;
            if (disposing) Unload();
            mDisposed = true;
        }

        private object CreateOther(Type type, string assetName)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            ConstructorInfo withManager = type.GetConstructor(flags, null, new[] { typeof(ContentManager), typeof(string) }, null);
            if (withManager != null) return withManager.Invoke(new object[] { this, assetName });
            ConstructorInfo plain = type.GetConstructor(flags, null, Type.EmptyTypes, null);
            if (plain != null && !type.IsAbstract) return plain.Invoke(null);
            throw new ContentLoadException("Error loading \"" + assetName + "\". File not found.");
        }

        /// <summary>
        /// The placeholder for an XNA asset type (Texture2D/Texture, SpriteFont, Model, Effect, BasicEffect) named
        /// assetName under rootDirectory, or null for any other type. Also used by the SunBurn stand-in.
        /// </summary>
        internal static object LoadPlaceholder(Type type, string rootDirectory, string assetName, GraphicsDevice device)
        {
            string path = AssetPath(rootDirectory, assetName);
            if (type == typeof(Texture2D) || type == typeof(Texture))
                return LoadTexture(path, assetName, device);
            if (type == typeof(SpriteFont))
                return SpriteFont.FromSpriteFontFile(path + ".spritefont");
            if (type == typeof(Model))
                return LoadModel(path, device);
            if (type == typeof(BasicEffect))
                return new BasicEffect(device) { Name = assetName };
            if (type == typeof(Effect))
                return new Effect(device) { Name = assetName };
            return null;
        }

        /// <summary>The full file path (without extension) of an asset; '\' and '/' both separate folders.</summary>
        internal static string AssetPath(string rootDirectory, string assetName)
        {
            string root = NormalizePath(rootDirectory ?? string.Empty);
            if (!Path.IsPathRooted(root))
                root = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, root);
            return Path.GetFullPath(Path.Combine(root, NormalizePath(assetName)));
        }

        private static string NormalizePath(string path)
        {
            return path.Replace('\\', Path.DirectorySeparatorChar).Replace('/', Path.DirectorySeparatorChar);
        }

        private static Texture2D LoadTexture(string path, string assetName, GraphicsDevice device)
        {
            int width = DefaultTextureSize, height = DefaultTextureSize;
            string sizeFile = path + ".texsize";
            if (File.Exists(sizeFile))
            {
                string[] parts = File.ReadAllText(sizeFile).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                if (parts.Length < 2
                    || !int.TryParse(parts[0], NumberStyles.Integer, CultureInfo.InvariantCulture, out width)
                    || !int.TryParse(parts[1], NumberStyles.Integer, CultureInfo.InvariantCulture, out height)
                    || width <= 0 || height <= 0)
                    throw new ContentLoadException("Error loading \"" + assetName + "\". " + sizeFile + " must hold \"width height\".");
            }
            // The texture stays blank at the chosen size, whereas XNA fills a loaded texture with
            // the image's pixels.
            return new Texture2D(device, width, height) { Name = assetName };
        }

        private static Model LoadModel(string path, GraphicsDevice device)
        {
            List<string> names = new List<string>();
            List<BoundingSphere> spheres = new List<BoundingSphere>();
            string meshFile = path + ".meshes";
            if (File.Exists(meshFile))
            {
                foreach (string raw in File.ReadAllLines(meshFile))
                {
                    string line = raw.Trim();
                    if (line.Length == 0 || line.StartsWith("#")) continue;
                    BoundingSphere sphere;
                    names.Add(SplitMeshLine(line, out sphere));
                    spheres.Add(sphere);
                }
            }
            else
            {
                names.Add(Path.GetFileName(path));
                spheres.Add(new BoundingSphere(Vector3.Zero, 1f));
            }

            ModelBone root = new ModelBone(Path.GetFileName(path), 0, null, Matrix.Identity);
            List<ModelBone> bones = new List<ModelBone> { root };
            List<ModelMesh> meshes = new List<ModelMesh>();
            for (int i = 0; i < names.Count; i++)
            {
                ModelBone bone = new ModelBone(names[i], bones.Count, root, Matrix.Identity);
                bones.Add(bone);
                // Each part is built from a fresh BasicEffect alone, without the vertex and index
                // buffers that XNA's loaded model parts carry.
                List<ModelMeshPart> parts = new List<ModelMeshPart> { new ModelMeshPart(new BasicEffect(device)) };
                meshes.Add(new ModelMesh(names[i], bone, spheres[i], parts));
            }
            Model model = new Model(root, bones, meshes);
            if (File.Exists(path + ".clip"))
            {
                string[] clip = File.ReadAllText(path + ".clip").Trim().Split(new[] { ' ' }, 2);
                TimeSpan duration = TimeSpan.FromSeconds(double.Parse(clip[0], CultureInfo.InvariantCulture));
                List<SkinnedModel.Keyframe> rest = new List<SkinnedModel.Keyframe> { new SkinnedModel.Keyframe(0, TimeSpan.Zero, Matrix.Identity) };
                Dictionary<string, SkinnedModel.AnimationClip> clips = new Dictionary<string, SkinnedModel.AnimationClip>();
                clips[clip[1]] = new SkinnedModel.AnimationClip(duration, rest);
                model.Tag = new SkinnedModel.SkinningData(clips, new List<Matrix> { Matrix.Identity }, new List<Matrix> { Matrix.Identity }, new List<int> { -1 });
            }
            return model;
        }

        // "Name" or "Name cx cy cz radius"; the name may hold spaces.
        private static string SplitMeshLine(string line, out BoundingSphere sphere)
        {
            sphere = new BoundingSphere(Vector3.Zero, 1f);
            string[] parts = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (parts.Length < 5) return line;
            float[] values = new float[4];
            for (int i = 0; i < 4; i++)
                if (!float.TryParse(parts[parts.Length - 4 + i], NumberStyles.Float, CultureInfo.InvariantCulture, out values[i]))
                    return line;
            sphere = new BoundingSphere(new Vector3(values[0], values[1], values[2]), values[3]);
            return string.Join(" ", parts, 0, parts.Length - 4);
        }
    }
}
