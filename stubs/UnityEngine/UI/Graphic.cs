// Stand-in for Unity UI's Graphic: a UI element's colour (no renderer here).
namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }
}
