/*
 * Adds rival-battle behaviour to a character: stats from SetData, a TeamGroup of recruited
 * soldiers, rival tracking within targetRange, and a total power shown on a label. GetSoldier
 * recruits nearby unowned soldiers from the game controller's pool, and RefreshTotalPower re-sums
 * power whenever the group changes. Subclasses build the state machine and override CheckTarget,
 * and the attack state reads target, atk and the cooldown fields.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseMainCharCtrl : BaseCharCtrl
{
    [Header("检测敌人范围")]
    public float targetRange = 3;

    public TeamGroup teamGroup;
    /// <summary>
    /// targetChar is the rival being fought; target is what actually takes hits, either one of that
    /// rival's soldiers or the rival itself.
    /// </summary>
    public BaseMainCharCtrl targetChar;
    public BaseCharCtrl target;
    public Vector3 targetPos;

    /// <summary>
    /// 最有威胁的对手
    /// </summary>
    public BaseMainCharCtrl mostPowerfulEnemy;

    public int totalPower;

    public SkinnedMeshRenderer horseRender;

    public SkinnedMeshRenderer skinRender;

    public PowerTextCtrl powerTextCtrl;

    public UnityEngine.AI.NavMeshAgent navAgent;

    public StateMachine stateMachine;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public virtual void Init()
    {
        //设置一部分共有数据   增量
        SetData();
        // SetData runs first so the power label below shows the new totalPower; colorIndex must
        // already be set for the sprite lookup.
        teamGroup = GetComponent<TeamGroup>();
        animator = transform.GetChild(0).GetComponent<Animator>();
        materialEmission = GetComponent<MaterialEmission>();

        powerTextCtrl.InitPower(GameManager.GetInstance().GetCurGameCtrl().materialCtrl.powerBgSprites[colorIndex]);
        // Power is shown in thousands with two decimals, e.g. 1550 becomes "1.55k".
        powerTextCtrl.RefreshPower((totalPower/1000f).ToString("f2")+"k");
    }

    /// <summary>
    /// 设置主角色数据
    /// </summary>
    public virtual void SetData()
    {
        //设置一部分共有数据   增量
        m_HP = 1250;
        maxHp = 1250;
        atk = 100;
        // With these values power = 100 × 3 + 1250 = 1550, which is also the starting total with
        // no soldiers.
        power = atk * 3 + maxHp;
        totalPower = power;
    }

    /// <summary>
    /// 找到附近的兵
    /// </summary>
    public BaseCharCtrl GetNearSoldier(Vector3 pos)
    {
        if (teamGroup.soldiers.Count == 0)
        {
            return this;
        }
        // Dead or destroyed soldiers are skipped; with none alive, the character is the target.
        BaseCharCtrl soldierCtrl = this;
        for (int i = 0; i < teamGroup.soldiers.Count; i++)
        {
            if (teamGroup.soldiers[i] == null) continue;
            if (teamGroup.soldiers[i].isDie) continue;
            // The first live soldier replaces the self placeholder; later soldiers replace it only
            // if strictly closer to pos.
            if (soldierCtrl == this || Vector3.Distance(pos, teamGroup.soldiers[i].transform.position) < Vector3.Distance(pos, soldierCtrl.transform.position))
            {
                soldierCtrl = teamGroup.soldiers[i];
            }
        }
        return soldierCtrl;
    }

    public virtual void CheckTarget()
    {

    }

    /// <summary>
    /// 角色放弃追逐对方
    /// </summary>
    public bool IsTargetLeaveRange()
    {
        if (targetChar == null || targetChar.isDie)
        {
            return true;
        }
        return Vector3.Distance(transform.position, targetChar.transform.position) > targetRange;
    }

    /// <summary>
    /// 范围内获取兵
    /// </summary>
    public void GetSoldier()
    {
        List<BaseSoldierCtrl> unusedSoldierCtrls = GameManager.GetInstance().GetCurGameCtrl().unusedSoldierCtrls;
        // Picks are collected here and removed from the pool after the loop, because removing
        // inside it would shift indexes and skip soldiers.
        List<BaseSoldierCtrl> removeList = new List<BaseSoldierCtrl>();
        for (int i = 0; i < unusedSoldierCtrls.Count; i++)
        {
            //兵 要属于中立的   并且 距离足够近  并且小兵要是空闲的
            if (Vector3.Distance(transform.position, unusedSoldierCtrls[i].transform.position) <= targetRange&& unusedSoldierCtrls[i].isHasOwner==false)
            {
              
                // For each pick, ownership, colour, group membership and power are updated, and a
                // pick-up effect plays at the soldier.
                unusedSoldierCtrls[i].PickUp(this);
                unusedSoldierCtrls[i].SetMat(GameManager.GetInstance().GetCurGameCtrl().materialCtrl.bladeMats[colorIndex]);
                teamGroup.AddSoldier(unusedSoldierCtrls[i]);
                RefreshTotalPower();
                removeList.Add(unusedSoldierCtrls[i]);
                GameManager.GetInstance().GetCurGameCtrl().CreatEff(ResCfg.RES_Eff_GET_SOLDIER, unusedSoldierCtrls[i].transform.position, Quaternion.identity);
            }
        }
        for (int i = 0; i < removeList.Count; i++)
        {
            GameManager.GetInstance().GetCurGameCtrl().RemoveUnusedSoldier(removeList[i]);
        }
    }

    /// <summary>
    /// 移除主角色的小兵
    /// </summary>
    /// <param name="soldierCtrl"></param>
    public void RemoveSoldier(BaseSoldierCtrl soldierCtrl)
    {
        teamGroup.RemoveSoldier(soldierCtrl);
        RefreshTotalPower();
    }
    /// <summary>
    /// 刷新总战力
    /// </summary>
    public void RefreshTotalPower()
    {
        totalPower = 0;
        for (int i = 0; i < teamGroup.soldiers.Count; i++)
        {
            totalPower += teamGroup.soldiers[i].power;
        }
        // The total is own power plus each soldier's power, e.g. 1550 plus three soldiers of 50
        // gives 1700.
        totalPower += power;
        if (powerTextCtrl != null)
        {
            powerTextCtrl.RefreshPower((totalPower / 1000f).ToString("f2") + "k");
        }
    }

    public void SetMostPowerfulEnemy(BaseMainCharCtrl newEnemy)
    {
        //有最强敌人  只有战力比他高的才替换
        if (mostPowerfulEnemy != null)
        {
            // The current enemy is replaced only by a strictly stronger rival, so a tie keeps the
            // earlier one.
            if (mostPowerfulEnemy.totalPower < newEnemy.totalPower)
            {
                mostPowerfulEnemy = newEnemy;
            }
        }
        else
        {
            mostPowerfulEnemy = newEnemy;
        }
    }
    /// <summary>
    /// 主角色没有敌人的情况
    /// </summary>
    /// <returns></returns>
    public bool IsNoTarget()
    {
        // A missing, dead or out-of-range rival all count as no target; target itself is not
        // checked here.
        return targetChar == null || targetChar.isDie || Vector3.Distance(this.transform.position, targetChar.transform.position) > targetRange;
    }
    /// <summary>
    /// 主角色看向自己的目标
    /// </summary>
    public  void LookAtTarget()
    {
        // Faces the hit target, which may be a soldier rather than targetChar.
        if (IsNoTarget() == false && target!=null)
        {
            transform.LookAt(target.transform.position);
        }
    }

    /// <summary>
    /// 获取兵数量
    /// </summary>
    public int GetSoldierCount()
    {
        return  teamGroup.soldiers.Count;
    }

    public override void PoisonAreaIn()
    {
        base.PoisonAreaIn();
        // The flag is set after the base resets the poison counter; the subclass Update applies
        // damage while it is true.
        isInPoison = true;
    }

    public override void PoisonAreaOut()
    {
        base.PoisonAreaOut();
        isInPoison = false;
    }

    /// <summary>
    /// 设置材质
    /// </summary>
    /// <param name="material"></param>
    public void SetMat(Material material, Material horse)
    {
        skinRender.material = material;
        horseRender.material = horse;
    }

    //删除角色
    public virtual void RemoveChar()
    {
        if (powerTextCtrl!=null)
        {
            powerTextCtrl.RemovePower();
        }
    }
}
