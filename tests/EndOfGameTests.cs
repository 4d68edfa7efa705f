/*
 * Fires the end-of-game animation events through reflection and checks what they do: crystals
 * appear, the camera animator gets its trigger, scenes load behind the loading spinner, and the
 * mini-game starts once. Each test builds its objects with Make, which sets serialized fields
 * before the object wakes. It runs EngineHost.Frame where a component's start-up or a pending
 * scene load must happen before the next check.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class EndOfGameTests : GameTest
{
    /// <summary>An animation event: the engine calls the method by name, private ones too.</summary>
    private static void AnimationEvent(Component target, string method)
    {
        // GetMethod searches only instance methods, public or not, so a static or unknown name
        // gives null and the Invoke call then throws; the null argument list suits only
        // parameterless event methods.
        target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(target, null);
    }

    [Fact]
    public void CristalsShowOnTheEvent()
    {
        var cristals = Obj("Cristals");
        cristals.SetActive(false);
        AnimationEvent(Make<EndOfGame>("EndOfGame", "m_Cristals", cristals), "ActivateCristals");
        Assert.True(cristals.activeSelf);
    }

    [Fact]
    public void PartTwoTriggersTheCameraThenLoadsItsSceneBehindTheSpinner()
    {
        var spinner = Obj("Spinner");
        spinner.SetActive(false);
        spinner.transform.SetParent(Make<LoadingSpinner>("LoadingSpinner", "spinner", spinner).transform);
        var camera = Obj("Main Camera").AddComponent<Animator>();
        // The camera animator and the target scene name are set before the component wakes, as a
        // scene would set them.
        var part2 = Make<EndOfGamePart2>("EndOfGame", "m_cameraAnimator", camera, "myScene", "SceneMapPrincipale");
        // One frame runs start-up before the events fire.
        EngineHost.Frame();
        AnimationEvent(part2, "LaunchCameraAnimation");
        Assert.True(camera.IsTriggerSet("Show"));
        // The spinner shows at once, but the scene switch waits for the next frame; after it the
        // spinner is hidden and the old scene's objects, part2 included, are gone.
        AnimationEvent(part2, "goToScene");
        Assert.True(spinner.activeSelf);
        EngineHost.Frame();
        Assert.Equal("SceneMapPrincipale", SceneManager.GetActiveScene().name);
        Assert.False(spinner.activeSelf);
        // Unity's overloaded == reports a destroyed component as null, so this checks destruction,
        // not an unset reference.
        Assert.True(part2 == null);
    }

    [Fact]
    public void TransitionEventLoadsItsSceneAtOnce()
    {
        var transition = Make<animTransitionToAScene>("Transition", "myScene", "env_Ruins_intro");
        AnimationEvent(transition, "goToScene");
        // Unlike part two, no frame is needed: the scene is already active right after the event.
        Assert.Equal("env_Ruins_intro", SceneManager.GetActiveScene().name);
        Assert.True(transition == null);
    }

    [Fact]
    public void GoToASceneLoadsTheForestOnItsFirstUpdateOnly()
    {
        // Counts every scene load from here on, so extra loads on later frames would show up.
        int loads = 0;
        SceneManager.sceneLoaded += (scene, mode) => loads++;
        Make<GoToAScene>("GoToAScene");
        // Three frames give Update three chances; a count of one shows that only the first frame
        // loads.
        EngineHost.Frames(3);
        Assert.Equal("env_tropical_forest", SceneManager.GetActiveScene().name);
        Assert.Equal(1, loads);
    }

    [Fact]
    public void HudEventLaunchesTheMiniGameOnce()
    {
        // inTutoShow starts true so the first event can be seen to clear it.
        var game = Make<UiManageClass>("Game", "inTutoShow", true);
        var hud = Make<MiniGameHUDAnimationEvent>("HUD", "_UiManageClass", game);
        EngineHost.Frame();
        AnimationEvent(hud, "LaunchMiniGameAnimationEvent");
        Assert.True(game.inMiniGame);
        Assert.False(EngineHost.GetField<bool>(game, "inTutoShow"));
        // Reset to true before the second event; it stays true, so the launch happens only once.
        EngineHost.SetField(game, "inTutoShow", true);
        AnimationEvent(hud, "LaunchMiniGameAnimationEvent");
        Assert.True(EngineHost.GetField<bool>(game, "inTutoShow"));
    }
}
