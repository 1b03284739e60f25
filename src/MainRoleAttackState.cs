/*
 * State objects for main characters. The attack state plays the attack animation once the cooldown
 * has elapsed and applies the hit atkDelay seconds later.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseMainRoleState : AState
{
    public BaseMainCharCtrl owner;
    public BaseMainRoleState(BaseMainCharCtrl main, string name = "none_state", List<string> from = null) : base(name, from)
    {
        this.owner = main;
    }
}

public class MainRoleAttackState : BaseMainRoleState
{

    public float atkTimer;
    private bool inAtkDelay = false;
    public MainRoleAttackState(BaseMainCharCtrl main, string name = "none_state", List<string> from = null) : base(main, name, from)
    {

    }

    public override void OnStart()
    {
        base.OnStart();
        owner.PlayAnim("stand");
        inAtkDelay = false;
        atkTimer = 0;
        for (int i = 0; i < owner.teamGroup.soldiers.Count; i++)
        {
            // Entering the state switches every soldier in the group to attack as well.
            owner.teamGroup.soldiers[i].ChangeToAttack();
        }
    }

    public override void OnUpdate()
    {
        base.OnUpdate();
        // Falls back to Idle as soon as the rival is lost or no hit target exists.
        if (owner.IsNoTarget()||owner.target==null)
        {
            owner.stateMachine.ChangeState("Idle");
            return;
        }
        MakeDamage();
    }

    public virtual void MakeDamage()
    {
        owner.LookAtTarget();
        atkTimer += Time.deltaTime;
        if (inAtkDelay==false&&atkTimer >= owner.atkCD)
        {
            owner.PlayAnim("attack");
            inAtkDelay = true;
        }
        else if (inAtkDelay == true && atkTimer >= owner.atkCD + owner.atkDelay)
        {
            // With atkCD 1 and atkDelay 0.35, the animation plays at 1.0 s and the hit lands at
            // 1.35 s; the timer then restarts, giving one hit every 1.35 s.
            atkTimer = 0;
            owner.target.TakeDamage(owner.atk, owner);
            //角色特效
            GameManager.GetInstance().GetCurGameCtrl().CreatEff(ResCfg.RES_Eff_HIT, owner.target.transform.position + Vector3.up * 0.05f, Quaternion.identity);
            inAtkDelay = false;
        }
    }
}
