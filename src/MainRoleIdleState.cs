/*
 * Idle state that plays the stand animation and, in each update where the owner has a target, asks
 * the state machine to switch to "Attack".
 */
using System.Collections.Generic;
using UnityEngine;

//待机状态
public class MainRoleIdleState : BaseMainRoleState
{
    public MainRoleIdleState(BaseMainCharCtrl main, string name = "none_state", List<string> from = null) : base(main, name, from)
    {

    }

    public override void OnStart()
    {
        base.OnStart();
        owner.PlayAnim("stand");
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        if(!owner.IsNoTarget())
        {
            owner.stateMachine.ChangeState("Attack");
        }
   
    }
}
