/*
 * Behaviour-tree condition that has the AI character refresh its pickup target and succeeds if one
 * exists. The AIRoleCtrl lookup is cached in OnStart and repeated only when the resolved
 * GameObject changes.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

[TaskCategory("Custom/Attack")]
public class IsTakeSoldier : Conditional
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
        // Runs on every evaluation, so checking the condition also updates pickUpTarget, which
        // MoveToPickUpTarget then heads for.
        ai.CheckSoldierTarget();
        if (ai.pickUpTarget == null)
        {
            return TaskStatus.Failure;
        }
        return TaskStatus.Success;
    }
}
