// Stand-in for Unity's UI package (UnityEngine.UI): Button, Image and Text hold what the game
// sets on them; nothing is drawn.
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Image : Behaviour
    {
        public Color color = Color.white;
        public Sprite sprite;
    }

    public class Text : Behaviour
    {
        public string text;
        public Color color = Color.black;
    }
}
