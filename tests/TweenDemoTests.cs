/*
 * Checks two tween demos by stepping time in units of 1 and comparing transforms as strings.
 */
using UnityEngine;
using Xunit;

public class TweenDemoTests : GameTest
{
    /// <summary>
    /// Uses Vector3's own formatting, which gives the two-decimal strings in the asserts.
    /// </summary>
    private static string At(Transform t) => t.position + " " + t.eulerAngles + " " + t.localScale;

    [Fact]
    public void BasicsMovesBothCubesThereAndBackForever()
    {
        Transform a = Obj("CubeA").transform, b = Obj("CubeB").transform;
        a.position = new Vector3(1, 0, 0);
        b.position = new Vector3(0, 1, 5);
        Make<Basics>("Basics", "cubeA", a, "cubeB", b);
        string moved = "(-1.00, 2.00, 0.00) (-2.00, 3.00, 5.00)";
        // One step takes cube A from (1, 0, 0) to (-1, 2, 0) and cube B from (0, 1, 5) to (-2, 3,
        // 5). The next step brings both back, and after 99 more steps (an odd count) they are at
        // the moved positions again.
        EngineHost.Frame(1);
        Assert.Equal(moved, a.position + " " + b.position);
        EngineHost.Frame(1);
        Assert.Equal("(1.00, 0.00, 0.00) (0.00, 1.00, 5.00)", a.position + " " + b.position);
        EngineHost.Frames(99, 1);
        Assert.Equal(moved, a.position + " " + b.position);
    }

    [Fact]
    public void SequenceMovesUpTurnsThenSquashesWhileMovingSidewaysFourYoyoLoops()
    {
        Transform t = Obj("Target").transform;
        t.position = new Vector3(1, 1, 0);
        Make<Sequences>("Sequences", "target", t);
        // After one step the target is up at y = 2, turned to 135 degrees and partway along x,
        // with its scale unchanged.
        EngineHost.Frame(1);
        Assert.InRange(t.position.x, 1.5f, 4.5f);
        Assert.Equal("2.00 (0.00, 135.00, 0.00) (1.00, 1.00, 1.00)", t.position.y.ToString("F2") + " " + t.eulerAngles + " " + t.localScale);
        string end = "(5.00, 2.00, 0.00) (0.00, 135.00, 0.00) (1.00, 0.20, 1.00)", start = "(1.00, 1.00, 0.00) (0.00, 0.00, 0.00) (1.00, 1.00, 1.00)";
        // One more step reaches the end pose, and each further two steps swing it between the
        // start and end poses.
        EngineHost.Frame(1);
        Assert.Equal(end, At(t));
        EngineHost.Frame(2);
        Assert.Equal(start, At(t));
        EngineHost.Frame(2);
        Assert.Equal(end, At(t));
        EngineHost.Frames(3, 1);
        Assert.Equal(start, At(t));
    }
}
