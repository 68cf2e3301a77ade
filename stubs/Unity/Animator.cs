// Stands in for Unity's Animator: no animation clips run here; it keeps the state it was last told
// to play so the host and tests can see it.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        /// <summary>Stand-in record: the state name of the last Play call (null before any).</summary>
        public string LastPlayedState { get; private set; }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            LastPlayedState = stateName;
        }
    }
}
