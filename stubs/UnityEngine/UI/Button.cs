// Stand-in for Unity UI's Button: interactable or not, and its onClick event.
namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
        public Button.ButtonClickedEvent onClick = new Button.ButtonClickedEvent();

        public class ButtonClickedEvent : UnityEngine.Events.UnityEvent
        {
        }
    }
}
