/*
 * Player-controlled main character. Each frame it recruits nearby soldiers, picks the nearest live
 * AI as its rival and shows the lock marker on it. It then steps its state machine and takes
 * poison damage while flagged.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerRoleCtrl : BaseMainCharCtrl
{
    public CharacterController character;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Recruiting runs before CheckTarget, so the totalPower the rival compares in
        // SetMostPowerfulEnemy already counts soldiers picked up this frame.
        GetSoldier();
        CheckTarget();
        stateMachine.UpdateStateMachine();
        if (isInPoison)
        {
            TakePoisonDamage();
        }
    }

    public override void Init()
    {
        base.Init();
        character = GetComponent<CharacterController>();
        teamGroup.player = this;
        stateMachine = new StateMachine();
        MainRoleIdleState idleState = new MainRoleIdleState(this, "Idle", new List<string>() {"Move", "Attack" }) ;
        MainRoleMoveState moveState = new MainRoleMoveState(this, "Move", new List<string>() {"Idle", "Attack" });
        MainRoleAttackState attackState = new MainRoleAttackState(this, "Attack", new List<string>() {"Idle", "Move" });
        MainRoleDieState dieState = new MainRoleDieState(this, "Die", new List<string> {"Idle","Move","Attack" });

        stateMachine.RegisterStates(new AState[] { idleState, moveState, attackState, dieState });
        stateMachine.InitStateMachine("Idle");

        teamType = 0;
        hpCtrl = GetComponent<SmoothHPController>();
        hpCtrl.InitHp(ResCfg.RES_UI_HP_P1);
    }

    public override void CheckTarget()
    {
        base.CheckTarget();
        //有目标的情况下不在检测 角色离开范围的情况下重新检测
        if (IsTargetLeaveRange() == false)
        {
            // The current rival is still valid and in range, so only the lock is moved and the hit
            // target is not re-chosen.
            GameManager.GetInstance().GetCurGameCtrl().lockGO.transform.position = targetChar.transform.position;
            GameManager.GetInstance().GetCurGameCtrl().ShowLock(!IsNoTarget());
            return;
        }
        //AI没有死亡的情况下才计算距离
        for (int i = 0; i < GameManager.GetInstance().GetCurGameCtrl().aiCtrlList.Count; i++)
        {
            BaseMainCharCtrl aiCtr = GameManager.GetInstance().GetCurGameCtrl().aiCtrlList[i];
            if (aiCtr == null || aiCtr.isDie) continue;

            // The rival is replaced when it is missing, dead or farther away than this AI, so the
            // scan ends on the nearest live AI.
            if (targetChar == null || targetChar.isDie || Vector3.Distance(transform.position,targetChar.transform.position) > Vector3.Distance(transform.position,aiCtr.transform.position))
            {
                targetChar = aiCtr;
            }
        }     
        if (targetChar != null)
        {
            //目标 最有威胁的敌人
            targetChar.SetMostPowerfulEnemy(this);
            // The player becomes a candidate for the rival's most powerful enemy. The hit target
            // is the rival's soldier nearest the player, or the rival itself if none is alive.
            target = targetChar.GetNearSoldier(transform.position);
            // The nearest AI may still be beyond targetRange, in which case the lock stays hidden.
            GameManager.GetInstance().GetCurGameCtrl().ShowLock(!IsNoTarget());
            GameManager.GetInstance().GetCurGameCtrl().lockGO.transform.position = targetChar.transform.position;
        }
        else
        {
            GameManager.GetInstance().GetCurGameCtrl().ShowLock(false);
        }
    }

    public void Move(Vector3 dir)
    {
        // The group is moved along the negated direction before the state switches to Move.
        teamGroup.MoveGroup(-dir);
        stateMachine.ChangeState("Move");
    }

    public void Stop() 
    {
        // On release, a rival in range leads to Attack with the soldiers set attacking; otherwise
        // the state is Idle.
        if (IsNoTarget())
        {
            stateMachine.ChangeState("Idle");
        }
        else
        {
            stateMachine.ChangeState("Attack");
            for (int i = 0; i < teamGroup.soldiers.Count; i++)
            {
                teamGroup.soldiers[i].ChangeToAttack();
            }
        }
    }
    public override void Die()
    {
        base.Die();
        // The base hides the HP bar before the Die state starts.
        stateMachine.ChangeState("Die");
    }
}
