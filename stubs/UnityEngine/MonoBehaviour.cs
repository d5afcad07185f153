// Stand-in for the Unity engine: MonoBehaviour (scripts: Invoke, coroutines) and the yield instructions
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool started;

        public void Invoke(string methodName, float time)
        {
            if (!destroyed)
            {
                Engine.AddInvoke(this, methodName, time);
            }
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Start(routine, null);
        }

        // The method may be private; it must take no parameters and return IEnumerator.
        public Coroutine StartCoroutine(string methodName)
        {
            if (destroyed)
            {
                return null;
            }
            IEnumerator routine = Engine.CallForRoutine(this, methodName);
            if (routine == null)
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Start(routine, methodName);
        }

        Coroutine Start(IEnumerator routine, string methodName)
        {
            if (destroyed)
            {
                return null;
            }
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            return Engine.StartRoutine(this, routine, methodName);
        }

        // Stops only the coroutines started by this method name.
        public void StopCoroutine(string methodName)
        {
            Engine.StopRoutines(this, methodName);
        }

        // Stops the coroutine that StartCoroutine returned.
        public void StopCoroutine(Coroutine routine)
        {
            routine.done = true;
        }

        public void StopAllCoroutines()
        {
            Engine.StopRoutines(this, null);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool done;

        // What it waits for: set each time it yields.
        internal Engine.Wait wait;
        internal int waitFrame;
        internal long waitSerial;
        internal double waitUntil;
        internal Coroutine waitOn;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
