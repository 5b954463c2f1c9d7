/*
 * Static registry that broadcasts mode switches to registered behaviours in the order they were
 * added. Both switches also reset HUDFPS.ships to 0. The list is created on first add, and
 * OnDestroy empties it.
 */
using System.Collections.Generic;
using UnityEngine;

public class Resetter {
    private static List<BaseBehaviour> behaviours;

    public static void AddOnSwitchListener(BaseBehaviour behaviour) {
        if (behaviours == null)
        {
            behaviours = new List<BaseBehaviour>();
        }
        // Duplicates are kept and notified once per entry; Remove drops one entry.
        behaviours.Add(behaviour);
    }

    public static void RemoveOnSwitchListener(BaseBehaviour behaviour) {
        if (behaviours != null)
            behaviours.Remove(behaviour);
    }

    public static void OnSwitchToPuzzle() {
        if(behaviours!=null)
            behaviours.ForEach(NotifySwitchToPuzzle);
        HUDFPS.ships = 0;
	}

    public static void OnSwitchToGameplay() {
        if (behaviours != null)
            behaviours.ForEach(NotifySwitchToGameplay);
		HUDFPS.ships = 0;
    }

    static void NotifySwitchToPuzzle(BaseBehaviour behaviour){
        behaviour.OnSwitchToPuzzle();
    }

    static void NotifySwitchToGameplay(BaseBehaviour behaviour){
        behaviour.OnSwitchToGameplay();
    }

    public static void OnDestroy() {
        if (behaviours != null)
            behaviours.Clear();
    }
}
