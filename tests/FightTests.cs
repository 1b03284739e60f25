/*
 * Tests combat: the shrinking poison zone and its damage, a knight's death and the ranking, the
 * end panel with its medals, and the material flash. Each test starts from Play.QuietMatch, so
 * only fighters the test places near the origin interact. Time moves through Play.Frames and
 * Play.Wait.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FightTests
{
    [Fact]
    public void ZoneShrinksInStepsAndPoisonsOwnedFightersOutsideIt()
    {
        BaseGameCtrl game = Play.QuietMatch();
        AIRoleCtrl ai = game.aiCtrlList[0];
        ai.transform.position = new Vector3(9, 0, 0);
        BaseSoldierCtrl owned = Play.Soldier<BaseSoldierCtrl>(new Vector3(9, 0, 0.5f));
        BaseSoldierCtrl free = Play.Soldier<ArcherSoldierCtrl>(new Vector3(-9.5f, 0, 9.5f));

        // After 30 s the target drops one step to 0.8, a radius of 8 (full radius 10). The current
        // percentage then slides toward the target over several frames.
        Play.Wait(30.1f);
        Assert.Equal(0.8f, game.poisonPercentage, 3);
        Assert.Equal(8f, game.GetPoisonRange(), 3);
        Assert.False(ai.isInPoison);
        // Stepping one frame at a time catches the first frame that counts the knight as poisoned.
        while (!ai.isInPoison)
        {
            Play.Frames(1);
        }
        // At x = 9 the knight enters once the radius falls below 9, that is, below 0.9. The area's
        // scale is the diameter, so it falls just under 18.
        Assert.InRange(game.curPoisonPercentage, 0.89f, 0.9f);
        Assert.InRange(game.poisonArea.transform.localScale.x, 17.8f, 18f);
        Play.Wait(1.05f);
        Assert.Equal(1125, ai.hp);
        Assert.Equal(135, owned.hp);
        // The free soldier stands outside the zone, about 13.4 from the centre, yet loses no hp
        // because it has no owner.
        Assert.Equal(120, free.hp);

        int soldiers = game.soldierCtrls.Count;
        for (int i = 0; i < 4; i++)
        {
            // Four more steps bring the target from 0.8 to 0.2. At that size
            // CreatMutilRandomSoldier is expected to add nothing.
            game.ScalePoison();
        }
        Assert.Equal(0.2f, game.poisonPercentage, 3);
        game.CreatMutilRandomSoldier();
        Assert.Equal(soldiers, game.soldierCtrls.Count);
    }

    [Fact]
    public void FallenKnightLeavesTheFieldAndJoinsTheRanking()
    {
        BaseGameCtrl game = Play.QuietMatch();
        AIRoleCtrl ai = game.aiCtrlList[0];
        ai.transform.position = new Vector3(5, 0, 0);
        BaseSoldierCtrl soldier = Play.Soldier<BaseSoldierCtrl>(new Vector3(5, 0, 0.5f));
        Play.Frames(1);
        // A knight with one soldier shows 1.85k, and 1.55k without it.
        Assert.Equal("1.85k", ai.powerTextCtrl.powerTxt.text);

        ai.TakeDamage(100, game.playerCtrl);
        Transform number = Engine.Objects.Single(go => go.GetComponent<DamageTextCtrl>() != null).transform;
        float y = number.position.y;
        Assert.True(ai.hpCtrl.hpGO.activeSelf);
        // 100 damage out of 1250 leaves 1150, a fill of 0.92.
        Assert.Equal(0.92f, ai.hpCtrl.curHpImage.fillAmount, 3);
        Play.Wait(0.5f);
        // The damage number rises 60 units in half a second and is destroyed by 1.1 s.
        Assert.Equal(y + 60, number.position.y, 0);
        Play.Wait(0.6f);
        Assert.True(number == null);
        // The hp bar stays visible up to 5.0 s after the hit and is hidden by 5.2 s.
        Play.Wait(3.9f);
        Assert.True(ai.hpCtrl.hpGO.activeSelf);
        Play.Wait(0.2f);
        Assert.False(ai.hpCtrl.hpGO.activeSelf);

        soldier.TakeDamage(500, game.playerCtrl);
        Play.Frames(1);
        Assert.True(soldier == null);
        Assert.Empty(ai.teamGroup.soldiers);
        Assert.Equal("1.55k", ai.powerTextCtrl.powerTxt.text);

        ai.TakeDamage(2000, game.playerCtrl);
        ai.TakeDamage(100, game.playerCtrl);
        // Overkill leaves hp at 0, and a further hit changes nothing.
        Assert.Equal(0, ai.hp);
        Assert.True(ai.stateMachine.IsCurState("Die"));
        Play.Wait(0.9f);
        // The dead knight stays listed during its die state and is removed just after one second.
        Assert.Contains(ai, game.mainChars);
        Play.Wait(0.2f);
        Assert.True(ai == null);
        // Destroying the object leaves its C# fields readable, so nick can still be compared.
        Assert.Equal(new[] { ai.nick }, game.rankList);
        Assert.DoesNotContain(ai.nick, Play.Texts());
        Assert.Equal(8, game.aiCtrlList.Count);
        Assert.Equal(9, game.mainChars.Count);
    }

    [Fact]
    public void LastKnightStandingSeesTheRankingWithMedals()
    {
        BaseGameCtrl game = Play.QuietMatch();
        string[] nicks = game.aiCtrlList.Select(ai => ai.nick).ToArray();
        Play.Frames(1);
        game.aiCtrlList.ToList().ForEach(ai => ai.TakeDamage(ai.hp, null));
        Play.Wait(1.1f);

        GameViewCtrl view = game.gameViewCtrl;
        Assert.True(view.endPanel.activeSelf);
        Assert.False(view.joystick.activeSelf);
        RankItem[] items = view.rankRoot.GetComponentsInChildren<RankItem>();
        // The player comes first, then the knights in reverse order of death, because ForEach
        // kills them in list order.
        Assert.Equal(new[] { "Bob" }.Concat(nicks.Reverse()), items.Select(item => item.nameText.text));
        // Only the top three get medals; from fourth place on, the number is shown as text
        // instead.
        Assert.Equal(new[] { true, false, false }, new[] { items[0].rank1, items[0].rank2, items[0].rank3 }.Select(m => m.activeSelf));
        Assert.True(items[1].rank2.activeSelf);
        Assert.True(items[2].rank3.activeSelf);
        Assert.False(items[2].rankOther.gameObject.activeSelf);
        Assert.Equal("4", items[3].rankOther.text);
    }

    [Fact]
    public void PlayersDeathBringsTheEndPanelASecondLater()
    {
        BaseGameCtrl game = Play.QuietMatch();
        Play.Frames(1);
        game.playerCtrl.TakeDamage(1250, null);
        Play.Wait(0.9f);
        Assert.False(game.gameViewCtrl.endPanel.activeSelf);
        Play.Wait(0.2f);

        Assert.True(game.gameViewCtrl.endPanel.activeSelf);
        RankItem item = game.gameViewCtrl.rankRoot.GetComponentsInChildren<RankItem>().Single();
        Assert.Equal("Bob", item.nameText.text);
        // A player who dies first among ten fighters is placed 10th.
        Assert.Equal("10", item.rankOther.text);
    }

    [Fact]
    public void FlashRaisesTheEmissionAndRestoresTheColours()
    {
        BaseGameCtrl game = Play.QuietMatch();
        Material skin = game.playerCtrl.skinRender.material;
        Color origin = new Color(0.1f, 0.2f, 0.3f);
        skin.SetColor("_EmissionColor", origin);
        Play.Frames(1);

        Program.Do("key O");
        Play.Frames(3);
        game.playerCtrl.materialEmission.Flash();
        // Flash raises the emission well above the red value of 0.1 that was set.
        Assert.True(skin.GetColor("_EmissionColor").r > 0.5f);
        Play.Wait(0.5f);
        Assert.Equal(origin, skin.GetColor("_EmissionColor"));
        Assert.False(game.playerCtrl.materialEmission.isInSlash);

        game.playerCtrl.TakeDamage(1, null);
        // A hit leaves the emission at zero instead of restoring the saved colour.
        Assert.Equal(Color.red * 0, skin.GetColor("_EmissionColor"));
    }
}
