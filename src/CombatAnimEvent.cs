/*
 * Invokes OnStartCombatEvent, if set, whenever OnStartCombatAnimFinish is called.
 */
using System;
using UnityEngine;

public class CombatAnimEvent : MonoBehaviour
{

    public Action OnStartCombatEvent;
    
    public void OnStartCombatAnimFinish()
    {
        if (OnStartCombatEvent != null)
        {
            OnStartCombatEvent();
        }
    }

}
