// Stands in for Unity's Animator: no animation clips run here, so playing a state changes nothing.
namespace UnityEngine
{
    public class Animator : Behaviour
    {
        public void Play(string stateName, int layer, float normalizedTime)
        {
        }
    }
}
