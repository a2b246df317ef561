// Stand-in for Unity's legacy Animation: nothing is animated; it plays from its start until Stop().
namespace UnityEngine
{
    public class Animation : Component
    {
        public bool isPlaying { get; private set; } = true;

        public void Stop() { isPlaying = false; }
    }
}
