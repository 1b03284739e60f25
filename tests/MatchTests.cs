/*
 * Tests starting a match and its first seconds: the chosen name and its saving, the knights and
 * soldiers set up, joystick control, soldiers joining a formation, and each unit type dealing
 * damage. The tests drive the game through Program commands such as name, start and move. They
 * read the screen's labels through Play.Texts.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MatchTests
{
    [Fact]
    public void StartPlaysAsTheTypedNameOrAsPlayer()
    {
        Play.Match("Bob");
        Assert.Equal("Bob", DataManager.GetInstance().user.nickName);
        Assert.NotNull(GameObject.Find("GameCanvas/GamePanel"));
        Assert.Null(GameObject.Find("StartCanvas"));
        Assert.Contains("Bob", Play.Texts());

        // An empty name falls back to Player.
        Play.Match("");
        Assert.Contains("Player", Play.Texts());
    }

    [Fact]
    public void SavedUserDataIsLoadedOnTheNextLaunch()
    {
        Play.Match("Ana");
        // Clearing the user in memory proves that the name seen after relaunch came from saved
        // data.
        DataManager.GetInstance().user = new UserData();

        Play.Launch();

        Assert.Equal("Ana", DataManager.GetInstance().user.nickName);
    }

    [Fact]
    public void MatchSetsUpTheKnightsAndTheSoldiers()
    {
        BaseGameCtrl game = Play.Match();

        Assert.Equal(9, game.aiCtrlList.Count);
        Assert.Equal(9, game.aiCtrlList.Select(ai => ai.nick).Distinct().Count());
        // Colours 1 to 9 follow list order, and each knight's material is named after its colour.
        Assert.Equal(Enumerable.Range(1, 9), game.aiCtrlList.Select(ai => ai.colorIndex));
        Assert.Equal(game.aiCtrlList.Select(ai => "Knight_" + ai.colorIndex), game.aiCtrlList.Select(ai => ai.skinRender.material.name));
        Assert.InRange(game.soldierCtrls.Count, 8, 24);
        // All spawned soldiers start without an owner, so the two lists are equal.
        Assert.Equal(game.soldierCtrls, game.unusedSoldierCtrls);
        List<string> texts = Play.Texts();
        // Ten labels read 1.55k: nine knights plus the player.
        Assert.Equal(10, texts.Count(t => t == "1.55k"));
        Assert.All(game.aiCtrlList, ai => Assert.Contains(ai.nick, texts));
        Assert.False(game.lockGO.activeSelf);
        Assert.Same(game.playerCtrl.transform, Camera.main.GetComponent<CameraFollow>().target);

        GameViewCtrl view = GameObject.Find("GameCanvas").GetComponent<GameViewCtrl>();
        Assert.True(view.guide.activeSelf);
        // The guide hides within three seconds.
        Play.Wait(3);
        Assert.False(view.guide.activeSelf);
    }

    [Fact]
    public void JoystickMovesThePlayerAndReleaseGoesIdleOrAttacks()
    {
        BaseGameCtrl game = Play.QuietMatch();
        PlayerRoleCtrl player = game.playerCtrl;
        BaseSoldierCtrl soldier = Play.Soldier<BaseSoldierCtrl>(new Vector3(0, 0, -1));
        Play.Frames(1);

        Program.Do("move 0 1 2");
        Assert.InRange(player.transform.position.z, -1.1f, -0.9f);
        // The soldier placed at (0, 0, -1) should end up about 2 units behind the player, within
        // 0.3.
        Assert.InRange(Vector3.Distance(soldier.transform.position, player.transform.position - 2 * player.transform.forward), 0, 0.3f);
        Assert.True(player.stateMachine.IsCurState("Idle"));

        // With a knight 2 units to the side, releasing the joystick should switch to Attack and
        // show the lock marker.
        game.aiCtrlList[0].transform.position = player.transform.position + new Vector3(2, 0, 0);
        Program.Do("move 0 1 0.1");
        Assert.True(player.stateMachine.IsCurState("Attack"));
        Assert.True(game.lockGO.activeSelf);
    }

    [Fact]
    public void SoldierInRangeJoinsTheFormationInTheOwnersColour()
    {
        BaseGameCtrl game = Play.QuietMatch();
        PlayerRoleCtrl player = game.playerCtrl;
        // Soldiers at 2.9 and 3.1 bracket the pickup range: the near one joins and the far one
        // stays free.
        BaseSoldierCtrl near = Play.Soldier<BaseSoldierCtrl>(new Vector3(2.9f, 0, 0));
        BaseSoldierCtrl far = Play.Soldier<ArcherSoldierCtrl>(new Vector3(-3.1f, 0, 0));
        Play.Frames(1);

        Assert.Same(player, near.owner);
        Assert.Equal(new[] { near }, player.teamGroup.soldiers);
        Assert.DoesNotContain(near, game.unusedSoldierCtrls);
        // The player's soldier takes colour 0.
        Assert.Equal("Blade_0", near.smRender.material.name);
        Assert.NotNull(near.hpCtrl.hpGO);
        Assert.Contains(game.effects, e => e.name == "GetSoldier(Clone)" && e.transform.position == near.transform.position);
        Assert.Contains("1.85k", Play.Texts());
        Assert.False(far.isHasOwner);
    }

    [Fact]
    public void KnightSwordsmanAndArcherHitTheirTarget()
    {
        BaseGameCtrl game = Play.QuietMatch();
        AIRoleCtrl ai = game.aiCtrlList[0];
        ai.transform.position = new Vector3(2, 0, 0);
        Play.Soldier<BaseSoldierCtrl>(new Vector3(0, 0, -1));
        Play.Soldier<ArcherSoldierCtrl>(new Vector3(0, 0, 1));
        Play.Frames(1);
        // Soldiers that have only stood walk to a target once the formation has moved.
        Program.Do("move 0 1 0.2");
        HashSet<string> damage = new HashSet<string>();
        bool flashed = false, arrow = false;

        // Eight seconds at 30 frames a second; the set collects each distinct damage text seen.
        for (int i = 0; i < 8 * 30; i++)
        {
            Play.Frames(1);
            damage.UnionWith(Play.DamageNumbers());
            flashed |= ai.materialEmission.isInSlash;
            arrow |= game.bullets.Count > 0;
        }

        Assert.Equal(new[] { "100", "50", "60" }.OrderBy(d => d), damage.OrderBy(d => d));
        Assert.True(flashed);
        Assert.True(arrow);
        // The hp must fall below 1250 minus one hit of each value, so at least one value landed
        // more than once.
        Assert.True(ai.hp < 1250 - 100 - 50 - 60);
        Assert.True(ai.hpCtrl.hpGO.activeSelf);
        // The small tolerance absorbs float rounding in the bar's fill.
        Assert.InRange(ai.hpCtrl.curHpImage.fillAmount, 0f, 1f * ai.hp / ai.maxHp + 0.001f);
    }
}
