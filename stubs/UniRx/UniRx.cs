// Stand-in for the UniRx members that System.Reactive lacks (UniRx itself is not on NuGet):
// subjects, reactive properties, the Unity-bound observables and AddTo, built on System.Reactive.
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Reactive.Concurrency;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Rx = System.Reactive.Linq.Observable;

namespace UniRx
{
    public class Subject<T> : IObserver<T>, IObservable<T>
    {
        readonly System.Reactive.Subjects.ISubject<T> subject;
        public Subject() : this(new System.Reactive.Subjects.Subject<T>()) { }
        protected Subject(System.Reactive.Subjects.ISubject<T> subject) { this.subject = subject; }
        public void OnNext(T value) => subject.OnNext(value);
        public void OnError(Exception error) => subject.OnError(error);
        public void OnCompleted() => subject.OnCompleted();
        public IDisposable Subscribe(IObserver<T> observer) => subject.Subscribe(observer);
    }

    public class BehaviorSubject<T> : Subject<T>
    {
        readonly System.Reactive.Subjects.BehaviorSubject<T> behavior;
        public BehaviorSubject(T value) : this(new System.Reactive.Subjects.BehaviorSubject<T>(value)) { }
        BehaviorSubject(System.Reactive.Subjects.BehaviorSubject<T> behavior) : base(behavior) { this.behavior = behavior; }
        public T Value => behavior.Value;
    }

    /// <summary>Emits its value on subscribe, then only changes.</summary>
    public class ReactiveProperty<T> : BehaviorSubject<T>
    {
        public ReactiveProperty(T value = default) : base(value) { }

        public new T Value
        {
            get => base.Value;
            set { if (!Equals(value, base.Value)) OnNext(value); }
        }

        public void SetValueAndForceNotify(T value) => OnNext(value);
    }

    public class BoolReactiveProperty : ReactiveProperty<bool>
    {
        public BoolReactiveProperty(bool value = false) : base(value) { }
    }

    public class IntReactiveProperty : ReactiveProperty<int>
    {
        public IntReactiveProperty(int value = 0) : base(value) { }
    }

    public static class Observable
    {
        public static IObservable<T> Return<T>(T value) => Rx.Return(value, Scheduler.Immediate);
        public static IObservable<T> Merge<T>(params IObservable<T>[] sources) => Rx.Merge(sources);
        public static IObservable<R> Zip<A, B, R>(IObservable<A> a, IObservable<B> b, Func<A, B, R> selector) => Rx.Zip(a, b, selector);
        public static IObservable<int> Range(int start, int count) => Rx.Range(start, count, Scheduler.Immediate);
        /// <summary>
        /// Emits Engine's frame number each frame, whereas UniRx's EveryUpdate counts from zero for
        /// each subscription.
        /// </summary>
        public static IObservable<long> EveryUpdate() => Engine.updates;
    }

    public static class ObservableWWW
    {
        public static IObservable<byte[]> GetAndGetBytes(string url) => Rx.FromAsync(() => new HttpClient().GetByteArrayAsync(url));
    }

    public static class UnityObservableExtensions
    {
        /// <summary>Disposed when the component's GameObject is destroyed.</summary>
        public static T AddTo<T>(this T disposable, Component component) where T : IDisposable
        {
            component.gameObject.disposables.Add(disposable);
            return disposable;
        }

        public static T AddTo<T>(this T disposable, ICollection<IDisposable> container) where T : IDisposable
        {
            container.Add(disposable);
            return disposable;
        }

        public static IObservable<T> TakeUntilDisable<T>(this IObservable<T> source, Component component)
            => source.TakeUntil(Rx.FromEvent(h => component.gameObject.disabled += h, h => component.gameObject.disabled -= h));

        /// <summary>
        /// Passes values on the thread they arrive on, whereas UniRx moves them to the main thread;
        /// a GetAndGetBytes result here arrives on the thread the HttpClient task completes on.
        /// </summary>
        public static IObservable<T> ObserveOnMainThread<T>(this IObservable<T> source) => source;
        public static IObservable<Unit> AsUnitObservable<T>(this IObservable<T> source) => source.Select(_ => Unit.Default);
        public static IObservable<T> DoOnSubscribe<T>(this IObservable<T> source, Action action) => Rx.Defer(() => { action(); return source; });

        /// <summary>
        /// The first value is read when this method is called, not at subscription as in UniRx, and
        /// the sequence never completes when the source is destroyed, unlike UniRx's for Unity
        /// objects.
        /// </summary>
        public static IObservable<P> ObserveEveryValueChanged<S, P>(this S source, Func<S, P> property)
            => Engine.updates.Select(_ => property(source)).StartWith(property(source)).DistinctUntilChanged();

        public static IObservable<Unit> AsObservable(this UnityEvent e) => Rx.Create<Unit>(o =>
        {
            UnityAction call = () => o.OnNext(Unit.Default);
            e.AddListener(call);
            return () => e.RemoveListener(call);
        });

        public static IObservable<T> AsObservable<T>(this UnityEvent<T> e) => Rx.Create<T>(o =>
        {
            UnityAction<T> call = o.OnNext;
            e.AddListener(call);
            return () => e.RemoveListener(call);
        });

        public static IObservable<Unit> OnClickAsObservable(this Button button) => button.onClick.AsObservable();
        public static IObservable<float> OnValueChangedAsObservable(this Slider slider) => Rx.Defer(() => slider.onValueChanged.AsObservable().StartWith(slider.value));
    }
}

namespace UniRx.Triggers
{
    public class ObservablePointerUpTrigger : MonoBehaviour, IPointerUpHandler
    {
        internal readonly Subject<PointerEventData> up = new Subject<PointerEventData>();
        public void OnPointerUp(PointerEventData eventData) => up.OnNext(eventData);
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<PointerEventData> OnPointerUpAsObservable(this Component component)
            => (component.GetComponent<ObservablePointerUpTrigger>() ?? component.gameObject.AddComponent<ObservablePointerUpTrigger>()).up;
    }
}
