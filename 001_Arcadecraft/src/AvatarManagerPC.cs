/*
 * Adds to the shared avatar manager a way to switch on one avatar in its list by index.
 */
#region XNA Using Statements
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

using Microsoft.Xna.Framework.Graphics;


#endregion

namespace Arcadecraft
{
    /// <summary>
    /// Summary description for AvatarManagerPC
    /// </summary>
    public class AvatarManagerPC : AvatarManagerBase
    {
        #region Members


        #endregion
        #region Methods

        public void Initialize( ArcadecraftGame arcadecraft_game )
        {
            base.Initialize( arcadecraft_game );
        }

        /// <summary>
        /// Reads, enables and writes back the entry so the change lands in the list. The index must
        /// be inside the list, and the method returns true whenever it returns.
        /// </summary>
        public bool EnableCustomAvatar( int avatar_index )
        {
            tAvatarInfo avatar = mAvatars[avatar_index];
            avatar.Enable();
            mAvatars[avatar_index] = avatar;

            return (true);
        }


#endregion
	}
}
