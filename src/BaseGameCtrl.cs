/*
 * Runs one match. Init finds scene components and starts an async load, whose callback spawns the
 * player, nine AI rivals and neutral soldiers, then starts two timers: one adds soldiers and one
 * shrinks the zone. The controller keeps lists of spawned soldiers, bullets and effects, and those
 * objects are created and removed through it so the lists match the scene. The zone shrinks in two
 * stages: ScalePoison lowers the target fraction, and RealScalePoison, called from Update, eases
 * the visible area and light toward it. Update ends the match once at most one main character
 * remains in mainChars.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseGameCtrl : MonoBehaviour
{
    /// <summary>
    /// Starts true so the end check in Update stays off until InitScene clears it after the player
    /// spawns.
    /// </summary>
    public bool isGameEnd = true;
    public GameViewCtrl gameViewCtrl;
    public PlayerInputCtrl inputCtrl;

    public PlayerRoleCtrl playerCtrl;
    /// <summary>
    /// AI列表
    /// </summary>
    public List<AIRoleCtrl> aiCtrlList = new List<AIRoleCtrl>();

    /// <summary>
    /// 主角色 包括玩家和AI
    /// </summary>
    public List<BaseMainCharCtrl> mainChars = new List<BaseMainCharCtrl>();
    /// <summary>
    /// 兵列表
    /// </summary>
    public List<BaseSoldierCtrl> soldierCtrls = new List<BaseSoldierCtrl>();
    /// <summary>
    /// 未拿的兵列表
    /// </summary>
    public List<BaseSoldierCtrl> unusedSoldierCtrls = new List<BaseSoldierCtrl>();
    /// <summary>
    /// 特效
    /// </summary>
    public List<EffectCtrl> effects = new List<EffectCtrl>();
    /// <summary>
    /// 子弹
    /// </summary>
    public List<BaseBulletCtrl> bullets = new List<BaseBulletCtrl>();

    public MaterialCtrl materialCtrl;
    public GameObject lockGO;
    /// <summary>
    /// 当前关卡资源列表
    /// </summary>
    public List<string> curLevelRes = new List<string>();
    /// <summary>
    /// 创建一批兵的范围
    /// </summary>
    public float creatSoldierRange = 10f;
    /// <summary>
    /// 最低创建数
    /// </summary>
    public int minCreatCount = 1;
    /// <summary>
    /// 最大创建数
    /// </summary>
    public int maxCreatCount = 3;

    /// <summary>
    /// 创建新兵的计时器
    /// </summary>
    public Timer creatSoldierTimer;


    /// <summary>
    /// 毒范围
    /// </summary>
    public GameObject poisonArea;

    public Light poisonLight;
    /// <summary>
    /// 毒区域的半径 将来会缩减
    /// </summary>
    public float range = 3.5f;
    public float lightRange = 56;
    /// <summary>
    /// 毒范围缩减的计时器
    /// </summary>
    public Timer poisonTimer;
    /// <summary>
    /// 毒范围百分比
    /// </summary>
    public float poisonPercentage = 1.0f;

    /// <summary>
    /// Fraction currently shown on screen; it trails poisonPercentage, which is the target set by
    /// each shrink.
    /// </summary>
    public float curPoisonPercentage = 1.0f;
    /// <summary>
    /// 毒范围每次的缩减百分比
    /// </summary>
    public float poisonScalePercentage = 0.2f;

    /// <summary>
    /// 游戏结束后的排行榜
    /// </summary>
    public List<string> rankList = new List<string>();
    private CameraFollow cameraFollow;

    private Transform uiItemRoot;
    /// <summary>
    /// Looked up by path on first read and then cached; the setter replaces the cached root.
    /// </summary>
    public Transform UiItemRoot
    {
        get
        {
            if (uiItemRoot==null)
            {
                uiItemRoot = GameObject.Find("GameCanvas/GamePanel").transform;
            }
            return uiItemRoot;
        }
        set { uiItemRoot = value; }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (isGameEnd==false && mainChars.Count <= 1)
        {
            GameEnd();
        }
        // Runs every frame but does nothing until a shrink lowers poisonPercentage below the shown
        // fraction.
        RealScalePoison();
    }
    /// <summary>
    /// 初始化资源  异步创建
    /// </summary>
    public void InitRes()
    {
       
        curLevelRes.Add(ResCfg.RES_MAIN_ROLE);
        curLevelRes.Add(ResCfg.RES_MAIN_AI);
        curLevelRes.Add(ResCfg.RES_SOLDIER);
        curLevelRes.Add(ResCfg.RES_ARCHER);
        curLevelRes.Add(ResCfg.RES_BULLET_ARCHER);
        curLevelRes.Add(ResCfg.RES_Eff_HIT);
        curLevelRes.Add(ResCfg.RES_LOCK);
        curLevelRes.Add(ResCfg.RES_Eff_GET_SOLDIER);
        curLevelRes.Add(ResCfg.RES_UI_HP_P1);
        curLevelRes.Add(ResCfg.RES_UI_HP_P2);
        curLevelRes.Add(ResCfg.RES_UI_HP_A1);
        curLevelRes.Add(ResCfg.RES_UI_HP_A2);
        curLevelRes.Add(ResCfg.RES_UI_DAMAGE_TXT);
        curLevelRes.Add(ResCfg.RES_UI_POWER_TXT);
        // LoadGameResCallBack instantiates from these keys through GetRes, so any id used when
        // spawning must be in this list.
        ResouresManager.GetInstance().LoadResAsync(curLevelRes, LoadGameResCallBack);
    }

    public void LoadGameResCallBack(ResLoadResult result)
    {
        // The player spawns at the world origin and is the first entry in mainChars.
        GameObject player = Instantiate(ResouresManager.GetInstance().GetRes(ResCfg.RES_MAIN_ROLE), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
        playerCtrl = player.GetComponent<PlayerRoleCtrl>();
        playerCtrl.Init();
        playerCtrl.powerTextCtrl.SetNick(DataManager.GetInstance().user.nickName);
        mainChars.Add(playerCtrl);
        // InitScene must run after the player exists, because the camera follows playerCtrl, and
        // before the spawns, which read the zone's range. It also clears isGameEnd, which starts
        // the end check.
        InitScene();
        // GetRandNicks must return at least nine names, one for each AI indexed below.
        List<string> nicks = JsonManager.GetInstance().GetRandNicks();
        /* 创建9个AI*/
        for (int i = 0; i < 9; i++)
        {
            // Indices 1 to 9 become colour indices, which leaves 0, the default colorIndex, to the
            // player.
            CreatAI(i+1,nicks[i]);
        }
        /*创建一批兵*/
        {
            // Integer Random.Range excludes its upper bound, so this makes 8 to 12 calls, each
            // spawning 1 or 2 soldiers with the default min and max.
            int count = UnityEngine.Random.Range(8, 13);
            for (int i = 0; i < count; i++)
            {
                CreatRandomSoldier();
            }
        }
        /*定时创建兵  10秒创建一批新兵*/
        creatSoldierTimer = TimerManager.GetInstance().CreateTimer(10, CreatMutilRandomSoldier, true);
        creatSoldierTimer.StartTimer();
        //定时缩减毒气范围
        poisonTimer = TimerManager.GetInstance().CreateTimer(30, ScalePoison, true);
        poisonTimer.StartTimer();
        // The lock marker must exist before the player's Update calls CheckTarget, which moves and
        // shows it.
        CreatLock();

        // Input is bound last, so move events arrive only once the player and scene are ready.
        BindEvent();
    }
    /// <summary>
    /// 初始化
    /// </summary>
    public void Init()
    {
        // Scene components are fetched before InitRes because the load callback gives AIs
        // materials from materialCtrl and binds events on inputCtrl.
        inputCtrl = GameObject.Find("GameCanvas").GetComponent<PlayerInputCtrl>();
        materialCtrl = GameObject.Find("MaterialCtrl").GetComponent<MaterialCtrl>();
        gameViewCtrl = GameObject.Find("GameCanvas").GetComponent<GameViewCtrl>();
        InitRes();
    }
    /// <summary>
    /// 初始化场景
    /// </summary>
    public void InitScene()
    {

        poisonArea = GameObject.Find("PoisonArea");
        // The area's x scale is taken as the full zone width; GetPoisonRange halves it.
        range = poisonArea.transform.localScale.x;
        poisonLight = GameObject.Find("PoisonLight").GetComponent<Light>();
        lightRange = poisonLight.spotAngle;

        cameraFollow = Camera.main.GetComponent<CameraFollow>();
        cameraFollow.target = playerCtrl.transform;

        isGameEnd = false;

    }
    /// <summary>
    /// 绑定事件
    /// </summary>
    public void BindEvent()
    {
        inputCtrl.moveEvent += MovePlayer;
        inputCtrl.moveEndEvent += StopPlayer;
    }
    public void MovePlayer(Vector2 dir)
    {
        // A normalized non-zero vector has length 1, so this test rejects only zero or near-zero
        // input, or input that arrives after the player has died.
        if (dir.normalized.magnitude < 0.1f || playerCtrl.isDie)
        {
            return;
        }
        // The Vector2 converts implicitly to a Vector3 with z = 0.
        playerCtrl.Move(dir);
    }

    public void StopPlayer()
    {
       if (playerCtrl.isDie)
         return;
        playerCtrl.Stop();
    }

    /// <summary>
    /// 创建AI
    /// </summary>
    public void CreatAI(int index,string nick)
    {
        /*先随机一个初始点 考虑毒圈范围*/
        float x = Random.Range(-GetPoisonRange(), GetPoisonRange());
        float z = Random.Range(-GetPoisonRange(), GetPoisonRange());
        GameObject ai = Instantiate(ResouresManager.GetInstance().GetRes(ResCfg.RES_MAIN_AI), new Vector3(x,0,z), Quaternion.identity) as GameObject;
        AIRoleCtrl ctrl = ai.GetComponent<AIRoleCtrl>();
        // colorIndex is set before Init because Init reads powerBgSprites[colorIndex]. The
        // materials use the same index, so each of those lists needs at least ten entries.
        ctrl.colorIndex = index;
        ctrl.Init();

        ctrl.nick = nick;
        ctrl.powerTextCtrl.SetNick(nick);
        ctrl.SetMat(materialCtrl.knightMats[index],materialCtrl.horseMats[index]);
        aiCtrlList.Add(ctrl);
        mainChars.Add(ctrl);
    }

    /// <summary>
    /// 删除AI
    /// </summary>
    public void DestroyAI(AIRoleCtrl aiCtrl)
    {
          // Names are appended as AIs are removed, so the earliest eliminated comes first.
          rankList.Add(aiCtrl.nick);

        if (aiCtrlList.Contains(aiCtrl))
        {
            aiCtrlList.Remove(aiCtrl);
        }
        if (mainChars.Contains(aiCtrl))
        {
            mainChars.Remove(aiCtrl);
        }
        Destroy(aiCtrl.gameObject);
    }
    /// <summary>
    /// 毒圈的半径
    /// </summary>
    /// <returns></returns>
    public float GetPoisonRange()
    {
        // Uses the target fraction rather than the shown one, so spawns already fit the next zone
        // size, e.g. 3.5 × 0.8 / 2 = 1.4.
        return (range * poisonPercentage) / 2;
    }

    /// <summary>
    /// 随机创建小兵
    /// </summary>
    public void CreatMutilRandomSoldier()
    {
        // No new batches are spawned once the zone has reached its floor fraction.
        if (poisonPercentage <= this.poisonScalePercentage) return;
       // Random.Range(6, 9) yields 6, 7 or 8 calls, each adding 1 or 2 soldiers by default.
       int count = UnityEngine.Random.Range(6, 9);
       for (int i = 0; i < count; i++)
       {
           CreatRandomSoldier();
       }

    }
    public void CreatRandomSoldier()
    {
        // The upper bound is exclusive: with 1 and 3 this spawns 1 or 2 soldiers, and equal bounds
        // give the min.
        int count = UnityEngine.Random.Range(minCreatCount,maxCreatCount);
        for (int i = 0; i < count; i++)
        {
            /*50%是剑的兵*/
           string resId = UnityEngine.Random.Range(0,2)==0?ResCfg.RES_SOLDIER:ResCfg.RES_ARCHER;
           GameObject soldier = Instantiate(ResouresManager.GetInstance().GetRes(resId)) as GameObject;
            //毒圈范围内随机坐标
           soldier.transform.position = new Vector3(UnityEngine.Random.Range(-GetPoisonRange(), GetPoisonRange()),0, UnityEngine.Random.Range(-GetPoisonRange(), GetPoisonRange()));
            /*创建小兵*/
            BaseSoldierCtrl soldierCtrl = soldier.GetComponent<BaseSoldierCtrl>();
            soldierCtrl.SetMat(materialCtrl.bladeDefaultMat);
            soldierCtrls.Add(soldierCtrl);
            // A new soldier goes into both lists; pick-up removes it only from the unused list.
            unusedSoldierCtrls.Add(soldierCtrl);
        }
    }

    /// <summary>
    /// 找到附近的兵
    /// </summary>
    public BaseSoldierCtrl GetNearSoldier(Vector3 pos)
    {
        // Linear scan over unowned soldiers. A soldier replaces the current pick only when
        // strictly closer, so ties keep the earlier one, and an empty list returns null.
        BaseSoldierCtrl soldierCtrl = null;
        for (int i = 0; i < unusedSoldierCtrls.Count; i++)
        {
            if (soldierCtrl == null)
            {
                soldierCtrl = unusedSoldierCtrls[i];
            }
            else
            {
                    if (Vector3.Distance(pos, soldierCtrl.transform.position) > Vector3.Distance(pos, unusedSoldierCtrls[i].transform.position))
                    {
                        soldierCtrl = unusedSoldierCtrls[i];
                    }    
            }
        }
        return soldierCtrl;
    }

    /// <summary>
    /// 移除未使用兵中的兵
    /// </summary>
    /// <param name="soldierCtrl"></param>
    public void RemoveUnusedSoldier(BaseSoldierCtrl soldierCtrl)
    {
        if (unusedSoldierCtrls.Contains(soldierCtrl))
        {
            unusedSoldierCtrls.Remove(soldierCtrl);
        }
    }
    /// <summary>
    /// 销毁兵
    /// </summary>
    /// <param name="soldierCtrl"></param>
    public void DestroySoldier(BaseSoldierCtrl soldierCtrl)
    {
        // Clears the soldier from both lists before destroying it, so later scans of either list
        // do not return it.
        RemoveUnusedSoldier(soldierCtrl);
        soldierCtrls.Remove(soldierCtrl);
        Destroy(soldierCtrl.gameObject);
    }
    
    /// <summary>
    /// 创建子弹
    /// </summary>
    /// <param name="id"></param>
    /// <param name="pos"></param>
    /// <param name="rot"></param>
    public BaseBulletCtrl CreatBullet(string id,Vector3 pos,Quaternion rot)
    {
        // The caller must still call Init on the returned bullet; until then its owner is null and
        // its first Move removes it.
        GameObject bullet = Instantiate(ResouresManager.GetInstance().GetRes(id),pos,rot) as GameObject;
        BaseBulletCtrl bulletCtrl = bullet.GetComponent<BaseBulletCtrl>();
        bullets.Add(bulletCtrl);
        return bulletCtrl;
    }

    public void RemoveBullet(BaseBulletCtrl bulletCtrl)
    {
        bullets.Remove(bulletCtrl);
        Destroy(bulletCtrl.gameObject);
    }
    /// <summary>
    /// 创建特效
    /// </summary>
    public void CreatEff(string id, Vector3 pos, Quaternion rot,Transform parent = null)
    {
        GameObject eff = Instantiate(ResouresManager.GetInstance().GetRes(id), pos, rot, parent)as GameObject;
        // The effect's own countdown later calls RemoveEff, which drops it from this list and
        // destroys it.
        effects.Add(eff.GetComponent<EffectCtrl>());
    }
    public void RemoveEff(EffectCtrl effect)
    {
        effects.Remove(effect);
        Destroy(effect.gameObject);
    }
    /// <summary>
    /// 创建锁
    /// </summary>
    public void CreatLock()
    {
        lockGO = Instantiate(ResouresManager.GetInstance().GetRes(ResCfg.RES_LOCK)) as GameObject;
        // Created hidden; ShowLock toggles it and the player's CheckTarget moves it.
        lockGO.SetActive(false);
    }

    public void ShowLock(bool isShow)
    {
        lockGO.SetActive(isShow);
    }
    /// <summary>
    /// 创建伤害数值
    /// </summary>
    /// <param name="damage"></param>
    /// <param name="target"></param>
    /// <param name="isCrit"></param>
    public void CreateDamageText(string damage,Transform target,bool isCrit = false)
    {
        GameObject txt = Instantiate(ResouresManager.GetInstance().GetRes(ResCfg.RES_UI_DAMAGE_TXT), UiItemRoot) as GameObject;
        DamageTextCtrl ctrl = txt.GetComponent<DamageTextCtrl>();
        ctrl.Init(damage, target, isCrit);
    }
    /// <summary>
    /// 缩小毒区范围
    /// </summary>
    public void ScalePoison()
    {
        // Each tick lowers the target by poisonScalePercentage and clamps it at that same value,
        // e.g. 1.0, 0.8, 0.6, 0.4 and then about 0.2.
        poisonPercentage -= poisonScalePercentage;
        if (poisonPercentage <= this.poisonScalePercentage)
        {
            poisonPercentage = poisonScalePercentage;
        }      
    }
    public void RealScalePoison()
    {
        if (curPoisonPercentage > poisonPercentage)
        {
            // Shrinks the shown fraction by 0.01 per second, so one 0.2 step takes about 20 s,
            // within the 30 s timer period.
            curPoisonPercentage -= 0.01f*Time.deltaTime;
            // Light angle and area scale both follow the shown fraction; the light also takes a
            // 1.1 factor.
            poisonLight.spotAngle = lightRange * curPoisonPercentage*1.1f;
            poisonArea.transform.localScale = new Vector3(range * curPoisonPercentage,1,range * curPoisonPercentage);
        }
    }

    /// <summary>
    /// 游戏结束
    /// </summary>
    public void GameEnd()
    {
        // The guard keeps the end panel from opening twice.
        if (isGameEnd) return;
        gameViewCtrl.ShowEndPanel();
        isGameEnd = true;
    }

    private void OnDestroy()
    {
        // Removes the two timers started in LoadGameResCallBack.
        TimerManager.GetInstance().RemoveTimer(creatSoldierTimer);
        TimerManager.GetInstance().RemoveTimer(poisonTimer);
    
    }
}
