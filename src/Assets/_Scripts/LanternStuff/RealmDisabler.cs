/*
 * Deactivates its object in disabledIn colours; it stays registered while inactive.
 */
using System.Linq;
using UnityEngine;

public class RealmDisabler : RealmActor
{
    public LanternColors[] disabledIn;

    public override void Act(LanternColors color)
    {
        gameObject.SetActive(!disabledIn.Contains(color));
    }
}
