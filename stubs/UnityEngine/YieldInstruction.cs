// Stand-in for Unity's YieldInstruction: what a coroutine can wait on.
namespace UnityEngine
{
    public class YieldInstruction
    {
    }
}
