/*
 * Trigger zone that reacts when a collider with one of targetTags enters or leaves. It invokes the
 * matching event and then switches the matching object lists, and on enter it can also deactivate
 * its own object.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

public class Key : MonoBehaviour
{
    public string[] targetTags = new string[] {"Player"};
    public bool disableWhenTriggered;

    [Header("Enter")]
    public UnityEvent onTriggerEnter;
    public GameObject[] objectsToDisable;
    public GameObject[] objectsToEnable;

    [Header("Exit")]
    public UnityEvent onTriggerExit;
    public GameObject[] objectsToDisableExit;
    public GameObject[] objectsToEnableExit;
    

    void OnTriggerEnter2D(Collider2D collision)
    {
        // Passes CompareTag as a predicate, so any one matching tag is enough.
        if(!targetTags.Any(collision.CompareTag))
            return;
        onTriggerEnter?.Invoke();
        // Enabling runs before disabling, so an object listed in both ends up inactive; the exit
        // handler works the same way.
        foreach (var go in objectsToEnable)
        {
            go.SetActive(true);
        }

        foreach (var go in objectsToDisable)
        {
            go.SetActive(false);
        }

        if (disableWhenTriggered)
        {
            this.gameObject.SetActive(false);
        }
    }
    
    void OnTriggerExit2D(Collider2D collision)
    {
        if(!targetTags.Any(collision.CompareTag))
            return;
        onTriggerExit?.Invoke();
        foreach (var go in objectsToEnableExit)
        {
            go.SetActive(true);
        }

        foreach (var go in objectsToDisableExit)
        {
            go.SetActive(false);
        }
    }
}
