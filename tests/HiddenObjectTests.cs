/*
 * Tests finding a hidden object by tapping it. A find shows the inventory icon, saves the find,
 * plays one sound and turns the collider off, and the area's tenth find unlocks a cloth. Hidden
 * builds a shell at world (2, 1), seen by a camera at z -10, with a particle system and a child
 * sprite. It sets the shell's fields while it is inactive and runs one frame. The icon and unlock
 * fields it sets are read by the assertions.
 */
using UnityEngine;
using Xunit;

public class HiddenObjectTests : GameTest
{
    private GameObject icon;
    private Animator unlock;
    private readonly AudioClip taken = new AudioClip { name = "taken" };
    // Screen point of the object at world (2, 1) with the camera at the origin.
    private static readonly Vector3 Spot = new Vector3(1176, 648);

    private HiddenObject Hidden(int index, bool big)
    {
        MainCamera().transform.position = new Vector3(0, 0, -10);
        icon = Obj("InventoryIcon");
        unlock = Obj("Unlock").AddComponent<Animator>();
        var go = new GameObject("Shell");
        go.SetActive(false);
        go.transform.position = new Vector3(2, 1, 0);
        go.AddComponent<ParticleSystem>();
        // The child sprite sits on the shell; a big object is expected to fly this child rather
        // than the shell.
        Obj("Sprite", go.transform).transform.position = go.transform.position;
        var h = go.AddComponent<HiddenObject>();
        Set(h, "area", "jungle", "indexOfTheHiddenObject", index, "HiddenObjectInInventory", icon, "isBigObject", big, "objectTaken", taken, "unlockAnim", unlock);
        go.SetActive(true);
        EngineHost.Frame();
        return h;
    }

    [Fact]
    public void TappingTheTenthObjectFliesItToTheBagAndUnlocksTheCloth()
    {
        // Indexes 0 to 8 are saved as found, so tapping index 9 completes ten and unlocks the
        // cloth at index 3.
        for (int i = 0; i < 9; i++)
        {
            PlayerSave.Instance.D_HiddenObjectsSet("jungle", 1, i);
        }
        var h = Hidden(9, false);
        Assert.False(icon.activeSelf);

        Tap(Spot);
        Assert.True(icon.activeSelf);
        // Exactly one clip is played, the objectTaken one.
        Assert.Equal(new[] { taken }, h.GetComponent<AudioSource>().PlayedClips);
        Assert.False(h.GetComponent<BoxCollider2D>().enabled);
        Assert.True(unlock.IsTriggerSet("ObjectUnlocked"));
        var saved = PlayerSave.Instance.SaveList[0];
        Assert.Equal(1, saved.hiddenObjects["jungle"][9]);
        Assert.True(saved.unlockedCloth["jungle"][3]);

        // After 80 default frames the object has shrunk and moved up and left towards the bag,
        // emitting particles on the way.
        EngineHost.Frames(80);
        Assert.True(h.transform.localScale.x < .01f);
        Assert.True(h.transform.position.x < 2 && h.transform.position.y > 1);
        Assert.True(h.GetComponent<ParticleSystem>().EmittedCount >= 27);
        // Still alive after seven more one-second frames and gone after two more, so it is
        // destroyed between those times.
        EngineHost.Frames(7, 1);
        Assert.True(h != null);
        EngineHost.Frames(2, 1);
        Assert.True(h == null);
    }

    [Fact]
    public void ABigObjectSendsItsSpriteAndKeepsItsPlace()
    {
        var h = Hidden(0, true);
        Tap(Spot);
        // The same length of flight as above, but the shell stays alive and in place and only its
        // child sprite moves.
        EngineHost.Frames(70);
        EngineHost.Frames(10, 1);
        Assert.True(h != null);
        Assert.Equal(new Vector3(2, 1, 0), h.transform.position);
        Assert.True(h.transform.GetChild(0).position.x < 2);
        Assert.False(h.GetComponent<BoxCollider2D>().enabled);
        // Object 0 alone does not complete the area, so there is no unlock trigger and no cloth.
        Assert.Empty(unlock.Triggers);
        Assert.False(PlayerSave.Instance.SaveList[0].unlockedCloth["jungle"][3]);
    }

    [Theory]
    [InlineData(29, true)]
    [InlineData(30, false)]
    public void OnlyATapFindsItNotADrag(int moved, bool found)
    {
        Hidden(3, false);
        // A release 29 px from the press still counts as a tap; 30 px counts as a drag, and the
        // save then reads -1 for not found.
        EngineHost.SetPointer(Spot, true);
        EngineHost.Frame();
        EngineHost.SetPointer(Spot + new Vector3(moved, 0), false);
        EngineHost.Frame();
        Assert.Equal(found, icon.activeSelf);
        Assert.Equal(found ? 1 : -1, PlayerSave.Instance.D_HiddenObjectsGet("jungle", 3));
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void AnObjectAlreadyFoundIsRemovedAtStart(bool big)
    {
        // Saved as found before the object wakes.
        PlayerSave.Instance.D_HiddenObjectsSet("jungle", 1, 4);
        var h = Hidden(4, big);
        Assert.True(icon.activeSelf);
        // A small object already found is expected to be destroyed at start; a big one stays with
        // its collider off.
        Assert.Equal(big, h != null);
        if (big)
        {
            Assert.False(h.GetComponent<BoxCollider2D>().enabled);
        }
    }
}
