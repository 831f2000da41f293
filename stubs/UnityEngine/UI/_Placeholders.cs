// Stand-in placeholders for UnityEngine's Sprite, Texture, Texture2D, Material and Font, as far as the UI needs them:
// kept minimal and partial, so fuller parts elsewhere merge with them.
namespace UnityEngine
{
    public sealed partial class Sprite : Object { }
    public partial class Texture : Object { }
    public sealed partial class Texture2D : Texture { }
    public partial class Material : Object { }
    public sealed partial class Font : Object { }
}
