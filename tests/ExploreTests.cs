/*
 * Tests camera movement in an area: a drag moves the camera the opposite way to the finger, and
 * holding near a screen edge pans after a delay. Limits, saved views and open dialogues or menus
 * constrain both. Area builds what DragManager needs and wakes it with one frame, while Drag and
 * Hold feed pointer positions through EngineHost frame by frame. Area sets the target, cam and
 * arrow fields that the assertions read, so the area tests call it first; the last test uses
 * CameraDrag and ParallaxManager without it.
 */
using System.Collections.Generic;
using pinpin;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ExploreTests : GameTest
{
    private Transform target, cam;
    private GameObject arrow;

    // An area scene: camera with its follow, the camera target, the arrow, the drag catcher.
    private DragManager Area(string area, bool withArrow = true)
    {
        Obj("EventSystem").AddComponent<EventSystem>();
        target = Obj("CameraTarget").transform;
        cam = MainCamera().transform;
        // The follow clamps x to -20..20 and y to -1..1; the edge-pan checks below stop at 20 and
        // 1.
        Set(cam.gameObject.AddComponent<CameraFollowX>(), "target", target, "minX", -20f, "maxX", 20f, "minY", -1f, "maxY", 1f);
        arrow = Obj("Arrow");
        arrow.AddComponent<Animator>();
        var manager = Make<DialogueArea>("Area", "area", area, "cameraPositionInArea", new[] { target.gameObject });
        // Disabled right after waking, so its Start and Update never run; it only serves as the
        // manager that DragManager reads.
        manager.enabled = false;
        var go = Obj("Drag");
        // The drag object stays inactive while components are added and fields set, so DragManager
        // wakes with every reference in place, as Make does.
        go.SetActive(false);
        go.AddComponent<Image>();
        Set(go.AddComponent<DragManager>(), "manager", manager, "target", target, "arrowTuto", withArrow ? arrow : null, "cameraFollow", cam.GetComponent<CameraFollowX>());
        go.SetActive(true);
        // One frame runs Start, which the tests expect to place the camera and target from the
        // save.
        EngineHost.Frame();
        return go.GetComponent<DragManager>();
    }

    private static void Drag(float fromX, float toX, float y = 540)
    {
        // A press at the start, four evenly spaced held moves, then a release at the end; for 960
        // to 860 the moves are 935, 910, 885 and 860.
        EngineHost.SetPointer(new Vector3(fromX, y), true);
        EngineHost.Frame();
        for (int i = 1; i <= 4; i++)
        {
            EngineHost.SetPointer(new Vector3(fromX + (toX - fromX) * i / 4, y), true);
            EngineHost.Frame();
        }
        EngineHost.SetPointer(new Vector3(toX, y), false);
        EngineHost.Frame();
    }

    // A fresh press held at a screen point for some 0.15 s frames.
    private static void Hold(float x, float y, int frames)
    {
        // Releasing first makes the following press a new touch rather than part of an earlier
        // hold.
        EngineHost.SetPointer(new Vector3(x, y), false);
        EngineHost.Frame();
        EngineHost.SetPointer(new Vector3(x, y), true);
        // Each frame lasts 0.15 s, so two frames make the 0.3 s wait before an edge pan starts.
        EngineHost.Frames(frames, .15f);
    }

    [Fact]
    public void ExploringAnAreaByDragAndEdgePan()
    {
        PlayerSave.Instance.cameraPositionSet(new Vector3(3, 0), "jungle");
        Area("jungle");
        Assert.Equal(3f, cam.position.x, 3);
        Assert.True(arrow.activeSelf);

        // 100 px at 1920x1080, size 5: 100 * 1.5 * 17.78 / 1920 units, opposite to the finger.
        Drag(960, 860);
        // That is about 1.39 units, so the camera ends near x 4.39: the finger went left and the
        // camera right.
        Assert.Equal(3f + 100 * 1.5f * (2 * 5f * 16 / 9) / 1920, cam.position.x, 3);
        Assert.True(arrow.activeSelf);
        Assert.Equal(1f, arrow.GetComponent<Animator>().speed);
        // A 400 px drag hides the tutorial arrow, where the 100 px drag left it shown.
        Drag(960, 560);
        Assert.False(arrow.activeSelf);

        // Edge pan: nothing for 0.3 s, then 15 units a second; the camera stops at maxX.
        float x = cam.position.x;
        Hold(1800, 540, 2);
        Assert.Equal(x, cam.position.x, 3);
        EngineHost.Frame(.15f);
        // 2.25 is 15 units a second times one 0.15 s frame, the first frame after the wait.
        Assert.Equal(x + 2.25f, cam.position.x, 3);
        EngineHost.Frames(20, .15f);
        // Twenty frames at 2.25 would go well past 20, so this checks the clamp at maxX.
        Assert.Equal(20f, cam.position.x, 3);
        // Back from the limit at once, with no overshoot to pan off first.
        Hold(100, 540, 4);
        // Four frames at the left edge: two of waiting, then two steps of 2.25.
        Assert.Equal(20f - 2 * 2.25f, cam.position.x, 3);
        // Vertical pans stay within minY and maxY.
        Hold(960, 1060, 10);
        Assert.Equal(1f, cam.position.y, 3);
        Assert.Equal(1f, target.position.y, 3);
    }

    [Theory]
    [InlineData("SceneJungle", "jungle", 3f, false)]
    [InlineData("SceneTutoPart2", "ruins_2", 5f, true)]
    public void StartTakesTheSavedViewAndHidesTheArrowOnceEntered(string scene, string area, float x, bool arrowShown)
    {
        // The second case expects ruins_2 to start from the view saved for ruins (x 5) and to keep
        // the arrow shown, although ruins_2 is marked as entered.
        EngineHost.Reset(scene);
        PlayerSave.Instance.cameraPositionSet(new Vector3(3, 0), area);
        PlayerSave.Instance.cameraPositionSet(new Vector3(5, 1), "ruins");
        PlayerSave.Instance.D_EnterAreaSet(area, 1);
        Area(area);
        Assert.Equal(x, target.position.x, 3);
        Assert.Equal(arrowShown, arrow.activeSelf);
    }

    [Fact]
    public void AnEnteredAreaWithoutTheArrowStartsAndPansAtTheEdge()
    {
        PlayerSave.Instance.D_EnterAreaSet("jungle", 1);
        // With no arrow object, start-up and edge panning are still expected to work: three frames
        // give one 2.25 step after the wait.
        Area("jungle", false);
        Hold(1800, 540, 3);
        Assert.Equal(2.25f, cam.position.x, 3);
    }

    [Theory]
    [InlineData(0)]
    [InlineData(1)]
    [InlineData(2)]
    public void DragsAreRefusedWhileADialogueOrMenuIsOpen(int open)
    {
        // Only one blocking flag is set per case: 0 a dialogue, 1 a choice, 2 the menu.
        DialogManager.inDialogue = open == 0;
        DialogManager.inChoice = open == 1;
        UiInventoryButtons.menuOpen = open == 2;
        Area("jungle");
        Drag(960, 560);
        Assert.Equal(0f, cam.position.x, 3);
        // With a dialogue open the arrow is expected to be hidden; with a choice or the menu it
        // stays shown.
        Assert.Equal(open != 0, arrow.activeSelf);
        // Blocked edge panning is checked only for the dialogue and choice cases.
        if (open < 2)
        {
            Hold(100, 540, 5);
            Assert.Equal(0f, cam.position.x, 3);
        }
    }

    [Fact]
    public void CameraDragPansAndPlanesFollowByTheirFactor()
    {
        var camera = MainCamera().transform;
        Make<CameraDrag>("Drag", "target", camera);
        var far = Obj("Far");
        far.transform.position = new Vector3(0, 0, 5);
        // Each plane has a factor pair; with an x factor of 0.5 the far plane moves half as far as
        // the camera and keeps its z of 5.
        Make<ParallaxManager>("Parallax", "_parallaxValue", new List<Vector2> { new Vector2(.5f, .25f) }, "_parallaxPlans", new List<GameObject> { far });
        EngineHost.Frame();
        // 192 px at y 500 gives 192 * 17.78 / 1920, about 1.78 units, with no 1.5 multiplier here,
        // unlike DragManager.
        Drag(960, 768, 500);
        Assert.Equal(192 * (2 * 5f * 16 / 9) / 1920, camera.position.x, 3);
        Assert.Equal(camera.position.x * .5f, far.transform.position.x, 3);
        Assert.Equal(5f, far.transform.position.z);

        // An open inventory blocks CameraDrag, so the second drag leaves x where the first one put
        // it.
        UiInventoryButtons.inventoryOpen = true;
        Drag(960, 768);
        Assert.Equal(192 * (2 * 5f * 16 / 9) / 1920, camera.position.x, 3);
    }
}
