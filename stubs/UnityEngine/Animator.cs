// Stand-in for the Unity engine: Animator (parameters, and scene-given stand-ins for animation events)
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // "When bool parameter P becomes V, after T seconds send message M to this object".
        [System.Serializable]
        private class TimedMessage
        {
            public string parameter;
            public bool value;
            public float delay;
            public string message;
        }

        class PendingEvent
        {
            public TimedMessage timedMessage;
            public float remaining;
        }

        [SerializeField]
        private List<TimedMessage> events = new List<TimedMessage>();

        private Dictionary<string, bool> bools = new Dictionary<string, bool>();
        // The parameters the scene set before the object first became active: the controller's defaults.
        private Dictionary<string, bool> defaults;
        private Dictionary<string, float> floats = new Dictionary<string, float>();
        private HashSet<string> triggers = new HashSet<string>();
        private List<PendingEvent> pending = new List<PendingEvent>();

        public void AddEvent(string parameter, bool value, float delay, string message)
        {
            TimedMessage e = new TimedMessage();
            e.parameter = parameter;
            e.value = value;
            e.delay = delay;
            e.message = message;
            events.Add(e);
        }

        public void SetBool(string name, bool value)
        {
            bool old;
            if (bools.TryGetValue(name, out old) && old == value)
            {
                return;
            }
            bools[name] = value;

            // The animation that was heading for the old value is left, so its events are dropped.
            pending.RemoveAll(p => p.timedMessage.parameter == name);
            foreach (TimedMessage e in events)
            {
                if (e.parameter == name && e.value == value)
                {
                    PendingEvent p = new PendingEvent();
                    p.timedMessage = e;
                    p.remaining = e.delay;
                    pending.Add(p);
                }
            }
        }

        // On its object's first activation the parameters set so far become the defaults; on each
        // deactivation the animator goes back to them, as the engine resets a disabled animator.
        internal void Activated(bool active)
        {
            if (defaults == null)
            {
                defaults = new Dictionary<string, bool>(bools);
            }
            if (!active)
            {
                bools = new Dictionary<string, bool>(defaults);
                floats.Clear();
                triggers.Clear();
                pending.Clear();
            }
        }

        public bool GetBool(string name)
        {
            bool value;
            return bools.TryGetValue(name, out value) && value;
        }

        public void SetFloat(string name, float value)
        {
            floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return floats.TryGetValue(name, out value) ? value : 0f;
        }

        public void SetTrigger(string name)
        {
            triggers.Add(name);
        }

        // Counts down the pending events of animators on active objects and sends the due ones.
        internal static void Step(float deltaTime)
        {
            foreach (Animator animator in Object.FindObjectsOfType<Animator>())
            {
                if (animator == null || animator.pending.Count == 0 || !animator.enabled || !animator.gameObject.activeInHierarchy)
                {
                    continue;
                }
                List<PendingEvent> due = new List<PendingEvent>();
                foreach (PendingEvent p in animator.pending)
                {
                    p.remaining -= deltaTime;
                    if (p.remaining <= 0f)
                    {
                        due.Add(p);
                    }
                }
                foreach (PendingEvent p in due)
                {
                    // A message sent earlier may have changed the parameter and dropped this one.
                    if (!animator.pending.Remove(p))
                    {
                        continue;
                    }
                    animator.gameObject.SendMessage(p.timedMessage.message, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }
}
