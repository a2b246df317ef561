// Stand-in for Unity's MonoBehaviour: coroutines and Invoke, run by EngineLoop.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Component
    {
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine) => EngineLoop.StartCoroutine(this, routine);

        public void Invoke(string methodName, float time) => EngineLoop.AddInvoke(this, methodName, time);

        public void CancelInvoke(string methodName) => EngineLoop.CancelInvoke(this, methodName);
    }
}
