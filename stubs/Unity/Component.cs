// Stands in for Unity's Component, Behaviour and MonoBehaviour: parts of a GameObject that the
// engine sends Awake, OnEnable, Start, Update, OnDisable and OnDestroy (see EngineLoop).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        // Engine state: whether Awake has been sent.
        internal bool awoken;

        public GameObject gameObject { get; internal set; }

        public Transform transform
        {
            get { return gameObject.transform; }
        }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        /// <summary>Every component of the GameObject that is a T, in the order they were added.</summary>
        public T[] GetComponents<T>()
        {
            var found = new List<T>();
            foreach (var c in gameObject.components)
            {
                if (c is T t && !c.destroyed)
                {
                    found.Add(t);
                }
            }
            return found.ToArray();
        }
    }

    public class Behaviour : Component
    {
        // Engine state: enabled, whether OnEnable was sent (so OnDisable is due), whether Start ran.
        internal bool enabledField = true;
        internal bool enableSent;
        internal bool started;

        /// <summary>Sends OnEnable/OnDisable when the object is active in the hierarchy.</summary>
        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (enabledField == value)
                {
                    return;
                }
                enabledField = value;
                if (value)
                {
                    EngineLoop.Wake(this);
                }
                else
                {
                    EngineLoop.Disable(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Runs the routine at once up to its first yield, then from frame to frame (see EngineLoop).</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Coroutine.Start(this, routine);
        }

        public void StopCoroutine(IEnumerator routine)
        {
            if (routine != null)
            {
                Coroutine.Stop(this, routine);
            }
        }
    }
}
