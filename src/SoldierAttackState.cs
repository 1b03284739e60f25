/*
 * Melee attack state for soldiers. Each frame it drops to Idle once the owner's target leaves
 * range, otherwise it chases the nearest enemy soldier until within attackRange and then runs the
 * same two-phase timer as the main character's attack. OnEnd clears the target so the next entry
 * picks a fresh one.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldierAttackState : BaseSoldierState
{
    public float atkTimer;
    private bool inAtkDelay = false;
    public SoldierAttackState(BaseSoldierCtrl soldier, string name = "none_state", List<string> from = null) : base(soldier, name, from)
    {

    }
    public override void OnStart()
    {
        base.OnStart();
        // Walk is shown on entry, and the attack animation replaces it only when the timer fires.
        owner.PlayAnim("walk");
        inAtkDelay = false;
        atkTimer = 0f;
    }
    public override void OnUpdate()
    {
        base.OnUpdate();
        if (owner.owner == null)
        {
            return;
        }
        if (owner.owner.IsTargetLeaveRange())
        {
            //停止攻击
            owner.stateMachine.ChangeState("Idle");
            return;
        }
        //未走到攻击范围则一边跟随，走到则停止追击
        if (owner.target == null || !owner.IsInAtkRange(owner.target.transform.position))
        {
            owner.LookAtTarget();
            owner.FollowTarget();
        }
        else
        {
            owner.LookAtTarget();
            MakeDamage();
        }
    }
    public override void OnEnd()
    {
        base.OnEnd();
        owner.target = null;
    }
    //小兵都是近战伤害
    public virtual void MakeDamage()
    {
        // The timer advances only on frames spent in range; frames spent chasing leave it where it
        // was.
        atkTimer += Time.deltaTime;
        if (!inAtkDelay && atkTimer >= owner.atkCD)
        {
            owner.PlayAnim("attack");
            inAtkDelay = true;
        }
        else if (inAtkDelay && atkTimer >= owner.atkCD + owner.atkDelay)
        {
            atkTimer = 0f;
            // Damage is credited to the owning main character, not the soldier. Example with atkCD
            // 1 and atkDelay 0.2: animation at 1.0 s, hit at 1.2 s, then the timer restarts.
            owner.target.TakeDamage(owner.atk,owner.owner);
            GameManager.GetInstance().GetCurGameCtrl().CreatEff(
                ResCfg.RES_Eff_HIT,
                owner.target.transform.position + Vector3.up * 0.05f,
                Quaternion.identity);
            inAtkDelay = false;
        }
    }
}
