// Stand-in for SunBurn (SynapseGaming.LightingSystem.Core.SplashScreenGameComponent): the engine's start-up logo.
// There is no logo to show, so the display is complete at the component's first update.
using Microsoft.Xna.Framework;

namespace SynapseGaming.LightingSystem.Core
{
    public class SplashScreenGameComponent : GameComponent
    {
        public SplashScreenGameComponent(Game game)
            : base(game)
        {
            DisplayComplete = false;
        }

        public static bool DisplayComplete { get; private set; }

        public override void Update(GameTime gameTime)
        {
            DisplayComplete = true;
            base.Update(gameTime);
        }
    }
}
