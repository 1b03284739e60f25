/*
 * Ranged soldier that keeps BaseSoldierCtrl's Start and Update flow. Its Init swaps in
 * SoldierRangeAttackState and sets a 0.3 stopping distance, and SetData gives it its own stats and
 * bullet type.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 小兵类：弓箭手
/// </summary>
public class ArcherSoldierCtrl : BaseSoldierCtrl
{
    // Start is called before the first frame update
    void Start()
    {
        Init();
    }
    // Update is called once per frame
    void Update()
    {
        if (!isHasOwner)
        {
            return;
        }
        stateMachine.UpdateStateMachine();
        if (isInPoison)
        {
            TakePoisonDamage();
        }
    }
    public override void Init()
    {
        SetData();
        animator = transform.GetChild(0).GetComponent<Animator>();
        materialEmission=GetComponent<MaterialEmission>();
        navAgent = GetComponent<NavMeshAgent>();
        // Stops 0.3 short of each destination; the base Init leaves the agent's stopping distance
        // unchanged.
        navAgent.stoppingDistance = 0.3f;
        //创建状态机
        stateMachine = new StateMachine();
        SoldierIdleState idle = new SoldierIdleState(this, "Idle", new List<string>() { "Move","Attack" });
        SoldierMoveState move = new SoldierMoveState(this, "Move", new List<string>() { "Idle", "Attack" });
        SoldierRangeAttackState attack = new SoldierRangeAttackState(this, "Attack", new List<string>() { "Idle", "Move" });
        stateMachine.RegisterStates(new AState[] { idle, move, attack });
        stateMachine.InitStateMachine("Idle");
    }
    public override void SetData()
    {
        m_HP = 120;
        maxHp = 120;
        atk = 60;
        // Power works out to 60 * 3 + 120 = 300, the same total as the base soldier's 50 * 3 +
        // 150.
        power = atk * 3 + maxHp;
        bulletId = ResCfg.RES_BULLET_ARCHER;
        // Range 0.5 against the base 0.1 lets SoldierRangeAttackState start shooting from farther
        // away; bulletId is what CreatBullet spawns when it fires.
        attackRange = 0.5f;
        atkCD = 1.5f;
    }
}
