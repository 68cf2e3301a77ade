// Stands in for UniRx.Triggers' OnDestroyAsObservable: one value when the GameObject is destroyed
// (seen by polling Unity's destroyed == null once per frame on EngineLoop), then completion.
using System;
using UnityEngine;

namespace UniRx.Triggers
{
    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> OnDestroyAsObservable(this GameObject gameObject)
        {
            return new Anon<Unit>(o =>
            {
                var s = new Sub();
                if (gameObject == null)
                {
                    o.OnNext(Unit.Default);
                    o.OnCompleted();
                    return s;
                }
                Observable.Tick(s, () =>
                {
                    if (gameObject != null) return true;
                    o.OnNext(Unit.Default);
                    o.OnCompleted();
                    s.Dispose();
                    return false;
                });
                return s;
            });
        }

        public static IObservable<Unit> OnDestroyAsObservable(this Component component)
        {
            return (component == null ? null : component.gameObject).OnDestroyAsObservable();
        }
    }
}
