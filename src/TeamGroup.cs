/*
 * Formation manager for a main character's soldiers. It keeps the soldier list, recomputes a
 * near-square line size from the count every frame, and turns the group's transform into slots
 * behind it. MoveGroup first moves and turns the group from stick input, while MoveGroupForAI
 * assigns slots from the current transform only. Each slot reaches its soldier through
 * SetGroupMove, and SetAtkSpacing stores a scaled copy that FollowTarget uses when surrounding a
 * target.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 队伍小组
/// </summary>
public class TeamGroup : MonoBehaviour
{
    //组内引用主角
    public PlayerRoleCtrl player;
    //随从小队表
    public List<BaseSoldierCtrl> soldiers = new List<BaseSoldierCtrl>();
    //小队个数
    public int soldierLineSize = 1;
    public float lineSpace = 2f;
    public float moveSpeed = 0.01f;

    // Start is called before the first frame update
    void Start()
    {
        CaculateLineSize();
    }
    // Update is called once per frame
    void Update()
    {
        CaculateLineSize();
    }
    /// <summary>
    /// 添加随从
    /// </summary>
    /// <param name="soldierCtrl"></param>
    public void AddSoldier(BaseSoldierCtrl soldierCtrl)
    {
        // Duplicates are ignored, so each soldier appears once and holds one slot.
        if (!soldiers.Contains(soldierCtrl))
        {
            soldiers.Add(soldierCtrl);
        }
    }
    /// <summary>
    /// 移除随从
    /// </summary>
    /// <param name="soldierCtrl"></param>
    public void RemoveSoldier(BaseSoldierCtrl soldierCtrl)
    {
        if (soldiers.Contains(soldierCtrl))
        {
            soldiers.Remove(soldierCtrl);
        }
    }
    /// <summary>
    /// 向队伍给出移动起点终点上的输入按作为整体移动
    /// </summary>
    /// <param name="moveDir"></param>
    public void MoveGroup(Vector3 moveDir)
    {
        //控制
        Vector3 moveV3 = new Vector3(moveDir.normalized.x, 0, moveDir.normalized.y) * moveSpeed * (Time.deltaTime / 0.02f);
        // Input x and y map to world x and z, and the deltaTime / 0.02 factor keeps speed per
        // second steady at any frame rate. For example, moveSpeed 0.01 gives 0.01 per frame at 50
        // fps and 0.02 at 25 fps.
        transform.Translate(moveV3, Space.World);
        //向量法计算方向角
        Quaternion newRotation = Quaternion.LookRotation(moveV3);
        // Turns 60% of the remaining way toward the move direction each frame.
        gameObject.transform.rotation = Quaternion.Lerp(gameObject.transform.rotation, newRotation, 0.6f);
        //攻击偏移坐标
        for (int i = 0; i < soldiers.Count; i++)
        {
            //成奇数行位于前进面左侧（负）否则位于右侧（正）
            int rate = (i % 2 == 0 ? -1 : 1);
            // Even line sizes shift every column by half a slot so the columns sit evenly about
            // the group's centre.
            float offGroup = soldierLineSize % 2 == 0 ? -0.5f : 0f;
            //0-1 0-1 1-2 1-2 2-3 2-3 顺序排位
            int z = Mathf.CeilToInt(i / soldierLineSize) + 1;
            //0+off 1 0+off 1 0 1!!! 1排向左靠2排向右
            float x = Mathf.CeilToInt((i % soldierLineSize + 1) / 2) * rate + offGroup;
            // Example with 4 soldiers and lineSpace 2: line size is 2, and since i /
            // soldierLineSize is integer division z runs 1, 1, 2, 2 while x runs -0.5, 0.5, -0.5,
            // 0.5. Soldier 0 ends up 2 units behind and 1 unit toward transform.right.
            Vector3 targetPos = gameObject.transform.position - lineSpace * (gameObject.transform.forward * z + gameObject.transform.right * x);
            soldiers[i].SetGroupMove(targetPos);
            //攻击偏移距离
            soldiers[i].SetAtkSpacing(x * 0.1f,z * 0.1f);
        }
    }
    /// <summary>
    /// AI方式控制为自动追击
    /// 向队伍给出前进方向上的输入按作为整体移动
    /// </summary>
    /// <param name="moveDir"></param>
    public void MoveGroupForAI(Vector3 moveDir)
    {
        //攻击偏移坐标
        for (int i = 0; i < soldiers.Count; i++)
        {
            //成奇数行位于前进面左侧（负）否则位于右侧（正）
            int rate = (i % 2 == 0 ? -1 : 1);
            float offGroup = soldierLineSize % 2 == 0 ? -0.5f : 0f;
            //0-1 0-1 1-2 1-2 2-3 2-3 顺序排位
            int z = Mathf.CeilToInt(i / soldierLineSize) + 1;
            //0+off 1 0+off 1 0 1!!! 1排向左靠2排向右
            float x = Mathf.CeilToInt((i % soldierLineSize + 1) / 2) * rate + offGroup;
            // Same slot layout as MoveGroup, but here the group is neither moved nor turned.
            Vector3 targetPos = gameObject.transform.position - lineSpace * (gameObject.transform.forward * z + gameObject.transform.right * x);
            soldiers[i].SetGroupMove(targetPos);
            //攻击偏移距离
            soldiers[i].SetAtkSpacing(x * 0.1f, z * 0.1f);
        }
    }
    /// <summary>
    /// 计算队伍内部小组的大小（近似正方形）
    /// </summary>
    public void CaculateLineSize()
    {
        // Example: 5 soldiers give ceil(sqrt 5) = 3; an empty list gives 0, which is reset to 1 so
        // the layout's / and % never use zero.
        soldierLineSize=Mathf.CeilToInt(Mathf.Sqrt(soldiers.Count));
        if(soldierLineSize==0)
        {
            soldierLineSize = 1;
        }
    }
    private int GetNewSoldierIndex()
    {
        //检查是否有下标为空的位置
        for (int i = 0; i < soldiers.Count; i++)
        {
            if (soldiers[i] == null)
            {
                // Returns the first null slot's index, or -1 when every entry is filled.
                return i;
            }
        }
        return -1;
    }
    public void SetLineSpacing(float spacing)
    {
        lineSpace = spacing;
    }
    public void AttackGroup()
    {
        for (int i = 0; i < soldiers.Count; i++)
        {
        }
    }
}
