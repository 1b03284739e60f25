/*
 * Move state for soldiers: it resumes the agent on entry, then each frame sends targetPos to the
 * agent again and returns to Idle once the soldier is within 0.1 of it.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldierMoveState : BaseSoldierState
{
    public SoldierMoveState(BaseSoldierCtrl soldier, string name = "none_state", List<string> from = null) : base(soldier, name, from)
    {
    }
    public override void OnStart()
    {
        base.OnStart();
        owner.navAgent.isStopped = false;
        owner.PlayAnim("walk");
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
        // Sending the destination every frame means a changed targetPos takes effect on the next
        // frame.
        owner.Move();
        if(owner.IsReachTarget())
        {
            owner.stateMachine.ChangeState("Idle");
        }
    }
}
