/*
 * Idle state for AI main characters: on entry it shows the stand animation and stops the
 * NavMeshAgent so the character holds position.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIMainIdleState : BaseMainRoleState
{
    public AIMainIdleState(BaseMainCharCtrl main, string name = "none_state", List<string> from = null) : base(main, name, from)
    {
    }
    public override void OnStart()
    {
        base.OnStart();
        owner.PlayAnim("stand");
        owner.navAgent.isStopped = true;
    }
}
