// Stand-in for Unity's SpriteRenderer: a sprite, its colour and its bounds from the sprite's size.
namespace UnityEngine
{
    public class SpriteRenderer : Renderer
    {
        public Sprite sprite;
        public Color color = Color.white;

        public override Bounds bounds
        {
            get
            {
                Vector2 size = sprite == null ? Vector2.zero : sprite.size;
                return new Bounds(transform.position, Vector3.Scale(size, transform.lossyScale));
            }
        }
    }
}
