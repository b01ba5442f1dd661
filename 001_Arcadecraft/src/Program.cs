using System;
using System.Windows.Forms;
using CommunityExpressNS;
using Microsoft.Xna.Framework.Graphics;

namespace Arcadecraft
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            //if forcewindowedmode received (i.e. from the ArcadecraftLauncher)
            bool forceWindowedMode = false;
            // Only the first argument is read, and it must match exactly, case included. Any other
            // argument or none leaves the game in its default mode.
            if (args != null && args.Length > 0 && args[0] == "ForceWindowedMode")
            {
                forceWindowedMode = true;
            }

            ArcadecraftGame game;
            CommunityExpress communityAppAgent = CommunityExpress.Instance;

            //==================================
            // Check for an authenticated user
            //==================================
            try
            {
                int longAppId = 0; // store application id

                if (communityAppAgent.RestartAppIfNecessary((uint)longAppId))
                {
                    // The app is restarted through the store client, so this instance exits
                    return;
                }
            }
            catch (Exception ex)
            {
                // A failed store check ends startup here, so the game is never created.
                MessageBox.Show(ex.ToString());
                return;
            }

            game = new ArcadecraftGame(forceWindowedMode);
            try
            {
                game.Run();
            }
            catch (NoSuitableGraphicsDeviceException)
            {
                //= Only resolves shader model 3.0, the device requirement
                MessageBox.Show("This application requires Shader Model 3.0.  "
                    + "If your video card supports Shader Model 3.0 please make "
                    + "sure XNA is installed and your drivers are up to date.",
                    "Shader Model 3.0 Required", MessageBoxButtons.OK,
                    MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
            finally
            {
                // This runs after a normal exit and after either error dialog, so the game is
                // disposed on every path once it has been constructed.
                if (game != null)
                    game.Dispose();
            }
        }
    }
}
