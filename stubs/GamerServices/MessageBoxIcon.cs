// Stand-in for XNA's Microsoft.Xna.Framework.GamerServices (Xbox LIVE), which MonoGame does not have:
// the icon of a Guide message box.
namespace Microsoft.Xna.Framework.GamerServices
{
    public enum MessageBoxIcon
    {
        None,
        Error,
        Warning,
        Alert
    }
}
