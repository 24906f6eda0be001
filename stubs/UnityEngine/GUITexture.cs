// Stands in for Unity 4's GUITexture: a texture drawn on the screen at its transform's viewport position.
// The stand-in draws nothing; it keeps the texture set on it.
namespace UnityEngine
{
    public class GUITexture : Behaviour
    {
        public Texture texture { get; set; }
    }
}
