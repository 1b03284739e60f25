/*
 * Move state for AI main characters: on entry it resumes the NavMeshAgent and plays walk, and the
 * destination is whatever the caller set before switching here.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIMainMoveState : BaseMainRoleState
{
    public AIMainMoveState(BaseMainCharCtrl main, string name = "none_state", List<string> from = null) : base(main, name, from)
    {
    }

    public override void OnStart()
    {
        base.OnStart();
        owner.navAgent.isStopped = false;
        owner.PlayAnim("walk");
    }
}
