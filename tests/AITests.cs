/*
 * Tests the AI knights' behaviour-tree conditions one at a time, then whole knight trees running
 * over simulated time. Each test starts from Play.QuietMatch. The condition tests attach a task to
 * a knight through Run and read its status while the test changes the knight's target, power,
 * position or the game's poison. The tree tests set every knight to 5000 power, lower the knights
 * under test, enable only their AIKnightTree and advance time with Play.Frames or Play.Wait. They
 * then check targets, soldier ownership, hp and the power text.
 */
using System.Linq;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
using Xunit;

public class AITests
{
    /// <summary>
    /// Points the task at the knight's GameObject, then calls OnStart before OnUpdate on every run.
    /// This lets one condition object be checked again after the test changes state.
    /// </summary>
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
        // Before any targetChar is set, the condition is expected to fail.
        Assert.Equal(TaskStatus.Failure, Run(stronger, ai));

        // Another AI knight of the quiet match is expected to be no stronger than this one, and
        // the player raised to 1850 is expected to be stronger.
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
        // A target 2.9 units away along z is expected to be within reach, so the condition fails.
        other.transform.position = ai.transform.position + new Vector3(0, 0, 2.9f);
        Assert.Equal(TaskStatus.Failure, Run(outOfRange, ai));
        // Damage equal to its whole hp kills the target, and a dead target is expected not to
        // count as out of range.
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

        // At a poison percentage of 0.8, the soldier's starting point is expected to lie in the
        // poison and the world origin outside it. At the origin the condition holds again and
        // records that soldier as pickUpTarget.
        game.poisonPercentage = 0.8f;
        Assert.Equal(TaskStatus.Failure, Run(take, ai));
        soldier.transform.position = Vector3.zero;
        Assert.Equal(TaskStatus.Success, Run(take, ai));
        Assert.Same(soldier, ai.pickUpTarget);
    }

    [Fact]
    public void AIKnightsTakeSoldiersAndFightWithoutThePlayer()
    {
        BaseGameCtrl game = Play.QuietMatch();
        AIRoleCtrl taker = game.aiCtrlList[0], fighter = game.aiCtrlList[1], rival = game.aiCtrlList[2];
        // With every knight at 5000, the knights lowered to 1550 are the weakest. After taking the
        // soldier at (9.5, 0, -4), the taker is expected to show 1.85k, that is 1850.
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
        // Both fighters are expected to have dropped below 1250 hp while the player keeps all
        // 1250.
        Assert.True(fighter.hp < 1250);
        Assert.True(rival.hp < 1250);
        Assert.Equal(1250, game.playerCtrl.hp);
    }

    [Fact]
    public void WeakerKnightFleesItsHunterAndStrikesBackOnceStronger()
    {
        BaseGameCtrl game = Play.QuietMatch();
        AIRoleCtrl hunter = game.aiCtrlList[0], prey = game.aiCtrlList[1], rival = game.aiCtrlList[2];
        game.mainChars.ForEach(knight => knight.totalPower = 5000);
        hunter.totalPower = 3000;
        prey.totalPower = 1550;
        // The player goes to a far corner and the prey sits one unit off the hunter on both x and
        // z, so one frame is expected to make the weaker prey the hunter's target.
        game.playerCtrl.transform.position = new Vector3(9, 0, -9);
        Vector3 lair = new Vector3(5, 0, 5);
        hunter.transform.position = lair;
        prey.transform.position = new Vector3(4, 0, 4);
        hunter.GetComponent<AIKnightTree>().enabled = true;
        Play.Frames(1);
        Assert.Same(prey, hunter.targetChar);

        prey.GetComponent<AIKnightTree>().enabled = true;
        // Two seconds of the prey's own tree are expected to carry it more than 2.5 units away
        // from the lair.
        Play.Wait(2);
        Assert.True(Vector3.Distance(prey.transform.position, lair) > 2.5f);

        // Its own target, a rival close by, has grown stronger than it, and it than the hunter.
        rival.transform.position = prey.transform.position + new Vector3(1, 0, 0);
        hunter.transform.position = prey.transform.position + new Vector3(0, 0, 2);
        prey.targetChar = rival;
        prey.totalPower = 4000;
        Play.Wait(1);
        Assert.Same(hunter, prey.targetChar);
    }
}
