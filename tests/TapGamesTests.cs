/*
 * Exercises the tap mini-games: jungle, mangrove and mountain trees, urban windows and wind
 * turbines. Each test builds a manager and its tap objects in code, steps time with EngineHost and
 * taps with TapOn. Manager<T> builds the scaffolding shared by all managers, and AssertEnded
 * checks the end state common to every game. Assertions read score, error counts, animator
 * parameters and triggers, sprites and the clips the manager's AudioSource played.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TapGamesTests : GameTest
{
    /// <summary>
    /// A single shared clip, so each test can check whether this exact sound was played as the
    /// next-wave, window-off or wind sound.
    /// </summary>
    private readonly AudioClip clip = new AudioClip { name = "clip" };

    public TapGamesTests()
    {
        // Places the camera in front of the z = 0 plane, where every tap object is positioned.
        MainCamera().transform.position = new Vector3(0, 0, -10);
    }


    /// <summary>The scene's "Manager" with its AudioSource, HUD and end screen; slots at x = -4, 0, 4...</summary>
    private T Manager<T>(int slots, params object[] fields) where T : TapTableauClass
    {
        var banner = Obj("Banner");
        banner.AddComponent<Image>();
        Obj("Text", banner.transform).AddComponent<Text>();
        var go = new GameObject("Manager");
        // The object starts inactive, so the component added next does not get Awake or OnEnable
        // until its fields are set and the object is activated.
        go.SetActive(false);
        go.AddComponent<AudioSource>();
        T m = go.AddComponent<T>();
        // With these ranks the jungle test ends on score 1 and expects only the first star lit.
        // Slot i sits at x = 4i - 4, so four slots give -4, 0, 4 and 8.
        Set(m, "scoreRanks", new[] { 1f, 2f, 30f }, "textScore", new Text[0], "textTimer", new Text[0], "scoreEnd", Obj("End").AddComponent<Text>(),
            "stars", new[] { Obj("S0"), Obj("S1"), Obj("S2") }, "itemReward", Obj("Reward"), "sticker", Obj("Sticker"), "bannerOfVictory", banner,
            "hudAnimator", Obj("Hud").AddComponent<Animator>(),
            "PositionTaps", Enumerable.Range(0, slots).Select(i => { var s = Obj("Slot"); s.transform.position = new Vector3(i * 4 - 4, 0, 0); return s.transform; }).ToArray());
        // The test's own fields are set after the shared ones and still before activation.
        Set(m, fields);
        go.SetActive(true);
        return m;
    }

    /// <summary>
    /// The high argument is the high score the save must now hold for the area.
    /// </summary>
    private static void AssertEnded(TapTableauClass m, string area, int high)
    {
        Assert.False(m.inMiniGame);
        // Assert.Single with a value requires ShowEnd to appear exactly once, so an end that fires
        // twice fails here.
        Assert.Single(EngineHost.GetField<Animator>(m, "hudAnimator").Triggers, "ShowEnd");
        Assert.Equal(PlayerSave.LastGameType.Action, PlayerSave.Instance.LastGame);
        Assert.Equal(high, PlayerSave.Instance.D_ActionHightScoreGet(area));
    }

    /// <summary>A jungle tap prefab: the animated root, its particles, and the touch child.</summary>
    private static GameObject JungleTap(bool good)
    {
        var p = EngineHost.Prefab("Tap");
        p.AddComponent<Animator>();
        p.AddComponent<ParticleSystem>();
        // The touch component sits on a child collider, so the tests reach the root's Animator
        // through TapOkay.an or transform.parent.
        var hit = new GameObject("Hit");
        hit.transform.SetParent(p.transform);
        hit.AddComponent<BoxCollider>();
        Set(hit.AddComponent<TapOkay>(), "good", good);
        return p;
    }

    /// <summary>
    /// One slot at x = -4 and a 9-unit timer, with one-element timer-change arrays.
    /// </summary>
    private TapTableauJungle Jungle(bool good) => Manager<TapTableauJungle>(1, "area", "jungle", "timer", 9f,
        "allTap", new List<GameObject> { JungleTap(good) }, "timerChangePannel", new float[1], "timerChangePannelBase", new float[1]);

    [Fact]
    public void JungleTapsSpawnScoreOnceLeaveAndTheGameEndsRated()
    {
        var m = Jungle(true);
        EngineHost.Frame();
        m.LaunchMiniGame();
        EngineHost.Frame();
        var first = Object.FindObjectOfType<TapOkay>();
        // The spawned tap must still be showing after 143 frames and must be leaving by frame 193.
        EngineHost.Frames(143);
        Assert.False(first.an.GetBool("ending"));
        EngineHost.Frames(50);
        Assert.True(first.an.GetBool("ending"));
        // Calls the win-end state callback by hand, standing in for the animator reaching that
        // state, and the tap is gone one frame later.
        new endtapWin().OnStateEnter(first.an, default, 0);
        EngineHost.Frame();
        Assert.True(first == null);

        TapOkay tap = null;
        // Polls for up to 200 frames for the next spawn.
        for (int i = 0; i < 200 && tap == null; i++)
        {
            EngineHost.Frame();
            tap = Object.FindObjectOfType<TapOkay>();
        }
        Assert.False(tap.transform.parent.GetComponent<Animator>().GetBool("ending"));
        // The double tap must score only once and start the hit animation and particle burst.
        TapOn(tap);
        TapOn(tap);
        Assert.Equal(1, m.score);
        Assert.Equal(1, tap.an.GetFloat("IsAnimating"));
        Assert.InRange(tap.an.GetComponent<ParticleSystem>().EmittedCount, 5, 8);

        // Runs past the timer so the game ends with score 1.
        EngineHost.Frames(540);
        AssertEnded(m, "jungle", 1);
        Assert.True(EngineHost.GetField<GameObject[]>(m, "stars")[0].activeSelf);
        Assert.False(EngineHost.GetField<GameObject[]>(m, "stars")[1].activeSelf);
    }

    [Fact]
    public void JungleBadTapCountsOneErrorAndLeavesOnlyAfterItsAnimation()
    {
        var m = Jungle(false);
        EngineHost.Frame();
        m.LaunchMiniGame();
        EngineHost.Frames(2);
        var tap = Object.FindObjectOfType<TapOkay>();
        TapOn(tap);
        TapOn(tap);
        // Two taps on a bad tap count one error, not two.
        Assert.Equal(1, Errors(m));
        Assert.Equal(0, m.score);
        // Even after 200 frames the bad tap stays until the fail state's exit callback runs.
        EngineHost.Frames(200);
        Assert.False(tap.an.GetBool("ending"));
        new endTapFail().OnStateExit(tap.an, default, 0);
        EngineHost.Frame();
        Assert.True(tap.an.GetBool("ending"));
        // Once the tap is leaving, a further tap counts a second error.
        TapOn(tap);
        Assert.Equal(2, Errors(m));
    }

    private static GameObject Tree(bool good, Sprite sprite)
    {
        var p = EngineHost.Prefab("Tree");
        // The tag lets the test find good and bad trees with FindGameObjectsWithTag.
        p.tag = good ? "Tap" : "BadTap";
        p.AddComponent<SpriteRenderer>();
        p.AddComponent<BoxCollider>();
        Set(p.AddComponent<TapObjectMangrove>(), "good", good, "treeSprite", sprite);
        return p;
    }

    [Theory]
    [InlineData("mangrove")]
    [InlineData("mountain")]
    public void TreesCountOnceAndTheNextWaveComesOnceEveryGoodTreeIsTapped(string area)
    {
        // A fixed seed makes the spawn repeatable, so the assert below can rely on several good
        // trees and at least one bad one.
        Random.InitState(2);
        Sprite grown = new Sprite(), end = new Sprite();
        var fields = new object[] { "area", area, "timer", 60f, "nextWave", clip, "treeSprite", new[] { grown }, "treeSpriteEnd", new[] { end },
            "allTap", new List<GameObject> { Tree(true, grown), Tree(false, null) } };
        // TapTableauMountain is stored as a TapTableauWave, so both areas run the same checks.
        TapTableauWave m = area == "mangrove" ? Manager<TapTableauWave>(4, fields) : Manager<TapTableauMountain>(4, fields);
        EngineHost.Frame();
        m.LaunchMiniGame();
        EngineHost.Frame();
        var good = GameObject.FindGameObjectsWithTag("Tap").Select(g => g.GetComponent<SpriteRenderer>()).ToArray();
        var bad = GameObject.FindGameObjectsWithTag("BadTap");
        Assert.True(good.Length > 1 && bad.Length > 0);
        // Taps, twice each, every bad tree and every good tree except the first.
        foreach (var t in bad.Concat(good.Skip(1).Select(s => s.gameObject)))
        {
            TapOn(t.transform);
            TapOn(t.transform);
        }
        Assert.Equal(bad.Length, Errors(m));
        Assert.Equal(good.Length - 1, m.score);
        // Tapped good trees keep the grown sprite, and the next-wave clip stays silent while one
        // good tree is untapped.
        Assert.Same(grown, good[1].sprite);
        Assert.DoesNotContain(clip, m.source.PlayedClips);

        // Tapping the last good tree completes the wave. The mangrove tree swaps to its end sprite
        // within 60 frames and is gone 80 frames later, while the mountain test checks removal
        // straight after the tap.
        TapOn(good[0]);
        if (area == "mangrove")
        {
            EngineHost.Frames(60);
            Assert.Same(end, good[0].sprite);
            EngineHost.Frames(80);
        }
        Assert.True(good[0] == null);
        Assert.Single(m.source.PlayedClips, clip);
        // The new wave fills all four slots.
        Assert.Equal(4, GameObject.FindGameObjectsWithTag("Tap").Length + GameObject.FindGameObjectsWithTag("BadTap").Length);
        Assert.Equal(good.Length, m.score);
    }

    [Fact]
    public void UrbainLightsWindowsOnATimerAndTapsScoreOrCountAnError()
    {
        var unlit = new List<GameObject>();
        // The test keeps this list object, so it can watch windows leave the unlit list and return
        // to it.
        var m = Manager<TapUrbainManager>(0, "area", "urbain", "timer", 60f, "tapNotLightUp", unlit);
        Sprite[] sprites = { new Sprite(), new Sprite() };
        var windows = Enumerable.Range(0, 4).Select(i =>
        {
            var w = Make<TapObjectUrbain>("Window", "mySprites", sprites, "offSound", clip);
            w.gameObject.AddComponent<SpriteRenderer>();
            w.gameObject.AddComponent<BoxCollider>();
            // Four windows at x = -3, -1, 1 and 3, each with a hidden Light child.
            w.transform.position = new Vector3(i * 2 - 3, 0, 0);
            Obj("Light", w.transform).SetActive(false);
            unlit.Add(w.gameObject);
            return w;
        }).ToArray();
        EngineHost.Frame();
        m.LaunchMiniGame();
        EngineHost.Frame();
        // After 55 frames exactly one window must be lit, with the second sprite and its light
        // child shown.
        EngineHost.Frames(55);
        var lit = windows.Single(w => w.lighted);
        Assert.Same(sprites[1], lit.GetComponent<SpriteRenderer>().sprite);
        Assert.True(lit.transform.GetChild(0).gameObject.activeSelf);

        // Tapping the lit window scores, restores the first sprite, hides the light, plays the off
        // sound and returns the window to the unlit list, giving four entries.
        TapOn(lit);
        Assert.Equal(1, m.score);
        Assert.False(lit.transform.GetChild(0).gameObject.activeSelf);
        Assert.Same(sprites[0], lit.GetComponent<SpriteRenderer>().sprite);
        Assert.Contains(clip, m.source.PlayedClips);
        Assert.Equal(4, unlit.Count);

        var other = windows.First(w => !w.lighted);
        // Tapping an unlit window counts one error, and the window reports lighted afterwards.
        TapOn(other);
        Assert.Equal(1, Errors(m));
        Assert.True(other.lighted);
    }

    [Fact]
    public void EolienneSpeedScoresDecaysRisesWithTapsAndTheGameEndsOnce()
    {
        var m = Manager<TapEolienneManager>(0, "area", "eolienne", "timer", 30f);
        Eolienne Rotor(bool good, float x)
        {
            // Only the wind sound uses the shared clip, so the clip checks concern the wind sound
            // alone.
            var e = Make<Eolienne>("Rotor", "tapEolienneManager", m, "good", good, "wind_Blow", clip, "tree_Blow", new AudioClip());
            Set(e, "animationa", e.gameObject.AddComponent<Animation>());
            e.gameObject.AddComponent<BoxCollider>();
            e.transform.position = new Vector3(x, 0, 0);
            Obj("Wind", e.transform);
            return e;
        }
        var rotor = Rotor(true, -2);
        var decoy = Rotor(false, 2);
        // The legacy Animation's "Turn" state, whose speed mirrors the rotor's state.
        AnimationState turn = EngineHost.GetField<Animation>(rotor, "animationa")["Turn"];
        EngineHost.Frame();
        m.LaunchMiniGame();
        EngineHost.Frames(60);
        // After 60 frames the speed is about 1.375, the score lies between 1.4 and 1.5 and the
        // turn speed is 1.1.
        Assert.Equal(1.375f, EngineHost.GetField<float>(rotor, "speed"), 2);
        Assert.InRange(m.score, 1.4f, 1.5f);
        Assert.Equal(1.1f, turn.speed);

        // Tapping the good rotor raises the turn speed to 1.8, and tapping the decoy counts one
        // error.
        TapOn(rotor);
        TapOn(decoy);
        Assert.Equal(1.8f, turn.speed);
        Assert.Equal(1, Errors(m));

        // After 1200 more frames the wind clip has played exactly once, the rotor has stopped and
        // its Wind child is hidden.
        EngineHost.Frames(1200);
        Assert.Single(m.source.PlayedClips, clip);
        Assert.Equal(0, turn.speed);
        Assert.False(rotor.transform.GetChild(0).gameObject.activeSelf);
        EngineHost.Frames(600);
        // The saved high score is the final score truncated to an int.
        AssertEnded(m, "eolienne", (int)m.score);
    }

    [Fact]
    public void EndFailEolienneClearsTouched()
    {
        // Both the enter and the update callbacks must clear Touched.
        var an = Obj("Eolienne").AddComponent<Animator>();
        an.SetBool("Touched", true);
        new EndFailEolienne().OnStateEnter(an, default, 0);
        Assert.False(an.GetBool("Touched"));
        an.SetBool("Touched", true);
        new EndFailEolienne().OnStateUpdate(an, default, 0);
        Assert.False(an.GetBool("Touched"));
    }
}
