/*
 * Presses Play on the main screen with a new save and checks three things: the spinner shows at
 * once, one frame later the cloth scene is active with the spinner hidden, and a single save file
 * exists.
 */
using UnityEngine;
using Xunit;

public class StartTest : GameTest
{
    [Fact]
    public void MainScreenPlayGoesToCustomisationForANewSave()
    {
        var started = MainScreen.Build();
        EngineHost.Frame();
        Assert.True(started.Play.activeSelf);
        Assert.False(started.NewGame.activeSelf);

        started.Buttons.PlayFromMainScreen();
        Assert.True(started.Spinner.activeSelf);
        EngineHost.Frame();

        Assert.Equal("SceneCloth", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.False(started.Spinner.activeSelf);
        Assert.Single(System.IO.Directory.GetFiles(System.IO.Path.Combine(dataPath, "Saves")));
    }
}
