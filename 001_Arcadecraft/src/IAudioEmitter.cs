using Microsoft.Xna.Framework;

namespace Arcadecraft
{
	//  IAudioEmitter
	//	-	A structure to hold emitter information for any game object that needs to project audio sounds.
	//
	public interface IAudioEmitter
    {
        /// <summary>
        /// Position in world space.
        /// </summary>
        Vector3 Position { get; }

        /// <summary>
        /// The direction the emitter is facing, as a unit vector.
        /// </summary>
        Vector3 Forward { get; }

        /// <summary>
        /// The upward orientation of the emitter.
        /// </summary>
        Vector3 Up { get; }

        /// <summary>
        /// The world-space velocity vector, used for doppler effects.
        /// </summary>
        Vector3 Velocity { get; }
    }
}
