// Stands in for UniRx (Unit, Subject, Observable.Return/TimerFrame/FromEvent, the Where, Delay and
// ThrottleFirst operators, Subscribe, AddTo, Button.OnClickAsObservable), written from how src/ calls it.
// Everything timed runs on EngineLoop.Schedule and the simulated Time.time / Time.frameCount.
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UniRx
{
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    public class Subject<T> : IObservable<T>, IObserver<T>
    {
        private readonly List<IObserver<T>> observers = new List<IObserver<T>>();
        private bool stopped;
        private Exception error;

        public void OnNext(T value)
        {
            if (stopped) return;
            foreach (var o in observers.ToArray())
            {
                if (observers.Contains(o)) o.OnNext(value);
            }
        }

        public void OnError(Exception e)
        {
            Stop(e);
        }

        public void OnCompleted()
        {
            Stop(null);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            if (stopped)
            {
                if (error != null) observer.OnError(error); else observer.OnCompleted();
                return new Sub();
            }
            observers.Add(observer);
            return new Sub(() => observers.Remove(observer));
        }

        private void Stop(Exception e)
        {
            if (stopped) return;
            stopped = true;
            error = e;
            var all = observers.ToArray();
            observers.Clear();
            foreach (var o in all)
            {
                if (e != null) o.OnError(e); else o.OnCompleted();
            }
        }
    }

    public static class Observable
    {
        private const float Eps = 1e-4f;

        public static IObservable<T> Return<T>(T value)
        {
            return new Anon<T>(o =>
            {
                o.OnNext(value);
                o.OnCompleted();
                return new Sub();
            });
        }

        /// <summary>One value (0) once `frames` frames have passed, then completion.</summary>
        public static IObservable<long> TimerFrame(int frames)
        {
            return new Anon<long>(o =>
            {
                var s = new Sub();
                int due = Time.frameCount + frames;
                Tick(s, () =>
                {
                    if (Time.frameCount < due) return true;
                    o.OnNext(0L);
                    o.OnCompleted();
                    s.Dispose();
                    return false;
                });
                return s;
            });
        }

        public static IObservable<T> FromEvent<T>(Action<Action<T>> addHandler, Action<Action<T>> removeHandler)
        {
            return new Anon<T>(o =>
            {
                Action<T> h = o.OnNext;
                addHandler(h);
                return new Sub(() => removeHandler(h));
            });
        }

        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return new Anon<T>(o => source.Subscribe(new Obs<T>(v => { if (predicate(v)) o.OnNext(v); }, o.OnError, o.OnCompleted)));
        }

        /// <summary>Each value and the completion arrive `span` of simulated time later.</summary>
        public static IObservable<T> Delay<T>(this IObservable<T> source, TimeSpan span)
        {
            return new Anon<T>(o =>
            {
                IDisposable up = null;
                var s = new Sub(() => { if (up != null) up.Dispose(); });
                Action<Action> later = act =>
                {
                    float due = Time.time + (float)span.TotalSeconds;
                    Tick(s, () =>
                    {
                        if (Time.time + Eps < due) return true;
                        act();
                        return false;
                    });
                };
                up = source.Subscribe(new Obs<T>(v => later(() => o.OnNext(v)), o.OnError,
                    () => later(() => { o.OnCompleted(); s.Dispose(); })));
                return s;
            });
        }

        /// <summary>Passes a value, then drops the ones that come within `span` of simulated time.</summary>
        public static IObservable<T> ThrottleFirst<T>(this IObservable<T> source, TimeSpan span)
        {
            return new Anon<T>(o =>
            {
                float open = float.NegativeInfinity;
                return source.Subscribe(new Obs<T>(v =>
                {
                    if (Time.time + Eps < open) return;
                    open = Time.time + (float)span.TotalSeconds;
                    o.OnNext(v);
                }, o.OnError, o.OnCompleted));
            });
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return source.Subscribe(onNext, () => { });
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext, Action onCompleted)
        {
            return source.Subscribe(new Obs<T>(onNext, e => ExceptionDispatchInfo.Throw(e), onCompleted));
        }

        /// <summary>Disposes the subscription when the component's GameObject is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            var go = component.gameObject;
            var sub = disposable as Sub;
            if (sub != null) sub.Owner = go;
            EngineLoop.Schedule(() =>
            {
                if (sub != null && sub.Disposed) return false;
                if (go != null) return true;
                disposable.Dispose();
                return false;
            });
            return disposable;
        }

        /// <summary>A value per click of the button.</summary>
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return new Anon<Unit>(o =>
            {
                UnityAction h = () => o.OnNext(Unit.Default);
                button.onClick.AddListener(h);
                return new Sub(() => button.onClick.RemoveListener(h));
            });
        }

        // Runs `step` once per frame until it returns false or the subscription ends.
        internal static void Tick(Sub s, Func<bool> step)
        {
            EngineLoop.Schedule(() =>
            {
                if (!s.Alive)
                {
                    s.Dispose();
                    return false;
                }
                return step();
            });
        }
    }

    internal sealed class Sub : IDisposable
    {
        private Action onDispose;
        internal bool Disposed;
        internal GameObject Owner;

        internal Sub(Action onDispose = null)
        {
            this.onDispose = onDispose;
        }

        // Timed work stops once its AddTo owner is destroyed, even before AddTo's own check runs.
        internal bool Alive
        {
            get { return !Disposed && ((object)Owner == null || Owner != null); }
        }

        public void Dispose()
        {
            if (Disposed) return;
            Disposed = true;
            var a = onDispose;
            onDispose = null;
            if (a != null) a();
        }
    }

    internal sealed class Anon<T> : IObservable<T>
    {
        private readonly Func<IObserver<T>, IDisposable> subscribe;

        internal Anon(Func<IObserver<T>, IDisposable> subscribe)
        {
            this.subscribe = subscribe;
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            return subscribe(observer);
        }
    }

    internal sealed class Obs<T> : IObserver<T>
    {
        private readonly Action<T> next;
        private readonly Action<Exception> error;
        private readonly Action done;

        internal Obs(Action<T> next, Action<Exception> error, Action done)
        {
            this.next = next;
            this.error = error;
            this.done = done;
        }

        public void OnNext(T value) { next(value); }
        public void OnError(Exception e) { error(e); }
        public void OnCompleted() { done(); }
    }
}
