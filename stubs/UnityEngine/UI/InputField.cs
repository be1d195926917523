// Stand-in for Unity UI's InputField: the text typed in.
namespace UnityEngine.UI
{
    public class InputField : Behaviour
    {
        public string text = string.Empty;
    }
}
