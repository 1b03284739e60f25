/*
 * Named-state machine: states are registered by unique name and the machine is started with
 * InitStateMachine. ChangeState moves to a registered state only when the current state's name is
 * in the target's from list, calling OnEnd on the old state and OnStart on the new one. Update and
 * FixedUpdate calls are forwarded to the current state.
 */
using System.Collections.Generic;
using UnityEngine;

public class AState
{
    public string stateName = "none_state";//待机//移动//攻击//挨打//死亡
    /// <summary>
    /// Names of states allowed to switch into this one; an empty list blocks every ChangeState into
    /// it.
    /// </summary>
    public List<string> from = new List<string>();
    public AState(string name = "none_state", List<string> from = null)
    {
        stateName = name;
        if (from != null)
            this.from = from;
    }

    public virtual void OnStart()
    {

    }
    public virtual void OnUpdate()
    {

    }

    public virtual void OnFixedUpdate(float dt)
    {

    }

    public virtual void OnEnd()
    {

    }
}

public class StateMachine
{
    /// <summary>
    /// Placeholder named "none_state" until InitStateMachine runs; before that, ChangeState
    /// succeeds only into a state whose from list contains "none_state".
    /// </summary>
    private AState curState = new AState();
    private Dictionary<string, AState> stateMap = new Dictionary<string, AState>();

    /// <summary>
    /// 注册状态
    /// </summary>
    public bool RegisterStates(AState[] states)
    {
        for (int i = 0; i < states.Length; i++)
        {
            // Stops at the first duplicate name, and states registered before it stay registered.
            if(!RegisterState(states[i]))
            {
                return false;
            }
        }
        return true;
    }

    public bool RegisterState(AState state)
    {
        if (!stateMap.ContainsKey(state.stateName))
        {
            stateMap.Add(state.stateName, state);
            return true;
        }
        return false;
    }


    /// <summary>
    /// 切换状态
    /// </summary>
    public bool ChangeState(string name)
    {
        if (!stateMap.ContainsKey(name))
        {
            return false;
        }
        // For example, a state "Attack" with from {"Idle"} is entered from Idle but refused from
        // Move.
        if(stateMap[name].from.IndexOf(curState.stateName)<0)
        {
            return false;
        }
        curState.OnEnd();
        curState = stateMap[name];
        curState.OnStart();
        return true;
    }

    /// <summary>
    /// 初始化状态机
    /// </summary>
    public bool InitStateMachine(string initStateName)
    {
        if (!stateMap.ContainsKey(initStateName))
        {
            return false;
        }
        // Unlike ChangeState, this skips the from check and does not call OnEnd on the previous
        // state.
        curState = stateMap[initStateName];
        curState.OnStart();
        return true;
    }

    /// <summary>
    /// 是否当前状态
    /// </summary>
    public bool IsCurState(string stateName)
    {
        if(curState.stateName==stateName)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 状态机刷新
    /// </summary>
    public void UpdateStateMachine()
    {
        curState.OnUpdate();
    }

    public void FixedUpdateStateMachine(float dt)
    {
        curState.OnFixedUpdate(dt);
    }
}
