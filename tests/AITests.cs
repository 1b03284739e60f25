using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Xunit;

public class AITests
{
    private static TaskStatus Run(Conditional condition, AIRoleCtrl ai)
    {
        condition.gameObject = ai.gameObject;
        condition.OnStart();
        return condition.OnUpdate();
    }

    [Fact]
    public void StrongerThanTargetHoldsForATargetNoStronger()
    {
        BaseGameCtrl game = Play.QuietMatch();
        AIRoleCtrl ai = game.aiCtrlList[0];
        IsStrongerThanTarget stronger = new IsStrongerThanTarget { targetGameObject = new SharedGameObject() };
        Assert.Equal(TaskStatus.Failure, Run(stronger, ai));

        ai.targetChar = game.aiCtrlList[1];
        Assert.Equal(TaskStatus.Success, Run(stronger, ai));
        ai.targetChar = game.playerCtrl;
        game.playerCtrl.totalPower = 1850;
        Assert.Equal(TaskStatus.Failure, Run(stronger, ai));
    }

    [Fact]
    public void TargetOutOfRangeHoldsForALiveTargetBeyondReach()
    {
        BaseGameCtrl game = Play.QuietMatch();
        Play.Frames(1);
        AIRoleCtrl ai = game.aiCtrlList[0];
        AIRoleCtrl other = game.aiCtrlList[1];
        IsTargetOutOfRange outOfRange = new IsTargetOutOfRange { targetGameObject = new SharedGameObject() };
        Assert.Equal(TaskStatus.Failure, Run(outOfRange, ai));

        ai.targetChar = other;
        Assert.Equal(TaskStatus.Success, Run(outOfRange, ai));
        other.transform.position = ai.transform.position + new Vector3(0, 0, 2.9f);
        Assert.Equal(TaskStatus.Failure, Run(outOfRange, ai));
        other.TakeDamage(other.hp, null);
        Assert.Equal(TaskStatus.Failure, Run(outOfRange, ai));
    }

    [Fact]
    public void TakeSoldierHoldsForAFreeSoldierOutOfThePoison()
    {
        BaseGameCtrl game = Play.QuietMatch();
        AIRoleCtrl ai = game.aiCtrlList[0];
        IsTakeSoldier take = new IsTakeSoldier { targetGameObject = new SharedGameObject() };
        BaseSoldierCtrl soldier = game.unusedSoldierCtrls[0];
        Assert.Equal(TaskStatus.Success, Run(take, ai));
        Assert.NotNull(ai.pickUpTarget);

        game.poisonPercentage = 0.8f;
        Assert.Equal(TaskStatus.Failure, Run(take, ai));
        Assert.Null(ai.pickUpTarget);
        soldier.transform.position = Vector3.zero;
        Assert.Equal(TaskStatus.Success, Run(take, ai));
        Assert.Same(soldier, ai.pickUpTarget);
    }

    [Fact]
    public void AIKnightsTakeSoldiersAndFightWithoutThePlayer()
    {
        BaseGameCtrl game = Play.QuietMatch();
        AIRoleCtrl taker = game.aiCtrlList[0], fighter = game.aiCtrlList[1], rival = game.aiCtrlList[2];
        game.mainChars.ForEach(knight => knight.totalPower = 5000);
        taker.totalPower = 1550;
        taker.GetComponent<AIKnightTree>().enabled = true;
        BaseSoldierCtrl soldier = Play.Soldier<BaseSoldierCtrl>(new Vector3(9.5f, 0, -4));

        Play.Wait(5);
        Assert.Same(taker, soldier.owner);
        Assert.Equal("1.85k", taker.powerTextCtrl.powerTxt.text);

        fighter.totalPower = rival.totalPower = 1550;
        fighter.GetComponent<AIKnightTree>().enabled = true;
        rival.GetComponent<AIKnightTree>().enabled = true;
        Play.Wait(5);
        Assert.Same(rival, fighter.targetChar);
        Assert.Same(fighter, rival.targetChar);
        Assert.True(fighter.hp < 1250);
        Assert.True(rival.hp < 1250);
        Assert.Equal(1250, game.playerCtrl.hp);
    }
}
