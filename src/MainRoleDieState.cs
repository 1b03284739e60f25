/*
 * Death state: OnStart plays the die animation, resets the timer and stops the nav agent; once a
 * second has accumulated in OnUpdate, it calls GameEnd on the current game controller.
 */
using System.Collections.Generic;
using UnityEngine;

//死亡状态
public class MainRoleDieState : BaseMainRoleState
{
    public float dieTimer=0;
    public MainRoleDieState(BaseMainCharCtrl main, string name = "none_state", List<string> from = null) : base(main, name, from)
    {

    }

    public override void OnStart()
    {
        base.OnStart();
        owner.PlayAnim("die");
        dieTimer = 0;
        owner.navAgent.isStopped = true;
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        dieTimer += Time.deltaTime;
        if(dieTimer>=1)
        {
            GameManager.GetInstance().GetCurGameCtrl().GameEnd();
        }
    }
}
