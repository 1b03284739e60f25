/*
 * Health, damage and poison logic shared by every character. TakeDamage clamps HP at zero, calls
 * Die on reaching zero, refreshes the bar and spawns a damage number. TakePoisonDamage is called
 * every frame while poisoned and turns elapsed time into one percentage hit per second.
 */
using UnityEngine;

public class BaseCharCtrl : MonoBehaviour
{
    /// <summary>
    /// 角色阵营 0为 玩家  1为 电脑
    /// </summary>
    public int teamType;
    /// <summary>
    /// 角色
    /// </summary>
    public Animator animator;

    public int maxHp = 10;
    protected int m_HP          = 10;

    public int power            = 1;
    public int atk              = 1;
    public float atkCD          = 1f;
    public float atkDelay       = 0.35f;
    public float atkAngle       = 0.3f;
    /// <summary>
    /// 毒气伤害百分比
    /// </summary>
    public float poisonDamagePercentage = 0.1f;

    public MaterialEmission materialEmission;

    public bool isInPoison;
    /// <summary>
    /// 毒伤的计时
    /// </summary>
    public float inPoisonTimeCount;

    public int hp
    {
        get
        {
            return m_HP;
        }
    }
    public bool isDie
    {
        get
        {
            return m_HP<=0;
        }
    }

    public SmoothHPController hpCtrl;

    public string bulletId;
    /// <summary>
    /// 颜色索引
    /// </summary>
    public int colorIndex = 0;

    public virtual void TakeDamage(int damage, BaseCharCtrl attacker)
    {
        // Once HP is 0, further hits are ignored, so Die runs only for the hit that reaches zero.
        if (isDie) return;

        if (materialEmission != null)
        {
            materialEmission.Flash();
        }

        m_HP = m_HP - damage < 0 ? 0 : m_HP - damage;

        if (m_HP == 0)
        {
            Die();
        }

        if (hpCtrl != null)
        {
            hpCtrl.ShowHp();
            // Bar fill is the HP fraction, e.g. 1150 / 1250 = 0.92 after one 100-damage hit on a
            // main character.
            hpCtrl.RefreshHp(1.0f * m_HP / maxHp);
        }

        GameManager.GetInstance().GetCurGameCtrl().CreateDamageText(damage.ToString(), this.transform);
    }

    /// <summary>
    /// 播放角色动画
    /// </summary>
    /// <param name="anim"></param>
    public void PlayAnim(string anim)
    {
        animator.Play(anim);
    }

    /// <summary>
    /// 角色死亡
    /// </summary>
    public virtual void Die()
    {
        if (hpCtrl != null)
        {
            hpCtrl.RemoveHp();
        }
    }

    /// <summary>
    /// 进入毒区
    /// </summary>
    public virtual void PoisonAreaIn()
    {
        // Restarting the counter means the first poison hit lands one full second after the
        // character is flagged.
        inPoisonTimeCount = 0.0f;
    }

    /// <summary>
    /// 离开毒区
    /// </summary>
    public virtual void PoisonAreaOut()
    {

    }

    /// <summary>
    /// 每秒造成一次伤害
    /// </summary>
    public void TakePoisonDamage()
    {
        inPoisonTimeCount += Time.deltaTime;
        if (inPoisonTimeCount >= 1f)
        {
            // Damage is a floored share of max HP with no attacker, e.g. 1250 × 0.1 = 125 per
            // second; any overshoot past 1 s is discarded when the counter resets.
            TakeDamage(Mathf.FloorToInt(maxHp*poisonDamagePercentage),null);
            inPoisonTimeCount = 0.0f;
        }
    }
}
