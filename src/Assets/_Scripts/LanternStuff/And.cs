/*
 * Combines two boolean inputs into one. Each input keeps a counter that true raises and false
 * lowers, and the output counts as true only while both counters are positive. Every input call
 * re-evaluates and fires the true or false event and object lists again, even when the result has
 * not changed.
 */
using UnityEngine;
using UnityEngine.Events;

public class And : MonoBehaviour
{
    [Header("True")]
    public UnityEvent onTrue;
    public GameObject[] objectsToDisableOnTrue;
    public GameObject[] objectsToEnableOnTrue;


    [Header("False")]
    public UnityEvent onFalse;
    public GameObject[] objectsToDisableOnFalse;
    public GameObject[] objectsToEnableOnFalse;

    private int one = 0;
    private int two = 0;

    public void Input1(bool value)
    {
        // Counting lets several sources share one input: true, true, false leaves one at 1, which
        // still counts as on.
        if (value)
            one++;
        else
            one--;
        Decide();
    }
    public void Input2(bool value)
    {
        if (value)
            two++;
        else
            two--;
        Decide();
    }

    private void Decide()
    {
        if (one > 0 && two > 0)
        {
            onTrue?.Invoke();
            foreach (var gameObject in objectsToEnableOnTrue)
            {
                gameObject.SetActive(true);
            }
            foreach (var gameObject in objectsToDisableOnTrue)
            {
                gameObject.SetActive(false);
            }
        }
        else
        {
            onFalse?.Invoke();
            foreach (var gameObject in objectsToEnableOnFalse)
            {
                gameObject.SetActive(true);
            }
            foreach (var gameObject in objectsToDisableOnFalse)
            {
                gameObject.SetActive(false);
            }
        }
    }
}
