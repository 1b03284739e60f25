/*
 * Ranged attack state used by archers. It follows the same leave, chase and strike flow as the
 * melee state, but the strike spawns a bullet rather than dealing damage directly. OnEnd clears
 * the target so the next entry selects again.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoldierRangeAttackState : BaseSoldierState
{
    public float atkTimer;
    private bool inAtkDelay = false;
    public SoldierRangeAttackState(BaseSoldierCtrl soldier, string name = "none_state", List<string> from = null) : base(soldier, name, from)
    {

    }
    public override void OnStart()
    {
        base.OnStart();
        owner.PlayAnim("walk");
        inAtkDelay = false;
        atkTimer = 0f;
    }
    public override void OnEnd()
    {
        base.OnEnd();
        owner.target = null;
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
            // Shoot advances its timer only on frames spent in range; frames spent chasing leave
            // it paused.
            Shoot();
        }
    }
    public void Shoot()
    {
        atkTimer += Time.deltaTime;
        if (!inAtkDelay && atkTimer >= owner.atkCD)
        {
            owner.PlayAnim("attack");
            inAtkDelay = true;
        }
        else if (inAtkDelay && atkTimer >= owner.atkCD + owner.atkDelay)
        {
            Debug.Log("Shoot");
            atkTimer = 0f;
            // Spawns the bullet 0.05 above the soldier, facing the soldier's direction, and hands
            // it the shooter, the owning main character, the target and atk. Example for an archer
            // with atkCD 1.5: attack animation at 1.5 s, bullet at 1.5 s plus atkDelay.
            BaseBulletCtrl bullet = GameManager.GetInstance().GetCurGameCtrl().CreatBullet(
                owner.bulletId,
                owner.transform.position + Vector3.up * 0.05f,
                owner.transform.rotation);
            bullet.Init(owner,owner.owner,owner.target,owner.atk);
            inAtkDelay = false;
        }
    }
}
