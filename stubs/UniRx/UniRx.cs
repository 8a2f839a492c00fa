// Stand-in for UniRx (namespace UniRx), plain: MessageBroker, Where/Subscribe, disposables, Timer and FromCoroutine on
// the engine's frames, Button.OnClickAsObservable. The Rx work is handed to System.Reactive.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;
using RxDisposable = System.Reactive.Disposables.Disposable;
using RxSubject = System.Reactive.Subjects;
using UniRx.Triggers;

namespace UniRx
{
    /// <summary>UniRx's empty value, for observables that only say "it happened".</summary>
    public struct Unit
    {
        public static readonly Unit Default = new Unit();
    }

    /// <summary>Publishes messages to every receiver of the same message type.</summary>
    public class MessageBroker
    {
        public static readonly MessageBroker Default = new MessageBroker();

        readonly Dictionary<Type, object> subjects = new Dictionary<Type, object>();

        public void Publish<T>(T message)
        {
            object subject;
            if (subjects.TryGetValue(typeof(T), out subject))
            {
                ((RxSubject.Subject<T>)subject).OnNext(message);
            }
        }

        public IObservable<T> Receive<T>()
        {
            object subject;
            if (!subjects.TryGetValue(typeof(T), out subject))
            {
                subject = new RxSubject.Subject<T>();
                subjects.Add(typeof(T), subject);
            }
            return (RxSubject.Subject<T>)subject;
        }
    }

    public static class Observable
    {
        public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate)
        {
            return Rx.Where(source, predicate);
        }

        /// <summary>Fires 0 once after dueTime of scaled game time, then completes.</summary>
        public static IObservable<long> Timer(TimeSpan dueTime)
        {
            return Rx.Create<long>(observer =>
            {
                Coroutine routine = Host.Run(TimerRoutine((float)dueTime.TotalSeconds, observer), null);
                return RxDisposable.Create(routine.Stop);
            });
        }

        /// <summary>Runs the coroutine on the engine's frames for each subscription; disposing stops it.</summary>
        public static IObservable<Unit> FromCoroutine(Func<IEnumerator> coroutine)
        {
            return Rx.Create<Unit>(observer =>
            {
                Coroutine routine = Host.Run(CoroutineRoutine(coroutine(), observer), null);
                return RxDisposable.Create(routine.Stop);
            });
        }

        static IEnumerator TimerRoutine(float seconds, IObserver<long> observer)
        {
            yield return new WaitForSeconds(seconds);
            observer.OnNext(0);
            observer.OnCompleted();
        }

        static IEnumerator CoroutineRoutine(IEnumerator routine, IObserver<Unit> observer)
        {
            while (routine.MoveNext())
            {
                yield return routine.Current;
            }
            observer.OnNext(Unit.Default);
            observer.OnCompleted();
        }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source)
        {
            return System.ObservableExtensions.Subscribe(source);
        }

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext)
        {
            return System.ObservableExtensions.Subscribe(source, onNext);
        }
    }

    /// <summary>A group of subscriptions disposed together; one added after Dispose is disposed at once.</summary>
    public sealed class CompositeDisposable : IDisposable
    {
        readonly System.Reactive.Disposables.CompositeDisposable items = new System.Reactive.Disposables.CompositeDisposable();

        internal void Add(IDisposable item)
        {
            items.Add(item);
        }

        public void Dispose()
        {
            items.Dispose();
        }
    }

    public static class DisposableExtensions
    {
        public static IDisposable AddTo(this IDisposable disposable, CompositeDisposable container)
        {
            container.Add(disposable);
            return disposable;
        }

        /// <summary>Disposes when the component's GameObject is destroyed (at once if it already is).</summary>
        public static IDisposable AddTo(this IDisposable disposable, Component component)
        {
            if (component == null)
            {
                disposable.Dispose();
                return disposable;
            }
            ObservableDestroyTrigger trigger = component.gameObject.GetComponent<ObservableDestroyTrigger>();
            if (trigger == null)
            {
                trigger = component.gameObject.AddComponent<ObservableDestroyTrigger>();
            }
            trigger.Add(disposable);
            return disposable;
        }
    }

    public static class UnityUIComponentExtensions
    {
        /// <summary>Emits on each onClick; disposing removes the listener.</summary>
        public static IObservable<Unit> OnClickAsObservable(this Button button)
        {
            return Rx.Create<Unit>(observer =>
            {
                UnityAction listener = () => observer.OnNext(Unit.Default);
                button.onClick.AddListener(listener);
                return RxDisposable.Create(() => button.onClick.RemoveListener(listener));
            });
        }
    }
}
