/*
 * Base for objects that react to lantern colour changes; each registers with Lantern.Instance on
 * Awake and unregisters on destroy.
 */
using UnityEngine;

public abstract class RealmActor : MonoBehaviour
{
    public abstract void Act(LanternColors color);

    protected void Awake()
    {
        Lantern.Instance.realmActors.Add(this);
    }

    protected void OnDestroy()
    {
        Lantern.Instance.realmActors.Remove(this);
    }
}
