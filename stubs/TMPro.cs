// Stand-in for TextMesh Pro's UI text: it prints the text set.
using UnityEngine;

namespace TMPro
{
    public class TextMeshProUGUI : Component
    {
        public void SetText(string text)
        {
            Engine.Print("text " + gameObject.name + ": " + text);
        }
    }
}
