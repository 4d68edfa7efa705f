/*
 * Checks that the GA_Design, GA_Resource and GA_Progression helpers reach GA_Wrapper with the
 * expected method and argument values, read back in order from the wrapper's recorded calls.
 */
using System.Linq;
using GameAnalyticsSDK;
using GameAnalyticsSDK.Events;
using GameAnalyticsSDK.Wrapper;
using Xunit;

public class AnalyticsTests : GameTest
{
    /// <summary>
    /// Each recorded call becomes its method name, a space and its values joined by commas, with
    /// null written out, as in "AddProgressionEvent Start,w,null,null".
    /// </summary>
    private static string[] Sent() => GA_Wrapper.Calls.Select(c => c.Method + " " + string.Join(",", c.Values.Select(v => v ?? "null"))).ToArray();

    [Fact]
    public void DesignAndResourceEventsReachTheWrapper()
    {
        GA_Design.NewEvent("cloth", 0f);
        GA_Design.NewEvent("map");
        GA_Resource.NewEvent(GAResourceFlowType.Sink, "gem", 2.5f, "cloth", "hat");
        Assert.Equal(new[] { "AddDesignEvent cloth,0", "AddDesignEvent map", "AddResourceEvent Sink,gem,2.5,cloth,hat" }, Sent());
    }

    [Fact]
    public void EveryProgressionOverloadSendsItsLevelsAndScore()
    {
        GA_Progression.NewEvent(GAProgressionStatus.Start, "w");
        GA_Progression.NewEvent(GAProgressionStatus.Fail, "w", "l");
        GA_Progression.NewEvent(GAProgressionStatus.Complete, "w", "l", "c");
        // A score turns the call into AddProgressionEventWithScore, even a score of 0, and unused
        // levels still go as null.
        GA_Progression.NewEvent(GAProgressionStatus.Complete, "w", 0);
        GA_Progression.NewEvent(GAProgressionStatus.Complete, "w", "l", 7);
        GA_Progression.NewEvent(GAProgressionStatus.Fail, "w", "l", "c", 9);
        Assert.Equal(new[]
        {
            "AddProgressionEvent Start,w,null,null", "AddProgressionEvent Fail,w,l,null", "AddProgressionEvent Complete,w,l,c",
            "AddProgressionEventWithScore Complete,w,null,null,0", "AddProgressionEventWithScore Complete,w,l,null,7",
            "AddProgressionEventWithScore Fail,w,l,c,9",
        }, Sent());
    }
}
