// Stand-in for Unity's UI text: holds what a screen would show.
namespace UnityEngine.UI;

public class Text : Component
{
    public string text;
}
