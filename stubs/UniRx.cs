// Stand-in for UniRx: ReactiveProperty, AddTo and the enable/disable triggers, handing on to the
// System.Reactive package for subjects, Where and Subscribe.
using System;
using System.Collections.Generic;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using UnityEngine;

namespace UniRx {
	/// <summary>
	/// Sends its current value to each new subscriber, then each change of Value at once (re-entrantly
	/// too); setting the value it already holds sends nothing.
	/// </summary>
	public class ReactiveProperty<T> : IObservable<T> {
		T value;
		readonly Subject<T> changes = new Subject<T>();
		public ReactiveProperty() { }
		public ReactiveProperty(T initialValue) { value = initialValue; }
		public T Value {
			get => value;
			set {
				if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
				this.value = value;
				changes.OnNext(value);
			}
		}
		public IDisposable Subscribe(IObserver<T> observer) {
			observer.OnNext(value);
			return changes.Subscribe(observer);
		}
	}

	public static class ObservableExtensions {
		public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => System.ObservableExtensions.Subscribe(source, onNext);
		public static IObservable<T> Where<T>(this IObservable<T> source, Func<T, bool> predicate) => Observable.Where(source, predicate);
		/// <summary>Disposed when the component's object is destroyed.</summary>
		public static T AddTo<T>(this T disposable, Component component) where T : IDisposable {
			component.gameObject.disposables.Add(disposable);
			return disposable;
		}
	}
}

namespace UniRx.Triggers {
	public class ObservableEnableTrigger : MonoBehaviour {
		internal readonly Subject<Unit> enable = new Subject<Unit>(), disable = new Subject<Unit>();
		void OnEnable() => enable.OnNext(Unit.Default);
		void OnDisable() => disable.OnNext(Unit.Default);
	}

	public static class ObservableTriggerExtensions {
		public static IObservable<Unit> OnEnableAsObservable(this GameObject go) => Trigger(go).enable;
		public static IObservable<Unit> OnDisableAsObservable(this GameObject go) => Trigger(go).disable;
		static ObservableEnableTrigger Trigger(GameObject go) => go.GetComponent<ObservableEnableTrigger>() ?? go.AddComponent<ObservableEnableTrigger>();
	}
}
