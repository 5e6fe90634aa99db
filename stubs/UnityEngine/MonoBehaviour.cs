// Stand-in for the Unity engine: MonoBehaviour with its messages, coroutines and invokes.
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken;
        internal bool started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Scene.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            return Scene.StartCoroutine(this, (IEnumerator)Scene.Send(this, methodName), methodName);
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Scene.coroutines)
                if (c.owner == this && c.methodName == methodName) c.done = true;
        }

        public void Invoke(string methodName, float time)
        {
            Scene.invokes.Add(new Scene.Invocation { owner = this, methodName = methodName, at = Time.time + time, repeatRate = -1 });
        }

        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Scene.invokes.Add(new Scene.Invocation { owner = this, methodName = methodName, at = Time.time + time, repeatRate = repeatRate });
        }

        public void CancelInvoke()
        {
            Scene.invokes.RemoveAll(i => i.owner == this);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal float resumeAt;
        internal int lastFrame;
        internal bool atEndOfFrame;
        internal bool done;
    }
}
