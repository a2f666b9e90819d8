/*
 * Switches two pairs of object lists when this component is enabled or disabled, gated on the
 * lantern colour. The OnEnable lists apply only while the lantern is Blue, and the OnDisable lists
 * only while it is not.
 */
using System.Collections.Generic;
using UnityEngine;

public class OnEnableAndDisable : MonoBehaviour
{
    [Header("OnEnable")]
    public List<GameObject> toEnable;
    public List<GameObject> toDisable;
    [Header("OnDisable")]
    public List<GameObject> toEnable2;
    public List<GameObject> toDisable2;

    private void OnEnable()
    {
        if (Lantern.Instance.LanternColor != LanternColors.Blue)
            return;
        foreach (var g in toEnable)
        {
            g.SetActive(true);
        }
        foreach (var g in toDisable)
        {
            g.SetActive(false);
        }
    }

    private void OnDisable()
    {
        if (Lantern.Instance.LanternColor == LanternColors.Blue)
            return;
        foreach (var g in toEnable2)
        {
            // Skips objects that are already destroyed, which Unity's null check catches.
            if (g)
                g.SetActive(true);
        }
        foreach (var g in toDisable2)
        {
            if (g)
                g.SetActive(false);
        }
    }
}
