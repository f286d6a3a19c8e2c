/*
 * Subscribes to the networking layer's onDisconnected event on Start and drops all its
 * subscriptions when destroyed.
 */
using UnityEngine;

public class ConnectionState : MonoBehaviour {

	void Start () {
        KBEngine.Event.registerOut("onDisconnected", this, "onDisconnected");
    }

    public void onDisconnected()
    {

    }

    private void OnDestroy()
    {
        KBEngine.Event.deregisterOut(this);
    }
}
