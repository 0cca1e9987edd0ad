/*
 * Lets animation events call callbacks set up in the Inspector, by name. The animation calls
 * InvokeAnimationAction with a string, and every entry in events with that name fires its
 * UnityEvent.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

[Serializable]
public class AnimationAction
{
    [Serializable]
    public class ActionEvent : UnityEvent { }

    public string name;
    public ActionEvent actionEvent = new ActionEvent();

    public void InvokeAnimationAction()
    {
        actionEvent.Invoke();
    }
}

public class AnimationActions : MonoBehaviour {
    public AnimationAction[] events;

    public void InvokeAnimationAction (string name)
    {
        if (events == null || events.Length == 0)
            return;

        // All entries with a matching name fire, in array order; null entries, and entries without
        // an event, are skipped.
        for (int i = 0; i < events.Length; i++)
        {
            if (events[i] == null || events[i].actionEvent == null)
                continue;

            if (events[i].name == name)
                events[i].InvokeAnimationAction();
        }
    }
}
