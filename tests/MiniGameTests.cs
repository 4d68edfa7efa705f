/*
 * Builds each mini-game manager from the star, banner, sticker, HUD animator, sound and score-text
 * fields that all three games share, plus the game's own field pairs, then runs one frame. Play
 * starts only when the HUD's animation event is fired. From there tests step frames, move the
 * pointer, and call collision, tap and answer handlers directly. They then read back scores, star
 * objects, played clips, animator triggers and the values PlayerSave holds. The catch helpers also
 * fill a list of slot images that record which items were caught.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

/// <summary>Catch, poacher and quiz games, started by the HUD's animation event, to their end screen.</summary>
public class MiniGameTests : GameTest
{
    /// <summary>
    /// Three star objects handed to every manager; the rating shown on the end screen is read as
    /// how many of them are active.
    /// </summary>
    readonly GameObject[] stars;
    readonly GameObject sticker, banner;
    readonly Animator hud;
    /// <summary>
    /// Given to each manager as one-element arrays; tests read their text to see what the game
    /// displayed.
    /// </summary>
    readonly Text scoreText = Txt(), timerText = Txt();
    /// <summary>
    /// Filled by Catch with three clear images; a caught scoring item raises an image's alpha to 1,
    /// so alpha shows which slots are used.
    /// </summary>
    readonly List<GameObject> slots = new List<GameObject>();
    /// <summary>
    /// Named clips let PlayedClips sequences be compared by reference: good and fail are also the
    /// catch items' and the quiz's right and wrong sounds.
    /// </summary>
    readonly AudioClip fanfare = new AudioClip { name = "fanfare" }, fail = new AudioClip { name = "fail" }, good = new AudioClip { name = "good" };

    public MiniGameTests()
    {
        stars = new[] { Obj("S1"), Obj("S2"), Obj("S3") };
        sticker = Obj("Sticker");
        banner = Obj("Banner");
        // The banner gets an Image and a child Text, read back as the banner sprite and
        // BannerText.
        banner.AddComponent<Image>();
        Obj("BannerText", banner.transform).AddComponent<Text>();
        // Triggers set on this Animator, such as ShowEnd, are how the tests see the HUD switch to
        // the end screen.
        hud = Obj("Hud").AddComponent<Animator>();
    }

    static Text Txt() => new GameObject("Text").AddComponent<Text>();
    int StarCount => stars.Count(s => s.activeSelf);
    Text BannerText => banner.GetComponentInChildren<Text>();

    /// <summary>
    /// Shared field pairs come first and the game's own pairs are appended. The manager then gets
    /// an AudioSource and one frame before it is returned, so every test starts from a manager that
    /// has run its first frame but has not been launched.
    /// </summary>
    T Game<T>(string area, int type, float[] ranks, params object[] fields) where T : UiManageClass
    {
        var m = Make<T>("Manager", new object[] { "area", area, "typeOfGame", type, "scoreRanks", ranks, "stars", stars, "itemReward", Obj("Reward"),
            "sticker", sticker, "bannerOfVictory", banner, "hudAnimator", hud, "fanfare", fanfare, "scoreFail", fail,
            "textScore", new[] { scoreText }, "textTimer", new[] { timerText } }.Concat(fields).ToArray());
        m.gameObject.AddComponent<AudioSource>();
        EngineHost.Frame();
        return m;
    }

    /// <summary>
    /// Fires the HUD animation event with its manager field pointed at m; the catch test shows
    /// nothing follows the pointer before this call.
    /// </summary>
    static void Launch(UiManageClass m) => Make<MiniGameHUDAnimationEvent>("HudEvent", "_UiManageClass", m).LaunchMiniGameAnimationEvent();

    // ---- catch ----

    GameObject Item(string tag)
    {
        // Prefabs are tagged so Tagged can find their spawned copies; each carries ObjectCatch
        // with the good and fail clips, which is why a hit adds one of them to the played clips.
        var p = EngineHost.Prefab(tag);
        p.tag = tag;
        Set(p.AddComponent<ObjectCatch>(), "goodSound", good, "badSound", fail);
        return p;
    }

    T Catch<T>(params object[] fields) where T : CatcherSea
    {
        // Two spawn lines at x 5, y -1 and y 1 serve as both line positions and spawners, so items
        // appear at x 5 and travel left along y ±1. Ranks 1, 2, 3 make each scoring catch worth
        // one star.
        MainCamera();
        var spawners = new[] { Obj("Sp0").transform, Obj("Sp1").transform };
        spawners[0].position = new Vector3(5, -1, 0);
        spawners[1].position = new Vector3(5, 1, 0);
        for (int i = 0; i < 3; i++)
        {
            // Slots start fully transparent; xUnit builds a new test instance per test, so the
            // list starts empty each time.
            slots.Add(Obj("Slot"));
            slots[i].AddComponent<Image>().color = Color.clear;
        }
        return Game<T>("sea", 0, new float[] { 1, 2, 3 }, new object[] { "Catcher", Obj("Catcher"), "positionLines", spawners, "Spawners", spawners,
            "catchableGoodItem", new List<GameObject> { Item("Scoring") }, "catchableItem", new List<GameObject> { Item("Error") },
            "timerSpawnBase", 2f, "speedForTheObectCatch", 2f, "objectCaugth", slots }.Concat(fields).ToArray());
    }

    // As the physics would on contact with the catcher.
    static void Hit(GameObject item) => typeof(ObjectCatch).GetMethod("OnTriggerEnter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(item.GetComponent<ObjectCatch>(), null);

    /// <summary>
    /// Live spawns are counted by tag; objects destroyed by the game drop out of this result.
    /// </summary>
    static GameObject[] Tagged(string tag) => GameObject.FindGameObjectsWithTag(tag);

    [Fact]
    public void SeaCatchRunsFromTheHudToAWin()
    {
        var m = Catch<CatcherSea>();
        Transform catcher = m.Catcher.transform;
        EngineHost.SetPointer(new Vector3(960, 756), false); // world y 2
        // Three frames with the pointer set but no launch leave the catcher at y 0.
        EngineHost.Frames(3);
        Assert.Equal(0, catcher.position.y);
        Launch(m);
        EngineHost.Frames(3);
        // After launch, the catcher reaches the pointer's y of 2 within three frames.
        Assert.Equal(2, catcher.position.y, 3);
        EngineHost.SetPointer(new Vector3(960, 1000), false); // above the range
        GameObject first = Tagged("Scoring").Single();
        EngineHost.Frame();
        // A pointer higher than that leaves the catcher at 2, so its height is capped there; the
        // first scoring item has already left x 5 along one of the lines at y ±1.
        Assert.Equal(2, catcher.position.y, 3);
        Assert.True(first.transform.position.x < 5 && System.Math.Abs(first.transform.position.y) == 1);

        EngineHost.Frames(596); // 10.0 s of play
        // Counting 3 + 1 + 596 gives 600 frames since launch. By then the first item has crossed
        // and been destroyed, and no error item has spawned.
        Assert.True(first == null);
        Assert.Empty(Tagged("Error"));
        // Exactly one error item appears in the next 100 frames; the scoring items live at that
        // moment are the ones caught below.
        EngineHost.Frames(100);
        Assert.Single(Tagged("Error"));
        GameObject[] caught = Tagged("Scoring");
        // A hit destroys the item, counts one point and lights the first slot.
        Hit(caught[0]);
        EngineHost.Frame();
        Assert.True(caught[0] == null);
        Assert.Equal("1/20 points", scoreText.text);
        Assert.Equal(1, slots[0].GetComponent<Image>().color.a);
        // The third point reaches the top rank of 3 and ends the game inside the hit itself, with
        // no further frame.
        Hit(caught[1]);
        Hit(caught[2]);

        Assert.True(m.inEndScreenShow && hud.IsTriggerSet("ShowEnd"));
        Assert.Equal(3, StarCount);
        Assert.Equal(new[] { good, good, good, fanfare }, m.source.PlayedClips);
        // The saved star value is the shown count minus one, so three shown stars are stored as 2.
        // The high score is the score, 3.
        Assert.Equal(2, PlayerSave.Instance.D_StarsGet("sea", 0));
        Assert.Equal(3, PlayerSave.Instance.D_ActionHightScoreGet("sea"));
        Assert.Equal(PlayerSave.LastGameType.Action, PlayerSave.Instance.LastGame);
        // After the end, the remaining item, the timer text and the spawners all stay unchanged
        // for 200 frames.
        Vector3 left = caught[3].transform.position;
        string time = timerText.text;
        EngineHost.Frames(200);
        Assert.Equal(left, caught[3].transform.position);
        Assert.Equal(time, timerText.text);
        Assert.Single(Tagged("Error"));
    }

    [Theory]
    [InlineData(0, 0, false, "Too bad!")]
    [InlineData(2, 2, false, "Well done!")]
    [InlineData(3, 6, true, "Well done!")]
    public void ErrorEndsTheCatchAndTheEndSoundsFollowTheStars(int score, int fills, bool allStars, string text)
    {
        // Each row sets the score directly, then ends the game with an error item. With ranks 1,
        // 2, 3 the star count equals the score, and only a score of 0 gives "Too bad!" and the
        // purple banner sprite.
        var m = Catch<CatcherSea>();
        Launch(m);
        m.score = score;
        GameObject bad = Object.Instantiate(Item("Error"));
        bad.transform.position = Vector3.right;
        EngineHost.Frame();
        Hit(bad);
        EngineHost.Frame();
        Assert.True(m.inEndScreenShow && hud.IsTriggerSet("ShowEnd"));
        Assert.Equal(score, StarCount);
        Assert.Equal(text, BannerText.text);
        Assert.Equal(score == 0 ? "banner_purple" : null, banner.GetComponent<Image>().sprite?.name);
        // The sticker survives only with all three stars; in the other rows Unity's null check
        // shows it destroyed.
        Assert.Equal(allStars, sticker != null);
        // The error hit plays fail first. The end sound is fanfare when any star was earned and
        // fail when none was.
        Assert.Equal(new[] { fail, score > 0 ? fanfare : fail }, m.source.PlayedClips);

        // A SoundEndMiniGame bound to the finished manager plays on its own source, so these
        // counts leave out the game's sounds.
        AudioClip fill = new AudioClip(), stamp = new AudioClip(), item = new AudioClip();
        var source = Obj("EndAudio").AddComponent<AudioSource>();
        var end = Make<SoundEndMiniGame>("End", "ui", m, "starFill", fill, "objectStamp", stamp, "itemGet", item, "source", source);
        // Eight StartFill calls are more than any expected count, so the result caps the fill
        // plays: 0 for no stars, 2 for two, 6 for three.
        for (int i = 0; i < 8; i++)
        {
            end.StartFill();
        }
        // The stamp and item clips play only when all stars were earned.
        end.ObjectStamp();
        end.ObjectReward();
        Assert.Equal(fills, source.PlayedClips.Count(c => c == fill));
        Assert.Equal(allStars, source.PlayedClips.Contains(stamp) && source.PlayedClips.Contains(item));
    }

    [Fact]
    public void NecessaryCatchScoresWithoutASlot()
    {
        var m = Catch<CatcherSea>();
        Launch(m);
        // The item is tagged Necessary, a tag in neither spawn list. It scores like a good catch
        // but leaves slot 0 clear.
        GameObject item = Object.Instantiate(Item("Necessary"));
        item.transform.position = Vector3.right;
        EngineHost.Frame();
        Hit(item);
        EngineHost.Frame();
        Assert.True(m.score == 1 && item == null && slots[0].GetComponent<Image>().color.a == 0);
    }

    [Fact]
    public void RiverCatchAddsRoadsAndPauseStopsItAndItsMotor()
    {
        // The motor is playing before setup; building the manager stops it, and launching starts
        // it again.
        var road = EngineHost.Prefab("Road");
        road.tag = "Road";
        var motor = Obj("Motor").AddComponent<AudioSource>();
        motor.Play();
        var m = Catch<CatcherFleuveManager>("roads", new[] { road }, "timerSpawnRoadsBase", 1f, "motor", motor);
        Assert.False(motor.isPlaying);
        Launch(m);
        // With a road timer of 1, ninety frames after launch give two roads, both near x 16.
        EngineHost.Frames(90);
        Assert.True(motor.isPlaying);
        Assert.Equal(2, Tagged("Road").Length);
        Assert.All(Tagged("Road"), r => Assert.Equal(16, r.transform.position.x, 1));

        // While paused nothing advances: the motor stops and no roads are added. The item and the
        // timer text stay unchanged, and the catcher ignores the pointer at y 2.
        m.inPause = true;
        EngineHost.SetPointer(new Vector3(960, 756), false);
        Vector3 item = Tagged("Scoring").Single().transform.position;
        string time = timerText.text;
        EngineHost.Frames(120);
        Assert.False(motor.isPlaying);
        Assert.Equal(2, Tagged("Road").Length);
        Assert.Equal(item, Tagged("Scoring").Single().transform.position);
        Assert.Equal(time, timerText.text);
        Assert.Equal(0, m.Catcher.transform.position.y);
        // Unpausing restarts the motor and lets the catcher move up on the next frame.
        m.inPause = false;
        EngineHost.Frame();
        Assert.True(motor.isPlaying && m.Catcher.transform.position.y > 0);
    }

    // ---- poachers ----

    /// <summary>The poacher game with poachers that carry their script and a collider, walking to a goal 1 below the spots.</summary>
    BraconierManager Poachers(float speed, float timer, Transform[] spots, Text end)
    {
        MainCamera();
        var poacher = EngineHost.Prefab("Poacher");
        poacher.tag = "Poacher";
        poacher.AddComponent<SpriteRenderer>();
        poacher.AddComponent<BoxCollider2D>();
        // The prefab's speed is set here: 0 keeps poachers on their spot, and 2 lets them reach
        // the goal.
        poacher.AddComponent<ObjectBraconnier>().speed = speed;
        var goal = Obj("Goal").transform;
        goal.position = new Vector3(0, -1, 0);
        // Ranks 3, 2, 1 line up with error counts in the rating test: 0 errors show three stars, 2
        // errors one star, 3 errors none.
        var m = Game<BraconierManager>("braconnier", 0, new float[] { 3, 2, 1 }, "Braconiers", new[] { poacher }, "Positions", spots, "posToGo", goal,
            "timer", timer, "scoreEnd", end);
        // Launched before returning, so callers count frames from the start of play.
        Launch(m);
        return m;
    }

    [Fact]
    public void PoachersSpawnFasterUntilTimeIsUp()
    {
        // Five spots sit at x 0 to 4 and y 3; with speed 0 the poachers stay where they spawn for
        // the whole run.
        var spots = Enumerable.Range(0, 5).Select(i => Obj("Spot").transform).ToArray();
        for (int i = 0; i < 5; i++)
        {
            spots[i].position = new Vector3(i, 3, 0);
        }
        Text end = Txt();
        var m = Poachers(0, 20, spots, end);
        var gaps = new List<int>();
        int count = 0, last = 0;
        // 195 frames of 0.1 s make 19.5 s, just under the 20 s timer. A spawn is recorded when the
        // count grows, at most once per frame.
        for (int f = 1; f <= 195; f++)
        {
            EngineHost.Frame(0.1f);
            if (Tagged("Poacher").Length > count)
            {
                count++;
                gaps.Add(f - last);
                last = f;
            }
        }
        // gaps[0] runs from frame 0 to the first spawn rather than between spawns, so the
        // shrinking interval is checked from gaps[1] to the last gap.
        Assert.True(gaps.Count > 9 && gaps.Last() < gaps[1]);
        // Poachers on the spots right of x 2 (x 3 and 4) are flipped; the rest are not.
        Assert.All(Tagged("Poacher"), p => Assert.Equal(p.transform.position.x > 2, p.GetComponent<SpriteRenderer>().flipX));
        // A tap removes one poacher and updates both score texts, and the game is still running at
        // 19.5 s.
        TapOn(Tagged("Poacher")[0].transform);
        Assert.Equal(count - 1, Tagged("Poacher").Length);
        Assert.Equal("1 points", scoreText.text);
        Assert.Equal("Score: 1 points", end.text);
        Assert.False(m.inEndScreenShow);

        // Ten more 0.1 s frames pass 20 s and end the game; a score of 1 still rates three stars,
        // so the rating here does not follow the score.
        EngineHost.Frames(10, 0.1f);
        Assert.True(m.inEndScreenShow && hud.IsTriggerSet("ShowEnd"));
        Assert.Equal(3, StarCount);
        Assert.Equal(1, PlayerSave.Instance.D_ActionHightScoreGet("braconnier"));
        // After the end, taps remove nothing, nothing new spawns and the score stays 1.
        count = Tagged("Poacher").Length;
        TapOn(Tagged("Poacher")[0].transform);
        EngineHost.Frames(50, 0.1f);
        Assert.Equal(count, Tagged("Poacher").Length);
        Assert.Equal(1, m.score);
    }

    // Poachers spawn from one spot and each reaches the goal 0.4 s after it appears, unless it is tapped first.
    [Theory]
    [InlineData(12.5f, 6, 6, 3, false)]
    [InlineData(12.5f, 6, 3, 0, true)]
    [InlineData(11f, 5, 3, 1, false)]
    public void PoachersAreRatedByErrorsNotScore(float timer, int spawned, int tapped, int starCount, bool failed)
    {
        var spot = Obj("Spot").transform;
        var m = Poachers(2, timer, new[] { spot }, Txt());
        var seen = new HashSet<GameObject>();
        // The loop runs until the end screen. A poacher is tapped on the first frame it is seen
        // while seen.Count is within tapped, and the rest walk to the goal.
        while (!m.inEndScreenShow)
        {
            EngineHost.Frame(0.1f);
            foreach (GameObject p in Tagged("Poacher"))
            {
                if (seen.Add(p) && seen.Count <= tapped)
                {
                    TapOn(p.transform);
                }
            }
        }
        // A 12.5 s timer spawns 6 poachers and an 11 s timer spawns 5. Errors are spawned minus
        // tapped: 0 errors give 3 stars, 3 give none and the "Too bad!" banner, and 2 give one
        // star.
        Assert.Equal(spawned, seen.Count);
        Assert.Empty(Tagged("Poacher"));
        Assert.Equal(tapped, m.score);
        Assert.Equal(spawned - tapped, Errors(m));
        Assert.Equal(starCount, StarCount);
        Assert.Equal(failed ? "Too bad!" : "", BannerText.text);
        // The only clip is the end sound: fail with no star, fanfare otherwise. The stored high
        // score is the tap count.
        Assert.Equal(new[] { failed ? fail : fanfare }, m.source.PlayedClips);
        Assert.Equal(PlayerSave.LastGameType.Action, PlayerSave.Instance.LastGame);
        Assert.Equal(tapped, PlayerSave.Instance.D_ActionHightScoreGet("braconnier"));
    }

    // ---- quiz ----

    QuizzManager Quiz(out QuizzAnimationEvent next)
    {
        // The hint panel starts hidden; the hint label is made a child of a button object so the
        // button can be found through its parent.
        var hint = Obj("Hint");
        hint.SetActive(false);
        var m = Game<QuizzManager>("jungle", 2, new float[] { 2, 4, 6 }, "_quizzAnimator", Obj("Quiz").AddComponent<Animator>(), "nameCSV", "quizz_jungle",
            "questionText", Txt(), "boutton1", Txt(), "boutton2", Txt(), "boutton3", Txt(), "indiceText", Txt(), "hintObject", hint,
            "boutonIndice", Obj("HintLabel", Obj("HintButton").transform).AddComponent<Text>(), "goodAnswer", good, "wrongAnswer", fail,
            "particulesGood", new[] { new ParticleSystem(), new ParticleSystem(), new ParticleSystem() },
            "particulesBad", new[] { new ParticleSystem(), new ParticleSystem(), new ParticleSystem() });
        // The manager's ShowNextStep listens on the event handed to QuizzAnimationEvent. Calling
        // that component's animation event method is how tests move to the next question.
        var e = new UnityEvent();
        e.AddListener(m.ShowNextStep);
        next = Make<QuizzAnimationEvent>("QuizEvents", "SetNextQuestionEvent", e);
        return m;
    }

    static Text Question(QuizzManager m) => EngineHost.GetField<Text>(m, "questionText");

    [Theory]
    [InlineData(4, 1, true)]
    [InlineData(1, -1, false)]
    public void QuizAsksSixQuestionsOnceThenRates(int right, int bestStar, bool gem)
    {
        var m = Quiz(out var next);
        Launch(m);
        var asked = new List<string>();
        for (int i = 0; i < 6; i++)
        {
            // The shown question is looked up by its text in m.questions; that index keys its
            // answers and its right button.
            string q = Question(m).text;
            int n = System.Array.IndexOf(m.questions, q);
            asked.Add(q);
            // Each answers entry is split on '§'; its third part is the third button's label.
            Assert.Equal(m.answers[n].Split('§')[2], m.boutton3.text);
            Assert.False(hud.IsTriggerSet("ShowEnd"));
            // goodAnswers[n] % 3 + 1 picks another of buttons 1 to 3: 1 gives 2, 2 gives 3, and 3
            // gives 1.
            m.ClickOnAnswer(i < right ? m.goodAnswers[n] : m.goodAnswers[n] % 3 + 1);
            next.SetNextQuestionAnimationEvent();
        }
        // Sorting both lists shows that the six asked questions are exactly the question list,
        // each asked once, in any order.
        Assert.Equal(m.questions.OrderBy(q => q), asked.OrderBy(q => q));
        Assert.Equal(right, m.score);
        Assert.Equal(right, m.source.PlayedClips.Count(c => c == good));
        Assert.True(hud.IsTriggerSet("ShowEnd"));
        // Ranks 2, 4, 6 count right answers. 4 right reaches two ranks and is saved as 1, and
        // earns the diamond. 1 right reaches none, is saved as -1 and earns no diamond.
        Assert.Equal(bestStar, PlayerSave.Instance.D_StarsGet("jungle", 2));
        Assert.Equal(right, PlayerSave.Instance.D_QuizzHightScoreGet("jungle"));
        Assert.Equal(gem, PlayerSave.Instance.diamondsGet("jungle"));
        Assert.Equal(PlayerSave.LastGameType.Quizz, PlayerSave.Instance.LastGame);
    }

    [Fact]
    public void QuizHintTogglesClosesOnTheNextQuestionAndWaitsOutPause()
    {
        var m = Quiz(out var next);
        Launch(m);
        GameObject button = m.boutonIndice.transform.parent.gameObject;
        // The first call opens the hint and hides its button; the second closes the hint and shows
        // the button again.
        m.hintActivationBase();
        Assert.True(m.hintObject.activeSelf && !button.activeSelf);
        m.hintActivationBase();
        Assert.True(!m.hintObject.activeSelf && button.activeSelf);
        // The hint is left open before answering. Moving to the next question closes it and resets
        // the label to "Hint".
        m.hintActivationBase();
        m.ClickOnAnswer(1);
        next.SetNextQuestionAnimationEvent();
        Assert.True(!m.hintObject.activeSelf && button.activeSelf);
        Assert.Equal("Hint", m.boutonIndice.text);
        // While paused, the toggle does nothing, so the closed hint stays closed.
        m.inPause = true;
        m.hintActivationBase();
        Assert.False(m.hintObject.activeSelf);
    }
}
