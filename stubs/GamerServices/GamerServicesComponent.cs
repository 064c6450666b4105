// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE), which MonoGame does not have:
// the component that would run the gamer services. There are none here, so it does nothing.
using Microsoft.Xna.Framework;

namespace Microsoft.Xna.Framework.GamerServices
{
    public class GamerServicesComponent : GameComponent
    {
        public GamerServicesComponent(Game game) : base(game)
        {
        }
    }
}
