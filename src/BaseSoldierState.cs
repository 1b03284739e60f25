/*
 * Base for soldier states: it forwards name and from to AState and keeps the controlling soldier
 * as owner for subclasses.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 小兵状态机 通用继承基类
/// </summary>
public class BaseSoldierState : AState
{
    public BaseSoldierCtrl owner;
    public BaseSoldierState(BaseSoldierCtrl soldier, string name = "none_state", List<string> from = null) : base(name, from)
    {
        owner = soldier;
    }
}
