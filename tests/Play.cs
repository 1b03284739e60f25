using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the game as the player does: its scenes as the player loads them, and its commands.
/// </summary>
public static class Play
{
    public static BaseGameCtrl Game => GameManager.GetInstance().GetCurGameCtrl();

    public static void Launch()
    {
        Engine.Reset();
        Program.Launch();
    }

    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Engine.Step(Program.Frame);
        }
    }

    public static void Wait(float seconds)
    {
        Program.Do("wait " + seconds.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    /// <summary>
    /// Starts a match as name, and comes back on the frame that its knights appear in.
    /// </summary>
    public static BaseGameCtrl Match(string name = "Bob")
    {
        Launch();
        Program.Do("name " + name);
        Program.Do("start");
        while (Game.playerCtrl == null)
        {
            Frames(1);
        }
        return Game;
    }

    /// <summary>
    /// A match in which nothing comes near the player at the origin: the AI knights stand still
    /// on a ring 7 away, the free soldiers in a far corner, and no new ones come.
    /// </summary>
    public static BaseGameCtrl QuietMatch()
    {
        BaseGameCtrl game = Match();
        for (int i = 0; i < game.aiCtrlList.Count; i++)
        {
            float angle = 2 * Mathf.PI * i / game.aiCtrlList.Count;
            game.aiCtrlList[i].transform.position = new Vector3(7 * System.MathF.Cos(angle), 0, 7 * Mathf.Sin(angle));
            game.aiCtrlList[i].GetComponent<AIKnightTree>().enabled = false;
        }
        game.unusedSoldierCtrls.ForEach(s => s.transform.position = new Vector3(-9.5f, 0, 9.5f));
        TimerManager.GetInstance().RemoveTimer(game.creatSoldierTimer);
        return game;
    }

    /// <summary>
    /// A free soldier of that kind, brought to a spot.
    /// </summary>
    public static T Soldier<T>(Vector3 at) where T : BaseSoldierCtrl
    {
        while (!Game.unusedSoldierCtrls.Any(s => s.GetType() == typeof(T)))
        {
            Game.CreatRandomSoldier();
        }
        T soldier = (T)Game.unusedSoldierCtrls.First(s => s.GetType() == typeof(T));
        soldier.transform.position = at;
        return soldier;
    }

    public static List<string> Texts()
    {
        return Program.Show().Where(line => line.StartsWith("text ")).Select(line => line.Split('"')[1]).ToList();
    }

    /// <summary>
    /// The damage numbers rising on the screen now.
    /// </summary>
    public static IEnumerable<string> DamageNumbers()
    {
        return Engine.Objects.Select(go => go.GetComponent<DamageTextCtrl>()).Where(d => d != null).Select(d => d.damageTxt.text);
    }

    /// <summary>
    /// What is written to standard output, the game's log among it, while action runs.
    /// </summary>
    public static string Log(System.Action action)
    {
        System.IO.TextWriter output = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        try
        {
            action();
        }
        finally
        {
            System.Console.SetOut(output);
        }
        return log.ToString();
    }
}
