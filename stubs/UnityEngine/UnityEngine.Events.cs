// Stand-in for Unity's UnityEngine.Events: listeners are called in order; one may remove itself while the event runs.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events;

public class UnityEvent
{
    readonly List<Action> calls = new List<Action>();

    public void AddListener(Action call) => calls.Add(call);

    public void Invoke()
    {
        foreach (var call in calls.ToArray())
            call();
    }
}

public class UnityEvent<T0>
{
    readonly List<Action<T0>> calls = new List<Action<T0>>();

    public void AddListener(Action<T0> call) => calls.Add(call);

    public void RemoveListener(Action<T0> call) => calls.Remove(call);

    public void Invoke(T0 arg0)
    {
        foreach (var call in calls.ToArray())
            call(arg0);
    }
}
