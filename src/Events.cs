using System.Collections.Generic;

/// <summary>
/// Static event hub of the match. Dispatch walks a copy of the listener list, because handlers
/// add and remove listeners while an event is running (tutorial steps swap each other), and it
/// drops listeners whose object a scene load destroyed, since most listeners never unsubscribe.
/// </summary>
public static class Events
{
	private static Dictionary<EventName, List<EventListener>> listeners = new Dictionary<EventName, List<EventListener>>();

	public static void AddListener(EventName ev, EventListener listener)
	{
		List<EventListener> list;
		if (!listeners.TryGetValue(ev, out list)) {
			list = new List<EventListener>();
			listeners[ev] = list;
		}
		if (!list.Contains(listener)) {
			list.Add(listener);
		}
	}

	public static void RemoveListener(EventName ev, EventListener listener)
	{
		List<EventListener> list;
		if (listeners.TryGetValue(ev, out list)) {
			list.Remove(listener);
		}
	}

	public static void OnEvent(EventName ev, object data)
	{
		List<EventListener> list;
		if (!listeners.TryGetValue(ev, out list)) {
			return;
		}
		list.RemoveAll(IsDestroyed);
		foreach (EventListener listener in list.ToArray()) {
			if (!IsDestroyed(listener)) {
				listener.OnEvent(ev, data);
			}
		}
	}

	private static bool IsDestroyed(EventListener listener)
	{
		UnityEngine.Object obj = listener as UnityEngine.Object;
		return !ReferenceEquals(obj, null) && obj == null;
	}
}
