/*
 * Exposes a value of T and lets callers add or remove Action<T> callbacks.
 */
using System;

public interface IObservable<T>
{
	T Get ();
	void addObserver(Action<T> act);
	void removeObserver(Action<T> act);
}
