// A plain stand-in for the Unity engine's UI, which is not on these machines.
namespace UnityEngine.UI;

public class Image : Behaviour
{
    public readonly RectTransform rectTransform = new();
}

public class Text : Behaviour
{
    public string text;
}

public class Slider : Behaviour
{
    public float value;
}
