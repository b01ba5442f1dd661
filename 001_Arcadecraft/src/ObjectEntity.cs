/*
 * Abstract base for placed scene entities. It holds the game reference, an XNA Model, a
 * lighting-system SceneObject and a world matrix, plus the position and orientation vectors that
 * IAudioEmitter asks for. Subclasses supply initialization, per-frame update, content loading,
 * enable and disable, and the hooks for starting, resuming and ending a game.
 */
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

namespace Arcadecraft
{
    public abstract class ObjectEntity : IAudioEmitter
    {
        private ArcadecraftGame arcadecraft_game;
        public ArcadecraftGame ArcadecraftGame
        {
            get { return arcadecraft_game; }
            set { arcadecraft_game = value; }
        }

        private Model model;
        public Model Model
        {
            get { return model; }
            set { model = value; }
        }

        private SceneObject sceneobject;
        public SceneObject SceneObject
        {
            get { return sceneobject; }
            set { sceneobject = value; }
        }

        private Matrix worldmatrix;
        public Matrix WorldMatrix
        {
            get { return worldmatrix; }
            set { worldmatrix = value; }
        }

        private Vector3 position;
        public Vector3 Position
        {
            get { return position; }
            set { position = value; }
        }

        private Vector3 forward;
        public Vector3 Forward
        {
            get { return forward; }
            set { forward = value; }
        }

        private Vector3 up;
        public Vector3 Up
        {
            get { return up; }
            set { up = value; }
        }

        private Vector3 velocity;
        public Vector3 Velocity
        {
            get { return velocity; }
            // Only this class and its subclasses can change the velocity reported to the audio
            // system.
            protected set { velocity = value; }
        }

        public abstract void Initialize(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, string path, Matrix worldmatrix);

        public abstract void Update(GameTime game_time);

        public abstract void Game_StartNew(GameTime game_time);
        public abstract void Game_Resume(GameTime game_time);
        public abstract void Game_StartNewOrResume(GameTime game_time);
        public abstract void Game_End(GameTime game_time);
        /// <summary>
        /// Each subclass decides its own default visibility for the object it places.
        /// </summary>
        public abstract void SetDefaultObjectVisibilityOptions();

        public abstract void LoadContent(ArcadecraftGame arcadecraft_game, SceneInterface sceneinterface, Matrix worldmatrix);
        public abstract void UnloadContent();
        public abstract void Enable();
        public abstract void Disable();

        /// <summary>
        /// Points Forward from the entity toward the camera as a unit vector. For example, an
        /// entity at (0,0,0) and the camera at (0,0,10) give (0,0,1). Position must be set first,
        /// or the direction is taken from the origin.
        /// </summary>
        public void UpdateAudio()
        {
            Forward = this.ArcadecraftGame.GetCameraPosition() - Position;
            Forward = Vector3.Normalize(Forward);
        }
    }
}
