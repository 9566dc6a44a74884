// Stand-in for the Unity engine's UnityEngine.UI, which can't be had here: an image that shows a
// sprite.
namespace UnityEngine.UI
{
    public class Image : Component
    {
        public Sprite sprite;
    }
}
