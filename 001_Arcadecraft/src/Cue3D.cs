using SynapseGaming.LightingSystem.Core;
using SynapseGaming.LightingSystem.Rendering;

using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace Arcadecraft
{
    /// <summary>
    /// Holds a playing cue with its emitter and, for machine sounds, the machine it belongs to.
    /// </summary>
    public class Cue3D
    {
        public Cue Cue;
        public IAudioEmitter Emitter;
        public float CurrentGameTime;
      
        //  Machine sound ID
        //
        public int UniqueMachineIdentifier;

        //  Some cues are specific to arcade machines, this is for them
        //
        public bool CueIsTiedToAnArcadeMachine;
        /// <summary>
        /// Meaningful only when CueIsTiedToAnArcadeMachine is true.
        /// </summary>
        public int ArcadeMachineIndex;
    }
}
