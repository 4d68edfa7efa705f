using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: builds the main screen, runs frames, presses Play as its button would, and prints
// where the game went and where the save was written.
MainScreen screen = MainScreen.Build();
EngineHost.Frame();
Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
Console.WriteLine("Buttons shown: Play " + screen.Play.activeSelf + ", New game " + screen.NewGame.activeSelf
    + ", Load " + screen.Load.activeSelf + ", Quit " + screen.Quit.activeSelf);
Console.WriteLine("Tutorial step: " + PlayerSave.Instance.tutoStepGet());

Console.WriteLine("Play pressed");
screen.Buttons.PlayFromMainScreen();
Console.WriteLine("Spinner shown while loading: " + screen.Spinner.activeSelf);
EngineHost.Frame();
Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name + ", spinner shown: " + screen.Spinner.activeSelf);

foreach (string file in Directory.GetFiles(Path.Combine(Application.persistentDataPath, "Saves")))
{
    Console.WriteLine("Save written: " + file);
}
