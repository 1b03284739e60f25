/*
 * Move state whose only behaviour beyond the base class is playing the walk animation on entry.
 */
using System.Collections.Generic;
using UnityEngine;

//移动状态
public class MainRoleMoveState : BaseMainRoleState
{
    public MainRoleMoveState(BaseMainCharCtrl main, string name = "none_state", List<string> from = null) : base(main, name, from)
    {

    }

    public override void OnStart()
    {
        base.OnStart();
        owner.PlayAnim("walk");
    }
}
