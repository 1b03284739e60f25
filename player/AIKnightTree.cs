// Stands in for the AI knight's behaviour tree, a designer's asset of Behavior Designer that is
// not rebuilt. As Behavior Designer would, it gives the tree's three conditions the knight's
// GameObject (targetGameObject left empty) and, once a second while the knight lives, runs them
// and takes the first branch that holds.
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

public class AIKnightTree : MonoBehaviour
{
    private AIRoleCtrl ai;
    private IsStrongerThanTarget isStrongerThanTarget;
    private IsTargetOutOfRange isTargetOutOfRange;
    private IsTakeSoldier isTakeSoldier;
    private float timeCount;

    private void Start()
    {
        ai = GetComponent<AIRoleCtrl>();
        isStrongerThanTarget = new IsStrongerThanTarget { gameObject = gameObject, targetGameObject = new SharedGameObject() };
        isTargetOutOfRange = new IsTargetOutOfRange { gameObject = gameObject, targetGameObject = new SharedGameObject() };
        isTakeSoldier = new IsTakeSoldier { gameObject = gameObject, targetGameObject = new SharedGameObject() };
    }

    private void Update()
    {
        timeCount -= Time.deltaTime;
        if (ai.isDie || timeCount > 0)
        {
            return;
        }
        timeCount = 1;
        ai.CheckTarget();
        if (Holds(isStrongerThanTarget))
        {
            if (Holds(isTargetOutOfRange))
            {
                ai.MoveToTarget();
            }
            else
            {
                ai.AttackToTarget();
            }
        }
        else if (!ai.IsInSafeDistance())
        {
            if (ai.GetPowerContrast())
            {
                ai.AttackBack();
            }
            else
            {
                ai.RunAwayFromEnemy();
            }
        }
        else if (Holds(isTakeSoldier))
        {
            ai.MoveToPickUpTarget();
        }
        else
        {
            ai.Wander();
        }
    }

    private static bool Holds(Conditional condition)
    {
        condition.OnStart();
        return condition.OnUpdate() == TaskStatus.Success;
    }
}
