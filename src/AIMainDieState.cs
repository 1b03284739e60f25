/*
 * Death state for AI main characters: it plays the die animation, halts navigation, and once one
 * second of frame time has passed it calls RemoveChar to take the character out.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIMainDieState : BaseMainRoleState
{
    public float dieTimer;
    public AIMainDieState(BaseMainCharCtrl main, string name = "none_state", List<string> from = null) : base(main, name, from)
    {
    }
    public override void OnStart()
    {
        base.OnStart();
        owner.PlayAnim("die");
        dieTimer = 0f;
        owner.navAgent.isStopped = true;
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
        dieTimer += Time.deltaTime;
        if(dieTimer>=1)
        {
            owner.RemoveChar();
        }
    }
}
