// Stand-in for Unity's UnityAction: a listener a UnityEvent calls.
namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
