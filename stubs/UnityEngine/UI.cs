// Stand-in for Unity's UI: Canvas, Sprite, and UnityEngine.UI's Text, Image, Slider and
// GraphicRaycaster, keeping what they show.
namespace UnityEngine
{
    public class Sprite : Object
    {
        public Sprite() { }
        public Sprite(string name) { this.name = name; }
    }

    public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite, overrideSprite;
    }

    public class Slider : Behaviour
    {
        public float minValue, maxValue = 1;
        float _value;
        public float value { get => _value; set => _value = Mathf.Clamp(value, minValue, maxValue); }
    }

    // While disabled, the host's button presses on its canvas get no answer.
    public class GraphicRaycaster : Behaviour { }
}
