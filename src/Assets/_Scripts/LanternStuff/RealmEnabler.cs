/*
 * Keeps its object active only in enabledIn colours and inactive in all others.
 */
using System.Linq;
using UnityEngine;

public class RealmEnabler : RealmActor
{
    public LanternColors[] enabledIn;

    public override void Act(LanternColors color)
    {
        gameObject.SetActive(enabledIn.Contains(color));
    }
}
