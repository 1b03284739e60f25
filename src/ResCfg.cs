/*
 * Resource path keys passed to ResouresManager; BaseGameCtrl.InitRes loads every one of them
 * before the match spawns anything.
 */
using UnityEngine;

public class ResCfg
{
    public static readonly string RES_MAIN_ROLE = "Role/MainRole";
    public static readonly string RES_MAIN_AI = "Role/AIMain";
    public static readonly string RES_SOLDIER = "Role/Soldier";
    public static readonly string RES_ARCHER = "Role/Archer";

    public static readonly string RES_LOCK = "Role/Lock";
    public static readonly string RES_Eff_HIT = "Eff/Hit";
    public static readonly string RES_Eff_GET_SOLDIER = "Eff/GetSoldier";

    /// <summary>
    /// The p and ai variants are separate HP bar prefabs; the player's Init uses P1.
    /// </summary>
    public static readonly string RES_UI_HP_P1 = "UI/SmoothHp_p1";
    public static readonly string RES_UI_HP_P2 = "UI/SmoothHp_p2";
    public static readonly string RES_UI_HP_A1 = "UI/SmoothHp_ai1";
    public static readonly string RES_UI_HP_A2 = "UI/SmoothHp_ai2";
    public static readonly string RES_UI_DAMAGE_TXT = "UI/DamageTxt";
    public static readonly string RES_UI_POWER_TXT = "UI/PowerTxt";
    public static readonly string RES_BULLET_ARCHER = "Bullet/Bullet_Archer";
}
