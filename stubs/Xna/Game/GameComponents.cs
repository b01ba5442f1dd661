// Stand-in for XNA 4.0 (Microsoft.Xna.Framework): game components, their collection and the service
// container. The Game initialises its components, updates the enabled ones in UpdateOrder and draws the
// visible ones in DrawOrder.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Microsoft.Xna.Framework.Graphics;

namespace Microsoft.Xna.Framework
{
    public interface IGameComponent
    {
        void Initialize();
    }

    public interface IUpdateable
    {
        bool Enabled { get; }
        int UpdateOrder { get; }
        void Update(GameTime gameTime);
    }

    public interface IDrawable
    {
        bool Visible { get; }
        int DrawOrder { get; }
        void Draw(GameTime gameTime);
    }

    public class GameComponent : IGameComponent, IUpdateable, IDisposable
    {
        public GameComponent(Game game)
        {
            Game = game;
            Enabled = true;
        }

        public Game Game { get; private set; }
        /// <summary>
        /// Setting Enabled or UpdateOrder here raises no event, unlike XNA, whose GameComponent
        /// raises EnabledChanged or UpdateOrderChanged when the value changes.
        /// </summary>
        public bool Enabled { get; set; }
        public int UpdateOrder { get; set; }

        public virtual void Initialize() { }

        public virtual void Update(GameTime gameTime) { }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing) { }
    }

    public class DrawableGameComponent : GameComponent, IDrawable
    {
        private bool mContentLoaded;

        public DrawableGameComponent(Game game) : base(game)
        {
            Visible = true;
        }

        /// <summary>
        /// Setting Visible or DrawOrder here raises no event, unlike XNA, whose
        /// DrawableGameComponent raises VisibleChanged or DrawOrderChanged when the value changes.
        /// </summary>
        public bool Visible { get; set; }
        public int DrawOrder { get; set; }
        public GraphicsDevice GraphicsDevice { get { return Game.GraphicsDevice; } }

        public override void Initialize()
        {
            base.Initialize();
            if (!mContentLoaded)
            {
                mContentLoaded = true;
                LoadContent();
            }
        }

        protected virtual void LoadContent() { }

        protected virtual void UnloadContent() { }

        public virtual void Draw(GameTime gameTime) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && mContentLoaded)
            {
                mContentLoaded = false;
                UnloadContent();
            }
            base.Dispose(disposing);
        }
    }

    public sealed class GameComponentCollection : Collection<IGameComponent>
    {
        private readonly Game mGame;

        internal GameComponentCollection(Game game) { mGame = game; }

        // A component added after Game.Initialize is initialised at once, as XNA does.
        protected override void InsertItem(int index, IGameComponent item)
        {
            if (item == null) throw new ArgumentNullException("item");
            if (Contains(item)) throw new ArgumentException("The component is already in the collection.");
            base.InsertItem(index, item);
            if (mGame.ComponentsInitialized) item.Initialize();
        }
    }

    public class GameServiceContainer : IServiceProvider
    {
        private readonly Dictionary<Type, object> mServices = new Dictionary<Type, object>();

        public void AddService(Type type, object provider)
        {
            if (type == null) throw new ArgumentNullException("type");
            if (provider == null) throw new ArgumentNullException("provider");
            if (!type.IsInstanceOfType(provider)) throw new ArgumentException("The provider does not implement the service type.");
            mServices.Add(type, provider);
        }

        public object GetService(Type type)
        {
            object provider;
            return mServices.TryGetValue(type, out provider) ? provider : null;
        }
    }
}
