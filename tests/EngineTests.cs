/*
 * Tests the timer manager, the state machine and the resource loader on the stepped engine. Each
 * test starts from Engine.Reset, and time advances only through Engine.Step in frames of 1/30 s.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// The engine is one static world, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class EngineTests
{
    private const float Frame = 1f / 30f;

    public EngineTests()
    {
        // xUnit creates a new instance for every test, so this constructor resets the shared
        // static world before each one.
        Engine.Reset();
    }

    private static void Run(float seconds)
    {
        // The 0.001 margin stops float drift from adding a step. For 0.9 s, t reaches about 0.9
        // after 27 steps and stops there instead of taking a 28th.
        for (float t = 0; t < seconds - 0.001f; t += Frame)
        {
            Engine.Step(Frame);
        }
    }

    [Fact]
    public void TimersTickOnceOrInALoopAndStopWhenRemoved()
    {
        int once = 0, looped = 0, removed = 0;
        TimerManager timers = TimerManager.GetInstance();
        timers.CreateTimer(1, () => once++).StartTimer();
        timers.CreateTimer(1, () => looped++, true).StartTimer();
        Timer gone = timers.CreateTimer(1, () => removed++, true);
        gone.StartTimer();
        // This fourth timer is never started, so it must not add to removed.
        timers.CreateTimer(1, () => removed++, true);

        Run(0.9f);
        Assert.Equal(0, once + looped);
        // Crossing the one-second mark fires every started timer once.
        Run(0.2f);
        Assert.Equal(1, removed);
        timers.RemoveTimer(gone);
        // By 3.1 s the looped timer has fired at 1, 2 and 3 s. The one-shot timer and the removed
        // timer stay at one tick each.
        Run(2f);

        Assert.Equal(1, once);
        Assert.Equal(3, looped);
        Assert.Equal(1, removed);
    }

    [Fact]
    public void StateMachineKeepsToRegisteredStatesAndTheirFromLists()
    {
        StateMachine machine = new StateMachine();
        Assert.True(machine.RegisterStates(new[] { new AState("Idle", new List<string> { "Move" }), new AState("Move", new List<string> { "Idle" }) }));
        Assert.False(machine.RegisterState(new AState("Idle")));
        // Changing state fails before InitStateMachine has set a current state.
        Assert.False(machine.ChangeState("Idle"));

        Assert.False(machine.InitStateMachine("Fly"));
        Assert.True(machine.InitStateMachine("Idle"));
        // The list passed to AState names the states it may be entered from. Idle lists only Move,
        // so Idle to Idle is refused, while Move lists Idle, so Idle to Move is allowed.
        Assert.False(machine.ChangeState("Idle"));
        Assert.False(machine.ChangeState("Fly"));
        Assert.True(machine.ChangeState("Move"));
        Assert.True(machine.IsCurState("Move"));
    }

    [Fact]
    public void ResourcesLoadOverFramesIntoTheCache()
    {
        GameObject prefab = Engine.Prefab("Thing", () => new GameObject("Thing"));
        Engine.RegisterAsset("Test/Thing", prefab);
        ResouresManager res = ResouresManager.GetInstance();
        List<ResLoadResult> results = new List<ResLoadResult>();

        res.LoadResAsync(new List<string> { "Test/Thing", "Test/Missing" }, results.Add);
        // Loading spans frames: nothing is reported after one frame, and one combined result
        // arrives by the third.
        Engine.Step(Frame);
        Assert.Empty(results);
        Run(2 * Frame);
        Assert.Single(results);
        Assert.Equal(new[] { "Test/Thing" }, results[0].succss);
        Assert.Equal(new[] { "Test/Missing" }, results[0].fail);
        Assert.Same(prefab, res.GetRes("Test/Thing"));
        Assert.Null(res.GetRes("Test/Missing"));

        // A path that is already cached is reported as neither a success nor a failure.
        res.LoadResAsync(new List<string> { "Test/Thing" }, results.Add);
        Run(2 * Frame);
        Assert.Empty(results[1].succss);
        Assert.Empty(results[1].fail);

        res.RemoveRes("Test/Thing");
        Assert.Null(res.GetRes("Test/Thing"));
    }
}
