/*
 * Links an enum value to the static AnimationManager event of the same name through reflection. It
 * subscribes once, on Start unless told to wait, and unsubscribes on destroy.
 */
using System;
using System.Reflection;
using UnityEngine;

// Plays AnimationName on this object's Animator when the AnimationManager event that Subscription names is raised.
public class AnimationCallReceiver : MonoBehaviour
{
    public SubscriptionType Subscription;
    public string AnimationName;
    public bool ManualRegistration;
    bool registered;

    void Start()
    {
        if (!ManualRegistration)
            Register();
    }

    public void Register()
    {
        if (registered || Subscription == SubscriptionType.None)
            return;

        registered = true;
        SubscribedEvent().AddEventHandler(null, new EventHandler(PlayAnimation));
    }

    public void PlayAnimation(object sender = null, EventArgs e = null)
    {
        GetComponent<Animator>().Play(AnimationName);
    }

    void OnDestroy()
    {
        if (registered)
            SubscribedEvent().RemoveEventHandler(null, new EventHandler(PlayAnimation));
    }

    /// <summary>
    /// Enum names must match event names; a missing one yields null here.
    /// </summary>
    EventInfo SubscribedEvent()
    {
        return typeof(AnimationManager).GetEvent(Subscription.ToString());
    }
}
