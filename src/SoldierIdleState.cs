/*
 * Idle state for soldiers: on entry it stops the NavMeshAgent and plays stand, and the soldier
 * stays here until moved or switched to attack.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldierIdleState : BaseSoldierState
{
    public SoldierIdleState(BaseSoldierCtrl soldier, string name = "none_state", List<string> from = null) : base(soldier, name, from)
    {
    }
    public override void OnStart()
    {
        base.OnStart();
        owner.navAgent.isStopped = true;
        owner.PlayAnim("stand");
    }
}
