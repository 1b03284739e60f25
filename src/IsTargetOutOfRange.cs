/*
 * Behaviour-tree condition that succeeds when the AI character has a living targetChar that
 * IsTargetLeaveRange reports as out of reach. Like the other attack conditions, it caches the
 * AIRoleCtrl in OnStart and fetches it again only when the resolved GameObject changes.
 */
using UnityEngine;

using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using Tooltip = BehaviorDesigner.Runtime.Tasks.TooltipAttribute;

[TaskCategory("Custom/Attack")]
public class IsTargetOutOfRange : Conditional
{
    [Tooltip("作用对象，默认不填写则为对象本身")]
    public SharedGameObject targetGameObject;
    [Tooltip("攻击距离")]
    public SharedFloat range;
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
        // A missing or dead target gives Failure, so success always means a real target that has
        // moved off.
        if (ai.targetChar == null || ai.targetChar.isDie)
        {
            return TaskStatus.Failure;
        }
        if (!ai.IsTargetLeaveRange())
        {
            return TaskStatus.Failure;
        }
        return TaskStatus.Success;
    }
}
