/*
 * Runs an AI main character's own attack. Each frame it leaves for Idle once the target is gone;
 * otherwise it faces the target and runs a two-phase timer that first plays the attack animation
 * and later applies damage and a hit effect. inAtkDelay records which phase the timer is in, and
 * OnStart resets both so every entry starts a fresh cycle.
 */
using System.Collections.Generic;
using UnityEngine;

public class AIMainAttackState : BaseMainRoleState
{
    public float atkTimer;
    private bool inAtkDelay = false;
    public AIMainAttackState(BaseMainCharCtrl main, string name = "none_state", List<string> from = null) : base(main, name, from)
    {
    }

    public override void OnStart()
    {
        base.OnStart();
        owner.PlayAnim("stand");
        inAtkDelay = false;
        atkTimer = 0;
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
        // Both checks run first so MakeDamage never reads a missing target.
        if (owner.IsNoTarget()||owner.target==null)
        {
            owner.stateMachine.ChangeState("Idle");
            return;
        }
        MakeDamage();
    }
    //设置使用主角自身的攻速攻击力
    public virtual void MakeDamage()
    {
        owner.LookAtTarget();
        atkTimer += Time.deltaTime;
        // Example with atkCD 1 and atkDelay 0.3: at 1.0 s the attack animation starts, and at 1.3
        // s damage lands with owner as the attacker and the timer returns to 0.
        if (!inAtkDelay && atkTimer >= owner.atkCD)
        {
            inAtkDelay = true;
            owner.PlayAnim("attack");
        }
        else if (inAtkDelay && atkTimer >= owner.atkCD + owner.atkDelay)
        {
            atkTimer = 0f;
            owner.target.TakeDamage(owner.atk,owner);
            GameManager.GetInstance().GetCurGameCtrl().CreatEff(
                ResCfg.RES_Eff_HIT,
                owner.target.transform.position + Vector3.up * 0.05f,
                Quaternion.identity);
            inAtkDelay = false;
        }
    }
}
