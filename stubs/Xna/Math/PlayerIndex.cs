// Stand-in for XNA 4.0 (Microsoft.Xna.Framework): the PlayerIndex enum.
namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One = 0, Two = 1, Three = 2, Four = 3 }
}
