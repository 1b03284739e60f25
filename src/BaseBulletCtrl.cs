/*
 * Homing projectile: Init sets owner, crediting team, target and damage, and then each frame Move
 * steers straight at the target. On arrival it damages the target and asks the current game
 * controller to remove and destroy the bullet.
 */
using UnityEngine;

public class BaseBulletCtrl : MonoBehaviour
{
    public BaseCharCtrl owner;
    public BaseCharCtrl teamOnwer;
    public BaseCharCtrl target;

    public float moveSpeed = 0.01f;
    public int damage;


    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Move();
    }

    public void Init(BaseCharCtrl bulletOwner, BaseCharCtrl bulletTeamOnwer, BaseCharCtrl bulletTarget, int bulletDamage)
    {
        owner = bulletOwner;
        teamOnwer = bulletTeamOnwer;
        target = bulletTarget;
        damage = bulletDamage;
    }

    public virtual void Move()
    {
        //拥有者为空 拥有者 目标为空  目标已死亡
        if (IsDeleteBullet())
        {
            // This check runs before any use of target, so a missing or dead target never reaches
            // LookAt; the bullet is dropped without dealing damage.
            GameManager.GetInstance().GetCurGameCtrl().RemoveBullet(this);
            return;
        }
        gameObject.transform.LookAt(target.transform);
        float dis = moveSpeed * Time.deltaTime;
        gameObject.transform.Translate(Vector3.forward * dis);
        float distance = Vector3.Distance(transform.position, target.transform.position);
        // The hit counts when the remaining gap is no larger than this frame's step, so the bullet
        // does not have to land exactly on the target.
        if (distance <= 0.01f || distance <= dis)
        {
            target.TakeDamage(damage, teamOnwer);
            GameManager.GetInstance().GetCurGameCtrl().RemoveBullet(this);
        }
    }

    /// <summary>
    /// 删除子弹的条件  拥有者为空 or  拥有者已死亡 or 目标为空 or 目标已死亡
    /// </summary>
    /// <returns></returns>
    public bool IsDeleteBullet()
    {
        return owner == null || owner.isDie || target == null || target.isDie;
    }
}
