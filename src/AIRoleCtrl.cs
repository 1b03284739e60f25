/*
 * Computer-controlled main character whose Update pulls in soldiers, ticks a four-state machine
 * (Idle, Move, Attack, Die) and applies poison damage. Behaviour-tree tasks call its queries, such
 * as CheckTarget, CheckSoldierTarget, IsInSafeDistance and GetPowerContrast, which pick
 * targetChar, target and pickUpTarget or compare it with mostPowerfulEnemy. Its commands, such as
 * MoveToTarget, Wander and RunAwayFromEnemy, set a NavMeshAgent destination, lay out the squad
 * through teamGroup and switch to Move. Init must run before Update because it creates the agent,
 * the state machine and the HP bar.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// AI类主角对象
/// </summary>
public class AIRoleCtrl : BaseMainCharCtrl
{
    /// <summary>
    /// Nearest unowned soldier chosen by CheckSoldierTarget; it is null when no soldier qualifies.
    /// </summary>
    public BaseSoldierCtrl pickUpTarget;
    public string nick;

    // Start is called before the first frame update
    void Start()
    {
        
    }
    // Update is called once per frame
    void Update()
    {
        GetSoldier();
        stateMachine.UpdateStateMachine();
        if (isInPoison)
        {
            TakePoisonDamage();
        }
    }
    public override void Init()
    {
        base.Init();
        navAgent = GetComponent<NavMeshAgent>();
        //创建状态机
        stateMachine = new StateMachine();
        // The Die state's list names the other three states, while Idle, Move and Attack each list
        // the remaining two of those three.
        AIMainIdleState idle = new AIMainIdleState(this, "Idle", new List<string>() { "Move" , "Attack"});
        AIMainMoveState move = new AIMainMoveState(this, "Move", new List<string>() { "Idle", "Attack" });
        AIMainAttackState attack = new AIMainAttackState(this, "Attack", new List<string>() { "Idle", "Move" });
        AIMainDieState die = new AIMainDieState(this, "Die", new List<string>() { "Idle", "Move", "Attack" });
        stateMachine.RegisterStates(new AState[] { idle, move, attack ,die});
        stateMachine.InitStateMachine("Idle");

        // Team 1 marks AI characters; soldiers picked up copy this value, and PickUp chooses the
        // A-style HP bar from it.
        teamType = 1;
        hpCtrl = GetComponent<SmoothHPController>();
        hpCtrl.InitHp(ResCfg.RES_UI_HP_A1);
    }
    /// <summary>
    /// 清除目标
    /// </summary>
    public void CleanTarget()
    {
        targetChar = null;
    }
    /// <summary>
    /// 目标检测与防跟随控制帧间隔不同，以保证AI状态下可以选中更优目标
    /// </summary>
    public override void CheckTarget()
    {
        // Returns early while the current target is still within reach, so a new scan happens only
        // after the target is lost or leaves range.
        base.CheckTarget();
        if (!IsTargetLeaveRange())
        {
            return;
        }
        //当目标为空时或者目标不再攻击范围内，会使用每帧间隔检测攻击AI或玩家
        for (int i = 0; i < GameManager.GetInstance().GetCurGameCtrl().mainChars.Count; i++)
        {
            BaseMainCharCtrl other = GameManager.GetInstance().GetCurGameCtrl().mainChars[i];
            // Only living characters other than this one whose totalPower does not exceed this
            // one's are candidates, and the nearest wins. Example with own power 500: A (400, 10
            // m), B (600, 3 m), C (300, 5 m) gives B skipped, A taken, then C replacing A as
            // closer.
            if (other != null && other != this && !other.isDie && other.totalPower <= totalPower)
            {
                if (targetChar == null || targetChar.isDie || Vector3.Distance(transform.position, targetChar.transform.position) > Vector3.Distance(transform.position, other.transform.position))
                {
                    targetChar = other;
                }
            }
        }
        if (targetChar != null)
        {
            // Registers this AI as the chosen character's most powerful enemy, then aims at that
            // character's soldier nearest to this AI.
            targetChar.SetMostPowerfulEnemy(this);
            target = targetChar.GetNearSoldier(transform.position);
        }
    }
    public void CheckSoldierTarget()
    {
        // Calls the base CheckTarget, not this class's override, so no character scan happens
        // here.
        base.CheckTarget();
        if (!IsSoldierTargetLeaveRange())
        {
            return;
        }
        // Cleared before the scan so pickUpTarget ends null when no soldier in unusedSoldierCtrls
        // is alive, unowned and outside the poison square.
        pickUpTarget=null;
        for (int i = 0; i < GameManager.GetInstance().GetCurGameCtrl().unusedSoldierCtrls.Count; i++)
        {
            BaseSoldierCtrl other = GameManager.GetInstance().GetCurGameCtrl().unusedSoldierCtrls[i];
            if (other != null && other != this && !other.isDie && !other.isHasOwner && !IsInPoison(other.transform.position))
            {
                if (pickUpTarget == null || Vector3.Distance(transform.position, pickUpTarget.transform.position) > Vector3.Distance(transform.position, other.transform.position))
                {
                    pickUpTarget = other;
                }
            }
        }
    }
    public bool IsSoldierTargetLeaveRange()
    {
        // A pickup target counts as lost when it is missing, dead, already owned, inside poison,
        // or farther than targetRange.
        if (pickUpTarget == null || pickUpTarget.isDie || pickUpTarget.isHasOwner || IsInPoison(pickUpTarget.transform.position))
        {
            return true;
        }
        else
        {
            if (Vector3.Distance(transform.position, pickUpTarget.transform.position) > targetRange)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
    public void MoveToTarget()
    {
        if (targetChar == null || targetChar.isDie)
        {
            return;
        }
        // Each move command sets the destination, rearranges the squad behind the group, then
        // enters Move, whose OnStart resumes the agent.
        navAgent.SetDestination(targetChar.transform.position);
        teamGroup.MoveGroupForAI(transform.forward);
        stateMachine.ChangeState("Move");
    }
    public void AttackToTarget()
    {
        if (IsNoTarget())
        {
            stateMachine.ChangeState("Idle");
            return;
        }
        stateMachine.ChangeState("Attack");
        // Every soldier in the squad is also switched into its own Attack state.
        for (int i = 0; i < teamGroup.soldiers.Count; i++)
        {
            teamGroup.soldiers[i].ChangeToAttack();
        }
    }
    public bool IsInSafeDistance()
    {
        if (mostPowerfulEnemy != null && !mostPowerfulEnemy.isDie)
        {
            // Example: with a poison range of 20, a living strongest enemy closer than 10 makes
            // this return false; a missing or dead enemy counts as safe.
            if (Vector3.Distance(transform.position, mostPowerfulEnemy.transform.position) < GameManager.GetInstance().GetCurGameCtrl().GetPoisonRange()/2)
            {
                return false;
            }
        }
        return true;
    }
    public bool IsTargetInAttackRange()
    {
        // Reads targetChar without a null check, so callers must already have a target set.
        if (Vector3.Distance(transform.position, targetChar.transform.position) <= targetRange)
        {
            return true;
        }
        return false;
    }
    public void MoveToPickUpTarget()
    {
        if (pickUpTarget == null)
        {
            return;
        }
        navAgent.SetDestination(pickUpTarget.transform.position);
        teamGroup.MoveGroupForAI(transform.forward);
        stateMachine.ChangeState("Move");
    }
    public bool GetPowerContrast()
    {
        // True only when a strongest enemy exists and is strictly weaker; equal power gives false.
        if(mostPowerfulEnemy!=null && mostPowerfulEnemy.totalPower < totalPower)
        {
            return true;
        }
        return false;
    }
    public void RunAwayFromEnemy()
    {
        float poisonRange = GameManager.GetInstance().GetCurGameCtrl().GetPoisonRange();
        // Each sign is the opposite of the enemy's side of the origin, so the destination falls in
        // the opposite quadrant within the poison range. Example: enemy at (3, 0, -4) with range
        // 10 gives x in [-10, 0] and z in [0, 10]. mostPowerfulEnemy must be set.
        int rX = (mostPowerfulEnemy.transform.position.x >= 0 ? -1 : 1);
        int rZ = (mostPowerfulEnemy.transform.position.z >= 0 ? -1 : 1);
        float centerPosX = (rX < 0 ? Random.Range(rX * poisonRange, 0) : Random.Range(0, rX * poisonRange));
        float centerPosZ = (rZ < 0 ? Random.Range(rZ * poisonRange, 0) : Random.Range(0, rZ * poisonRange));
        targetPos = new Vector3(centerPosX, 0, centerPosZ);
        navAgent.SetDestination(targetPos);
        teamGroup.MoveGroupForAI(transform.forward);
        stateMachine.ChangeState("Move");
    }
    public void Wander()
    {
        float posZone = GameManager.GetInstance().GetCurGameCtrl().GetPoisonRange();
        // Picks a random point inside the same square that IsInPoison treats as outside the
        // poison.
        float centerPosX = Random.Range(-posZone, posZone);
        float centerPosZ = Random.Range(-posZone, posZone);
        targetPos = new Vector3(centerPosX, 0,centerPosZ);
        navAgent.SetDestination(targetPos);
        teamGroup.MoveGroupForAI(transform.forward);
        stateMachine.ChangeState("Move");
    }
    public bool IsInPoison(Vector3 pos)
    {
        float posZone = GameManager.GetInstance().GetCurGameCtrl().GetPoisonRange();
        // Poison covers everything outside an axis-aligned square centred on the origin with
        // half-width GetPoisonRange. Example with 10: (11, 0, 0) is in poison and (9, 0, -9) is
        // not.
        return (pos.x < -posZone || pos.x > posZone || pos.z < -posZone || pos.z > posZone);
    }
    /// <summary>
    /// 反击
    /// </summary>
    public void AttackBack()
    {
        if(mostPowerfulEnemy==null||mostPowerfulEnemy.isDie)
        {
            return;
        }
        // Switches targetChar to the strongest enemy; the target soldier is left for the next
        // selection.
        targetChar = mostPowerfulEnemy;
    }
    /// <summary>
    /// 死亡
    /// </summary>
    public override void Die()
    {
        base.Die();
        // Entering Die starts AIMainDieState's one-second timer, which ends in RemoveChar.
        stateMachine.ChangeState("Die");
    }
    public override void RemoveChar()
    {
        base.RemoveChar();
        GameManager.GetInstance().GetCurGameCtrl().DestroyAI(this);
    }
}
