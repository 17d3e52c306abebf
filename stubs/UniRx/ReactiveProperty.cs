// Stand-in for UniRx: ReactiveProperty and the Subscribe and AsObservable calls the game makes,
// handed on to System.Reactive's subjects.
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Subjects;
using UnityEngine.Events;

namespace UniRx {
	// Subscribe hears the value now and on each change to a different value.
	public class ReactiveProperty<T> : IObservable<T> {
		BehaviorSubject<T> subject;

		public ReactiveProperty () : this (default (T)) {
		}

		public ReactiveProperty (T initialValue) {
			subject = new BehaviorSubject<T> (initialValue);
		}

		public T Value {
			get { return subject.Value; }
			set {
				if (!EqualityComparer<T>.Default.Equals (value, subject.Value)) {
					subject.OnNext (value);
				}
			}
		}

		public IDisposable Subscribe (IObserver<T> observer) {
			return subject.Subscribe (observer);
		}
	}

	public static class ObservableExtensions {
		public static IDisposable Subscribe<T> (this IObservable<T> source, Action<T> onNext) {
			return System.ObservableExtensions.Subscribe (source, onNext);
		}

		public static IObservable<Unit> AsObservable (this UnityEvent unityEvent) {
			Subject<Unit> clicks = new Subject<Unit> ();
			unityEvent.AddListener (() => clicks.OnNext (Unit.Default));
			return clicks;
		}
	}
}
