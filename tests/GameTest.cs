using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Base of every test: a fresh engine, data folder, save and game statics, and scene building as a
/// scene load does (fields set before Awake).
/// </summary>
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

    protected GameTest(string sceneName = "SceneMainScreen")
    {
        Directory.CreateDirectory(dataPath);
        EngineHost.DataPath = dataPath;
        EngineHost.Reset(sceneName);
        typeof(PlayerSave).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        DialogManager.inDialogue = false;
        DialogManager.inChoice = false;
        UiInventoryButtons.menuOpen = false;
        UiInventoryButtons.inventoryOpen = false;
        UiInventoryButtons.sceneToGo = null;
        I2.Loc.LocalizationManager.CurrentLanguage = "English";
        GameAnalyticsSDK.Wrapper.GA_Wrapper.Calls.Clear();
    }

    public void Dispose()
    {
        Assert.Empty(EngineHost.Exceptions);
        EngineHost.Reset();
        Directory.Delete(dataPath, true);
    }

    /// <summary>An active scene object with the given name, optionally under a parent.</summary>
    protected static GameObject Obj(string name, Transform parent = null)
    {
        var go = new GameObject(name);
        if (parent != null)
        {
            go.transform.SetParent(parent);
        }
        return go;
    }

    /// <summary>
    /// Adds T to a new inactive object, sets its serialized fields as the scene would, then wakes
    /// it. Fields are given as name, value pairs.
    /// </summary>
    protected static T Make<T>(string name, params object[] fields) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        Set(c, fields);
        go.SetActive(true);
        return c;
    }

    protected static void Set(object target, params object[] fields)
    {
        for (int i = 0; i < fields.Length; i += 2)
        {
            EngineHost.SetField(target, (string)fields[i], fields[i + 1]);
        }
    }

    /// <summary>A press and a release at a screen point, one frame each.</summary>
    protected static void Tap(Vector3 screen)
    {
        EngineHost.SetPointer(screen, true);
        EngineHost.Frame();
        EngineHost.SetPointer(screen, false);
        EngineHost.Frame();
    }

    /// <summary>A tap where the main camera shows the object.</summary>
    protected static void TapOn(Component c) => Tap(Camera.main.WorldToScreenPoint(c.transform.position));

    protected static int Errors(UiManageClass m) => EngineHost.GetField<int>(m, "errors");

    protected static Camera MainCamera()
    {
        var cam = Obj("Main Camera");
        cam.tag = "MainCamera";
        return cam.AddComponent<Camera>();
    }
}
