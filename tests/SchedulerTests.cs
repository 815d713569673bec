// The rules of the game's LogicScheduler, which every timed job of the shop runs on.
using System.Collections.Generic;
using CommonWorkFlow;
using Xunit;

public class SchedulerTests
{
    [Fact]
    public void KeysReplaceOrAddAndUnScheduleDrops()
    {
        LogicScheduler scheduler = new LogicScheduler();
        List<string> ran = new List<string>();
        scheduler.Schedule(() => ran.Add("first"), 1f, "key");
        scheduler.Schedule(() => ran.Add("second"), 1f, "key");
        scheduler.Schedule(() => ran.Add("a"), 1f, string.Empty);
        scheduler.Schedule(() => ran.Add("b"), 1f, string.Empty);
        scheduler.Schedule(() => ran.Add("dropped"), 1f, "gone");
        scheduler.UnSchedule("gone");
        for (int loop = 0; loop <= 120; loop++)
        {
            scheduler.OnLogicLoop(loop);
        }
        Assert.Equal(new[] { "second", "a", "b" }, ran);
    }

    [Fact]
    public void SecondsAreLoopsAndCallbacksScheduleForALaterLoop()
    {
        LogicScheduler scheduler = new LogicScheduler();
        List<int> ran = new List<int>();
        int loop = 0;
        scheduler.OnLogicLoop(10);
        scheduler.Schedule(() =>
        {
            ran.Add(loop);
            scheduler.Schedule(() => ran.Add(loop), 0f, string.Empty);
            scheduler.UnSchedule("later");
        }, 0.5f, string.Empty);
        scheduler.Schedule(() => ran.Add(-1), 0.5f, "later");
        for (loop = 11; loop <= 50; loop++)
        {
            scheduler.OnLogicLoop(loop);
        }
        // 0.5 s is 30 loops after loop 10; a callback's own entry and its zero delay wait one loop,
        // and an entry it cancels in the same loop does not run.
        Assert.Equal(new[] { 40, 41 }, ran);
    }
}
