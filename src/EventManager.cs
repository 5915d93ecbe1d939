using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Named events between scripts: listeners register by name and every one of them runs when the
/// name is triggered. Static, so it works before any scene object exists.
/// </summary>
public static class EventManager {

    static Dictionary<string, UnityAction> eventDictionary = new Dictionary<string, UnityAction>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        UnityAction current;
        eventDictionary.TryGetValue(eventName, out current);
        eventDictionary[eventName] = current + listener;
    }

    public static void StopListening(string eventName, UnityAction listener)
    {
        UnityAction current;
        if (eventDictionary.TryGetValue(eventName, out current))
        {
            eventDictionary[eventName] = current - listener;
        }
    }

    /// <summary>
    /// Listeners of destroyed objects (a scene that was left without StopListening) are dropped
    /// instead of called.
    /// </summary>
    public static void TriggerEvent(string eventName)
    {
        UnityAction current;
        if (!eventDictionary.TryGetValue(eventName, out current) || current == null)
        {
            return;
        }
        foreach (UnityAction listener in current.GetInvocationList())
        {
            UnityEngine.Object target = listener.Target as UnityEngine.Object;
            if (listener.Target is UnityEngine.Object && target == null)
            {
                StopListening(eventName, listener);
            }
            else
            {
                listener();
            }
        }
    }
}
