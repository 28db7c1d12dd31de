// Stand-in for UnityEngine.U2D.SpriteAtlas: a named set of sprites looked up by name (engine stand-in, not the engine's code).
using System.Collections.Generic;

namespace UnityEngine.U2D
{
    public class SpriteAtlas : Object
    {
        private readonly List<Sprite> sprites = new List<Sprite>();

        /// <summary>Adds a sprite to the atlas (stand-in: what the packer would have put in it).</summary>
        public void Add(Sprite sprite) { if (sprite != null) sprites.Add(sprite); }

        /// <summary>A copy of the sprite with the given name, or null when the atlas has none, as the engine hands out clones.</summary>
        public Sprite GetSprite(string name)
        {
            foreach (var s in sprites)
                if (s != null && s.name == name)
                {
                    var copy = Sprite.Create(s.texture, s.rect, new Vector2(s.rect.width == 0 ? 0.5f : s.pivot.x / s.rect.width, s.rect.height == 0 ? 0.5f : s.pivot.y / s.rect.height), s.pixelsPerUnit);
                    copy.name = s.name + "(Clone)";
                    return copy;
                }
            return null;
        }
    }
}
