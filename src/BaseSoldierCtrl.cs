/*
 * Base follower soldier that does nothing until a main character picks it up; after that its
 * Update ticks an Idle/Move/Attack state machine and applies poison damage. TeamGroup places it
 * with SetGroupMove and SetAtkSpacing. The attack states call LookAtTarget, FollowTarget and
 * IsInAtkRange to chase and hit the soldier nearest to it among those of the owner's targetChar.
 * Die detaches it from the owner and has the game controller destroy it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 小兵基类
/// </summary>
public class BaseSoldierCtrl : BaseCharCtrl
{
    public StateMachine stateMachine;
    /// <summary>
    /// False until PickUp; while false, Update, SetGroupMove and PoisonAreaIn leave the soldier
    /// alone.
    /// </summary>
    public bool isHasOwner;
    public BaseCharCtrl target;
    public BaseMainCharCtrl owner;
    //目标地点
    public Vector3 targetPos = Vector3.zero;
    //前进方向的左侧（负）或右侧（正） 
    public float atkCircleX;
    //前进方向的前面（正）或后面（负） 
    public float atkCircleZ;
    //攻击范围
    public float attackRange = 0.1f;
    //攻击偏移距离
    public float atkSpacingDistance=0.05f;
    //角色导航的Nav
    public NavMeshAgent navAgent;
    public SkinnedMeshRenderer smRender;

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
    /// <summary>
    /// 初始化
    /// </summary>
    public virtual void Init()
    {
        SetData();
        // Expects the model carrying the Animator to be the first child.
        animator = transform.GetChild(0).GetComponent<Animator>();
        materialEmission = GetComponent<MaterialEmission>();
        navAgent = GetComponent<NavMeshAgent>();
        //创建状态机
        stateMachine = new StateMachine();
        SoldierIdleState idle = new SoldierIdleState(this,"Idle",new List<string>() { "Move", "Attack" });
        SoldierMoveState move = new SoldierMoveState(this, "Move", new List<string>() { "Idle", "Attack" });
        SoldierAttackState attack = new SoldierAttackState(this,"Attack", new List<string>() {  "Idle", "Move" });
        stateMachine.RegisterStates(new AState[] { idle, move, attack });
        stateMachine.InitStateMachine("Idle");
    }

    public virtual void SetData()
    {
        m_HP = 150;
        maxHp = 150;
        atk = 50;
        // Power is atk counted three times plus max HP: 50 * 3 + 150 = 300.
        power = atk*3 + maxHp;
    }
    public void SetGroupMove(Vector3 pos)
    {
        if(!isHasOwner)
        {
            return;
        }
        targetPos = pos;
        stateMachine.ChangeState("Move");
    }
    public void SetAtkSpacing(float x , float z)
    {
        atkCircleX = x;
        atkCircleZ = z;
    }
    public void Move()
    {
        gameObject.transform.LookAt(targetPos);
        navAgent.SetDestination(targetPos);
    }
    public bool IsReachTarget()
    {
        // Within 0.1 counts as arrived, which is what sends SoldierMoveState back to Idle.
        if(Vector3.Distance(targetPos,gameObject.transform.position)<=0.1f)
        {
            return true;
        }
        return false;
    }
    public void LookAtTarget()
    {
        // When the current target is missing or dead, a new one is taken from the owner's
        // targetChar and the soldier does not turn this frame; in both branches owner.targetChar
        // must be set.
        if(target==null||target.isDie)
        {
            //已有目标死亡则重新确定目标
            target = owner.targetChar.GetNearSoldier(transform.position);
            return;
        }
        target = owner.targetChar.GetNearSoldier(transform.position);
        gameObject.transform.LookAt(target.transform.position);
    }
    public void FollowTarget()
    {
        if (target!= null)
        {
            //攻击范围为一定偏移，小兵会按当前位置选择最近点位而不是按顺序选取点位，以防止顺序未能正确匹配
            if (Vector3.Distance(transform.position, target.transform.position) > attackRange)
            {
                // Aims at a slot around the target along the owner's axes: sideways by atkCircleX
                // times atkSpacingDistance, forward by atkCircleZ alone. Example: atkCircleX -0.05
                // and atkCircleZ 0.1 put it 0.0025 to the owner's left and 0.1 ahead of the
                // target.
                targetPos = target.transform.position + owner.transform.right * atkCircleX * atkSpacingDistance+ owner.transform.forward * atkCircleZ;
                navAgent.SetDestination(targetPos);
                gameObject.transform.LookAt(targetPos);
            }
        }
    }
    public void PickUp(BaseMainCharCtrl picker)
    {
        //成为被拾取的随从
        if (isHasOwner)
        {
            // The first picker keeps the soldier, and later calls are ignored.
            return;
        }
        isHasOwner = true;
        owner = picker;
        teamType = picker.teamType;
        hpCtrl = GetComponent<SmoothHPController>();
        // Team 0 gets the P2 HP bar and any other team the A2 bar.
        hpCtrl.InitHp(teamType==0? ResCfg.RES_UI_HP_P2: ResCfg.RES_UI_HP_A2);
    }
    public void ChangeToAttack()
    {
        stateMachine.ChangeState("Attack");
    }
    public bool IsInAtkRange(Vector3 pos)
    {
        return Vector3.Distance(pos, transform.position) <= attackRange?true:false;
    }
    public override void Die()
    {
        base.Die();
        //从主角的随从列表移除
        owner.RemoveSoldier(this);
        GameManager.GetInstance().GetCurGameCtrl().DestroySoldier(this);
    }
    public override void PoisonAreaIn()
    {
        base.PoisonAreaIn();
        // Unowned soldiers never take poison damage because the flag stays false for them.
        if (!isHasOwner)
        {
            return;
        }
        isInPoison = true;
    }
    public override void PoisonAreaOut()
    {
        base.PoisonAreaOut();
        isInPoison = false;
    }
    public void SetMat(Material material)
    {
        smRender.material = material;
    }
}
