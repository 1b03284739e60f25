/*
 * Behaviour-tree condition that succeeds when the AI character is at least as strong as its
 * targetChar. OnStart resolves the task's GameObject and looks up its AIRoleCtrl again only when
 * that object has changed; OnUpdate fails when there is no controller or no target.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

[TaskCategory("Custom/Attack")]
public class IsStrongerThanTarget : Conditional
{
    [Tooltip("作用对象，默认不填写则为对象本身")]
    public SharedGameObject targetGameObject;
    private AIRoleCtrl ai;
    private GameObject prevGameObject;
    public override void OnStart()
    {
        base.OnStart();
        var currentGameObject = GetDefaultGameObject(targetGameObject.Value);
        if (currentGameObject != prevGameObject)
        {
            ai = currentGameObject.GetComponent<AIRoleCtrl>();
            prevGameObject = currentGameObject;
        }
    }
    public override TaskStatus OnUpdate()
    {
        if (ai == null)
        {
            return TaskStatus.Failure;
        }
        if (ai.targetChar == null)
        {
            return TaskStatus.Failure;
        }
        // Equal totalPower does not fail here, so a tie counts as stronger.
        if (ai.totalPower < ai.targetChar.totalPower)
        {
            return TaskStatus.Failure;
        }
        return TaskStatus.Success;
    }
}
