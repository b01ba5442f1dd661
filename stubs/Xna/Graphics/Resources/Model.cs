// Stand-in for XNA 4.0 models (Model, ModelMesh, ModelMeshPart, ModelBone and their collections). A model is
// a bone tree and named meshes without geometry (see ContentManager for how placeholders are built); bone
// transforms are combined for real, and drawing does nothing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Microsoft.Xna.Framework.Graphics
{
    public sealed class Model
    {
        internal Model(ModelBone root, IList<ModelBone> bones, IList<ModelMesh> meshes)
        {
            Root = root;
            Bones = new ModelBoneCollection(bones);
            Meshes = new ModelMeshCollection(meshes);
        }

        public ModelMeshCollection Meshes { get; private set; }
        public ModelBoneCollection Bones { get; private set; }
        public ModelBone Root { get; set; }
        public object Tag { get; set; }

        /// <summary>Each bone's transform relative to the model: its own transform times its parents'.</summary>
        public void CopyAbsoluteBoneTransformsTo(Matrix[] destinationBoneTransforms)
        {
            if (destinationBoneTransforms == null) throw new ArgumentNullException("destinationBoneTransforms");
            if (destinationBoneTransforms.Length < Bones.Count) throw new ArgumentOutOfRangeException("destinationBoneTransforms");
            for (int i = 0; i < Bones.Count; i++)
            {
                ModelBone bone = Bones[i];
                // Bones are stored parents first, so a parent's absolute transform is already known.
                destinationBoneTransforms[i] = bone.Parent == null
                    ? bone.Transform
                    : bone.Transform * destinationBoneTransforms[bone.Parent.Index];
            }
        }
    }

    public sealed class ModelBone
    {
        internal ModelBone(string name, int index, ModelBone parent, Matrix transform)
        {
            Name = name;
            Index = index;
            Parent = parent;
            Transform = transform;
        }

        /// <summary>
        /// Name, Index and Parent have public setters in this stub, whereas in XNA only Transform
        /// can be set and the other three are read-only.
        /// </summary>
        public string Name { get; set; }
        public int Index { get; set; }
        public ModelBone Parent { get; set; }
        public Matrix Transform { get; set; }
    }

    public sealed class ModelMesh
    {
        internal ModelMesh(string name, ModelBone parentBone, BoundingSphere boundingSphere, IList<ModelMeshPart> parts)
        {
            Name = name;
            ParentBone = parentBone;
            BoundingSphere = boundingSphere;
            MeshParts = new ModelMeshPartCollection(parts);
            Effects = new ModelEffectCollection(new List<Effect>());
            foreach (ModelMeshPart part in parts)
                part.Mesh = this;
            UpdateEffects();
        }

        public string Name { get; set; }
        public ModelBone ParentBone { get; set; }
        public BoundingSphere BoundingSphere { get; set; }
        public ModelMeshPartCollection MeshParts { get; private set; }
        public ModelEffectCollection Effects { get; private set; }
        public object Tag { get; set; }

        /// <summary>Draws each part with its effect; the stand-in renderer draws nothing.</summary>
        public void Draw()
        {
        }

        // Effects lists the distinct effects of the parts, as XNA keeps it.
        internal void UpdateEffects()
        {
            List<Effect> effects = Effects.EffectList;
            effects.Clear();
            foreach (ModelMeshPart part in MeshParts)
                if (part.Effect != null && !effects.Contains(part.Effect))
                    effects.Add(part.Effect);
        }
    }

    public sealed class ModelMeshPart
    {
        private Effect mEffect;

        internal ModelMeshPart(Effect effect)
        {
            mEffect = effect;
        }

        internal ModelMesh Mesh { get; set; }

        public Effect Effect
        {
            get { return mEffect; }
            set
            {
                mEffect = value;
                if (Mesh != null) Mesh.UpdateEffects();
            }
        }

        public object Tag { get; set; }
    }

    public sealed class ModelMeshCollection : ReadOnlyCollection<ModelMesh>
    {
        internal ModelMeshCollection(IList<ModelMesh> meshes) : base(meshes)
        {
        }
    }

    public sealed class ModelBoneCollection : ReadOnlyCollection<ModelBone>
    {
        internal ModelBoneCollection(IList<ModelBone> bones) : base(bones)
        {
        }
    }

    public sealed class ModelMeshPartCollection : ReadOnlyCollection<ModelMeshPart>
    {
        internal ModelMeshPartCollection(IList<ModelMeshPart> parts) : base(parts)
        {
        }
    }

    public sealed class ModelEffectCollection : ReadOnlyCollection<Effect>
    {
        internal ModelEffectCollection(List<Effect> effects) : base(effects)
        {
            EffectList = effects;
        }

        internal List<Effect> EffectList { get; private set; }
    }
}
