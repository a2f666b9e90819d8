/*
 * Turns configured object lists on and off through Trigger, which can run at Start or after a
 * delay. It can also fade to a named scene through the FadeToBlack on the object tagged "Black".
 */
using UnityEngine;

public class Helper : MonoBehaviour
{
    public GameObject[] objectsToDisable;
    public GameObject[] objectsToEnable;
    public bool triggerImmediately = false;
    public string fadeToLevel;
    private void Start()
    {
        if (triggerImmediately)
        {
            Trigger();
        }
        // A non-empty fadeToLevel starts that fade on Start, after the optional trigger has run.
        if (!string.IsNullOrEmpty(fadeToLevel))
        {
            FadeToLevel(fadeToLevel);
        }

    }

    public void Trigger()
    {
        foreach (var go in objectsToEnable)
        {
            go.SetActive(true);
        }

        foreach (var go in objectsToDisable)
        {
            go.SetActive(false);
        }
    }

    public void TriggerWithDelay(float delay)
    {
        StartCoroutine(DelayedTrigger(delay));
    }

    private System.Collections.IEnumerator DelayedTrigger(float delay)
    {
        // Waits in scaled time; the wait stops if this object is disabled or destroyed first.
        yield return new WaitForSeconds(delay);
        Trigger();
    }

    public void FadeToLevel(string levelName)
    {
        GameObject.FindGameObjectWithTag("Black").GetComponent<FadeToBlack>().FadeToLevel(levelName);
    }
}
