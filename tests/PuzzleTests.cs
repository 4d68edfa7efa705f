/*
 * Plays the sliding-tile and puzzle games by pointing at zones laid out along the world x axis and
 * checking where each piece ends up. Zones carry a collider, an occupied flag, an Animator and a
 * child particle system. Pieces sit at z -0.5 and know their current zone, their goal and their
 * manager. Launch hands the pieces to the manager, runs the first frame and fires the HUD event.
 * Drag then presses, moves and releases the pointer one frame at a time, and tests read slots,
 * scales, sorting orders, clips, animator triggers and PlayerSave values.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PuzzleTests : GameTest
{
    /// <summary>
    /// The camera sits at z -10 with its default rotation facing +z, so Pointer can turn a world
    /// point on the z 0 plane into a screen point.
    /// </summary>
    readonly Camera cam;
    readonly AudioClip drag = new AudioClip { name = "drag" }, drop = new AudioClip { name = "drop" }, ok = new AudioClip { name = "ok" },
        fanfare = new AudioClip { name = "fanfare" }, end = new AudioClip { name = "end" };
    /// <summary>
    /// fx is passed as the puzzles' particle animator, whose end_particle trigger marks the end;
    /// hud receives ShowEnd and the AllStars bool.
    /// </summary>
    readonly Animator fx, hud;
    readonly GameObject[] stars;

    public PuzzleTests()
    {
        cam = MainCamera();
        cam.transform.position = new Vector3(0, 0, -10);
        fx = Obj("fx").AddComponent<Animator>();
        hud = Obj("hud").AddComponent<Animator>();
        stars = new[] { Obj("s0"), Obj("s1"), Obj("s2") };
    }

    /// <summary>
    /// The tag is also the object's name and picks the zone's kind, Zone or ZoneOut; occupied marks
    /// the zone as already holding a piece.
    /// </summary>
    static GameObject Zone(float x, string tag = "Zone", bool occupied = false)
    {
        var z = Obj(tag);
        z.tag = tag;
        z.transform.position = new Vector3(x, 0, 0);
        z.AddComponent<BoxCollider>();
        z.AddComponent<ZoneTaquin>().occupied = occupied;
        z.AddComponent<Animator>();
        // The child particle system lets the emission of a validated drop be counted.
        Obj("fx", z.transform).AddComponent<ParticleSystem>();
        return z;
    }

    /// <summary>
    /// Ranks 60, 30, 10 are seconds: a 20 s solve shows two stars and a 5 s solve shows three.
    /// Unlike the mini-game helper, no frame runs here; Launch runs it.
    /// </summary>
    T Game<T>(params object[] more) where T : TaquinManager
    {
        var banner = Obj("banner");
        banner.AddComponent<Text>();
        var m = Make<T>("Game", "area", "plage", "typeOfGame", 1, "scoreRanks", new float[] { 60, 30, 10 }, "textTimer", new Text[0],
            "stars", stars, "itemReward", Obj("reward"), "sticker", Obj("sticker"), "bannerOfVictory", banner, "hudAnimator", hud,
            "fanfare", fanfare, "drag", drag, "drop", drop, "dropOk", ok, "puzzleEnd", end);
        // The extra pairs are set after the common ones, so a test can add fields or replace a
        // common one.
        Set(m, more);
        m.gameObject.AddComponent<AudioSource>();
        return m;
    }

    /// <summary>
    /// Speed 100 lets a piece reach its zone within the few frames Drag waits. z -0.5 keeps pieces
    /// nearer the camera than the zones at z 0.
    /// </summary>
    static TaquinObject Tile(TaquinObject t, TaquinManager m, GameObject at, GameObject goal)
    {
        Set(t, "positionActuelle", at, "positionToGo", goal, "_currentTaquinManager", m, "speed", 100f);
        t.tag = "Taquin";
        t.transform.position = new Vector3(0, 0, -0.5f);
        t.gameObject.AddComponent<BoxCollider>();
        t.gameObject.AddComponent<SpriteRenderer>();
        return t;
    }

    static TaquinObject Tile(TaquinManager m, GameObject at, GameObject goal) => Tile(Make<TaquinObject>("Tile"), m, at, goal);

    /// <summary>The first frame starts the objects, then the HUD's intro ends with its animation event.</summary>
    static void Launch(TaquinManager m, params TaquinObject[] tiles)
    {
        // The pieces are assigned as their GameObjects only here, after every piece has been
        // built.
        Set(m, "taquins", System.Array.ConvertAll(tiles, t => t.gameObject));
        EngineHost.Frame();
        Make<MiniGameHUDAnimationEvent>("hudEvent", "_UiManageClass", m).LaunchMiniGameAnimationEvent();
    }

    void Pointer(float x, bool held, float y = 0)
    {
        // Each call advances one frame, so the manager sees each press, move and release on its
        // own frame.
        EngineHost.SetPointer(cam.WorldToScreenPoint(new Vector3(x, y, 0)), held);
        EngineHost.Frame();
    }

    /// <summary>Press, move, release, then a few frames for the pieces to glide.</summary>
    void Drag(float from, float to)
    {
        Pointer(from, true);
        Pointer(to, true);
        Pointer(to, false);
        EngineHost.Frames(3);
    }

    /// <summary>
    /// ^1 is the final element, the clip the manager played most recently.
    /// </summary>
    static AudioClip Last(TaquinManager m) => m.source.PlayedClips[^1];
    static GameObject Slot(TaquinObject t) => t.positionActuelle;
    static float X(TaquinObject t) => t.transform.position.x;

    [Fact]
    public void TaquinEndsWhenEveryTileIsOnItsOwnEndZone()
    {
        // End zones sit at 3 and 6; a belongs on 3 and b on 6. A single 20 s frame before any move
        // makes the solve time 20 s, which shows two stars, saves 1 and becomes the best time.
        GameObject e1 = Zone(3), e2 = Zone(6);
        var m = Game<TaquinManager>("positionsEnd", new[] { e1.transform, e2.transform });
        TaquinObject a = Tile(m, Zone(-6), e1), b = Tile(m, Zone(-3), e2);
        Launch(m, a, b);
        EngineHost.Frame(20f);
        // A piece may rest on another piece's end zone, and it keeps its z of -0.5 there.
        Drag(-6, 6);
        Assert.Equal(e2, Slot(a));
        Assert.Equal(new Vector3(6, 0, -0.5f), a.transform.position);
        Drag(-3, 3);
        Assert.False(m.inEndScreenShow);
        // Neither both pieces on end zones that are not their own, nor only b at home, ends the
        // game.
        Drag(6, -6);
        Drag(3, 6);
        Assert.False(m.inEndScreenShow);
        // Moving a onto its own zone at 3 puts both pieces home and ends the game.
        Drag(-6, 3);
        Assert.True(m.inEndScreenShow && hud.IsTriggerSet("ShowEnd"));
        Assert.Equal(new[] { true, true, false }, System.Array.ConvertAll(stars, s => s.activeSelf));
        Assert.Equal(1, PlayerSave.Instance.D_StarsGet("plage", 1));
        Assert.Equal(20, PlayerSave.Instance.D_ReflexionHightScoreGet("plage"));
        Assert.Equal(PlayerSave.LastGameType.Reflexion, PlayerSave.Instance.LastGame);
    }

    [Theory]
    [InlineData(5, -1, -1, false, 2, 5, true)]
    [InlineData(5, 3, 1, true, 2, 3, false)]
    [InlineData(45, 50, 2, false, 2, 45, false)]
    [InlineData(100, -1, -1, false, -1, 100, false)]
    public void TaquinStarsBestTimeAndClothFollowTheTime(float seconds, int bestBefore, int starsBefore, bool clothBefore, int starsAfter, int bestAfter, bool reward)
    {
        // Each row seeds the save, then solves in one drag after a frame of the given length. The
        // best time keeps the lower value and treats -1 as none: 5 s against 3 stays 3, and 45 s
        // against 50 becomes 45. Saved stars keep the higher value, so 45 s leaves 2.
        PlayerSave.Instance.D_ReflexionHightScoreSet("plage", bestBefore);
        PlayerSave.Instance.D_StarsSet("plage", starsBefore, 1);
        PlayerSave.Instance.D_UnlockedClothSet("plage", 1, clothBefore);
        GameObject e = Zone(3);
        var m = Game<TaquinManager>("positionsEnd", new[] { e.transform });
        Launch(m, Tile(m, Zone(-3), e));
        EngineHost.Frame(seconds);
        Drag(-3, 3);
        Assert.True(stars[0].activeSelf);
        // A solve under 10 s shows the third star, unlocks the cloth and sets numberOfFill to 5.
        Assert.Equal(seconds < 10, stars[2].activeSelf);
        Assert.Equal(starsAfter, PlayerSave.Instance.D_StarsGet("plage", 1));
        Assert.Equal(bestAfter, PlayerSave.Instance.D_ReflexionHightScoreGet("plage"));
        Assert.Equal(seconds < 10, PlayerSave.Instance.D_UnlockedClothGet("plage", 1));
        // The reward sound and the HUD's AllStars bool come only with a newly unlocked cloth;
        // under 10 s with the cloth already unlocked gives neither.
        Assert.Equal(reward, m.rewardSound && hud.GetBool("AllStars"));
        Assert.True(seconds >= 10 || m.numberOfFill == 5);
        // The fanfare is the last clip in every row.
        Assert.Equal(fanfare, Last(m));
    }

    [Fact]
    public void JungleTilesGoOnlyToFreeZonesAndLockAtHome()
    {
        // z1 and z3 start occupied and z2 free; a sits in z1 and aims for z2, while b is already
        // home in z3.
        GameObject z1 = Zone(-3, occupied: true), z2 = Zone(0), z3 = Zone(3, occupied: true);
        var m = Game<TaquinManagerJungle>("anParticuleSystem", fx);
        TaquinObject a = Tile(m, z1, z2), b = Tile(m, z3, z3);
        Launch(m, a, b);
        // Pressing on a piece that is already home starts no drag.
        Pointer(3, true);
        Assert.Null(m.objectDraging);
        Pointer(3, false);
        // Dropping a onto the occupied z3 sends it back to z1 with the drop sound and bounces z1.
        Drag(-3, 3);
        Assert.Equal(z1, Slot(a));
        Assert.Equal(-3, X(a));
        Assert.Equal(drop, Last(m));
        Assert.Contains("Case_Bounce", z1.GetComponent<Animator>().Triggers);
        // Moving a into the free z2, its goal, moves the occupied flag from z1 to z2 and plays the
        // right-drop sound. z2 is validated with 5 to 8 particles, and with both pieces home play
        // ends and end_particle fires.
        Drag(-3, 0);
        Assert.True(z2.GetComponent<ZoneTaquin>().occupied);
        Assert.False(z1.GetComponent<ZoneTaquin>().occupied);
        Assert.Equal(ok, Last(m));
        Assert.Contains("Case_Validated", z2.GetComponent<Animator>().Triggers);
        Assert.InRange(z2.GetComponentInChildren<ParticleSystem>().EmittedCount, 5, 8);
        Assert.True(!m.inMiniGame && fx.IsTriggerSet("end_particle"));
        Assert.Equal(PlayerSave.LastGameType.Reflexion, PlayerSave.Instance.LastGame);
    }

    [Fact]
    public void PlageTileStaysOnlyOnItsOwnZone()
    {
        // A free zone at 0 that is not the piece's goal.
        GameObject s = Zone(-3), g = Zone(3);
        Zone(0);
        var m = Game<TaquinPlage>("positionsEnd", new[] { g.transform });
        var a = Tile(m, s, g);
        Launch(m, a);
        // Dropping on it sends the piece back to s with the drop sound; only its goal zone keeps
        // it.
        Drag(-3, 0);
        Assert.Equal(s, Slot(a));
        Assert.Equal(-3, X(a));
        Assert.Equal(drop, Last(m));
        Drag(-3, 3);
        Assert.Equal(g, Slot(a));
        // Reaching the goal plays the right-drop sound and then the fanfare as the last two clips.
        // Once the end screen shows, pressing the piece starts no drag.
        Assert.Equal(new[] { ok, fanfare }, m.source.PlayedClips.GetRange(m.source.PlayedClips.Count - 2, 2));
        Assert.True(m.inEndScreenShow);
        Pointer(3, true);
        Assert.Null(m.objectDraging);
    }

    [Fact]
    public void PuzzlePiecesSwapGoOutAndEndWhenAllAreHome()
    {
        // There are two board zones and an out zone at 3. p1 starts on z2 but belongs on z1; p2
        // starts in a second out zone at 6 and belongs on z2.
        GameObject z1 = Zone(-3), z2 = Zone(0), out1 = Zone(3, "ZoneOut");
        var m = Game<PuzzleManager>("anParticuleSystem", fx);
        TaquinObject p1 = Tile(m, z2, z1), p2 = Tile(m, Zone(6, "ZoneOut"), z2);
        Launch(m, p1, p2);
        // Dropping p1 onto p2 swaps them: p2 lands home at finalScale, p1 takes p2's out zone, and
        // the clip is drop.
        Drag(0, 6);
        Assert.True(Slot(p1).tag == "ZoneOut" && Slot(p2) == z2);
        Assert.Equal(m.finalScale, p2.transform.localScale.x);
        Assert.Equal(drop, Last(m));
        // Moved to a free out zone, p1 goes back to defaultScale.
        Drag(6, 3);
        Assert.Equal(out1, Slot(p1));
        Assert.Equal(m.defaultScale, p1.transform.localScale.x);
        // While held, p1 draws at sorting order 5. With the pointer at (8.6, 2), p1 follows to y 2
        // but stays at x 3.
        Pointer(3, true);
        Assert.Equal(5, p1.GetComponent<Renderer>().sortingOrder);
        Pointer(8.6f, true, 2);
        Assert.Equal(3, X(p1), 3);
        Assert.Equal(2, p1.transform.position.y, 3);
        // Released there, p1 stays in out1 and drops back to order 0, and nothing has ended.
        Pointer(8.6f, false, 2);
        EngineHost.Frame();
        Assert.Equal(out1, Slot(p1));
        Assert.Equal(0, p1.GetComponent<Renderer>().sortingOrder);
        Assert.False(fx.IsTriggerSet("end_particle"));
        // Home on z1, p1 takes finalScale with the right-drop sound, and with both pieces home
        // play ends; EndPuzzleSound then plays the end clip.
        Drag(3, -3);
        Assert.Equal(ok, Last(m));
        Assert.Equal(m.finalScale, p1.transform.localScale.x);
        Assert.True(!m.inMiniGame && fx.IsTriggerSet("end_particle"));
        m.EndPuzzleSound();
        Assert.Equal(end, Last(m));
    }

    [Fact]
    public void FleuvePieceIsRightInAnySlotOfItsList()
    {
        GameObject z1 = Zone(-3), z2 = Zone(0);
        var m = Game<PuzzleFleuveManager>("anParticuleSystem", fx);
        // Both pieces list z1 and z2 as acceptable zones, so either board zone counts as right for
        // either piece.
        TaquinObject p1 = Tile(Make<ObjectPuzzleFleuve>("p1", "AllpositionToGo", new[] { z1, z2 }, "MycurrentTaquinManager", m), m, Zone(3), z1);
        TaquinObject p2 = Tile(Make<ObjectPuzzleFleuve>("p2", "AllpositionToGo", new[] { z1, z2 }, "MycurrentTaquinManager", m), m, Zone(6), z2);
        Launch(m, p1, p2);
        // p1 dropped on z2, which is not its positionToGo, still gets the right-drop sound.
        Drag(3, 0);
        Assert.Equal(z2, Slot(p1));
        Assert.Equal(ok, Last(m));
        Assert.Equal(0, X(p1));
        // p2 dropped onto the held z2 takes it and sends p1 to p2's old zone at x 6; play
        // continues.
        Drag(6, 0);
        Assert.True(Slot(p2) == z2 && X(p1) == 6);
        Assert.False(fx.IsTriggerSet("end_particle"));
        // p1 dropped on z1 leaves both pieces in listed zones and ends play.
        Drag(6, -3);
        Assert.Equal(ok, Last(m));
        Assert.True(!m.inMiniGame && fx.IsTriggerSet("end_particle"));
    }

    [Theory]
    [InlineData("puzzle", "Zone")]
    [InlineData("fleuve", "Zone")]
    [InlineData("fleuve", "ZoneOut")]
    [InlineData("tuto", "Zone")]
    [InlineData("tuto", "Taquin")]
    public void APieceReleasedWhereItCannotGoIsLetGoInItsSlot(string game, string tag)
    {
        // In every row the target zone is marked occupied, tagged Zone or ZoneOut; in the Taquin
        // row it also holds a piece already at home. The drop is refused in each case.
        TaquinManager m = game == "puzzle" ? Game<PuzzleManager>("anParticuleSystem", fx)
            : game == "fleuve" ? Game<PuzzleFleuveManager>("anParticuleSystem", fx) : Game<PuzzleManagerTuto>("anEnd", fx);
        GameObject home = Zone(-3), there = Zone(3, tag == "ZoneOut" ? tag : "Zone", true);
        TaquinObject p = Tile(game == "fleuve" ? Make<ObjectPuzzleFleuve>("p", "AllpositionToGo", new[] { there }, "MycurrentTaquinManager", m) : Make<TaquinObject>("p"), m, home, there);
        // A piece already home that keeps its "Taquin" tag.
        Launch(m, tag == "Taquin" ? new[] { p, Tile(m, there, there) } : new[] { p });
        // The piece returns home to x -3 with its collider on and sorting order 0, and no drag
        // remains.
        Drag(-3, 3);
        Assert.Null(m.objectDraging);
        Assert.True(Slot(p) == home && X(p) == -3);
        Assert.True(p.GetComponent<Collider>().enabled && p.GetComponent<Renderer>().sortingOrder == 0);
    }

    [Fact]
    public void TutorialPlacesPiecesThenSavesItsStep()
    {
        // anEnd and anTuto are the tutorial's own animators; inTutoShow starts with the tutorial
        // showing.
        Animator anEnd = Obj("end").AddComponent<Animator>(), anTuto = Obj("tuto").AddComponent<Animator>();
        GameObject g = Zone(3);
        var m = Game<PuzzleManagerTuto>("anEnd", anEnd, "anTuto", anTuto, "inTutoShow", true);
        var p = Tile(m, Zone(-3), g);
        var final = new Sprite();
        Set(p, "finalSprite", final);
        // Two inactive children are checked later, when placing the piece switches both on.
        Obj("glow", p.transform).SetActive(false);
        Obj("shine", p.transform).SetActive(false);
        // Only one frame runs and the HUD event is never fired; the piece is assigned afterwards.
        EngineHost.Frame();
        Set(m, "taquins", new[] { p.gameObject });
        // Presses are ignored while the tutorial shows.
        Pointer(-3, true);
        Assert.Null(m.objectDraging);
        Pointer(-3, false);
        // Ending the tutorial sets endShow on the tutorial animator and starts the hand hint on
        // anEnd.
        m.EndTheTutorial();
        Assert.True(anTuto.IsTriggerSet("endShow") && anEnd.IsTriggerSet("beginHandShow"));
        // A miss plays drop and ends the hand hint.
        Drag(-3, 0);
        Assert.Equal(drop, Last(m));
        Assert.True(anEnd.IsTriggerSet("endHandShow"));
        // Placing the piece swaps in finalSprite, turns on both children, retags it TaquinPlaced,
        // ends play and plays the fanfare.
        Drag(-3, 3);
        Assert.Equal(final, p.GetComponent<SpriteRenderer>().sprite);
        Assert.True(p.transform.GetChild(0).gameObject.activeSelf && p.transform.GetChild(1).gameObject.activeSelf);
        Assert.Equal("TaquinPlaced", p.tag);
        Assert.True(!m.inMiniGame && anEnd.IsTriggerSet("endShow"));
        Assert.Equal(fanfare, Last(m));
        // The private static instance field is set to null through reflection before the step is
        // read back as 1, so the read does not go through the object the game held.
        typeof(PlayerSave).GetField("instance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
        Assert.Equal(1, PlayerSave.Instance.tutoStepGet());
    }
}
