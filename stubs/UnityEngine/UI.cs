// Stand-in for Unity's UnityEngine.UI widgets the gamepad hint uses: Image (color) and Text (text).
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}
